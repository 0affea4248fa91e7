/*
 * Drives the login scene end to end. Each test either starts the server, optionally reporting
 * another version, or only points the base URL at an unused port. It then loads the scene and
 * waits until the version check has filled the version label or raised the error box. Tests type
 * and click through host commands and check the resulting scene, popups, saved fields and static
 * login state. The printer collection stops them from running in parallel with the other classes
 * in it that share these statics.
 */
using System;
using System.IO;
using GameHost;
using Newtonsoft.Json.Linq;
using Static;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Static.Static_FixedVariable;

namespace Tests
{
    // The login scene as the host builds it, typed into through the host's commands, against the
    // server stand-in on a free loopback port (or nothing there, for the server-down path).
    [Collection("printer")]
    public class LoginTests : IDisposable
    {
        readonly string prefs = Path.GetTempFileName();
        GameServer.Server server;

        public LoginTests()
        {
            // Statics persist across test instances, so retailer data and the selected game are
            // cleared and each test sees only what its own login sets.
            Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
            Application.platform = RuntimePlatform.LinuxPlayer;
            Static_RuntimeVariable.Retailer_Data_clear();
            Static_RuntimeVariable.SelectedGameType = GameType.Unknown;
        }

        public void Dispose()
        {
            // server stays null on the server-down path, hence the null-conditional.
            server?.Stop();
            File.Delete(prefs);
        }

        // Starts the server (serverVersion: a settings copy with that version), then the login scene
        // until its version check has answered.
        void Start(int serverVersion = 0, bool serverUp = true)
        {
            if (serverUp)
                server = TestSession.StartServer(serverVersion > 0 ? json => json["ServerVersion"] = serverVersion : (Action<JObject>)null);
            else
                Static_ServiceVariable.BaseURL = "http://127.0.0.1:" + GameServer.Server.FreePort() + "/";
            LoadLogin();
            // Both endings count: a filled version label for a normal start, or the error box for
            // a newer server or a failed request.
            Assert.True(Host.Until(() => Text("lblVersionInfo") != "" || GameObject.Find("ErrorMsgBox") != null));
        }

        static void LoadLogin()
        {
            Engine.Reset();
            Scenes.RegisterAll();
            // Loads directly rather than through a host command, then runs one frame so that the
            // load takes effect.
            SceneManager.LoadScene(SceneName_Login);
            Engine.Frame(Host.FrameSeconds);
        }

        static string Text(string name)
        {
            var go = GameObject.Find(name);
            // Reads Text first and InputField second, so labels and typed fields read the same
            // way; returns null when the object is absent.
            return go == null ? null : go.GetComponent<Text>()?.text ?? go.GetComponent<InputField>()?.text;
        }

        static void Run(params string[] commands)
        {
            // No frames run between commands, unlike the lobby tests; waiting comes from
            // Host.Until or from an explicit frame.
            foreach (var c in commands) Host.Run(c);
        }

        [Fact]
        public void Login_opens_the_LCAbc_game_with_chip_11()
        {
            Start();
            // Both versions are 1 here, one on each line.
            Assert.Equal("Server Version: 1" + Environment.NewLine + "Running Version: 1", Text("lblVersionInfo"));
            Run("type TextEmail RT1001", "type TextPassword 1234", "click Login");
            Assert.True(Host.Until(() => SceneManager.GetActiveScene().name == SceneName_GM_Abc));
            Assert.Equal("RT1001", Static_RuntimeVariable.Retailer_Data.Code);
            Assert.Equal(1, Static_RuntimeVariable.Common_Request.RetailerID);
            Assert.NotEmpty(Static_RuntimeVariable.Common_Request.AuthToken);
            Assert.Equal((int)GameType.LCAbc, Static_RuntimeVariable.Common_Request.GameTypeID);
            // 11 is LCAbc's chip.
            Assert.Equal(11, Static_RuntimeVariable.SelectedChip);
        }

        [Fact]
        public void Saved_credentials_are_filled_in_at_the_next_start()
        {
            Start();
            Run("type TextEmail RT1002", "type TextPassword 5678", "click Save");
            Assert.Equal(Message_Saved, Text("PopupMessage"));
            // A fresh engine and scene, so the filled fields can only come from what Save stored.
            LoadLogin();
            Assert.Equal("RT1002", Text("TextEmail"));
            Assert.Equal("5678", Text("TextPassword"));
        }

        [Fact]
        public void Newer_server_version_offers_the_update()
        {
            Start(serverVersion: 2);
            Assert.Equal(Message_NewVersion, Text("ErrorTitle"));
            // The message puts the server's version, 2, after the title text.
            Assert.Equal(Message_NewVersion + " : 2", Text("ErrorMessage"));
            Assert.NotNull(GameObject.Find("ErrorClose"));
            Run("click ErrorAction");
            // The updater scene becomes active only after a frame.
            Engine.Frame(Host.FrameSeconds);
            Assert.Equal(SceneName_Updater, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void Exit_quits()
        {
            Start();
            Run("click Exit");
            Assert.True(Application.QuitRequested);
        }

        [Fact]
        public void Empty_field_shows_the_required_input_popup()
        {
            Start();
            Run("type TextEmail RT1001", "click Login");
            Assert.Equal(Error_Code_RequiredInput, Text("PopupMessage"));
        }

        [Fact]
        public void Wrong_password_shows_the_server_message()
        {
            Start();
            Run("type TextEmail RT1001", "type TextPassword 9999", "click Login");
            // The popup shows the server's own text rather than a fixed message.
            Assert.True(Host.Until(() => Text("PopupMessage") == "Wrong code or password."));
            Assert.Null(Static_RuntimeVariable.Retailer_Data);
            Assert.Equal(SceneName_Login, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void Server_down_offers_quit()
        {
            Start(serverUp: false);
            Assert.Equal(Error_Code_NetworkIssue, Text("ErrorTitle"));
            // With the server down, the only action offered is to quit.
            Assert.Equal("Quit", Text("ErrorActionText"));
            Run("click ErrorAction");
            Assert.True(Application.QuitRequested);
        }
    }
}
