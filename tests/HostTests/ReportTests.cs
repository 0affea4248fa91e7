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

namespace Tests
{
    // The report page of the ticket scene as the host builds it, against the server stand-in;
    // RT1002 (commission 8%, bonus 1%) plays LC10, tickets posted, claimed and cancelled over HTTP.
    [Collection("printer")]
    public class ReportTests : IDisposable
    {
        readonly string prefs = Path.GetTempFileName();
        readonly GameServer.Server server;

        public ReportTests()
        {
            Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
            Application.platform = RuntimePlatform.LinuxPlayer;
            Engine.Reset();
            Scenes.RegisterAll();
            server = TestSession.StartServer();
            TestSession.Login("RT1002", "5678", GameType.LC10);
        }

        public void Dispose()
        {
            server.Stop();
            File.Delete(prefs);
        }

        // Claims or cancels (url) the ticket.
        static void Act(string url, int ticket) => Assert.True(TestSession.Call<TicketClaim_Response>(string.Format(url, ticket), Static_RuntimeVariable.Common_Request).Status);

        static string Text(string name) => GameObject.Find(name)?.GetComponent<Text>()?.text;

        [Fact]
        public void A_day_of_a_claimed_winner_a_loser_and_a_cancelled_ticket_shown_and_printed_a_backward_range_refused()
        {
            int won = TestSession.Post("3=2");
            TestSession.Post("5=1");
            server.CloseDraw((int)GameType.LC10, "3");
            Act(Static_ServiceVariable.ServiceURL_TicketClaim, won);
            Act(Static_ServiceVariable.ServiceURL_TicketCancel, TestSession.Post("6=5"));

            SceneManager.LoadScene(Static_FixedVariable.SceneName_TicketDetails);
            Assert.True(Host.Until(() => GameObject.Find("ReportTab") != null));
            Host.Run("click ReportTab");
            Host.Run("click ShowReport");
            Assert.True(Host.Until(() => Text("ReportRow 0/SalePoint") != null));
            Assert.Equal(DateTime.Today.ToString("dd-MM-yyyy") + " 3 18 0.24 0.03 -15.27", string.Join(" ", new[] { "SaleDate", "SalePoint", "ClaimPoint", "Commi", "BONUS", "NTP" }.Select(v => Text("ReportRow 0/" + v))));
            Assert.Null(Text("ReportRow 1/SalePoint"));
            Assert.Equal("Sale: 3  Claim: 18  Commi: 0.24  Bonus: 0.03  NTP: -15.27", Text("ReportTotal"));

            // The print fetches the report again: frames run two seconds for the answer.
            var printed = PrintedPdf.Capture(() => { Host.Run("click PrintReport"); Host.Until(() => false, 2); }).Single();
            foreach (var line in new[] { "RETAILER SALE REPORT", "Retailer Code: RT1002", "Retailer Name: Kiosk Two", "Date To: " + DateTime.Today.ToString("dd-MM-yyyy"),
                "Total Sale Point: 3", "Total Claim Point: 18", "Total Commi Point: 0.24", "Total Bonus Point: 0.03", "Total NTP: -15.27" })
                Assert.Contains(line, printed);

            Host.Run("type txtDateFrom " + DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"));
            Host.Run("click ShowReport");
            Assert.True(Host.Until(() => Text("PopupMessage") == "The from date is after the to date."));
        }
    }
}
