using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using frame8.Logic.Misc.Visual.UI;
using frame8.Logic.Misc.Other.Extensions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is referenced and used by <see cref="TicketItemGridAdapter"/>. It holds references to the views that will be updated by it.
/// </summary>
public class TicketChildItemViewsHolder : CellViewsHolder
{
    public Text Item;
    public Text Count;
    public Text ChanceType;
    public Image backgroundImage;

    /// <summary>
    /// The background image is looked up under "BackgroundImage", so the prefab child must use that
    /// exact name even though the field is named differently.
    /// </summary>
    public override void CollectViews()
    {
        base.CollectViews();

        views.GetComponentAtPath("Item", out Item);
        views.GetComponentAtPath("Count", out Count);
        views.GetComponentAtPath("ChanceType", out ChanceType);
        views.GetComponentAtPath("BackgroundImage", out backgroundImage);
    }
}
