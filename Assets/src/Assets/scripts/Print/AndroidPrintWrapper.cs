/*
 * Drives a receipt printer on Android through a Java library reached over Unity's Java bridge.
 * Init gets the shared Java printer instance and registers a PrinterCallback that forwards state,
 * error and event codes to the caller's delegates. PrinterList reads the paired devices.
 * SavePrinterAddress stores the chosen address and name in ZPlayerPrefs, and ConnectPrinter later
 * reads that address back to connect. The Print methods each send a fixed sequence of centre,
 * image, text, QR and cut calls, and do nothing unless Static_PrinterVariable.IsConnected is set.
 * All of them share one cached Java object that SavePrinterAddress and Destroy release.
 */
using Static;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.scripts.Print {
    public class AndroidPrintWrapper : MonoBehaviour {
        /// <summary>
        /// Cached Java printer object. Init or the MAndroidJavaObject getter creates it;
        /// SavePrinterAddress and Destroy set it back to null so the next access builds a new one.
        /// </summary>
        private AndroidJavaObject _mAndroidJavaObject;

        /// <summary>
        /// Initialize the Printer
        /// </summary>
        public void Init(Action<int> actionOnState,
                      Action<int> actionOnError,
                      Action<PrinterEvent> actionOnEvent) {
            // The current Android activity, read from UnityPlayer's static field and passed to the
            // library's getInstance factory.
            AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            // getInstance runs only when nothing is cached yet, so a second Init keeps the first
            // callback. The communication mode is cast to int because the Java side takes a
            // primitive.
            if (_mAndroidJavaObject == null) { _mAndroidJavaObject = MAndroidJavaObject.CallStatic<AndroidJavaObject>("getInstance", activity, (int)Static_PrinterVariable.CommunicationMode, new PrinterCallback(actionOnState, actionOnError, actionOnEvent)); }
        }

        #region PrinterList
        /// <summary>
        /// Gets the List of the Printer
        /// </summary>
        public Dictionary<String, String> PrinterList() {

            try {
                // A Java collection of paired devices; null means there is nothing to list.
                var list = MAndroidJavaObject.Call<AndroidJavaObject>("getPairedDevice");

                if (list == null) { return new Dictionary<String, String>(); }
                // Converts the Java collection into an array of device proxies so each one's
                // getName and getAddress can be called.
                var array = list.Call<AndroidJavaObject[]>("toArray");

                if (array == null) { return new Dictionary<String, String>(); }

                Dictionary<String, String> strPrinterList = new Dictionary<String, String>();
                foreach (var item in array) {
                    var name = item.Call<String>("getName");
                    var address = item.Call<String>("getAddress");

                    // Keyed by device address, with the name as value. A second device with the
                    // same address makes Add throw, and the catch below then returns an empty
                    // dictionary.
                    strPrinterList.Add(address, name);
                }
                return strPrinterList;
            } catch (Exception) {
                // Any bridge failure yields an empty dictionary, so a caller sees the same result
                // as when no device is paired.
                return new Dictionary<String, String>();
            }
        }
        #endregion PrinterList

        #region SavePrinterAddress
        /// <summary>
        /// Saves the printer address
        /// </summary>
        /// <param name="printerAddress"></param>
        public void SavePrinterAddress(String printerAddress, string printerName) {
            ZPlayerPrefs.SetString(Static_FixedVariable.key_PrinterAddress, printerAddress);
            ZPlayerPrefs.SetString(Static_FixedVariable.key_PrinterName, printerName);
            // Goes through the getter, which builds an object if none is cached, so destroy always
            // has a target.
            MAndroidJavaObject.Call("destroy");
            // Forces the next access to create a fresh Java object rather than reuse the destroyed
            // one.
            _mAndroidJavaObject = null;
        }
        #endregion SavePrinterAddress
        #region Test Print
        public void TestPrint(string printBrandName) {

            // Prints nothing while the printer is not flagged as connected.
            if (!Static_PrinterVariable.IsConnected || MAndroidJavaObject == null) { return; }

            MAndroidJavaObject.Call("setCenter", true);
            MAndroidJavaObject.Call("printText", printBrandName, false, false, true, true);
            // The same testCutting call closes every print method here, ending the job on the
            // paper.
            MAndroidJavaObject.Call("testCutting");

        }
        #endregion Test Print

        #region Destroy
        public void Destroy() {
            MAndroidJavaObject.Call("destroy");
            _mAndroidJavaObject = null;
            Static_PrinterVariable.HasError = false;
            Static_PrinterVariable.IsConnected = false;
        }
        #endregion Destroy

        #region GetAndroidJavaObject
        /// <summary>
        /// Gets the android java object.
        /// </summary>
        /// <value>The m android java object.</value>
        public AndroidJavaObject MAndroidJavaObject {
            // Lazily builds the object with a plain constructor, not getInstance, so no activity
            // or callback is passed. If any member touches it before Init, Init finds it non-null
            // and skips getInstance.
            get {
                if (_mAndroidJavaObject == null) {
                    _mAndroidJavaObject = new AndroidJavaObject("com.example.hoinprinterlib.HoinPrinter");
                }
                return _mAndroidJavaObject;
            }
        }
        #endregion GetAndroidJavaObject

        /// <summary>
        /// Header, points block, details, QR code and footer are sent in order. A null Details
        /// throws before the detail text is sent, but after the header is already printed.
        /// </summary>
        public void PrintTicket(String printBrandName, String terminalName, string drawName, int gameID, DateTime drawTime, DateTime TicketTime, decimal totalPoint, List<WinPrinting.PrintItems> Details, string barcode, string logo, bool Duplicate, bool DoubleRow = true) {
            if (!Static_PrinterVariable.IsConnected || MAndroidJavaObject == null) { return; }

            MAndroidJavaObject.Call("setCenter", true);
            // The logo image is printed only when a non-empty value is given.
            if (!string.IsNullOrEmpty(logo)) {
                MAndroidJavaObject.Call("printImage", logo, true);
            }
            MAndroidJavaObject.Call("printText", "FOR AMUSEMENT ONLY", false, false, false, true);
            MAndroidJavaObject.Call("printText", printBrandName, false, false, true, true);
            MAndroidJavaObject.Call("printText", drawName, false, false, true, true);
            // One text call carries the whole info block. Times use day-month-two-digit-year with
            // a 12-hour clock and AM/PM designator.
            MAndroidJavaObject.Call("printText", Environment.NewLine + "Terminal Name:   " + terminalName
                + Environment.NewLine + "Game ID:   " + gameID.ToString()
                + Environment.NewLine + "Draw Time:   " + drawTime.ToString("dd-MM-yy hh:mm tt")
                + Environment.NewLine + "Ticket Time:   " + TicketTime.ToString("dd-MM-yy hh:mm tt")
                + Environment.NewLine + "Total Point:   " + totalPoint.ToString()
                , false, false, false, false);
            //Details
            string strDetails = "---------------------" + Environment.NewLine;
            // Each detail renders as Item-Point.
            int Dcount = Details.Count;
            // Two items per line. For 3 items A-1, B-2, C-3 the text is "A-1    B-2", a newline,
            // then "C-3". The odd last item gets no trailing newline, because only the paired
            // branch appends one.
            if (DoubleRow) {
                for (int i = 0; i < Dcount; i += 2) {
                    strDetails += Details[i].Item + "-" + Details[i].Point;
                    if (i < Dcount - 1) {
                        strDetails += "    " + Details[i + 1].Item + "-" + Details[i + 1].Point + Environment.NewLine;
                    }
                }
            } else {
                // One item per line, each ending with a newline.
                for (int i = 0; i < Dcount; i++) {
                    strDetails += Details[i].Item + "-" + Details[i].Point + Environment.NewLine;
                }
            }
            MAndroidJavaObject.Call("printText", strDetails, false, false, false, false);

            // Restores centring after the left-aligned detail block.
            MAndroidJavaObject.Call("setCenter", true);
            if (!string.IsNullOrEmpty(barcode)) {
                // The QR code is printed only for a non-empty barcode, but the Ticket ID line
                // below is always printed, with empty text if there is no barcode.
                MAndroidJavaObject.Call("printQRCode", barcode);
            }
            MAndroidJavaObject.Call("printText", "Ticket ID#" + barcode + Environment.NewLine + "**Ticket not for sale**", false, false, false, true);

            if (Duplicate) {
                // Extra marker line for a reprinted ticket.
                MAndroidJavaObject.Call("printText", "**Duplicate**", false, false, false, true);
            }
            MAndroidJavaObject.Call("testCutting");

        }

        /// <summary>
        /// Uses the same opening as PrintTicket with a CANCEL RECEIPT title. It has no details, QR
        /// code or duplicate marker.
        /// </summary>
        public void PrintCancel(String printBrandName, String terminalName, string drawName, int ticketID, int gameID, DateTime drawtime, decimal playPoint, DateTime cancelTime, string logo) {
            if (!Static_PrinterVariable.IsConnected || MAndroidJavaObject == null) { return; }

            MAndroidJavaObject.Call("setCenter", true);
            if (!string.IsNullOrEmpty(logo)) {
                MAndroidJavaObject.Call("printImage", logo, true);
            }
            MAndroidJavaObject.Call("printText", "FOR AMUSEMENT ONLY", false, false, false, true);
            MAndroidJavaObject.Call("printText", printBrandName, false, false, true, true);
            MAndroidJavaObject.Call("printText", "CANCEL RECEIPT", false, false, true, true);
            MAndroidJavaObject.Call("printText", drawName, false, false, true, true);
            MAndroidJavaObject.Call("printText", "Terminal Name:   " + terminalName
                + Environment.NewLine + "Ticket ID:   " + ticketID.ToString()
                + Environment.NewLine + "Game ID:   " + gameID.ToString()
                + Environment.NewLine + "Draw Time:   " + drawtime.ToString("dd-MM-yy hh:mm tt")
                + Environment.NewLine + "Play Point:   " + playPoint.ToString()
                + Environment.NewLine + "Cancel Time:   " + cancelTime.ToString("dd-MM-yy hh:mm tt")
                , false, false, false, false);
            MAndroidJavaObject.Call("testCutting");
        }
        /// <summary>
        /// Same layout as PrintCancel with a CLAIM RECEIPT title and an added claim-point line.
        /// </summary>
        public void PrintClaim(String printBrandName, String terminalName, string drawName, int ticketID, int gameID, DateTime drawtime, decimal playPoint, decimal claimPoint, DateTime ClaimTime, string logo) {
            if (!Static_PrinterVariable.IsConnected || MAndroidJavaObject == null) { return; }

            MAndroidJavaObject.Call("setCenter", true);
            if (!string.IsNullOrEmpty(logo)) {
                MAndroidJavaObject.Call("printImage", logo, true);
            }
            MAndroidJavaObject.Call("printText", "FOR AMUSEMENT ONLY", false, false, false, true);
            MAndroidJavaObject.Call("printText", printBrandName, false, false, true, true);
            MAndroidJavaObject.Call("printText", "CLAIM RECEIPT", false, false, true, true);
            MAndroidJavaObject.Call("printText", drawName, false, false, true, true);
            MAndroidJavaObject.Call("printText", "Terminal Name:   " + terminalName
                + Environment.NewLine + "Ticket ID:   " + ticketID.ToString()
                + Environment.NewLine + "Game ID:   " + gameID.ToString()
                + Environment.NewLine + "Draw Time:   " + drawtime.ToString("dd-MM-yy hh:mm tt")
                + Environment.NewLine + "Play Point:   " + playPoint.ToString()
                + Environment.NewLine + "Claim Point:   " + claimPoint.ToString()
                + Environment.NewLine + "Claim Time:   " + ClaimTime.ToString("dd-MM-yy hh:mm tt")
                , false, false, false, false);
            MAndroidJavaObject.Call("testCutting");
        }
        /// <summary>
        /// Report dates are printed as day-month-four-digit-year with no time. Only the report time
        /// carries the 12-hour clock.
        /// </summary>
        public void PrintSaleReport(String printBrandName, String retailerCode, string retailerName, DateTime reportDateFrom, DateTime reportDateTo, decimal totalSalePoint, decimal totalClaimPoint, decimal totalCommiPoint, decimal totalBonusPoint, decimal totalNTP, DateTime reportTime, string logo) {
            if (!Static_PrinterVariable.IsConnected || MAndroidJavaObject == null) { return; }

            MAndroidJavaObject.Call("setCenter", true);
            if (!string.IsNullOrEmpty(logo)) {
                MAndroidJavaObject.Call("printImage", logo, true);
            }
            MAndroidJavaObject.Call("printText", "FOR AMUSEMENT ONLY", false, false, false, true);
            MAndroidJavaObject.Call("printText", printBrandName, false, false, true, true);
            MAndroidJavaObject.Call("printText", "RETAILER SALE REPORT", false, false, true, true);
            MAndroidJavaObject.Call("printText", "Retailer Code:   " + retailerCode
                + Environment.NewLine + "Retailer Name:   " + retailerName
                + Environment.NewLine + "Date from :   " + reportDateFrom.ToString("dd-MM-yyyy")
                + Environment.NewLine + "Date To:   " + reportDateTo.ToString("dd-MM-yyyy")
                + Environment.NewLine + "Total Sale Point:   " + totalSalePoint.ToString()
                + Environment.NewLine + "Total Claim Point:   " + totalClaimPoint.ToString()
                + Environment.NewLine + "Total Commi Point:   " + totalCommiPoint.ToString()
                + Environment.NewLine + "Total Bonus Point:   " + totalBonusPoint.ToString()
                + Environment.NewLine + "Total NTP:   " + totalNTP.ToString()
                + Environment.NewLine + "Report Time:   " + reportTime.ToString("dd-MM-yy hh:mm tt")
                , false, false, false, false);
            MAndroidJavaObject.Call("testCutting");
        }

        public void ConnectPrinter() {
            // Reads the address that SavePrinterAddress stored. An empty or missing value means no
            // printer was chosen, and the method returns.
            string printerAddress = ZPlayerPrefs.GetString(Static_FixedVariable.key_PrinterAddress);
            if (string.IsNullOrEmpty(printerAddress)) { return; }
            // The connect call is skipped while an error flag is set; Destroy is the only place
            // here that clears it.
            if (!Static_PrinterVariable.HasError) { MAndroidJavaObject?.Call("connect", printerAddress); }
        }
    }

    /// <summary>
    /// A plain pair of strings: an item label and its points.
    /// </summary>
    public class PrintItems {
        public string Item {
            get;
            set;
        }
        public string Point {
            get;
            set;
        }
    }
}
