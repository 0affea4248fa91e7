using Assets.scripts.Games;
using Assets.scripts.Print;
using Models;
using Static;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Claim window of the game scene: claims the ticket number typed (or scanned) into _BarcodeField
/// at the service, tells the points claimed or the service's reason in txtMessage, credits the
/// balance and prints the claim receipt.
/// </summary>
public class ClaimWindow : MonoBehaviour
{
    [SerializeField] public InputField _BarcodeField;
    [SerializeField] public Text txtMessage;

    public void ToggleWindow(bool show)
    {
        _BarcodeField.text = string.Empty;
        txtMessage.text = string.Empty;
        gameObject.SetActive(show);
    }

    public void ClaimProcess()
    {
        int ticketID;
        if (!int.TryParse(_BarcodeField.text.Trim(), out ticketID) || ticketID < 1)
        {
            txtMessage.text = Static_FixedVariable.Message_InvalidTicketNo;
            return;
        }
        _BarcodeField.text = string.Empty;
        var game = FindObjectOfType<GameController>();
        StartCoroutine(ServiceCall.Send<TicketClaim_Response>(string.Format(Static_ServiceVariable.ServiceURL_TicketClaim, ticketID), true, game._ErrorDialog, response =>
        {
            if (!response.Status)
            {
                txtMessage.text = response.Message;
                return;
            }
            txtMessage.text = Static_FixedVariable.Message_TicketClaimed + response.ClaimPoint;
            Static_RuntimeVariable.Retailer_Data.Balance = response.Balance;
            game.UpdateTotalText();
            var printer = FindObjectOfType<PrintHandler>();
            if (printer != null)
                printer.PrintClaim(response);
        }));
    }
}
