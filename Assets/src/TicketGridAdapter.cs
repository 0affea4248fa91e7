using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using Com.TheFallenGames.OSA.DataHelpers;
using System.Collections.Generic;
using static Models.RetailerTicketList_Response;
using UnityEngine;
using Static;

/// <summary>
/// From <see cref="GridParams"/>, only <see cref="GridParams.ConstantSpanCount"/> is used here. Grid settings can be set in the inspector of it's RectTransform
/// </summary>
public class TicketGridAdapter : GridAdapter<GridParams, TicketViewsHolder>
{
    [SerializeField]
    public TicketDetails GameScript;
    // Helper that directly wraps the list and has a way to notify the adapter when changes are made
    public SimpleDataHelper<RetailerTicketList> Data { get; private set; }

    #region GridAdapter implementation
    protected override void Start()
    {
        Data = new SimpleDataHelper<RetailerTicketList>(this);

        // Calling this initializes internal data and prepares the adapter to handle item count changes
        base.Start();
    }

    /// <summary>
    /// This runs for new and for recycled cells, so every text and listener is set again on each
    /// call.
    /// </summary>
    protected override void UpdateCellViewsHolder(TicketViewsHolder newOrRecycled)
    {
        var model = Data[newOrRecycled.ItemIndex];

        newOrRecycled.TicketID.text = model.TicketID.ToString();
        newOrRecycled.TicketTime.text = model.TicketTime.ToString("hh:mm:ss tt");
        newOrRecycled.GameID.text = model.GameID.ToString();
        newOrRecycled.DrawTime.text = model.DrawTime.ToString("hh:mm tt");
        newOrRecycled.PlayPoint.text = model.SalePoint.ToString();
        newOrRecycled.WinPoint.text = model.WinPoint.ToString();
        newOrRecycled.ClaimPoint.text = model.ClaimPoint.ToString();

        // The win coin is shown only when WinPoint is above zero.
        newOrRecycled.WinCoin.gameObject.SetActive((model.WinPoint > 0));

        // Listeners are removed before new ones are added. Without this, a recycled cell would
        // fire actions for every ticket it had shown before.
        newOrRecycled.ClaimBtn.onClick.RemoveAllListeners();
        newOrRecycled.CancelBtn.onClick.RemoveAllListeners();
        newOrRecycled.PrintBtn.onClick.RemoveAllListeners();
        newOrRecycled.DetailsBtn.onClick.RemoveAllListeners();

        // Each lambda captures this model's TicketID, so the click acts on the ticket shown at the
        // moment of binding.
        newOrRecycled.ClaimBtn.onClick.AddListener(() => {
            GameScript.ButtonClick_ClaimTicket(model.TicketID);
        });

        newOrRecycled.CancelBtn.onClick.AddListener(() => {
            GameScript.ButtonClick_CancelTicket(model.TicketID);
        });

        newOrRecycled.PrintBtn.onClick.AddListener(() => {
            GameScript.ButtonClick_PrintTicket(model.TicketID);
        });

        newOrRecycled.DetailsBtn.onClick.AddListener(() => {
            GameScript.ButtonClick_DetailsTicket(model.TicketID);
        });

        if (Static_RuntimeVariable.SelectedGameType == GameType.LC220)
        {
            newOrRecycled.Result.text = Static_Function.GetItemForLC220(model.Result.ToString(), true);
        }
        else
        {
            newOrRecycled.Result.text = model.Result.ToString();
        }

        if (!Static_RuntimeVariable.Retailer_Data.ShowJackpot)
        {
            newOrRecycled.Multiply.text = string.Empty;
        }
        else
        {
            newOrRecycled.Multiply.text = model.JackpotMultiply.ToString();
        }
    }
    #endregion

    #region Called by views
    /// <summary>
    /// Directly binds the content with the list, replacing the previous items.
    /// </summary>
    public void BindDataToGrid(List<RetailerTicketList> newItems)
    {
        // Unlike the other adapters, there is no null check here, so calling this before Start
        // throws.
        Data.List.Clear();
        Data.List.AddRange(newItems);

        Data.NotifyListChangedExternally();
    }
    #endregion
}
