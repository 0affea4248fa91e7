/*
 * Drives the ticket list, the sale report, the claim window and the result history through host
 * commands, with game state set up over HTTP. Each test instance gets a fresh engine and scenes,
 * starts the server, logs RT1002 in for LC10 and resets its board. Tests then post tickets, close
 * draws with a chosen result, and claim or cancel tickets through the UI or directly. Balances and
 * points are checked against the arithmetic of the posted items. Printed receipts are read back
 * from the PDFs the printer writes, which is why the class sits in the printer collection.
 */
using System;
using System.IO;
using System.Linq;
using GameHost;
using Models;
using Static;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Static.Static_FixedVariable;
using static Static.Static_RuntimeVariable;

namespace Tests
{
    // Ticket scene (ticket list and sale report), claim window and result history as the host
    // builds them, against the server stand-in; RT1002 (no AutoClaim, balance 100, commission 8%,
    // bonus 1%) plays LC10, tickets posted over HTTP.
    [Collection("printer")]
    public class TicketTests : IDisposable
    {
        readonly string prefs = Path.GetTempFileName();
        /// <summary>
        /// Always started in the constructor, so Dispose stops it without a null check.
        /// </summary>
        readonly GameServer.Server server;

        public TicketTests()
        {
            Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
            Application.platform = RuntimePlatform.LinuxPlayer;
            Engine.Reset();
            Scenes.RegisterAll();
            server = TestSession.StartServer();
            // Each test starts logged in as RT1002 with LC10 selected, so tickets go to LC10 and
            // the balance starts at 100.
            TestSession.Login("RT1002", "5678", GameType.LC10);
            TestSession.ResetBoard(GameType.LC10, 1);
        }

        public void Dispose()
        {
            server.Stop();
            File.Delete(prefs);
        }

        static T Call<T>(string url, object body) => TestSession.Call<T>(url, body);

        /// <summary>
        /// Posts one ticket of "item=count" entries and returns its ID; the play point is the sum
        /// of the counts, so "3=2" and "7=1" cost 3.
        /// </summary>
        static int Post(params string[] items) => TestSession.Post(items);

        // Claims or cancels (url) the ticket.
        static void Act(string url, int ticket) => Assert.True(Call<TicketClaim_Response>(string.Format(url, ticket), Static_RuntimeVariable.Common_Request).Status);

        /// <summary>
        /// Null when the object or its Text is missing, so tests can wait for a row to appear or to
        /// vanish.
        /// </summary>
        static string Text(string name) => GameObject.Find(name)?.GetComponent<Text>()?.text;
        /// <summary>
        /// Runs commands without frames; waiting comes from Host.Until.
        /// </summary>
        static void Run(params string[] commands) => Array.ForEach(commands, c => Host.Run(c));

        // Loads a scene (the ticket scene, or "Game": LC10) and runs frames until done.
        static void Load(string scene, Func<bool> done)
        {
            // "Game" stands for LC10's scene, looked up by its type ID.
            if (scene == "Game")
                scene = SceneNameByGameTypeID((int)GameType.LC10);
            Run("load " + scene);
            Assert.True(Host.Until(done));
        }

        // Clicks a button of the ticket row showing this ticket and waits for the popup.
        static string Row(int ticket, string button)
        {
            // Finds the row through the TicketID label that shows this number and clicks by that
            // row's name; First throws if the ticket is not listed.
            var row = UnityEngine.Object.FindObjectsOfType<Text>().First(t => t.name == "TicketID" && t.text == ticket.ToString()).transform.parent.name;
            var popup = UnityEngine.Object.FindObjectOfType<TicketDetails>()._PopupMessageBox.txtMessage;
            // Cleared first so that the wait sees the new answer and not the previous one when two
            // clicks follow each other.
            popup.text = "";
            Run("click " + row + "/" + button);
            Assert.True(Host.Until(() => popup.text != ""));
            return popup.text;
        }

        [Fact]
        public void List_details_and_reprint_marked_duplicate()
        {
            int first = Post("3=2", "7=1"), second = Post("5=4");
            Load(SceneName_TicketDetails, () => Text("TicketRow 1/TicketID") != null);
            // Newest first: the second ticket (4 points) is row 0 and the first (2 + 1 = 3) is row
            // 1.
            Assert.Equal(new[] { second + " 4", first + " 3" }, new[] { 0, 1 }.Select(i => Text("TicketRow " + i + "/TicketID") + " " + Text("TicketRow " + i + "/PlayPoint")));
            // 100 - 3 - 4 = 93.
            Assert.Equal("93", Text("Balance"));

            Run("click TicketRow 1/DetailsBtn");
            Assert.True(Host.Until(() => Text("ItemRow 1/Item") != null));
            // Each item row reads as item, count and chance type.
            Assert.Equal("3 2 Single, 7 1 Single", string.Join(", ", new[] { 0, 1 }.Select(i => string.Join(" ", new[] { "Item", "Count", "ChanceType" }.Select(v => Text("ItemRow " + i + "/" + v))))));
            Run("click CloseDetails");

            // The reprint fetches the ticket first: frames run two seconds for the answer.
            var printed = PrintedPdf.Capture(() => { Run("click TicketRow 1/PrintBtn"); Host.Until(() => false, 2); }).Single();
            // A reprint is marked as a duplicate and repeats the total and the items.
            foreach (var line in new[] { "**Duplicate**", "Total Point: 3", "3 2 7 1", first.ToString() })
                Assert.Contains(line, printed);

            Run("click Back");
            // Back returns to the LC10 game scene.
            Assert.True(Host.Until(() => SceneManager.GetActiveScene().name == SceneNameByGameTypeID((int)GameType.LC10)));
        }

