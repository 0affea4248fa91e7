using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using Com.TheFallenGames.OSA.DataHelpers;
using System.Collections.Generic;
using static Models.RetailerSaleReport_Response;

/// <summary>
/// The retailer's sale report, one row a day. From <see cref="GridParams"/>, only <see cref="GridParams.ConstantSpanCount"/> is used here. Grid settings can be set in the inspector of it's RectTransform
/// </summary>
public class RetailerSaleReportGridAdapter : GridAdapter<GridParams, RetailerSaleReportViewsHolder>
{
    // Helper that directly wraps the list and has a way to notify the adapter when changes are made
    public SimpleDataHelper<SaleReport> Data { get; private set; }

    #region GridAdapter implementation
    protected override void Start()
    {
        Data = new SimpleDataHelper<SaleReport>(this);

        // Calling this initializes internal data and prepares the adapter to handle item count changes
        base.Start();
    }

    protected override void UpdateCellViewsHolder(RetailerSaleReportViewsHolder newOrRecycled)
    {
        var model = Data[newOrRecycled.ItemIndex];

        newOrRecycled.SaleDate.text = model.SaleDate.ToString("dd-MM-yyyy");
        newOrRecycled.SalePoint.text = model.SalePoint.ToString();
        newOrRecycled.ClaimPoint.text = model.ClaimPoint.ToString();
        newOrRecycled.Commi.text = model.CommiPoint.ToString();
        newOrRecycled.BONUS.text = model.BonusPoint.ToString();
        newOrRecycled.NTP.text = model.NTP.ToString();
    }
    #endregion

    #region Called by views
    /// <summary>
    /// Directly binds the content with the list, replacing the previous items.
    /// </summary>
    public void BindDataToGrid(List<SaleReport> newItems)
    {
        Data.List.Clear();
        Data.List.AddRange(newItems);

        Data.NotifyListChangedExternally();
    }
    #endregion
}
