using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using frame8.Logic.Misc.Visual.UI;
using frame8.Logic.Misc.Other.Extensions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is referenced and used by <see cref="RetailerSaleReportGridAdapter"/>. It holds references to the views that will be updated by it.
/// </summary>
public class RetailerSaleReportViewsHolder : CellViewsHolder
{
	/// <summary>
	/// Each field is filled from the cell prefab by CollectViews, and the report adapter writes to
	/// it for every recycled cell.
	/// </summary>
	public Text SaleDate;
    public Text SalePoint;
    public Text ClaimPoint;
    public Text Commi;
    public Text BONUS;
    public Text NTP;

    /// <summary>
    /// The path strings must match the child object names in the cell prefab, so renaming a child
    /// in the prefab requires changing the matching string here.
    /// </summary>
    public override void CollectViews()
	{
		base.CollectViews();

		views.GetComponentAtPath("SaleDate", out SaleDate);
        views.GetComponentAtPath("SalePoint", out SalePoint);
        views.GetComponentAtPath("ClaimPoint", out ClaimPoint);
        views.GetComponentAtPath("Commi", out Commi);
        views.GetComponentAtPath("BONUS", out BONUS);
        views.GetComponentAtPath("NTP", out NTP);
    }
}
