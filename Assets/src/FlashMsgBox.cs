/// <summary>
/// Flash message window of a game scene; the game only looks for one.
/// </summary>
public class FlashMsgBox : popupScript { }
