/*
 * Prints tickets, cancel and claim receipts and sale reports through WinPrint and checks the text
 * taken from each captured print. PrintedPdf.Capture runs a print call and returns one text per
 * print, so the sale-report test gets two texts from two calls. Ticket items are built from
 * "item=point" strings. The fixed draw time keeps every printed time exact. One test asks for word
 * bounding boxes instead of plain text to check where the first line sits under the logo.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using WinPrinting;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Sharing the "printer" collection makes xUnit run these tests one at a time with the rule
    /// tests, so no two print captures run at once.
    /// </summary>
    [Collection("printer")]
    public class WinPrintTests
    {
        /// <summary>
        /// With this fixed time, 14:30 prints as 02:30 PM: tickets print seconds and receipts do
        /// not.
        /// </summary>
        static readonly DateTime Draw = new DateTime(2026, 12, 13, 14, 30, 0);

        /// <summary>
        /// "1=10" splits into Item "1" and Point "10"; Point stays a string.
        /// </summary>
        static List<PrintItems> Items(params string[] itemPoints) =>
            itemPoints.Select(s => s.Split('=')).Select(p => new PrintItems { Item = p[0], Point = p[1] }).ToList();

        /// <summary>
        /// Every ticket has the same header values (name "LUCKY", terminal "T-1001", game id 5001,
        /// total 35) and a ticket time three minutes before the draw, and Single requires exactly
        /// one captured print.
        /// </summary>
        static string Ticket(List<PrintItems> items, bool doubleRow, WinPrint.ImagePrint pictures, bool duplicate = false, string barcode = "000123456789") =>
            PrintedPdf.Capture(() => new WinPrint().PrintTicket("LUCKY", "T-1001", "LC10", 5001, Draw, Draw.AddMinutes(-3), 35, items, barcode, "logo", duplicate, doubleRow, pictures)).Single();

        [Fact]
        public void Ticket_prints_header_items_barcode_and_duplicate_line()
        {
            // With double rows, two items share a line, so "1=10" and "5=20" print as "1 10 5 20"
            // under a doubled "Item Point" header.
            string text = Ticket(Items("1=10", "5=20"), true, WinPrint.ImagePrint.Blank, duplicate: true);
            Assert.Contains("FOR AMUSEMENT ONLY", text);
            Assert.Contains("LUCKY", text);
            Assert.Contains("Terminal Name: T-1001", text);
            Assert.Contains("Game ID: 5001", text);
            Assert.Contains("Draw Time: 13-12-26 02:30:00 PM", text);
            // Three minutes before 02:30:00 PM gives 02:27:00 PM.
            Assert.Contains("Ticket Time: 13-12-26 02:27:00 PM", text);
            Assert.Contains("Total Point: 35", text);
            Assert.Contains("Item Point Item Point", text);
            Assert.Contains("1 10 5 20", text);
            Assert.Contains("000123456789", text);
            Assert.Contains("**Ticket not for sale**", text);
            Assert.Contains("**Duplicate**", text);
        }

        [Fact]
        public void Cancel_receipt_prints_ticket_and_times()
        {
            // Ticket 42, game 5001 and play point 35 are printed with a cancel time one minute
            // before the draw, which gives 02:29 PM.
            string text = PrintedPdf.Capture(() => new WinPrint().PrintCancel("LUCKY", "T-1001", "LC12", 42, 5001, Draw, 35, Draw.AddMinutes(-1), "")).Single();
            Assert.Contains("CANCEL RECEIPT", text);
            Assert.Contains("LC12", text);
            Assert.Contains("Ticket ID: 42", text);
            Assert.Contains("Game ID: 5001", text);
            Assert.Contains("Draw Time: 13-12-26 02:30 PM", text);
            Assert.Contains("Play Point: 35", text);
            Assert.Contains("Cancel Time: 13-12-26 02:29 PM", text);
        }

        [Fact]
        public void Claim_receipt_prints_claim_point_and_time()
        {
            // The claim time is five minutes after the draw, which prints as 02:35 PM.
            string text = PrintedPdf.Capture(() => new WinPrint().PrintClaim("LUCKY", "T-1001", "LC12", 42, 5001, Draw, 35, 180, Draw.AddMinutes(5), "logo")).Single();
            Assert.Contains("CLAIM RECEIPT", text);
            Assert.Contains("Ticket ID: 42", text);
            Assert.Contains("Play Point: 35", text);
            Assert.Contains("Claim Point: 180", text);
            Assert.Contains("Claim Time: 13-12-26 02:35 PM", text);
        }

        [Fact]
        public void Sale_report_prints_totals_with_and_without_commission()
        {
            var texts = PrintedPdf.Capture(() =>
            {
                new WinPrint().PrintSaleReport("LUCKY", "R100", "Corner Shop", Draw.Date, Draw.Date.AddDays(1), 1200, 300, 60, 10, 850, Draw, "logo");
                new WinPrint().PrintSaleReport("LUCKY", "R100", "Corner Shop", Draw.Date, Draw.Date, 1200, 300, 60, 10, 850, Draw, "logo", false);
            }, 2);
            Assert.Equal(2, texts.Length);
            string text = texts[0];
            Assert.Contains("RETAILER SALE REPORT", text);
            Assert.Contains("Retailer Code: R100", text);
            Assert.Contains("Retailer Name: Corner Shop", text);
            Assert.Contains("Total Sale Point: 1200", text);
            Assert.Contains("Total Claim Point: 300", text);
            Assert.Contains("Total NTP: 850", text);
            // The commission of 60 is checked on the second report, the one called with false.
            Assert.Contains("Total Commi Point: 60", texts[1]);
            // The bonus of 10 must appear on exactly one of the two reports.
            Assert.Equal(1, texts.Count(t => t.Contains("Total Bonus Point: 10")));
        }

        [Fact]
        public void Double_rows_leave_the_last_odd_item_alone()
        {
            string text = Ticket(Items("1=10", "5=20", "9=5"), true, WinPrint.ImagePrint.Blank);
            Assert.Contains("1 10 5 20", text);
            // The odd third item "9=5" stands alone on its line; the regex allows an optional
            // space at either end of the line.
            Assert.Matches(@"\n ?9 5 ?\n", text);
            // The duplicate line is printed only when asked for, and it defaults to false.
            Assert.DoesNotContain("**Duplicate**", text);
        }

        [Fact]
        public void Single_row_prints_one_item_a_line()
        {
            string text = Ticket(Items("1=10", "5=20"), false, WinPrint.ImagePrint.Blank);
            Assert.Contains("Item Point", text);
            // A single-row ticket keeps a one-pair header, so the doubled header must not appear.
            Assert.DoesNotContain("Item Point Item", text);
            Assert.Matches(@"\n ?1 10 ?\n ?5 20", text);
        }

        [Fact]
        public void Picture_sets_print_the_items_of_their_own_set()
        {
            // An item that has a picture in the set still prints its item and point as text, as
            // "12 4" shows.
            Assert.Contains("12 4", Ticket(Items("10=2", "12=4"), true, WinPrint.ImagePrint.LC12));
            Assert.Contains("KS 3", Ticket(Items("KS=3"), false, WinPrint.ImagePrint.Card_Joker));
            // An item the set has no picture for prints without one.
            Assert.Contains("10 1", Ticket(Items("10=1"), false, WinPrint.ImagePrint.LC10));
        }

        [Fact]
        public void Lines_start_under_the_logo()
        {
            // With "-bbox", Capture returns each word with its box. The regex takes the yMin of
            // "FOR", the first word of "FOR AMUSEMENT ONLY", and 10 + 64 = 74 is the lowest value
            // it may have. The words are passed as the assert message so that a failure shows the
            // boxes.
            string words = PrintedPdf.Capture(() => new WinPrint().PrintClaim("LUCKY", "T-1001", "LC12", 42, 5001, Draw, 35, 180, Draw, "logo"), format: "-bbox").Single();
            // The 64-unit logo stands at the 10-unit top margin.
            Assert.True(double.Parse(Regex.Match(words, "yMin=\"([0-9.]+)\"[^>]*>FOR<").Groups[1].Value, CultureInfo.InvariantCulture) >= 74, words);
        }
    }
}