        [Fact]
        public void Claim_a_winner_prints_the_receipt_a_loser_or_claimed_one_is_refused()
        {
            int winner = Post("3=2"), loser = Post("5=1");
            // Closes the current LC10 draw with result 3, which makes the 3=2 ticket a winner and
            // the 5=1 ticket a loser.
            server.CloseDraw((int)GameType.LC10, "3");
            Load(SceneName_TicketDetails, () => Text("TicketRow 1/TicketID") != null);
            string message = null;
            var printed = PrintedPdf.Capture(() => message = Row(winner, "ClaimBtn")).Single();
            // The 2-point winner claims 18.
            Assert.Equal(Message_TicketClaimed + "18", message);
            // 100 - 2 - 1 + 18 = 115.
            Assert.Equal(115m, Retailer_Data.Balance);
            Assert.Equal("115", Text("Balance"));
            Assert.True(Host.Until(() => Text("TicketRow 1/ClaimPoint") == "18"));
            foreach (var line in new[] { "CLAIM RECEIPT", "Lucky Card 10", "Claim Point: 18", winner.ToString() })
                Assert.Contains(line, printed);
            // A second claim and a losing ticket are refused with the server's messages.
            Assert.Equal("Ticket already claimed.", Row(winner, "ClaimBtn"));
            Assert.Equal("Not a winning ticket.", Row(loser, "ClaimBtn"));
        }

        [Fact]
        public void Cancel_before_the_draw_refunds_and_prints_after_the_draw_is_refused()
        {
            int played = Post("3=2");
            // The first ticket belongs to the draw closed here; the second is posted into the next
            // draw.
            server.CloseDraw((int)GameType.LC10, "4");
            int later = Post("6=5");
            Load(SceneName_TicketDetails, () => Text("TicketRow 1/TicketID") != null);
            string message = null;
            var printed = PrintedPdf.Capture(() => message = Row(later, "CancelBtn")).Single();
            Assert.Equal(Message_TicketCancelled + "5", message);
            // 100 - 2 - 5, plus the refunded 5, gives 98.
            Assert.Equal(98m, Retailer_Data.Balance);
            foreach (var line in new[] { "CANCEL RECEIPT", "Lucky Card 10", later.ToString() })
                Assert.Contains(line, printed);
            // The cancelled ticket leaves the list, so only one row remains.
            Assert.True(Host.Until(() => Text("TicketRow 1/TicketID") == null));
            Assert.Equal("Draw already played: the ticket cannot be cancelled.", Row(played, "CancelBtn"));
        }

        [Fact]
        public void Cancel_key_cancels_the_ticket_whose_details_are_open()
        {
            int ticket = Post("3=2");
            Load(SceneName_TicketDetails, () => Text("TicketRow 0/TicketID") != null);
            var popup = UnityEngine.Object.FindObjectOfType<TicketDetails>()._PopupMessageBox.txtMessage;
            // With no details open, F1 does nothing: after a second of frames the balance is still
            // 100 - 2 = 98.
            Run("key F1");
            Host.Until(() => false, 1);
            Assert.Equal(98m, Retailer_Data.Balance);
            // With the ticket's details open, F1 cancels it and refunds the 2 points, back to 100.
            Run("click TicketRow 0/DetailsBtn", "key F1");
            Assert.True(Host.Until(() => popup.text != ""));
            Assert.Equal(Message_TicketCancelled + "2", popup.text);
            Assert.Equal(100m, Retailer_Data.Balance);
        }

