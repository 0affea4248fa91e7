/*
 * Holds references to the texts, images and buttons of one ticket row, found by child name when
 * the cell is built. TicketGridAdapter then refills and rewires them each time the cell is
 * recycled.
 */
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using frame8.Logic.Misc.Visual.UI;
using frame8.Logic.Misc.Other.Extensions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is referenced and used by <see cref="TicketGridAdapter"/>. It holds references to the views that will be updated by it.
/// </summary>
public class TicketViewsHolder : CellViewsHolder
{
    public Text TicketID;
    public Text TicketTime;
    public Text GameID;
    public Text DrawTime;
    public Text PlayPoint;
    public Text WinPoint;
    public Text ClaimPoint;
    /// <summary>
    /// TicketGridAdapter shows this only when the ticket's WinPoint is above zero.
    /// </summary>
    public Image WinCoin;
    /// <summary>
    /// TicketGridAdapter clears and re-adds the listeners of all four buttons on each update, so a
    /// click always acts on the ticket the row now shows.
    /// </summary>
    public Button ClaimBtn;
    public Button CancelBtn;
    public Button PrintBtn;
    public Button DetailsBtn;
    public Image MultiplyCoin;
    public Text Result;
    public Text Multiply;

    /// <summary>
    /// Each path must match a child object's name in the cell prefab. base.CollectViews runs first
    /// because it sets up the views root these lookups search.
    /// </summary>
    public override void CollectViews()
    {
        base.CollectViews();

        views.GetComponentAtPath("TicketID", out TicketID);
        views.GetComponentAtPath("TicketTime", out TicketTime);
        views.GetComponentAtPath("GameID", out GameID);
        views.GetComponentAtPath("DrawTime", out DrawTime);
        views.GetComponentAtPath("PlayPoint", out PlayPoint);
        views.GetComponentAtPath("WinPoint", out WinPoint);
        views.GetComponentAtPath("ClaimPoint", out ClaimPoint);
        views.GetComponentAtPath("WinCoin", out WinCoin);
        views.GetComponentAtPath("ClaimBtn", out ClaimBtn);
        views.GetComponentAtPath("CancelBtn", out CancelBtn);
        views.GetComponentAtPath("PrintBtn", out PrintBtn);
        views.GetComponentAtPath("DetailsBtn", out DetailsBtn);
        views.GetComponentAtPath("MultiplyCoin", out MultiplyCoin);
        views.GetComponentAtPath("Result", out Result);
        views.GetComponentAtPath("Multiply", out Multiply);
    }
}
