using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using Com.TheFallenGames.OSA.DataHelpers;
using Models;
using Static;
using System.Collections.Generic;

/// <summary>
/// From <see cref="GridParams"/>, only <see cref="GridParams.ConstantSpanCount"/> is used here. Grid settings can be set in the inspector of it's RectTransform
/// </summary>
public class TicketItemGridAdapter : GridAdapter<GridParams, TicketChildItemViewsHolder>
{
    // Helper that directly wraps the list and has a way to notify the adapter when changes are made
    public SimpleDataHelper<TicketPost_Request.TicketDetails> Data { get; private set; }

    #region GridAdapter implementation
    protected override void Start()
    {
        Data = new SimpleDataHelper<TicketPost_Request.TicketDetails>(this);

        // Calling this initializes internal data and prepares the adapter to handle item count changes
        base.Start();
    }

    /// <summary>
    /// Item text is rebuilt on every bind because cells are reused for different played items.
    /// </summary>
    protected override void UpdateCellViewsHolder(TicketChildItemViewsHolder newOrRecycled)
    {
        var model = Data[newOrRecycled.ItemIndex];

        if(Static_RuntimeVariable.SelectedGameType == GameType.LC220)
        {
            newOrRecycled.Item.text = Static_Function.GetItemForLC220(model.Item, true);
        }
        else
        {
            newOrRecycled.Item.text = model.Item;
        }
        
        newOrRecycled.Count.text = model.Point.ToString();
        // PlayType is shown as given. A null value leaves the label empty.
        newOrRecycled.ChanceType.text = model.PlayType;
    }
    #endregion

    #region Called by views
    /// <summary>
    /// Directly binds the content with the list, replacing the previous items.
    /// </summary>
    public void BindDataToGrid(List<TicketPost_Request.TicketDetails> newItems)
    {
        // Data exists only after Start, so binds made before Start are dropped.
        if (Data == null)
            return;

        Data.List.Clear();
        Data.List.AddRange(newItems);

        Data.NotifyListChangedExternally();
    }
    #endregion
}
