using Assets.scripts.Utility;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short message over the scene: shows the text on a background coloured by severity and hides
/// itself after ShowSeconds. A new message replaces the one shown and restarts the time.
/// </summary>
public class popupScript : MonoBehaviour
{
    [SerializeField] public Text txtMessage;
    [SerializeField] public Image imgBackground;
    [SerializeField] public float ShowSeconds = 2;

    public void ShowPopup(string message, ErrorSeverity severity)
    {
        txtMessage.text = message;
        if (imgBackground != null)
            imgBackground.color = SeverityColor(severity);
        gameObject.SetActive(true);
        CancelInvoke("HidePopup");
        Invoke("HidePopup", ShowSeconds);
    }

    protected void HidePopup()
    {
        gameObject.SetActive(false);
    }

    public static Color SeverityColor(ErrorSeverity severity)
    {
        switch (severity)
        {
            case ErrorSeverity.Success: return Color.green;
            case ErrorSeverity.Warning: return Color.yellow;
            case ErrorSeverity.Danger: return Color.red;
            default: return Color.white;
        }
    }
}
