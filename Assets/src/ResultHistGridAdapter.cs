/*
 * Fills each grid cell of a recent-results list with result text, draw time, multiplier and a
 * result image, with formatting chosen by the globally selected game type. Data is created in
 * Start. BindDataToGrid replaces its contents and notifies the adapter, which calls
 * UpdateCellViewsHolder for the cells it shows. Each sprite array is indexed by the result's
 * position in a matching static result list, so its order must follow that list.
 */
using System.Collections.Generic;
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using Com.TheFallenGames.OSA.DataHelpers;
using Models;
using Static;
using UnityEngine;
using System;

/// <summary>
/// From <see cref="GridParams"/>, only <see cref="GridParams.ConstantSpanCount"/> is used here. Grid settings can be set in the inspector of it's RectTransform
/// </summary>
public class ResultHistGridAdapter : GridAdapter<GridParams, ResultHistViewsHolder>
{
    /// <summary>
    /// Indexed by the result's position in Static_ResultList.ResultList_LC10, so the order and
    /// length must match that list.
    /// </summary>
    [SerializeField]
    private Sprite[] ResultImg_LC10;
    [SerializeField]
    private Sprite[] ResultImg_LC12;
    /// <summary>
    /// Used for Card_Joker and indexed by position in Static_ResultList.ResultList_12, not in a
    /// Joker-specific list.
    /// </summary>
    [SerializeField]
    private Sprite[] ResultImg_LCJoker;
    [SerializeField]
    private Sprite[] ResultImg_AR;

    // Helper that directly wraps the list and has a way to notify the adapter when changes are made
    public SimpleDataHelper<GetRecentResult_Response.RecentResultList> Data { get; private set; }

    #region GridAdapter implementation
    protected override void Start()
    {
        // Data stays null until Start runs, which is why BindDataToGrid returns early when it is
        // called before this.
        Data = new SimpleDataHelper<GetRecentResult_Response.RecentResultList>(this);

        // Calling this initializes internal data and prepares the adapter to handle item count changes
        base.Start();
    }

    protected override void UpdateCellViewsHolder(ResultHistViewsHolder newOrRecycled)
	{
        // ItemIndex is the cell's position in Data.List, so recycled holders always read the item
        // they now display.
        var model = Data[newOrRecycled.ItemIndex];

        // This chain sets only the Result text and, for Joker and LCHorse, its color. LC12 and
        // Amerikan_Roulette get their color later in the image switch.
        if(Static_RuntimeVariable.SelectedGameType == GameType.LC220)
        {
            newOrRecycled.Result.text = Static_Function.GetItemForLC220(model.Result.ToString(), true);
        }
        else if(Static_RuntimeVariable.SelectedGameType == GameType.Card_Joker)
        {
            newOrRecycled.Result.color = Static_Function.JokerColorByResult(model.Result.ToString());
            newOrRecycled.Result.text = model.Result.ToString();
        }
        else if (Static_RuntimeVariable.SelectedGameType == GameType.LCHorse)
        {
            newOrRecycled.Result.color = Static_Function.LCHorseColorByResult(model.Result.ToString());
            newOrRecycled.Result.text = model.Result.ToString();
        }
        else
        {
            newOrRecycled.Result.text = model.Result.ToString();
        }

        // RouletteSpin rows show no draw time.
        if(Static_RuntimeVariable.SelectedGameType == GameType.RouletteSpin)
        {
            newOrRecycled.DrawTime.text = string.Empty;
        }
        else
        {
            // The 12-hour format turns a draw at 14:05:09 into "02:05:09 PM".
            newOrRecycled.DrawTime.text = Convert.ToDateTime(model.DrawTime).ToString("hh:mm:ss tt");
        }

        // The multiplier column is blanked unless the retailer has ShowJackpot enabled.
        if (!Static_RuntimeVariable.Retailer_Data.ShowJackpot)
        {
            newOrRecycled.Multiply.text = string.Empty;
        }
        else
        {
            newOrRecycled.Multiply.text = model.Multiply.ToString();
        }

        int result = 0;
        // The image lookup runs only when the cell prefab has a ResultImg child.
        if(newOrRecycled.ResultImg != null)
        {
            switch (Static_RuntimeVariable.SelectedGameType)
            {
                case GameType.Card_Joker:
                    // If the result is absent from the list, IndexOf returns -1 and the sprite
                    // lookup throws.
                    result = Static_ResultList.ResultList_12.IndexOf(model.Result);
                    newOrRecycled.ResultImg.sprite = ResultImg_LCJoker[result];
                    break;
                case GameType.LC10:
                    result = Static_ResultList.ResultList_LC10.IndexOf(model.Result);
                    newOrRecycled.ResultImg.sprite = ResultImg_LC10[result];
                    break;
                case GameType.LC12:
                    result = Static_ResultList.ResultList_LC12.IndexOf(model.Result);
                    newOrRecycled.ResultImg.sprite = ResultImg_LC12[result];
                    newOrRecycled.Result.color = Static_Function.LC12ColorByResult(model.Result.ToString());
                    break;
                case GameType.Amerikan_Roulette:
                    result = Static_ResultList.ResultList_AR.IndexOf(model.Result);
                    newOrRecycled.ResultImg.sprite = ResultImg_AR[result];
                    newOrRecycled.Result.color = Static_Function.RouletteColorByResult(model.Result.ToString(),false,false);
                    break;
                default:
                    // Game types without a sprite array hide the image object.
                    newOrRecycled.ResultImg.gameObject.SetActive(false);
                    break;
            }
        }       
    }
    #endregion

    #region Called by views
    /// <summary>
    /// Directly binds the content with the list, replacing the previous items.
    /// </summary>
    public void BindDataToGrid(List<GetRecentResult_Response.RecentResultList> newItems)
    {
        // Guards against calls made before Start has created Data.
        if (Data == null)
            return;

        // The list is replaced in place, and the notify call below makes the adapter recount and
        // refresh the cells it shows.
        Data.List.Clear();
        Data.List.AddRange(newItems);

        Data.NotifyListChangedExternally();
    }
    #endregion
}
