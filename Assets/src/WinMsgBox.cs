using Assets.scripts.Utility;

/// <summary>
/// Tells the points won (manual-spin games) the way a popup does, for ShowSeconds.
/// </summary>
public class WinMsgBox : popupScript
{
    public void ShowWinMsg(string winPoint)
    {
        ShowPopup(winPoint, ErrorSeverity.Success);
    }
}