        [Fact]
        public void Claim_by_number_from_the_game_scene()
        {
            int winner = Post("3=2");
            server.CloseDraw((int)GameType.LC10, "3");
            // Waits until the game scene has fetched the current draw.
            Load("Game", () => Draw_Data.GameID != 0);
            Host.Frames(61); // the draw after the one closed early is two minutes off: input opens a minute before it
            string Claim(string number)
            {
                Run("type txtTicketNo " + number, "click ClaimButton");
                Assert.True(Host.Until(() => Text("txtClaimMessage") != ""));
                return Text("txtClaimMessage");
            }
            var printed = PrintedPdf.Capture(() => Assert.Equal(Message_TicketClaimed + "18", Claim(winner.ToString()))).Single();
            Assert.Contains("CLAIM RECEIPT", printed);
            Assert.Contains("Claim Point: 18", printed);
            // One 2-point ticket and an 18-point claim give 100 - 2 + 18 = 116.
            Assert.Equal("Balance | 116", Text("txtBalance"));
            Assert.Equal("Ticket already claimed.", Claim(winner.ToString()));
            Assert.Equal("Unknown ticket.", Claim("999"));
            // A barcode that is not a ticket number is refused with the invalid-number message.
            Run("type txtBarcode abc", "click ClaimOK");
            Assert.Equal(Message_InvalidTicketNo, Text("txtClaimMessage"));
            Run("click ClaimClose");
            // Closing the window removes it from the scene.
            Assert.Null(GameObject.Find("ClaimWindow"));
        }

        [Fact]
        public void Result_history_of_today_newest_first_and_an_empty_day()
        {
            server.CloseDraw((int)GameType.LC10, "3");
            // Two draws are closed, with result 3 and then 7.
            server.CloseDraw((int)GameType.LC10, "7");
            Load("Game", () => Draw_Data.GameID != 0);
            Run("click ResultButton");
            Assert.True(Host.Until(() => Text("ResultRow 1/Result") != null));
            // Newest first: 7 comes before 3.
            Assert.Equal("7 3", Text("ResultRow 0/Result") + " " + Text("ResultRow 1/Result"));
            // The row's image is the sprite named after the result.
            Assert.Equal("7", GameObject.Find("ResultRow 0/ResultImg").GetComponent<Image>().sprite.name);
            // Yesterday, typed as yyyy-MM-dd, has no draws, so no rows remain.
            Run("type txtDate " + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), "click LoadResult");
            Assert.True(Host.Until(() => Text("ResultRow 0/Result") == null));
            Run("click CloseResult");
            Assert.Null(GameObject.Find("ResultHistory"));
        }

        [Fact]
        public void A_day_of_a_claimed_winner_a_loser_and_a_cancelled_ticket_shown_and_printed_a_backward_range_refused()
        {
            int won = Post("3=2");
            Post("5=1");
            server.CloseDraw((int)GameType.LC10, "3");
            // The claim and the cancel go straight to the server, so only the report runs through
            // the UI.
            Act(Static_ServiceVariable.ServiceURL_TicketClaim, won);
            Act(Static_ServiceVariable.ServiceURL_TicketCancel, Post("6=5"));

            // Loaded directly and waited on until the report tab exists.
            SceneManager.LoadScene(SceneName_TicketDetails);
            Assert.True(Host.Until(() => GameObject.Find("ReportTab") != null));
            Host.Run("click ReportTab");
            Host.Run("click ShowReport");
            Assert.True(Host.Until(() => Text("ReportRow 0/SalePoint") != null));
            // The sale of 3 counts the 2-point and 1-point tickets but not the cancelled 5;
            // commission is 8% of 3 = 0.24, bonus 1% = 0.03, and NTP = 3 - 18 - 0.24 - 0.03 =
            // -15.27.
            Assert.Equal(DateTime.Today.ToString("dd-MM-yyyy") + " 3 18 0.24 0.03 -15.27", string.Join(" ", new[] { "SaleDate", "SalePoint", "ClaimPoint", "Commi", "BONUS", "NTP" }.Select(v => Text("ReportRow 0/" + v))));
            // All three tickets fall on today, so the report has a single row.
            Assert.Null(Text("ReportRow 1/SalePoint"));
            Assert.Equal("Sale: 3  Claim: 18  Commi: 0.24  Bonus: 0.03  NTP: -15.27", Text("ReportTotal"));

            // The print fetches the report again: frames run two seconds for the answer.
            var printed = PrintedPdf.Capture(() => { Host.Run("click PrintReport"); Host.Until(() => false, 2); }).Single();
            // The printout carries the retailer's code and name, today as the to date in
            // dd-MM-yyyy form, and the same totals as the screen.
            foreach (var line in new[] { "RETAILER SALE REPORT", "Retailer Code: RT1002", "Retailer Name: Kiosk Two", "Date To: " + DateTime.Today.ToString("dd-MM-yyyy"),
                "Total Sale Point: 3", "Total Claim Point: 18", "Total Commi Point: 0.24", "Total Bonus Point: 0.03", "Total NTP: -15.27" })
                Assert.Contains(line, printed);

            // A from date of tomorrow lies after the to date of today, so the report is refused.
            Host.Run("type txtDateFrom " + DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"));
            Host.Run("click ShowReport");
            Assert.True(Host.Until(() => Text("PopupMessage") == "The from date is after the to date."));
        }
    }
}
