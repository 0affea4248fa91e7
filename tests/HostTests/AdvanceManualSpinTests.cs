/*
 * Covers advance draws on LCAbc and the manual-spin LCard game in the host-built game scene. Each
 * test calls Open, which starts the server (optionally with RT1001's balance replaced in its
 * settings JSON), resets the engine, logs in and loads the game with chip 10. Dispose unsubscribes
 * the log handler, stops any server started and deletes the per-instance prefs file. Tickets reads
 * the session's ticket list from the server, sorted by GameID, so tests compare stored tickets
 * with the draws they chose. Logged errors and exceptions are collected for the empty-errors
 * checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.scripts.Games;
using GameHost;
using Models;
using Newtonsoft.Json.Linq;
using Static;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Static.Static_FixedVariable;
using static Static.Static_RuntimeVariable;

namespace Tests
{
    // Advance draws (LCAbc) and the manual-spin game (LCard) in the game scene as the host builds
    // it, against the server stand-in; RT1001 logged in over HTTP as LoginScript would.
    [Collection("printer")]
    public class AdvanceManualSpinTests : IDisposable
    {
        /// <summary>
        /// Every test instance gets its own temp prefs file, passed in through the environment
        /// variable.
        /// </summary>
        readonly string prefs = Path.GetTempFileName();
        readonly List<string> errors = new List<string>();
        /// <summary>
        /// Null until Open runs, hence the null-conditional stop in Dispose.
        /// </summary>
        GameServer.Server server;

        public AdvanceManualSpinTests()
        {
            Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.logMessageReceived += Log;
        }

        void Log(string message, string stack, LogType type) { if (type == LogType.Error || type == LogType.Exception) errors.Add(message + " " + stack); }

        public void Dispose()
        {
            Application.logMessageReceived -= Log;
            server?.Stop();
            File.Delete(prefs);
        }

        // Server (RT1001's balance from a settings copy if given), login, the game scene.
        GameController Open(GameType type, decimal? balance = null)
        {
            // The cast gives the conditional a type; null and a lambda alone have none.
            server = TestSession.StartServer(balance == null ? (Action<JObject>)null : json => json["Retailers"][0]["Balance"] = balance);
            Engine.Reset();
            TestSession.Login("RT1001", "1234", type);
            return TestSession.OpenGame(type, 10);
        }

        static Common_Request Session { get => Static_RuntimeVariable.Common_Request; set => Static_RuntimeVariable.Common_Request = value; }
        static string Text(string name) => GameObject.Find(name)?.GetComponent<Text>()?.text;
        static void Click(string name) => Host.Click(GameObject.Find(name), PointerEventData.InputButton.Left);
        static string Popup(GameController gc) => gc._PopupMessageBox.txtMessage.text;
        /// <summary>
        /// FindObjectsOfTypeAll also finds the panel while it is inactive; Single expects exactly
        /// one.
        /// </summary>
        static bool PanelOpen => Resources.FindObjectsOfTypeAll<AdvanceController>().Single().gameObject.activeSelf;
        static List<RetailerTicketList_Response.RetailerTicketList> Tickets() =>
            TestSession.Call<RetailerTicketList_Response>(Static_ServiceVariable.ServiceURL_TicketList, Session).datalist.OrderBy(t => t.GameID).ToList();

        // Opens the advance panel and ticks the first `count` coming draws; returns their ids.
        static int[] SelectAdvance(int count)
        {
            Assert.False(PanelOpen);
            Click("AdvanceButton");
            // Waits until the button for the last wanted draw exists, so all the earlier ones are
            // there too.
            Assert.True(Host.Until(() => GameObject.Find("Advance_" + (Draw_Data.GameID + count)) != null));
            // The next count draws after the current one, e.g. current 100 and count 3 give 101,
            // 102, 103.
            var ids = Enumerable.Range(Draw_Data.GameID + 1, count).ToArray();
            foreach (var id in ids)
                Click("Advance_" + id);
            Assert.Equal(count, AdvanceSelectedCount);
            return ids;
        }

        [Fact]
        public void Three_advance_draws_post_and_print_three_tickets()
        {
            var gc = Open(GameType.LCAbc);
            var draws = SelectAdvance(3);
            Click("Card_A3");
            // 10 on A3 for each of three draws: 30 placed, and the balance drops to 4970.
            Assert.Equal("30", Text("txtTotalPlaced"));
            Assert.Equal("Balance | 4970", Text("txtBalance"));
            // Capture waits for three printed documents, one per draw.
            var printed = PrintedPdf.Capture(() => { Click("BetButton"); Assert.True(Host.Until(() => Popup(gc).StartsWith(Message_TicketPostSucceded))); }, 3);
            Assert.Equal(Message_TicketPostSucceded + " Count#3", Popup(gc));
            // The balance stays where placement left it, and the board and the draw selection are
            // cleared.
            Assert.Equal("4970 Balance | 4970 0 0", Retailer_Data.Balance + " " + Text("txtBalance") + " " + Text("txtTotalPlaced") + " " + AdvanceSelectedCount);
            Assert.False(PanelOpen);

            var tickets = Tickets();
            // One ticket per chosen draw, each with 10 staked.
            Assert.Equal(draws.Select(d => d + ":10"), tickets.Select(t => t.GameID + ":" + t.SalePoint));
            for (int i = 0; i < 3; i++)
                Assert.Contains(printed, p => p.Contains("Game ID: " + draws[i]) && p.Contains(tickets[i].TicketID.ToString()) && p.Contains("A3 10"));
            Assert.Empty(errors);
        }

        [Fact]
        public void Advance_draws_ticked_in_a_scene_left_are_not_counted_in_the_next()
        {
            var left = Open(GameType.LCAbc);
            SelectAdvance(2);
            // Loading the scene again builds a new controller; the wait skips the old one.
            SceneManager.LoadScene("Game");
            GameController gc = null;
            Assert.True(Host.Until(() => (gc = UnityEngine.Object.FindObjectOfType<GameController>()) != left && gc != null && Popup(gc) == Message_PlaceYourBetPlz));
            Click("Card_A3");
            // Only 10 is placed: the draws ticked in the left scene are not carried over.
            Assert.Equal("10", Text("txtTotalPlaced"));
            Click("BetButton");
            Assert.True(Host.Until(() => Popup(gc).StartsWith(Message_TicketPostSucceded)));
            Assert.Equal(Draw_Data.GameID, Assert.Single(Tickets()).GameID);
        }

        [Fact]
        public void Advance_with_too_little_balance_for_all_draws_posts_nothing_and_clear_resets()
        {
            // 10 × 3 draws = 30 needs more than the balance of 25.
            var gc = Open(GameType.LCAbc, 25);
            SelectAdvance(3);
            Click("Card_A3");
            Click("BetButton");
            Assert.Equal(Message_LowBalance, Popup(gc));
            // Half a second allows any late post to arrive before the ticket list is read.
            Host.Frames(0.5f);
            Assert.Empty(Tickets());

            Click("ClearButton");
            Assert.Equal("0 False 0", AdvanceSelectedCount + " " + PanelOpen + " " + Text("txtTotalPlaced"));
        }

        [Fact]
        public void Manual_spin_is_paid_from_its_own_post()
        {
            var gc = Open(GameType.LCard);
            // The result is fixed so the spin lands on 7 of hearts.
            server.ForceResult((int)GameType.LCard, "7-H");
            Click("Card_7");
            Assert.Equal("Balance | 4990", Text("txtBalance"));
            Click("SpinButton");
            // The spin locks input until its own post and result return.
            Assert.True(LockUserInput);
            Assert.Equal("7", Text("txtPlayedCard")); // dealt while the post runs
            Click("Card_9");
            // Clicks during the lock place nothing.
            Assert.Equal(0, gc._CardList.Single(c => c.Item == "9").Quantity);

            // 10 on 7 at 12 per point: 5000 - 10 + 120.
            Assert.True(Host.Until(() => !LockUserInput));
            // 10 on 7 at 12 per point pays 120.
            Assert.Equal("7-H 120", Result_Data.Result + " " + Result_Data.WinPoint);
            Assert.Equal("7-H", Text("txtResultCard"));
            Assert.Equal("5110 Balance | 5110", Retailer_Data.Balance + " " + Text("txtBalance"));
            Assert.Equal("120", Text("WinMsgBoxMessage"));
            var t = Tickets().Single();
            // The stored ticket has the draw, result, stake and claim of this spin.
            Assert.Equal(Result_Data.GameID + " 7-H 10 120", t.GameID + " " + t.Result + " " + t.SalePoint + " " + t.ClaimPoint);
            Assert.Empty(errors);
        }

        [Fact]
        public void Manual_spin_with_two_items_on_a_single_item_board_is_refused()
        {
            // A click on a card takes the chips off the others; a board tool does not.
            var gc = Open(GameType.LCard);
            Click("Card_7");
            Click("Card_9");
            // The second card click took the chips off card 7, leaving one item.
            Assert.Equal(1, gc._CardList.Count(c => c.Quantity > 0));
            Click("Random_5_1");
            Assert.Equal(5, gc._CardList.Count(c => c.Quantity > 0));
            // A long press clears its own card only.
            TestSession.Press(gc._CardList.First(c => c.Quantity > 0), 0.6f);
            Assert.Equal(4, gc._CardList.Count(c => c.Quantity > 0));
            // More than one item is refused without locking input, and no ticket is posted.
            Click("SpinButton");
            Assert.Equal(Message_SingleItemAllowed, Popup(gc));
            Assert.False(LockUserInput);
            Host.Frames(0.5f);
            Assert.Empty(Tickets());
        }
    }
}
