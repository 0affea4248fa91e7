/*
 * Drives the game-selection lobby end to end. Each test starts the server with optional changes to
 * its settings, logs in through the login scene with typed commands, and forces the current game.
 * It then loads the lobby and checks what it shows, what it focuses, what it saves and which scene
 * it opens. Host commands advance the engine one frame each, and waits poll until the lobby has
 * filled its buttons or has left for another scene. The printer collection stops these tests from
 * running in parallel with the other classes in it that share the same statics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.scripts.common;
using GameHost;
using Newtonsoft.Json.Linq;
using Static;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Static.Static_FixedVariable;

namespace Tests
{
    // The lobby as the host builds it, reached by logging in through the login scene, against the
    // server stand-in on a free loopback port.
    [Collection("printer")]
    public class LobbyTests : IDisposable
    {
        /// <summary>
        /// A fresh empty temp file for each test instance: the constructor points UNITY_PLAYERPREFS
        /// at it and Dispose deletes it, so favourites saved in one test are gone in the next.
        /// </summary>
        readonly string prefs = Path.GetTempFileName();
        GameServer.Server server;

        public LobbyTests()
        {
            Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
            Application.platform = RuntimePlatform.LinuxPlayer;
            // These statics outlive each test instance, so retailer data from an earlier login and
            // the lobby's remembered index are cleared before every test.
            Static_RuntimeVariable.Retailer_Data_clear();
            Static_RuntimeVariable.LobbyPageSelectedGameIndex = 0;
        }

        public void Dispose()
        {
            // Null-conditional because server is only set once Open has run.
            server?.Stop();
            File.Delete(prefs);
        }

        static string Scene => SceneManager.GetActiveScene().name;

        /// <summary>
        /// The lobby's full button list, hidden buttons included, in list order.
        /// </summary>
        static List<GameSelectionBtn> Buttons() =>
            UI.Get<List<GameSelectionBtn>>(UnityEngine.Object.FindObjectOfType<gameSelection>(), "GameBtnList");

        /// <summary>
        /// Only buttons active in the hierarchy count, and the list order is kept, so assertions
        /// check both which games are listed and their order.
        /// </summary>
        static string[] Shown() => Buttons().Where(b => b.gameObject.activeInHierarchy).Select(b => b.name).ToArray();

        /// <summary>
        /// Single throws unless exactly one button reports focus, so every focus check also proves
        /// that the focus is unique.
        /// </summary>
        static string Focused() => Buttons().Single(b => b.IsFocused).name;

        /// <summary>
        /// Game IDs of the buttons under the Favourites object, in hierarchy order;
        /// GetComponentsInChildren skips inactive ones by default.
        /// </summary>
        static int[] FavRow() => GameObject.Find("Favourites").GetComponentsInChildren<GameSelectionBtn>().Select(b => b.GameID).ToArray();

        static void Run(params string[] commands)
        {
            // The frame after each command lets its effect, such as a scene load or a click
            // handler, take hold before the next command runs.
            foreach (var c in commands) { Host.Run(c); Engine.Frame(Host.FrameSeconds); }
        }

        // Logs in (settings: changes to the server's settings), sets the game last played, then
        // opens the lobby until the server's list is applied or another scene opens.
        void Open(string code, string password, GameType current = GameType.LCAbc, Action<JObject> settings = null)
        {
            server = TestSession.StartServer(settings);
            // Reset before the scenes are registered, so each test starts from an empty engine and
            // a fresh scene table.
            Engine.Reset();
            Scenes.RegisterAll();
            Run("load " + SceneName_Login);
            // Typing waits until the version label is filled, which is when the login scene's
            // version check has answered.
            Assert.True(Host.Until(() => GameObject.Find("lblVersionInfo").GetComponent<UnityEngine.UI.Text>().text != ""));
            Run("type TextEmail " + code, "type TextPassword " + password, "click Login");
            Assert.True(Host.Until(() => Scene == SceneName_GM_Abc));
            // Set after the login, replacing the game the login itself chose, so the lobby treats
            // the requested game as the one last played.
            Static_RuntimeVariable.SelectedGameType = current;
            Reopen();
        }

        static void Reopen()
        {
            Run("load " + SceneName_GameSelection);
            // Either outcome ends the wait: a filled lobby, or a lobby that has already left, as
            // it does for an empty list or for a current game it does not list.
            Assert.True(Host.Until(() => Scene != SceneName_GameSelection || Shown().Length > 0));
        }

        [Fact]
        public void Open_shows_the_listed_games_and_focuses_the_first()
        {
            Open("RT1003", "0000", GameType.Andar_Bahar);
            // The current game is Andar_Bahar, yet focus goes to the first listed button.
            Assert.Equal(new[] { "Spin_to_Win", "Andar_Bahar" }, Shown());
            Assert.Equal("Spin_to_Win", Focused());
            Assert.Equal("RT1003 1000", GameObject.Find("RetailerText").GetComponent<UnityEngine.UI.Text>().text + " " + GameObject.Find("RetailerBalance").GetComponent<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void Open_without_the_current_game_opens_the_first_active_one()
        {
            Open("RT1003", "0000", GameType.LCAbc);
            // LCAbc is not in RT1003's list, so the lobby moves straight on to Spin_to_Win, its
            // first active game, whose scene is GM_9.
            Assert.True(Host.Until(() => Scene == SceneName_GM_9));
            Assert.Equal(GameType.Spin_to_Win, Static_RuntimeVariable.SelectedGameType);
            Assert.Equal((int)GameType.Spin_to_Win, Static_RuntimeVariable.Common_Request.GameTypeID);
        }

        [Fact]
        public void Open_with_an_empty_list_logs_out()
        {
            // Empties the Games array of the first retailer in the server settings before the
            // server starts.
            Open("RT1001", "1234", settings: json => json["Retailers"][0]["Games"] = new JArray());
            Assert.True(Host.Until(() => Scene == SceneName_Login));
            Assert.Null(Static_RuntimeVariable.Retailer_Data);
        }

        [Fact]
        public void Each_game_opens_its_scene_with_its_type_and_chip()
        {
            Open("RT1001", "1234");
            var games = new (GameType type, string scene, int chip)[]
            {
                (GameType.LCAbc, SceneName_GM_Abc, 11), (GameType.LC10, SceneName_GM_LC10, 10), (GameType.LC12, SceneName_GM_LC12, 10),
                (GameType.Spin_to_Win, SceneName_GM_9, 10), (GameType.Andar_Bahar, SceneName_GM_DC, 2),
                (GameType.Triple_Chance, SceneName_GM_TCA, 1), (GameType.Card_Joker, SceneName_GM_12, 2), (GameType.Card_12Twist, SceneName_GM_12Twist, 5)
            };
            foreach (var g in games)
            {
                // Each click leaves the lobby, so the lobby is loaded again before every game.
                Reopen();
                Run("click " + g.type);
                Assert.Equal(g.scene, Scene);
                Assert.Equal(g.type, Static_RuntimeVariable.SelectedGameType);
                Assert.Equal((int)g.type, Static_RuntimeVariable.Common_Request.GameTypeID);
                // Both chips take the game's value, for example 11 for LCAbc and 1 for
                // Triple_Chance.
                Assert.Equal(g.chip, Static_RuntimeVariable.DefaultChip);
                Assert.Equal(g.chip, Static_RuntimeVariable.SelectedChip);
            }
        }

        [Fact]
        public void Favourites_toggle_at_most_five_and_fill_the_row()
        {
            Open("RT1001", "1234");
            Assert.Empty(FavRow());
            // The sixth click, Triple_Chance, is refused, so the row holds the first five IDs in
            // click order.
            Run("click Fav_LCAbc", "click Fav_LC10", "click Fav_LC12", "click Fav_Spin_to_Win", "click Fav_Andar_Bahar", "click Fav_Triple_Chance");
            Assert.Equal(new[] { 42, 16, 17, 1, 2 }, FavRow());
            // Clicking a favourite a second time removes it: 16, the ID that LC10 added, leaves
            // the saved list and, after reopening, the row.
            Run("click Fav_LC10");
            Assert.Equal("42,17,1,2", ZPlayerPrefs.GetString(key_FavList));
            Reopen();
            Assert.Equal(new[] { 42, 17, 1, 2 }, FavRow());
        }

        [Fact]
        public void Arrows_move_the_focus_clamped_Enter_opens_Escape_closes_the_panel_then_logs_out()
        {
            Open("RT1001", "1234");
            Assert.Equal("LCAbc", Focused());
            // Left on the first button stays put.
            Run("key LeftArrow");
            Assert.Equal("LCAbc", Focused());
            // Eight presses from index 0 stop at Card_12Twist, the eighth and last of RT1001's
            // games.
            for (int i = 0; i < 8; i++) Run("key RightArrow");
            Assert.Equal("Card_12Twist", Focused());
            Run("key LeftArrow", "key Return");
            Assert.Equal(SceneName_GM_12, Scene);
            Assert.Equal(GameType.Card_Joker, Static_RuntimeVariable.SelectedGameType);

            Reopen();
            // After reopening, focus returns to the game opened last rather than to the first one.
            Assert.Equal("Card_Joker", Focused());
            var panel = UI.Get<GameObject>(UnityEngine.Object.FindObjectOfType<gameSelection>(), "KeyboardPanel");
            panel.SetActive(true);
            // The first Escape only hides the open keyboard panel and stays in the lobby; the
            // second Escape logs out.
            Run("key Escape");
            Assert.False(panel.activeSelf);
            Assert.Equal(SceneName_GameSelection, Scene);
            Run("key Escape");
            Assert.True(Host.Until(() => Scene == SceneName_Login));
        }

        [Fact]
        public void Arrows_with_one_game_keep_the_scroll_at_its_start()
        {
            // Leaves the third retailer with a one-element list holding the ID 1, which the
            // favourites test shows as Spin_to_Win's.
            Open("RT1003", "0000", GameType.Spin_to_Win, json => json["Retailers"][2]["Games"] = new JArray(1));
            Run("key RightArrow");
            Assert.Equal("Spin_to_Win", Focused());
            // With a single game there is nothing to scroll to, and the position stays exactly 0.
            Assert.Equal(0f, UnityEngine.Object.FindObjectOfType<UnityEngine.UI.ScrollRect>().horizontalNormalizedPosition);
        }

        [Fact]
        public void Back_logs_out_to_the_login_scene()
        {
            Open("RT1001", "1234");
            Run("click Back");
            Assert.True(Host.Until(() => Scene == SceneName_Login));
            Assert.Null(Static_RuntimeVariable.Retailer_Data);
            // Logging out also clears the request's auth token to an empty string.
            Assert.Equal("", Static_RuntimeVariable.Common_Request.AuthToken);
        }
    }
}
