using System;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.Utility;
using Models;
using Static;
using UnityEngine;
using WinPrinting;

namespace Assets.scripts.Print
{
    /// <summary>
    /// Prints the receipts: on Android through the Bluetooth printer (the AndroidPrintWrapper on
    /// this object, set up on first use), elsewhere through WinPrint to the default printer. The
    /// printer's callbacks keep Static_PrinterVariable up to date and are told through popupMsg.
    /// </summary>
    public class PrintHandler : MonoBehaviour
    {
        // Printed as the receipts' heading.
        [SerializeField] public string BrandName;
        // Passed on as the logo; an empty one prints no logo.
        [SerializeField] public string Logo = "logo";
        [HideInInspector] public popupScript popupMsg;

        // Printer state reported when connected (Bluetooth service state).
        public const int StateConnected = 3;

        AndroidPrintWrapper androidPrinter;

        static bool IsAndroid { get { return Application.platform == RuntimePlatform.Android; } }

        static string Terminal { get { return Static_RuntimeVariable.Retailer_Data.Code; } }

        AndroidPrintWrapper AndroidPrinter
        {
            get
            {
                if (androidPrinter == null)
                {
                    androidPrinter = GetComponent<AndroidPrintWrapper>();
                    if (androidPrinter == null)
                        androidPrinter = gameObject.AddComponent<AndroidPrintWrapper>();
                    androidPrinter.Init(OnPrinterState, OnPrinterError, OnPrinterEvent);
                }
                return androidPrinter;
            }
        }

        public void ConnectPrinter()
        {
            // WinPrint needs no connection: it prints to the default printer.
            if (!IsAndroid)
                return;
            // No printer chosen yet (no scene chooses one): the first paired one is saved; saving
            // drops the Java object, so it is set up again with the callbacks.
            if (string.IsNullOrEmpty(ZPlayerPrefs.GetString(Static_FixedVariable.key_PrinterAddress)))
                foreach (var printer in AndroidPrinter.PrinterList().Take(1))
                {
                    AndroidPrinter.SavePrinterAddress(printer.Key, printer.Value);
                    AndroidPrinter.Init(OnPrinterState, OnPrinterError, OnPrinterEvent);
                }
            AndroidPrinter.ConnectPrinter();
        }

        /// <summary>
        /// doubleRow puts two items on a row; the game type picks WinPrint's picture set.
        /// </summary>
        public void PrintTicket(string gameName, int gameID, DateTime drawTime, DateTime ticketTime, decimal totalPoint, List<TicketPost_Request.TicketDetails> details, string ticketID, bool duplicate, bool doubleRow, GameType gameType)
        {
            var items = details.Select(x => new WinPrinting.PrintItems { Item = x.Item, Point = x.Point.ToString() }).ToList();
            Print(() => AndroidPrinter.PrintTicket(BrandName, Terminal, gameName, gameID, drawTime, ticketTime, totalPoint, items, ticketID, Logo, duplicate, doubleRow),
                () => new WinPrint().PrintTicket(BrandName, Terminal, gameName, gameID, drawTime, ticketTime, totalPoint, items, ticketID, Logo, duplicate, doubleRow, ImageSet(gameType)));
        }

        public void PrintClaim(TicketClaim_Response r)
        {
            Print(() => AndroidPrinter.PrintClaim(BrandName, Terminal, r.GameName, r.TicketID, r.GameID, r.DrawTime, r.SalePoint, r.ClaimPoint, r.ActionTime, Logo),
                () => new WinPrint().PrintClaim(BrandName, Terminal, r.GameName, r.TicketID, r.GameID, r.DrawTime, r.SalePoint, r.ClaimPoint, r.ActionTime, Logo));
        }

        public void PrintCancel(TicketClaim_Response r)
        {
            Print(() => AndroidPrinter.PrintCancel(BrandName, Terminal, r.GameName, r.TicketID, r.GameID, r.DrawTime, r.SalePoint, r.ActionTime, Logo),
                () => new WinPrint().PrintCancel(BrandName, Terminal, r.GameName, r.TicketID, r.GameID, r.DrawTime, r.SalePoint, r.ActionTime, Logo));
        }

        /// <summary>
        /// The report's totals over the days from and to, printed now.
        /// </summary>
        public void PrintSaleReport(RetailerSaleReport_Response r, DateTime from, DateTime to)
        {
            var t = r.Total;
            Print(() => AndroidPrinter.PrintSaleReport(BrandName, Terminal, r.RetailerName, from, to, t.SalePoint, t.ClaimPoint, t.CommiPoint, t.BonusPoint, t.NTP, DateTime.Now, Logo),
                () => new WinPrint().PrintSaleReport(BrandName, Terminal, r.RetailerName, from, to, t.SalePoint, t.ClaimPoint, t.CommiPoint, t.BonusPoint, t.NTP, DateTime.Now, Logo));
        }

        static WinPrint.ImagePrint ImageSet(GameType gameType)
        {
            switch (gameType)
            {
                case GameType.LC10: return WinPrint.ImagePrint.LC10;
                case GameType.LC12: return WinPrint.ImagePrint.LC12;
                case GameType.Card_Joker: return WinPrint.ImagePrint.Card_Joker;
                default: return WinPrint.ImagePrint.Blank;
            }
        }

        void Print(Action onAndroid, Action onOther)
        {
            // A receipt that cannot be printed is told; what it is for stays done.
            try
            {
                if (!IsAndroid)
                    onOther();
                else if (Static_PrinterVariable.IsConnected)
                    onAndroid();
                else
                    Popup(Static_FixedVariable.Message_PrinterDisconnected, ErrorSeverity.Warning);
            }
            catch (Exception e)
            {
                Popup(Static_FixedVariable.Message_PrinterError + e.Message, ErrorSeverity.Danger);
            }
        }

        void Popup(string message, ErrorSeverity severity)
        {
            if (popupMsg != null)
                popupMsg.ShowPopup(message, severity);
        }

        void OnPrinterState(int state)
        {
            bool connected = state == StateConnected;
            if (connected != Static_PrinterVariable.IsConnected)
                Popup(connected ? Static_FixedVariable.Message_PrinterConnected : Static_FixedVariable.Message_PrinterDisconnected, ErrorSeverity.Info);
            Static_PrinterVariable.IsConnected = connected;
        }

        // An error keeps the printer from connecting until it is destroyed (AndroidPrintWrapper).
        void OnPrinterError(int error)
        {
            Static_PrinterVariable.HasError = true;
            Static_PrinterVariable.IsConnected = false;
            Popup(Static_FixedVariable.Message_PrinterError + error, ErrorSeverity.Danger);
        }

        void OnPrinterEvent(PrinterEvent printerEvent)
        {
            Debug.Log("Printer event: " + printerEvent.Event);
        }
    }
}
