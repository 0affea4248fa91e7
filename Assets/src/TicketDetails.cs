using System;
using Assets.scripts.Print;
using Assets.scripts.Utility;
using Models;
using Static;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Script of the ticket-details scene: lists the retailer's tickets (the grid's row buttons call
/// back with the ticket id), shows a ticket's items, claims, cancels (before its draw) and
/// reprints a ticket marked duplicate, shows and prints the retailer's sale report over the days
/// chosen on the report page, and goes back to the game scene it came from.
/// </summary>
public class TicketDetails : MonoBehaviour
{
    [SerializeField] public TicketGridAdapter TicketGrid;
    [SerializeField] public TicketItemGridAdapter TicketItemGrid;
    [SerializeField] public GameObject DetailsWindow;
    [SerializeField] public Text txtBalance;
    [SerializeField] public popupScript _PopupMessageBox;
    [SerializeField] public ErrorMessageBox _ErrorDialog;
    // The report page: the first and last day, a row a day and the totals.
    [SerializeField] public DateSelector ReportFrom;
    [SerializeField] public DateSelector ReportTo;
    [SerializeField] public RetailerSaleReportGridAdapter ReportGrid;
    [SerializeField] public Text txtReportTotal;

    PrintHandler printController;

    void Start()
    {
        printController = FindObjectOfType<PrintHandler>();
        if (printController != null)
            printController.popupMsg = _PopupMessageBox;
        ShowBalance();
        LoadTickets();
    }

    void LoadTickets()
    {
        StartCoroutine(ServiceCall.Send<RetailerTicketList_Response>(Static_ServiceVariable.ServiceURL_TicketList, false, _ErrorDialog, response =>
        {
            if (response.Status)
                TicketGrid.BindDataToGrid(response.datalist);
            else
                _PopupMessageBox.ShowPopup(response.Message, ErrorSeverity.Warning);
        }));
    }

    void ShowBalance()
    {
        txtBalance.text = Static_RuntimeVariable.Retailer_Data.Balance.ToString("0.####");
    }

    // The ticket whose details are open: Key_CancelTicket cancels it.
    int detailsTicketID;

    void Update()
    {
        if (Input.anyKeyDown && Input.GetKeyDown(Static_Keyboard.Key_CancelTicket) && DetailsWindow.activeSelf)
            ButtonClick_CancelTicket(detailsTicketID);
    }

    public void ButtonClick_DetailsTicket(int ticketID)
    {
        detailsTicketID = ticketID;
        // Shown before the answer comes, so that the item grid has started when it is bound.
        DetailsWindow.SetActive(true);
        StartCoroutine(ServiceCall.Send<RetailerTicketDetails_Response>(string.Format(Static_ServiceVariable.ServiceURL_TicketDetails, ticketID), false, _ErrorDialog, response =>
        {
            if (response.Status)
                TicketItemGrid.BindDataToGrid(response.datalist);
            else
                _PopupMessageBox.ShowPopup(response.Message, ErrorSeverity.Warning);
        }));
    }

    public void ButtonClick_CloseDetails()
    {
        DetailsWindow.SetActive(false);
    }

    public void ButtonClick_ClaimTicket(int ticketID)
    {
        TicketAction(Static_ServiceVariable.ServiceURL_TicketClaim, ticketID, true);
    }

    public void ButtonClick_CancelTicket(int ticketID)
    {
        TicketAction(Static_ServiceVariable.ServiceURL_TicketCancel, ticketID, false);
    }

    // Claim or cancel: the balance follows, the receipt is printed and the list reloaded.
    void TicketAction(string url, int ticketID, bool claim)
    {
        StartCoroutine(ServiceCall.Send<TicketClaim_Response>(string.Format(url, ticketID), true, _ErrorDialog, response =>
        {
            if (!response.Status)
            {
                _PopupMessageBox.ShowPopup(response.Message, ErrorSeverity.Warning);
                return;
            }
            Static_RuntimeVariable.Retailer_Data.Balance = response.Balance;
            ShowBalance();
            _PopupMessageBox.ShowPopup(claim ? Static_FixedVariable.Message_TicketClaimed + response.ClaimPoint : Static_FixedVariable.Message_TicketCancelled + response.SalePoint, ErrorSeverity.Success);
            if (printController != null)
            {
                if (claim)
                    printController.PrintClaim(response);
                else
                    printController.PrintCancel(response);
            }
            LoadTickets();
        }));
    }

