/*
 * Prints cancel receipts, claim receipts, a retailer sale report and game tickets on a narrow page
 * through System.Drawing.Printing. Each public Print method copies its arguments into instance
 * fields, sets _SelectedReport to the wanted layout, and then runs a PrintDocument whose PrintPage
 * event is handled by printHandler. printHandler reads those shared fields to draw a common header
 * and then the chosen layout's body, moving a running Top coordinate down after each line. Ticket
 * bodies can add a small picture per item, looked up by GetImageByItemName, and a Code128 barcode.
 * All state lives in fields, so fields that the current call does not set keep values from earlier
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using Zen.Barcode;


namespace WinPrinting
{
    /// <summary>
    /// The instance is stateful: each Print call overwrites the fields its layout needs and prints
    /// at once, so one instance should not be used for two print calls at the same time.
    /// </summary>
    public class WinPrint
    {
        /// <summary>
        /// Fonts are created once per instance and reused on every page; the brand font is the
        /// largest, and the 7-point small font is used for the amusement line and the ticket
        /// footers.
        /// </summary>
        Font _printFontHeader = new Font("Arial", 11, FontStyle.Bold);
        Font _printFontHeaderbrand = new Font("Arial", 15, FontStyle.Bold);
        Font _printFontReportName = new Font("Arial", 10, FontStyle.Regular);
        Font _printFontReportDatas = new Font("Arial", 8, FontStyle.Regular);
        Font _printFontDetailsData = new Font("Arial", 9, FontStyle.Bold);
        Font _printFontReportDatasBold = new Font("Arial", 9, FontStyle.Bold);
        Font _printFontSmall = new Font("Arial", 7, FontStyle.Bold);
        Font _printBarcode = new Font("Arial", 10, FontStyle.Bold);

        int intMargin = 10;
        int intDocumentSize = 200;
        /// <summary>
        /// Vertical advances added to Top after a line: small for data rows, medium after titles, a
        /// separate one after the brand line, and the large value is not read by printHandler.
        /// </summary>
        int intOffset_Small = 18;
        int intOffset_Medium = 25;
        int intOffset_Mediumbrand = 27;
        int intOffset_Large = 40;
        /// <summary>
        /// Height handed to the barcode drawer, and also the amount Top moves down after the
        /// barcode image.
        /// </summary>
        int intBarcodeHeight = 25;
        /// <summary>
        /// The logo is drawn at 64 by 64 and item pictures at 24 by 24; a picture row advances 18 +
        /// 24 / 2 = 30 instead of 18.
        /// </summary>
        int _logoSize = 64;
        int _itemImageSize = 24;

        /// <summary>
        /// Fields shared between the Print methods and printHandler; some are reused across
        /// layouts, for example _terminalName holds the retailer name and _claimPoint the total
        /// claim in the sale report, and _totalSalePoint holds the ticket total.
        /// </summary>
        string _printBrandName;
        string _retailerCode;
        string _terminalName;
        string _drawName;
        int _ticketID;
        int _gameID;
        DateTime _drawTime;
        decimal _playPoint;
        DateTime _cancelTime;
        decimal _claimPoint;
        DateTime _claimTime;
        DateTime _reportDateFrom;
        DateTime _reportDateTo;
        DateTime _reportTime;
        decimal _totalSalePoint;
        decimal _totalCommiPoint;
        decimal _totalBonusPoint;
        decimal _totalNTP;
        DateTime _ticketTime;
        string _barcode;
        string _logo;

        /// <summary>
        /// Ticket and report switches: a duplicate marker, the bonus line in the sale report, and
        /// two items per line instead of one.
        /// </summary>
        bool _DuplicatePrint;
        bool _PrintOptrCommi;
        bool _DoubleRow;
        /// <summary>
        /// The ticket's item list, kept by reference and read only while the page is drawn.
        /// </summary>
        List<PrintItems> _details;

        /// <summary>
        /// Picks the branch of the switch in printHandler.
        /// </summary>
        enum ReportType { CancelPrint, ClaimPrint, ReportPrint, TicketPrint }

        ReportType _SelectedReport;

        /// <summary>
        /// Picks the picture set for ticket items; Blank draws no pictures and uses the text-only
        /// column positions.
        /// </summary>
        public enum ImagePrint { LC10, LC12, Card_Joker, Blank }

        ImagePrint _imagePrint;

        /// <summary>
        /// Stores the cancel data and prints one page; pd.Print runs the PrintPage handler during
        /// the call, and since printHandler never sets HasMorePages only a single page is produced.
        /// </summary>
        public void PrintCancel(string printBrandName, string terminalName, string drawName, int ticketID, int gameID, DateTime drawtime, decimal playPoint, DateTime cancelTime, string logo)
        {

            _printBrandName = printBrandName;
            _terminalName = terminalName;
            _drawName = drawName;
            _ticketID = ticketID;
            _gameID = gameID;
            _drawTime = drawtime;
            _playPoint = playPoint;
            _cancelTime = cancelTime;
            _logo = logo;

            // Must be set before Print, because printHandler chooses its layout from this field
            // when the page event fires.
            _SelectedReport = ReportType.CancelPrint;
            using (PrintDocument pd = new PrintDocument())
            {
                // printHandler positions content with intMargin itself and does not read
                // MarginBounds, so these settings do not move the drawn lines.
                pd.DefaultPageSettings.Margins.Left = intMargin;
                pd.DefaultPageSettings.Margins.Right = intMargin;
                pd.DefaultPageSettings.Margins.Top = intMargin;
                pd.DefaultPageSettings.Margins.Bottom = intMargin;
                // Without this subscription Print would emit a blank page.
                pd.PrintPage += new PrintPageEventHandler(printHandler);
                pd.Print();
            }
        }

        /// <summary>
        /// Same flow as PrintCancel with claim amount and claim time added; _cancelTime and
        /// _ticketID from earlier calls are left as they were, though _ticketID is overwritten
        /// here.
        /// </summary>
        public void PrintClaim(string printBrandName, string terminalName, string drawName, int ticketID, int gameID, DateTime drawtime, decimal playPoint, decimal claimPoint, DateTime ClaimTime, string logo)
        {
            _printBrandName = printBrandName;
            _terminalName = terminalName;
            _drawName = drawName;
            _ticketID = ticketID;
            _gameID = gameID;
            _drawTime = drawtime;
            _playPoint = playPoint;
            _claimPoint = claimPoint;
            _claimTime = ClaimTime;
            _logo = logo;
            // Set last, before the document is created, so the handler reads the claim layout.
            _SelectedReport = ReportType.ClaimPrint;

            using (PrintDocument pd = new PrintDocument())
            {
                pd.DefaultPageSettings.Margins.Left = intMargin;
                pd.DefaultPageSettings.Margins.Right = intMargin;
                pd.DefaultPageSettings.Margins.Top = intMargin;
                pd.DefaultPageSettings.Margins.Bottom = intMargin;
                pd.PrintPage += new PrintPageEventHandler(printHandler);
                pd.Print();
            }
        }

        /// <summary>
        /// Stores sale report totals; retailerName is kept in _terminalName and totalClaimPoint in
        /// _claimPoint, the fields the report branch reads, and PrintOptrCommi (true by default)
        /// decides whether the bonus line is printed.
        /// </summary>
        public void PrintSaleReport(string printBrandName, string retailerCode, string retailerName, DateTime reportDateFrom, DateTime reportDateTo, decimal totalSalePoint, decimal totalClaimPoint, decimal totalCommiPoint, decimal totalBonusPoint, decimal totalNTP, DateTime reportTime, string logo, bool PrintOptrCommi = true)
        {
            _printBrandName = printBrandName;
            _retailerCode = retailerCode;
            _terminalName = retailerName;
            _reportDateFrom = reportDateFrom;
            _reportDateTo = reportDateTo;
            _totalSalePoint = totalSalePoint;
            _claimPoint = totalClaimPoint;
            _totalCommiPoint = totalCommiPoint;
            _totalBonusPoint = totalBonusPoint;
            _totalNTP = totalNTP;
            _reportTime = reportTime;
            _logo = logo;
            _SelectedReport = ReportType.ReportPrint;
            _PrintOptrCommi = PrintOptrCommi;
            // The using block disposes the document once Print returns.
            using (PrintDocument pd = new PrintDocument())
            {
                pd.DefaultPageSettings.Margins.Left = intMargin;
                pd.DefaultPageSettings.Margins.Right = intMargin;
                pd.DefaultPageSettings.Margins.Top = intMargin;
                pd.DefaultPageSettings.Margins.Bottom = intMargin;
                pd.PrintPage += new PrintPageEventHandler(printHandler);
                pd.Print();
            }
        }

        /// <summary>
        /// Stores ticket data; Details is kept by reference, so changes to that list before Print
        /// returns would show on the page; DoubleRow defaults to two items per line and imagePrint
        /// to Blank, meaning no pictures. _ticketID is not set here and the ticket layout does not
        /// print it.
        /// </summary>
        public void PrintTicket(string printBrandName, string terminalName, string drawName, int gameID, DateTime drawTime, DateTime TicketTime, decimal totalPoint, List<PrintItems> Details, string barcode, string logo, bool Duplicate, bool DoubleRow = true, ImagePrint imagePrint = ImagePrint.Blank)
        {
            _printBrandName = printBrandName;
            _terminalName = terminalName;
            _drawName = drawName;
            _gameID = gameID;
            _drawTime = drawTime;
            _ticketTime = TicketTime;
            _totalSalePoint = totalPoint;
            _details = Details;
            _barcode = barcode;
            _logo = logo;
            _DuplicatePrint = Duplicate;
            _SelectedReport = ReportType.TicketPrint;
            _DoubleRow = DoubleRow;
            _imagePrint = imagePrint;
            using (PrintDocument pd = new PrintDocument())
            {
                pd.DefaultPageSettings.Margins.Left = intMargin;
                pd.DefaultPageSettings.Margins.Right = intMargin;
                pd.DefaultPageSettings.Margins.Top = intMargin;
                pd.DefaultPageSettings.Margins.Bottom = intMargin;
                pd.PrintPage += new PrintPageEventHandler(printHandler);
                pd.Print();
            }
        }

        /// <summary>
        /// Draws the whole page from the fields: header first, then one layout, advancing Top after
        /// every element so elements stack downward from the top margin.
        /// </summary>
        private void printHandler(object sender, PrintPageEventArgs e)
        { // -- PaintPage Event.
            int Left = intMargin; // -- the left margin.
            int Top = intMargin; // -- the top margin.
            SizeF length;
            // With the default sizes, Top goes from 10 to 74 after the logo, so the amusement line
            // sits below it.
            if (!string.IsNullOrEmpty(_logo))
            {
                // The _logo string only switches the logo on or off; the picture always comes from
                // the embedded logo resource. It is centered on the 200-unit width: (200 - 64) / 2
                // = 68, and the lines below start under it.
                Image i = Properties.Resources.logo;
                e.Graphics.DrawImage(i, (intDocumentSize - _logoSize) / 2, Top, _logoSize, _logoSize);
                i.Dispose();
                Top += _logoSize;
            }

            // Every centered line is measured first so its width can be taken from 200; text wider
            // than 200 would get a negative x and start left of the margin.
            length = e.Graphics.MeasureString("FOR AMUSEMENT ONLY", this._printFontSmall);
            e.Graphics.DrawString("FOR AMUSEMENT ONLY", this._printFontSmall, Brushes.Black, ((intDocumentSize - length.Width) / 2), Top);
            Top += intOffset_Small;

            // The brand line uses the 15-point font and is followed by its own 27-unit advance.
            length = e.Graphics.MeasureString(_printBrandName, this._printFontHeaderbrand);
            e.Graphics.DrawString(_printBrandName, this._printFontHeaderbrand, Brushes.Black, ((intDocumentSize - length.Width) / 2), Top);

            Top += intOffset_Mediumbrand;

            // Only the branch for the last Print call runs; each branch ends without moving Top
            // after its final line, since nothing else is drawn.
            switch (_SelectedReport)
            {
                // Cancel layout: centered title and draw name, then left-aligned label and value
                // lines.
                case ReportType.CancelPrint:
                    SizeF lngthCancelTitle;
                    lngthCancelTitle = e.Graphics.MeasureString("CANCEL RECEIPT", this._printFontReportName);
                    e.Graphics.DrawString("CANCEL RECEIPT", this._printFontReportName, Brushes.Black, ((intDocumentSize - lngthCancelTitle.Width) / 2), Top);
                    Top += intOffset_Medium;

                    SizeF drawNameSizeCancel = e.Graphics.MeasureString(_drawName, this._printFontHeader);
                    e.Graphics.DrawString(_drawName, this._printFontHeader, Brushes.Black, ((intDocumentSize - drawNameSizeCancel.Width) / 2), Top);
                    Top += intOffset_Medium;

                    e.Graphics.DrawString("Terminal Name:   " + _terminalName, this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    e.Graphics.DrawString("Ticket ID:   " + _ticketID.ToString(), this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    e.Graphics.DrawString("Game ID:   " + _gameID.ToString(), this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    // Times print as two-digit day, month and year with a 12-hour clock and an
                    // AM/PM marker, which follows the current culture.
                    e.Graphics.DrawString("Draw Time:   " + _drawTime.ToString("dd-MM-yy hh:mm tt"), this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    e.Graphics.DrawString("Play Point:   " + _playPoint.ToString(), this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    e.Graphics.DrawString("Cancel Time:   " + _cancelTime.ToString("dd-MM-yy hh:mm tt"), this._printFontReportDatas, Brushes.Black, Left, Top);
                    break;

                // Claim layout: like the cancel layout but with claim amount and time in place of
                // the cancel time.
                case ReportType.ClaimPrint:
                    SizeF lngthClaimTitle;
                    lngthClaimTitle = e.Graphics.MeasureString("CLAIM RECEIPT", this._printFontReportName);
                    e.Graphics.DrawString("CLAIM RECEIPT", this._printFontReportName, Brushes.Black, ((intDocumentSize - lngthClaimTitle.Width) / 2), Top);
                    Top += intOffset_Medium;

                    SizeF drawNameSizeClaim = e.Graphics.MeasureString(_drawName, this._printFontHeader);
                    e.Graphics.DrawString(_drawName, this._printFontHeader, Brushes.Black, ((intDocumentSize - drawNameSizeClaim.Width) / 2), Top);
                    // Here the draw name advances by the small offset, so the data lines below
                    // start closer to it than in the cancel layout.
                    Top += intOffset_Small;

                    e.Graphics.DrawString("Terminal Name:   " + _terminalName, this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    e.Graphics.DrawString("Ticket ID:   " + _ticketID.ToString(), this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    e.Graphics.DrawString("Game ID:   " + _gameID.ToString(), this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    e.Graphics.DrawString("Draw Time:   " + _drawTime.ToString("dd-MM-yy hh:mm tt"), this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    e.Graphics.DrawString("Play Point:   " + _playPoint.ToString(), this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    e.Graphics.DrawString("Claim Point:   " + _claimPoint.ToString(), this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    e.Graphics.DrawString("Claim Time:   " + _claimTime.ToString("dd-MM-yy hh:mm tt"), this._printFontReportDatas, Brushes.Black, Left, Top);
                    break;

                // Sale report layout: title, retailer lines, date range and totals, with no draw
                // name.
                case ReportType.ReportPrint:
                    SizeF lngthReportTitle;
                    lngthReportTitle = e.Graphics.MeasureString("RETAILER SALE REPORT", this._printFontReportName);
                    e.Graphics.DrawString("RETAILER SALE REPORT", this._printFontReportName, Brushes.Black, ((intDocumentSize - lngthReportTitle.Width) / 2), Top);
                    Top += intOffset_Medium;

                    e.Graphics.DrawString("Retailer Code:   " + _retailerCode, this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    e.Graphics.DrawString("Retailer Name:   " + _terminalName, this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    // Report dates use a four-digit year and no time of day.
                    e.Graphics.DrawString("Date from :   " + _reportDateFrom.ToString("dd-MM-yyyy"), this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    e.Graphics.DrawString("Date To:   " + _reportDateTo.ToString("dd-MM-yyyy"), this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    e.Graphics.DrawString("Total Sale Point:   " + _totalSalePoint.ToString(), this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    e.Graphics.DrawString("Total Claim Point:   " + _claimPoint.ToString(), this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    e.Graphics.DrawString("Total Commi Point:   " + _totalCommiPoint.ToString(), this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;

                    // When the flag is false the bonus line is skipped and the NTP line moves up
                    // 18 units.
                    if (_PrintOptrCommi)
                    {
                        e.Graphics.DrawString("Total Bonus Point:   " + _totalBonusPoint.ToString(), this._printFontReportDatas, Brushes.Black, Left, Top);
                        Top += intOffset_Small;
                    }

                    e.Graphics.DrawString("Total NTP:   " + _totalNTP.ToString(), this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    e.Graphics.DrawString("Report Time:   " + _reportTime.ToString("dd-MM-yy hh:mm tt"), this._printFontReportDatas, Brushes.Black, Left, Top);
                    break;

                // Ticket layout: no title; draw name, ticket data, an item table, an optional
                // barcode and footer lines.
                case ReportType.TicketPrint:
                    SizeF drawNameSize = e.Graphics.MeasureString(_drawName, this._printFontHeader);
                    e.Graphics.DrawString(_drawName, this._printFontHeader, Brushes.Black, ((intDocumentSize - drawNameSize.Width) / 2), Top);
                    Top += intOffset_Small;

                    e.Graphics.DrawString("Terminal Name:   " + _terminalName, this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    e.Graphics.DrawString("Game ID:   " + _gameID.ToString(), this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    // Ticket times include seconds, unlike the receipt layouts.
                    e.Graphics.DrawString("Draw Time:   " + _drawTime.ToString("dd-MM-yy hh:mm:ss tt"), this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    e.Graphics.DrawString("Ticket Time:   " + _ticketTime.ToString("dd-MM-yy hh:mm:ss tt"), this._printFontReportDatas, Brushes.Black, Left, Top);
                    Top += intOffset_Small;
                    // The total uses the bold data font so it stands out from the other data
                    // lines.
                    e.Graphics.DrawString("Total Point:   " + _totalSalePoint.ToString(), this._printFontReportDatasBold, Brushes.Black, Left, Top);
                    Top += intOffset_Small;

                    // Column width for the item table; with Left at 10, double-row columns start
                    // at 10, 60, 110 and 160, and the single-row Point column at 110.
                    int lngthItemSubject = 50;

                    if (_DoubleRow)
                    {
                        e.Graphics.DrawString("Item", this._printFontReportDatasBold, Brushes.Black, Left, Top);
                        e.Graphics.DrawString("Point", this._printFontReportDatasBold, Brushes.Black, Left + lngthItemSubject, Top);
                        e.Graphics.DrawString("Item", this._printFontReportDatasBold, Brushes.Black, Left + (lngthItemSubject * 2), Top);
                        e.Graphics.DrawString("Point", this._printFontReportDatasBold, Brushes.Black, Left + (lngthItemSubject * 3), Top);
                    }
                    else
                    {
                        e.Graphics.DrawString("Item", this._printFontReportDatasBold, Brushes.Black, Left, Top);
                        e.Graphics.DrawString("Point", this._printFontReportDatasBold, Brushes.Black, Left + lngthItemSubject + lngthItemSubject, Top);
                    }
                    Top += intOffset_Small;

                    // _details must not be null here, or Count throws; an empty list prints only
                    // the column headers.
                    int intCount = _details.Count;


                    // Double-row mode puts item i in the left pair and item i + 1 in the right
                    // pair; with five items i takes 0, 2 and 4, giving three lines, and the last
                    // holds only item 4.
                    if (_DoubleRow)
                    {
                        if (_imagePrint != ImagePrint.Blank)
                        {
                            // Picture rows: each item's picture sits at its column start and the
                            // item text is shifted right by the picture width.
                            for (int i = 0; i < intCount; i = i + 2)
                            {
                                //image 1
                                using (Image itemImage = GetImageByItemName(_details[i].Item, _imagePrint))
                                    if (itemImage != null)
                                        e.Graphics.DrawImage(itemImage, Left, Top, _itemImageSize, _itemImageSize);
                                // With Left at 10 the item text starts at 34 while Point stays at
                                // 60, leaving 26 units for the item label.
                                e.Graphics.DrawString(_details[i].Item, this._printFontDetailsData, Brushes.Black, Left + _itemImageSize, Top);
                                e.Graphics.DrawString(_details[i].Point, this._printFontDetailsData, Brushes.Black, Left + lngthItemSubject, Top);

                                //image 2
                                if (i < intCount - 1)
                                {
                                    // The guard above stops reading past the end when the count is
                                    // odd; the right picture sits at Left + 100.
                                    using (Image itemImage = GetImageByItemName(_details[i + 1].Item, _imagePrint))
                                        if (itemImage != null)
                                            e.Graphics.DrawImage(itemImage, Left + lngthItemSubject * 2, Top, _itemImageSize, _itemImageSize);
                                    e.Graphics.DrawString(_details[i + 1].Item, this._printFontDetailsData, Brushes.Black, Left + lngthItemSubject * 2 + _itemImageSize, Top);
                                    e.Graphics.DrawString(_details[i + 1].Point, this._printFontDetailsData, Brushes.Black, Left + lngthItemSubject * 3, Top);
                                }
                                // Adds half a picture height to the normal advance so the 24-unit
                                // pictures do not overlap the next line.
                                Top += intOffset_Small + _itemImageSize / 2;
                            }
                        }
                        else
                        {
                            // Text-only double rows use the plain column positions with the
                            // standard 18-unit advance.
                            for (int i = 0; i < intCount; i = i + 2)
                            {
                                e.Graphics.DrawString(_details[i].Item, this._printFontDetailsData, Brushes.Black, Left, Top);
                                e.Graphics.DrawString(_details[i].Point, this._printFontDetailsData, Brushes.Black, Left + lngthItemSubject, Top);

                                if (i < intCount - 1)
                                {
                                    e.Graphics.DrawString(_details[i + 1].Item, this._printFontDetailsData, Brushes.Black, Left + lngthItemSubject * 2, Top);
                                    e.Graphics.DrawString(_details[i + 1].Point, this._printFontDetailsData, Brushes.Black, Left + lngthItemSubject * 3, Top);
                                }
                                Top += intOffset_Small;
                            }
                        }
                    }
                    else //SINGLE ROW
                    {
                        // Single-row picture mode: one item per line, the point placed in the far
                        // column at Left + 100.
                        if (_imagePrint != ImagePrint.Blank)
                        {
                            for (int i = 0; i < intCount; i++)
                            {
                                using (Image itemImage = GetImageByItemName(_details[i].Item, _imagePrint))
                                    if (itemImage != null)
                                        e.Graphics.DrawImage(itemImage, Left, Top, _itemImageSize, _itemImageSize);
                                // A missing picture still leaves the 24-unit gap, because the text
                                // offset does not depend on whether an image was found.
                                e.Graphics.DrawString(_details[i].Item, this._printFontDetailsData, Brushes.Black, Left + _itemImageSize, Top);
                                e.Graphics.DrawString(_details[i].Point, this._printFontDetailsData, Brushes.Black, Left + lngthItemSubject + lngthItemSubject, Top);
                                Top += intOffset_Small + _itemImageSize / 2;
                            }
                        }
                        else
                        {
                            // Text-only single rows, one item per 18-unit line.
                            for (int i = 0; i < intCount; i++)
                            {
                                e.Graphics.DrawString(_details[i].Item, this._printFontDetailsData, Brushes.Black, Left, Top);
                                e.Graphics.DrawString(_details[i].Point, this._printFontDetailsData, Brushes.Black, Left + lngthItemSubject + lngthItemSubject, Top);
                                Top += intOffset_Small;
                            }
                        }
                    }


                    // The barcode and its printed text appear only when a barcode string was
                    // given.
                    if (!string.IsNullOrEmpty(_barcode))
                    {
                        // Code128 symbology from Zen.Barcode encodes the string; the drawn image
                        // is centered by its own width and disposed right after drawing.
                        BarcodeDraw barcode = BarcodeDrawFactory.GetSymbology(BarcodeSymbology.Code128);
                        Image imgBarCode = barcode.Draw(_barcode, intBarcodeHeight);
                        e.Graphics.DrawImage(imgBarCode, (intDocumentSize - imgBarCode.Width) / 2, Top, imgBarCode.Width, imgBarCode.Height);
                        imgBarCode.Dispose();
                        // Top moves by the requested bar height, not by the returned image's
                        // Height.
                        Top += intBarcodeHeight;

                        // The barcode string is printed again as readable text centered under the
                        // bars.
                        SizeF lngthUniqueIDTitle = e.Graphics.MeasureString(_barcode, this._printBarcode);
                        e.Graphics.DrawString(_barcode, this._printBarcode, Brushes.Black, ((intDocumentSize - lngthUniqueIDTitle.Width) / 2), Top);
                        Top += intOffset_Small;
                    }

                    // This footer is printed on every ticket, with or without a barcode.
                    SizeF lngthNotValitTitle;
                    lngthNotValitTitle = e.Graphics.MeasureString("**Ticket not for sale**", this._printFontSmall);
                    e.Graphics.DrawString("**Ticket not for sale**", this._printFontSmall, Brushes.Black, ((intDocumentSize - lngthNotValitTitle.Width) / 2), Top);
                    Top += intOffset_Small;

                    // The duplicate marker comes last, so Top is not advanced after it.
                    if (_DuplicatePrint)
                    {
                        SizeF lngthDuplicateTitle;
                        lngthDuplicateTitle = e.Graphics.MeasureString("**Duplicate**", this._printFontSmall);
                        e.Graphics.DrawString("**Duplicate**", this._printFontSmall, Brushes.Black, ((intDocumentSize - lngthDuplicateTitle.Width) / 2), Top);
                    }

                    break;
            }
        }

        /// <summary>
        /// Maps an item code to an embedded picture for the chosen set by exact, case-sensitive
        /// string match; Blank, an unknown set or an unmatched code returns null, and callers then
        /// skip the picture. Callers wrap the result in using, so each returned image is disposed
        /// after it is drawn.
        /// </summary>
        private static Image GetImageByItemName(string item, ImagePrint imagePrint)
        {
            switch (imagePrint)
            {
                // LC10 codes are the single digits "0" to "9"; any other text, including "10",
                // returns null.
                case ImagePrint.LC10:
                    switch (item)
                    {
                        case "1":
                            return Properties.Resources.banana;
                        case "2":
                            return Properties.Resources.apple;
                        case "3":
                            return Properties.Resources.lemon;
                        case "4":
                            return Properties.Resources.mango;
                        case "5":
                            return Properties.Resources.guava;
                        case "6":
                            return Properties.Resources.orange;
                        case "7":
                            return Properties.Resources.pineapple;
                        case "8":
                            return Properties.Resources.tomato;
                        case "9":
                            return Properties.Resources.chilli;
                        case "0":
                            return Properties.Resources.lichi;
                    }
                    break;
                // LC12 codes are "1" to "12" with no leading zeros, so "0" or "01" returns null.
                case ImagePrint.LC12:
                    switch (item)
                    {
                        case "1":
                            return Properties.Resources.umbrella;
                        case "2":
                            return Properties.Resources.football;
                        case "3":
                            return Properties.Resources.sun;
                        case "4":
                            return Properties.Resources.diya;
                        case "5":
                            return Properties.Resources.cow;
                        case "6":
                            return Properties.Resources.rose;
                        case "7":
                            return Properties.Resources.lolipop;
                        case "8":
                            return Properties.Resources.gada;
                        case "9":
                            return Properties.Resources.jug;
                        case "10":
                            return Properties.Resources.butterfly;
                        case "11":
                            return Properties.Resources.pigeon;
                        case "12":
                            return Properties.Resources.rabbit;
                    }
                    break;
                // Card_Joker codes are the two-letter strings listed below; lowercase codes do not
                // match.
                case ImagePrint.Card_Joker:
                    switch (item)
                    {
                        case "KS":
                            return Properties.Resources.KS;
                        case "KH":
                            return Properties.Resources.KH;
                        case "KD":
                            return Properties.Resources.KD;
                        case "KC":
                            return Properties.Resources.KC;
                        case "QS":
                            return Properties.Resources.QS;
                        case "QH":
                            return Properties.Resources.QH;
                        case "QD":
                            return Properties.Resources.QD;
                        case "QC":
                            return Properties.Resources.QC;
                        case "JS":
                            return Properties.Resources.JS;
                        case "JH":
                            return Properties.Resources.JH;
                        case "JD":
                            return Properties.Resources.JD;
                        case "JC":
                            return Properties.Resources.JC;
                    }
                    break;
                case ImagePrint.Blank:
                    break;
            }
            // Reached by every case that did not return a picture.
            return null;
        }
    }

    /// <summary>
    /// One ticket line: Item is printed as the label and is also the key passed to
    /// GetImageByItemName, and Point is printed exactly as given, since it is already text and gets
    /// no number formatting.
    /// </summary>
    public class PrintItems
    {
        public string Item { get; set; }
        public string Point { get; set; }
    }
}
