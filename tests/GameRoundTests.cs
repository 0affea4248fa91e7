/*
 * Plays game rounds in the game scene the host builds, against a local game server that each test
 * starts and Dispose stops. Errors and exceptions logged through Unity are collected during a
 * test, so the longer tests can assert that none occurred. The helpers log in, open a game with a
 * chosen chip, find texts and cards by object name, click by name and override common settings.
 * Run advances game time frame by frame until a condition holds or its time budget ends. The tests
 * cover placing and posting bets, printing, countdown events, keyboard control, board tools, the
 * result display and payouts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Assets.scripts.Common;
using Assets.scripts.Games;
using Assets.scripts.Timer;
using GameHost;
using Models;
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
    // The game scene as the host builds it, against the server stand-in on a free loopback port.
    [Collection("printer")]
    public class GameRoundTests : IDisposable
    {
        /// <summary>
        /// Started in the constructor for each test and stopped in Dispose; tests call ForceResult
        /// and CloseDraw on it to fix upcoming results.
        /// </summary>
        readonly GameServer.Server server;

        readonly List<string> errors = new List<string>();

        public GameRoundTests()
        {
            Engine.Reset();
            // The handler is subscribed before the server starts, so errors raised during startup
            // are counted too.
            Application.logMessageReceived += Log;
            server = TestSession.StartServer();
        }

        void Log(string message, string stackTrace, LogType type)
        {
            // Only errors and exceptions are kept; warnings and plain logs do not fail the
            // empty-errors checks.
            if (type == LogType.Error || type == LogType.Exception)
                errors.Add(message + " " + stackTrace);
        }

        public void Dispose()
        {
            Application.logMessageReceived -= Log;
            server.Stop();
        }

        // The session as LoginScript leaves it.
        static void Login() => TestSession.Login("RT1001", "1234", GameType.Unknown);

        // Opens the game as the lobby does and waits for its draw details.
        static GameController Open(GameType type, int chip = 10) => TestSession.OpenGame(type, chip);

        /// <summary>
        /// Returns null, rather than throwing, when the object or its Text component is absent, so
        /// assertions report a mismatch.
        /// </summary>
        static string Text(string name) => GameObject.Find(name)?.GetComponent<Text>()?.text;
        static void Click(string name, bool right = false) => Host.Click(GameObject.Find(name), right ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left);
        /// <summary>
        /// Matches both item and chance type, because some boards carry the same item on several
        /// chances, e.g. Card_45 on chance 2 or Card_456 on chance 3; First throws when no card
        /// matches.
        /// </summary>
        static PlayCards Card(GameController gc, string item, int chance = 1) => gc._CardList.First(c => c.Item == item && c.ChanceType == chance);
        static string Popup(GameController gc) => gc._PopupMessageBox.txtMessage.text;

        /// <summary>
        /// Removes any existing entry first, so exactly one value per key remains and it replaces
        /// whatever the server supplied.
        /// </summary>
        static void Setting(string key, string value)
        {
            CommonSettings.RemoveAll(x => x.Key == key);
            CommonSettings.Add(new Sett_CommonKeyVal_Response.KeyVal { Key = key, Value = value });
        }

        // Game time in 0.02 s frames, fast; while a result is being fetched (Result_Data emptied)
        // the frames wait for the answer as real time would.
        static bool Run(Func<bool> done, float gameSeconds = 150)
        {
            // Time counts in game seconds, not wall time: the budget is gameSeconds divided by
            // FrameSeconds frames, and the loop ends as soon as done() holds.
            for (float t = 0; t < gameSeconds && !done(); t += Host.FrameSeconds)
            {
                Engine.Frame(Host.FrameSeconds);
                Thread.Sleep(Result_Data == null ? 20 : 1);
            }
            // Checked once more after the loop, so the result also covers a condition that became
            // true on the last frame.
            return done();
        }

        [Fact]
        public void Round_bets_prints_draws_and_pays_out()
        {
            Login();
            // The game opens with chip 5, but the test selects the 10 chip before placing
            // anything.
            var gc = Open(GameType.LC10, 5);
            int draw = Draw_Data.GameID;
            Assert.Equal("Hi, RT1001", Text("txtRetailerName"));
            Assert.Equal("Balance | 5000", Text("txtBalance"));
            Assert.Equal(draw.ToString(), Text("txtGameId"));

            Click("Chip_10");
            Assert.Equal(10, SelectedChip);
            // With chip 10, Card_3 twice gives 20, while Card_7 and Card_0 get 10 each: 40 placed,
            // and the balance drops 5000 - 40 = 4960 at placement.
            foreach (var card in new[] { "Card_3", "Card_3", "Card_7", "Card_0" })
                Click(card);
            Assert.Equal("20", Text("Card_3_Count"));
            Assert.Equal("40", Text("txtTotalPlaced"));
            Assert.Equal("Balance | 4960", Text("txtBalance"));

            // Fixing the result before the post makes the later draw land on 3, where the bet
            // sits.
            server.ForceResult((int)GameType.LC10, "3");
            // Capture collects the documents printed during the action; Single asserts that
            // exactly one ticket was printed.
            var printed = PrintedPdf.Capture(() =>
            {
                Click("BetButton");
                Assert.True(Host.Until(() => Popup(gc).StartsWith(Message_TicketPostSucceded)));
            }).Single();
            // The ticket id is whatever follows the success message prefix in the popup.
            string ticketID = Popup(gc).Substring(Message_TicketPostSucceded.Length);
            // The stake was taken when the chips were placed, so posting leaves the balance at
            // 4960.
            Assert.Equal(4960m, Retailer_Data.Balance);
            Assert.Equal("Balance | 4960", Text("txtBalance"));
            Assert.True(gc._CardList.All(c => c.Quantity == 0));

            // The ticket is read back from the server with the session request, to check what was
            // stored rather than what the screen shows.
            var ticket = TestSession.Call<RetailerTicketDetails_Response>(string.Format(Static_ServiceVariable.ServiceURL_TicketDetails, ticketID), Static_RuntimeVariable.Common_Request);
            Assert.True(ticket.Status, ticket.Message);
            Assert.Equal(draw, ticket.GameID);
            Assert.Equal(40m, ticket.SalePoint);
            Assert.Equal("3=20 7=10 0=10", string.Join(" ", ticket.datalist.Select(x => x.Item + "=" + x.Point)));

            foreach (var line in new[] { "DRAW GAME", "Terminal Name: RT1001", "Game ID: " + draw, "Total Point: 40", "3 20 7 10", ticketID })
                Assert.Contains(line, printed);
            // The 0 10 entry stands on a line of its own, with an optional space at either end.
            Assert.Matches(@"\n ?0 10 ?\n", printed);

            // Repeat puts the posted board back; without AutoBet "no more bets" clears it again.
            Click("RepeatButton");
            Assert.Equal(Message_BoardRepeated, Popup(gc));
            Assert.Equal("40", Text("txtTotalPlaced"));
            // Game time runs on until the last-chance popup, then on to the no-more-bets lock.
            Assert.True(Run(() => Popup(gc) == Message_LastChance));
            Assert.True(Run(() => LockUserInput));
            Assert.Equal("0", Text("txtTotalPlaced"));
            // The click falls while input is locked, so card 5 gets nothing.
            Click("Card_5");
            Assert.Equal(0, Card(gc, "5").Quantity);

            // The draw: result fetched, wheel spun to it, the win paid (20 x 9) and shown.
            Assert.True(Run(() => Retailer_Data.Balance != 4960m));
            Assert.Equal("3", Result_Data.Result);
            // 4960 + 20 × 9 = 5140.
            Assert.Equal(5140m, Retailer_Data.Balance);
            Assert.Equal("Balance | 5140", Text("txtBalance"));
            Assert.Equal(180m, decimal.Parse(Text("txtWinPoint"), System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal("3", Text("txtWheel1"));
            // The wheel's z angle is wrapped into 0-360 with Mathf.Repeat and truncated, and it
            // must equal the table angle for result 3.
            Assert.Equal(Static_ResultList.GetWheelAngle(GameType.LC10, "3", WheelPosition.Single), (int)Mathf.Repeat(gc._ResultWheel.transform.eulerAngles.z, 360));
            Assert.True(Card(gc, "3").GetComponent<Animator>().GetBool("Winner"));

            // Five seconds on, the next draw loads with this result on the old results board.
            Assert.True(Run(() => Draw_Data.GameID != draw, 10));
            Assert.True(Run(() => Text("OldResult_0_Result") == "3", 2));
            Assert.Equal("3", Text("txtLastResult"));
            Assert.Empty(errors);
        }

        [Fact]
        public void Bet_checks_tell_what_is_wrong_in_order()
        {
            Login();
            var gc = Open(GameType.Triple_Chance);
            // The popup is cleared before each bet, so an empty return means the bet showed no
            // message at all.
            string Bet()
            {
                gc._PopupMessageBox.txtMessage.text = "";
                gc.ButtonClick_Bet();
                return Popup(gc);
            }
            // A cutoff of 1000 seconds before the draw has already passed, and the time check
            // comes before the empty-board check.
            Setting("LastBetBeforeDrawTime", "1000");
            Assert.Equal(Message_BetTimeOver, Bet());
            Setting("LastBetBeforeDrawTime", "5");
            Assert.Equal(Message_PlaceYourBetPlz, Bet());
            // 10 on card 5 with a minimum total of 20 fails the minimum check.
            Card(gc, "5").SetQuantity(10);
            Setting("MinTotalBet", "20");
            Assert.Equal(Message_MinimumBet, Bet());
            Setting("MinTotalBet", "1");
            // A balance of 9 cannot cover the 10 placed.
            Retailer_Data.Balance = 9;
            Assert.Equal(Message_LowBalance, Bet());
            Retailer_Data.Balance = 5000;
            // SetQuantityExclMin leaves 5 on the card, under its own minimum, which SetQuantity
            // would not allow.
            Card(gc, "5").SetQuantityExclMin(5);
            Assert.Equal(Message_LimitLow, Bet());
            Card(gc, "5").SetQuantity(100);
            // 100 on one card is over the 50 maximum.
            Setting("MaxBet", "50");
            Assert.Equal(Message_LimitExceeded, Bet());
            // With input locked, the bet returns without setting any message.
            LockUserInput = true;
            Assert.Equal("", Bet());
        }

        [Fact]
        public void Cards_keep_to_min_and_max_erase_and_long_press_clear()
        {
            Login();
            var gc = Open(GameType.Triple_Chance);
            // Card 7 needs at least 10, so a 5 chip is refused with the minimum message.
            Click("Chip_5");
            Click("Card_7");
            Assert.Equal(0, Card(gc, "7").Quantity);
            Assert.Equal("Min 10 chip required each.", Popup(gc));
            Click("Chip_1");
            Click("Card_45");
            Assert.Equal("Min 2 chip required each.", Popup(gc));
            // Card_456 sits on page 4 on chance 3, where a single 1 chip meets the minimum.
            Click("TabButton_4");
            Click("Card_456");
            Assert.Equal(1, Card(gc, "456", 3).Quantity);
            Click("Chip_2");
            Click("Card_45");
            Assert.Equal("2", Text("Card_45_Count"));
            // 2 + 500 goes past the limit, so the card is held at 500 and the limit message is
            // shown.
            Click("Chip_500");
            Click("Card_45");
            Assert.Equal(500, Card(gc, "45", 2).Quantity);
            Assert.Equal(Message_LimitExceeded, Popup(gc));

            // Right click takes the chip off; what is left under the minimum goes.
            Click("Chip_10");
            // Two 10 chips give 20; each right click with chip 5 takes 5: 20 → 15 → 10 → 5, and 5
            // is under the minimum of 10, so the card empties.
            Click("Card_7");
            Click("Card_7");
            Click("Chip_5");
            Click("Card_7", true);
            Assert.Equal(15, Card(gc, "7").Quantity);
            Click("Card_7", true);
            Click("Card_7", true);
            Assert.Equal(0, Card(gc, "7").Quantity);
            // SetQuantity caps at 500 and clears amounts under the minimum, while
            // SetQuantityExclMin keeps them.
            Card(gc, "7").SetQuantity(600);
            Assert.Equal(500, Card(gc, "7").Quantity);
            Card(gc, "7").SetQuantity(5);
            Assert.Equal(0, Card(gc, "7").Quantity);
            Card(gc, "7").SetQuantityExclMin(5);
            Assert.Equal(5, Card(gc, "7").Quantity);

            // Erase mode clears a card on a left click.
            Click("EraseButton");
            Assert.True(EraseModeEnabled);
            Click("Card_45");
            Assert.Equal(0, Card(gc, "45", 2).Quantity);
            Click("EraseButton");
            Assert.False(EraseModeEnabled);

            // A press held half a second clears the card and is no click; a short one adds.
            Click("Chip_10");
            var card = Card(gc, "7");
            // A 0.6 s press clears the card; a 0.2 s press counts as a click and adds the selected
            // 10 chip.
            TestSession.Press(card, 0.6f);
            Assert.Equal(0, card.Quantity);
            TestSession.Press(card, 0.2f);
            Assert.Equal(SelectedChip, card.Quantity);
        }

        [Fact]
        public void Board_tools_fill_double_and_clear()
        {
            Login();
            var gc = Open(GameType.LC10);
            // Puts 10 each on five cards.
            Click("Random_5_1");
            Assert.Equal(5, gc._CardList.Count(c => c.Quantity == 10));
            Click("ClearButton");
            Assert.Equal(Message_BoardCleared, Popup(gc));
            Assert.Equal("0", Text("txtTotalPlaced"));
            // This button fills items 1, 3, 5, 7 and 9 with the chip, and the right click takes
            // them off again.
            Click("EvenOdd_e_1");
            Assert.Equal("1 3 5 7 9", string.Join(" ", gc._CardList.Where(c => c.Quantity > 0).Select(c => c.Item)));
            Click("EvenOdd_e_1", true);
            // Two clicks put 20 on card 3.
            Click("RowCol_c_2_1");
            Click("RowCol_c_2_1");
            Assert.Equal(20, Card(gc, "3").Quantity);
            Click("DoubleButton");
            Assert.Equal(Message_BoardMultiplied, Popup(gc));
            Assert.Equal(40, Card(gc, "3").Quantity);
            // 300 doubled is 600, held at the 500 maximum, and the total shows 500.
            Card(gc, "3").SetQuantity(300);
            Click("DoubleButton");
            Assert.Equal(500, Card(gc, "3").Quantity);
            Assert.Equal("500", Text("txtTotalPlaced"));
        }

        static void Keys(params string[] keys)
        {
            // A frame after each key lets its handler run before the next key is sent.
            foreach (var key in keys) { Host.Run("key " + key); Engine.Frame(Host.FrameSeconds); }
        }

        [Fact]
        public void Keys_place_the_chip_under_the_board_cursor_post_repeat_double_clear_and_go_back()
        {
            Login();
            var gc = Open(GameType.LCAbc, 11);
            // The cursor starts on A0: Right reaches A1, Down B1 (chance 2); Return places the chip.
            Keys("RightArrow", "Return", "DownArrow", "Return", "Return");
            // The chip is 11: A1 was placed once (11) and B1 twice (22).
            Assert.Equal("A1=11 B1=22", string.Join(" ", gc._CardList.Where(c => c.Quantity > 0).Select(c => c.Item + "=" + c.Quantity)));
            LockUserInput = true;
            // F5 is ignored while input is locked, so the 33 stays.
            Keys("F5");
            LockUserInput = false;
            Assert.Equal("33", Text("txtTotalPlaced"));

            // Erase mode ends with the post.
            Click("EraseButton");
            // F6 posts the board; the post also ends erase mode and empties the board.
            Keys("F6");
            Assert.True(Host.Until(() => Popup(gc).StartsWith(Message_TicketPostSucceded)));
            Assert.False(EraseModeEnabled);
            Assert.False(gc._EraseButton.IsChecked);
            Assert.Equal("0", Text("txtTotalPlaced"));
            // R repeats the posted 33, D doubles it to 66 and F5 then clears the board.
            Keys("R");
            Assert.Equal("33", Text("txtTotalPlaced"));
            Keys("D");
            Assert.Equal("66", Text("txtTotalPlaced"));
            Keys("F5");
            Assert.Equal(Message_BoardCleared, Popup(gc));
            Assert.Equal("0", Text("txtTotalPlaced"));

            // An empty scene is registered under the game-selection name, so Escape has a scene to
            // load.
            SceneManager.Register(SceneName_GameSelection, () => { });
            Keys("Escape");
            // A further frame lets the scene load finish before its name is checked.
            Engine.Frame(Host.FrameSeconds);
            Assert.Equal(SceneName_GameSelection, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void Tab_turns_the_board_page_and_the_cursor_follows_it()
        {
            Login();
            var gc = Open(GameType.Triple_Chance, 10);
            // Tab moves to page 1 and Return places the 10 chip on item 101, chance 3, under the
            // cursor.
            Keys("RightArrow", "Tab", "Return");
            Assert.Equal(1, gc.tabControl.selectedIndex);
            Assert.Equal(10, Card(gc, "101", 3).Quantity);
            // Ten Tab presses in all bring the selection back to page 0, so Tab wraps after the
            // last page.
            Keys("Tab", "Tab", "Tab", "Tab", "Tab", "Tab", "Tab", "Tab", "Tab");
            Assert.Equal(0, gc.tabControl.selectedIndex);

            // An empty result matches no card: the page stays and the spin still completes.
            Result_Data = new GetResult_Response { Result = "" };
            gc.Event_OnResultSpinCompleted();
            Assert.Equal(0, gc.tabControl.selectedIndex);
            // The indicator animation is shown after the spin completes even though no card
            // matched.
            Assert.True(gc._IndicatorAnimation.gameObject.activeSelf);
        }

        [Fact]
        public void Slot_reels_preview_the_spun_result_with_its_draw_time()
        {
            Login();
            var gc = Open(GameType.Card_12Twist);
            // The result is set by hand with the current balance, so the spin needs no server
            // call.
            Result_Data = new GetResult_Response { Result = "QS", JackpotMultiply = "N", Balance = (double)Retailer_Data.Balance };
            gc.Event_OnTimer_StartSpin();
            // Up to 15 game seconds for the reels to stop and show QS with the draw time as hh:mm
            // tt.
            Assert.True(Run(() => Text("txtLastResult") == "QS", 15));
            Assert.Equal(Draw_Data.DrawTime.ToString("hh:mm tt"), Text("txtLastDrawTime"));
        }

        [Fact]
        public void Roulette_ball_keeps_its_size_when_the_wheel_is_enabled_again()
        {
            Login();
            var gc = Open(GameType.European_Roulette);
            var ball = (RectTransform)GameObject.Find("RouletteBall").transform;
            // The second pass checks the ball size after the wheel has been disabled and enabled
            // once.
            for (int i = 0; i < 2; i++)
            {
                gc._ResultWheel.SetLastResult("5", "N");
                Assert.Equal(new Vector2(40, 20), ball.sizeDelta);
                gc._ResultWheel.gameObject.SetActive(false);
                gc._ResultWheel.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Records each timer event with the seconds left rounded up, read from HealthBar's private
        /// _TimeLeft through UI.Get.
        /// </summary>
        public class Recorder : GameEventHandler
        {
            public readonly List<string> Events = new List<string>();
            float Left => UI.Get<float>(GetComponent<HealthBar>(), "_TimeLeft");
            void Add(string name) => Events.Add(name + " " + (int)Mathf.Ceil(Left));
            public override void Event_OnTimer_LastChance() => Add("LastChance");
            public override void Event_OnTimer_NoMoreBet() => Add("NoMoreBet");
            public override void Event_OnTimer_CollectResult() => Add("CollectResult");
            public override void Event_OnTimer_StartSpin() => Add("StartSpin");
            public override void Event_OnTimer_CollectResultSecond() => Add("CollectResultSecond");
        }

        [Fact]
        public void Countdown_fires_each_event_once_in_its_window_and_locks_input()
        {
            // The statics are set directly instead of logging in; this test uses no server calls.
            Retailer_Data = new RetailerLogin_Response { Code = "R1", Balance = 100 };
            Draw_Data = new GetGameDetails_Response { GameID = 7 };
            SelectedGameType = GameType.LC10;
            HealthBar bar = null;
            // The scene is built by hand: a HealthBar with each text field it needs set by name
            // and the Recorder as its listener.
            SceneManager.Register("Countdown", () =>
            {
                var go = UI.Obj(null, "Countdown");
                bar = go.AddComponent<HealthBar>();
                foreach (var f in new[] { "txtRetailerName", "txtDrawTime", "txtRetailerBalance", "txtTimeLeft", "txtCurrentTime", "txtGameId", "txtVersionInfo" })
                    UI.Set(bar, f, UI.Text(go.transform, f));
                bar.EventCompleteListener = go.AddComponent<Recorder>();
            });
            SceneManager.LoadScene("Countdown");
            Engine.Frame(Host.FrameSeconds);
            var now = DateTime.Now;
            // The draw is 19 seconds away, with a 60-second cycle.
            bar.StartTimer(now.AddSeconds(19), now, 60);
            var locks = new List<string>();
            // 700 frames of 0.05 s is 35 game seconds, well past the draw.
            for (int i = 0; i < 700; i++)
            {
                Engine.Frame(0.05f);
                float left = UI.Get<float>(bar, "_TimeLeft");
                // Any frame where the lock disagrees with five seconds or less left is recorded;
                // none are expected.
                if (LockUserInput != left <= 5) locks.Add(left + " " + LockUserInput);
            }
            Assert.Empty(locks);
            // Each event fires once, at 16, 6, 2, 0 and -1 seconds left, rounded up.
            Assert.Equal(new[] { "LastChance 16", "NoMoreBet 6", "CollectResult 2", "StartSpin 0", "CollectResultSecond -1" }, ((Recorder)bar.EventCompleteListener).Events);
            Assert.Equal("Hi, R1", bar.txtRetailerName.text);

            // A draw further off than one cycle keeps input locked until the cycle starts.
            bar.StartTimer(now.AddSeconds(69), now, 60);
            Engine.Frame(0.05f);
            Assert.True(LockUserInput);
            // After 9 more seconds about 60 remain, within the cycle, and input unlocks.
            Host.Frames(9f);
            Assert.False(LockUserInput);
        }

        [Fact]
        public void Old_results_show_for_every_lobby_game()
        {
            Login();
            var samples = new Dictionary<GameType, string>
            {
                [GameType.LCAbc] = "A3-B5-C7", [GameType.LC10] = "7", [GameType.LC12] = "11", [GameType.Spin_to_Win] = "4",
                [GameType.Andar_Bahar] = "47", [GameType.Triple_Chance] = "123", [GameType.Card_Joker] = "KH", [GameType.Card_12Twist] = "QS"
            };
            // The samples must cover exactly the lobby games, so a game added to the lobby fails
            // here until it gets a sample.
            Assert.Equal(Scenes.LobbyGames.OrderBy(x => x), samples.Keys.OrderBy(x => x));
            foreach (var sample in samples)
            {
                // Closing a draw with this result makes it the first old result of the game opened
                // next.
                server.CloseDraw((int)sample.Key, sample.Value);
                var gc = Open(sample.Key);
                var card = gc._OldResultList[0];
                Assert.True(card.gameObject.activeSelf, sample.Key.ToString());
                // Only the one closed draw exists, so the second slot stays hidden.
                Assert.False(gc._OldResultList[1].gameObject.activeSelf);
                string Shown(string part) => Text("OldResult_0_" + part);
                string Sprite() => card.imgResult.sprite.name;
                // Spin_to_Win shows its draw time as hh:mm and is checked in its own case.
                if (sample.Key != GameType.Spin_to_Win)
                    Assert.Equal(Draw_Data.OldResultList[0].DrawTime.ToString("hh:mm:ss"), Shown("DrawTime"));
                switch (sample.Key)
                {
                    case GameType.LCAbc: Assert.Equal("3 5 7", Shown("Result") + " " + Shown("Result2") + " " + Shown("Result3")); break;
                    case GameType.LC10: Assert.Equal("7 7", Shown("Result") + " " + Sprite()); break;
                    case GameType.LC12:
                        Assert.Equal("11 11", Shown("Result") + " " + Sprite());
                        Assert.Equal(Static_Function.LC12ColorByResult("11"), card.ResultText.color);
                        break;
                    case GameType.Spin_to_Win:
                        Assert.Equal("4", Sprite());
                        Assert.Equal(Draw_Data.OldResultList[0].DrawTime.ToString("hh:mm"), Shown("DrawTime"));
                        break;
                    case GameType.Andar_Bahar: Assert.Equal("4 7 47 N", Shown("Result") + " " + Shown("Result2") + " " + Shown("Result3") + " " + Shown("Multiply")); break;
                    case GameType.Triple_Chance: Assert.Equal("123" + Environment.NewLine + "23" + Environment.NewLine + "3", Shown("Result")); break;
                    case GameType.Card_Joker:
                        Assert.Equal("KH", Sprite());
                        // A 3X multiply is expected to switch to the jackpot sprite and show 3K.
                        card.ShowResult("KH", "10:45:00", "3X");
                        Assert.Equal("KH_jackpot 3K", Sprite() + " " + Shown("Multiply"));
                        break;
                    case GameType.Card_12Twist: Assert.Equal("QS N K", Sprite() + " " + UI.Get<Image>(card, "jackpotImage").sprite.name + " " + Shown("Multiply")); break;
                }
                // An empty result hides the card.
                card.ShowResult("", "", "");
                Assert.False(card.gameObject.activeSelf);
            }
            Assert.Empty(errors);
        }

        [Fact]
        public void Horse_race_from_its_scene_captures_the_first_horse_over_the_line_and_pays()
        {
            Login();
            // The board is reset with chip 10 before the horse scene is loaded by its game type's
            // scene name.
            TestSession.ResetBoard(GameType.Unknown, 10);
            Scenes.RegisterAll();
            SceneManager.LoadScene(SceneNameByGameTypeID((int)GameType.LCHorse));
            Assert.True(Host.Until(() => Draw_Data.GameID != 0));
            var gc = UnityEngine.Object.FindObjectOfType<GameController>();
            // 10 on 5 and 10 on 3: 20 staked.
            Click("Card_5");
            Click("Card_3");
            server.ForceResult((int)GameType.LCHorse, "5");
            Click("BetButton");
            Assert.True(Host.Until(() => Popup(gc).StartsWith(Message_TicketPostSucceded)));

            // The line catches the winner as it reaches it, ahead of the others, and keeps it.
            var race = Resources.FindObjectsOfTypeAll<HorseRace>().Single();
            var line = race.FinishLine;
            var preview = UI.Get<Image>(line, "previewImage");
            Assert.True(Run(() => preview.sprite != null));
            // When the preview is taken, horse 5 is furthest along x.
            Assert.Equal("5", race.HorseList.OrderBy(h => h.transform.localPosition.x).Last().Item);
            Assert.True(GameObject.Find("FinishPreview") != null);
            var first = preview.sprite;
            Assert.True(Run(() => race.HorseList.All(h => h.transform.localPosition.x == race.FinishX), 5));
            // Once every horse reaches FinishX, the preview is still the first capture and has not
            // been replaced.
            Assert.Same(first, preview.sprite);

            // 10 on 5 at 11 per point: 5000 - 20 + 110.
            Assert.True(Run(() => Retailer_Data.Balance == 5090m, 5));
            Assert.Equal("Balance | 5090", Text("txtBalance"));
            Assert.Equal("5", Text("txtBallResult"));
            // ResetPreview removes the preview object, clears its sprite and disables the line's
            // collider.
            line.ResetPreview();
            Assert.Null(GameObject.Find("FinishPreview"));
            Assert.Null(preview.sprite);
            Assert.False(line.GetComponent<BoxCollider2D>().enabled);
            Assert.Empty(errors);
        }
    }
}