    /// <summary>
    /// Prints the ticket again, marked duplicate, with its items as the game scene prints them.
    /// </summary>
    public void ButtonClick_PrintTicket(int ticketID)
    {
        StartCoroutine(ServiceCall.Send<RetailerTicketDetails_Response>(string.Format(Static_ServiceVariable.ServiceURL_TicketDetails, ticketID), false, _ErrorDialog, r =>
        {
            if (!r.Status)
            {
                _PopupMessageBox.ShowPopup(r.Message, ErrorSeverity.Warning);
                return;
            }
            if (printController == null)
                return;
            var gameType = Static_FixedVariable.GameTypeByGameTypeID(r.GameTypeID);
            var details = Static_Function.ItemListOrderForPrint(r.datalist, gameType);
            details.ForEach(x => x.Item = gameType == GameType.LCHorse ? x.Item + "-" + Static_Function.GetHorseNameByResult(x.Item)
                : gameType == GameType.LC220 ? Static_Function.GetItemForLC220(x.Item, true)
                : gameType == GameType.Andar_Bahar ? Static_Function.GetBoardNameByChance(x.ChanceID) + x.Item : x.Item);
            printController.PrintTicket(r.GameName, r.GameID, r.DrawTime, r.TicketTime, r.SalePoint, details, r.TicketID.ToString(), true, gameType != GameType.LCHorse && gameType != GameType.LC220, gameType);
        }));
    }

    public void ButtonClick_ShowReport()
    {
        LoadReport((r, from, to) =>
        {
            ReportGrid.BindDataToGrid(r.datalist);
            txtReportTotal.text = "Sale: " + r.Total.SalePoint + "  Claim: " + r.Total.ClaimPoint + "  Commi: " + r.Total.CommiPoint + "  Bonus: " + r.Total.BonusPoint + "  NTP: " + r.Total.NTP;
        });
    }

    public void ButtonClick_PrintReport()
    {
        LoadReport((r, from, to) =>
        {
            if (printController != null)
                printController.PrintSaleReport(r, from, to);
        });
    }

    // The report over the chosen days; a refusal is shown as its message.
    void LoadReport(Action<RetailerSaleReport_Response, DateTime, DateTime> onReport)
    {
        DateTime from = ReportFrom.SelectedDate, to = ReportTo.SelectedDate;
        StartCoroutine(ServiceCall.Send<RetailerSaleReport_Response>(string.Format(Static_ServiceVariable.ServiceURL_RetailerSaleReport, from.ToString("yyyy-MM-dd"), to.ToString("yyyy-MM-dd")), false, _ErrorDialog, response =>
        {
            if (response.Status)
                onReport(response, from, to);
            else
                _PopupMessageBox.ShowPopup(response.Message, ErrorSeverity.Warning);
        }));
    }

    public void ButtonClick_Back()
    {
        SceneManager.LoadScene(Static_FixedVariable.SceneNameByGameTypeID(Static_RuntimeVariable.Common_Request.GameTypeID));
    }

    /// <summary>
    /// Ethernet errors return to the login scene, Server and Danger reload this scene; the dialog
    /// is closed in every case.
    /// </summary>
    public void OnSystemError_Handler(ErrorCategory errorCategory)
    {
        if (errorCategory == ErrorCategory.Ethernet)
            SceneManager.LoadScene(Static_FixedVariable.SceneName_Login);
        else if (errorCategory == ErrorCategory.Server || errorCategory == ErrorCategory.Danger)
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        _ErrorDialog.CloseError();
    }
}
