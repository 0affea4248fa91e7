/// <summary>
/// Flash message of a game scene: its text (set in the scene) shows when the window is enabled,
/// and the window hides itself after ShowSeconds.
/// </summary>
public class FlashMsgBox : popupScript
{
    void OnEnable()
    {
        CancelInvoke("HidePopup");
        Invoke("HidePopup", ShowSeconds);
    }
}
