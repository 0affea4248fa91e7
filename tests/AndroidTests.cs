/*
 * Exercises Android printing, the Bluetooth listeners and the exception dialog while
 * Application.platform is forced to Android. The constructor resets the engine, registers the
 * Java-side replacements, points printer output and player prefs at temp files, and clears the
 * printer flags and saved prefs, so each test starts with nothing printed and no saved printer.
 * Dispose puts the platform back and deletes both files. Printed reads back what the printer
 * wrote, and Handler and PrintTicket drive PrintHandler as the game does, so each test compares
 * that file's text against what it sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AndroidWrapper;
using Assets.scripts.Games;
using Assets.scripts.Print;
using Assets.scripts.Utility;
using GameHost;
using Models;
using Static;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The Android printer (AndroidPrintWrapper over the HoinPrinter stand-in), Bluetooth and the exception dialog.
    [Collection("printer")]
    public class AndroidTests : IDisposable
    {
        /// <summary>
        /// The printer writes here through the environment variable set in the constructor, and
        /// Printed reads this file back.
        /// </summary>
        static readonly string Output = Path.Combine(Path.GetTempPath(), "android-tests-printer.txt");
        static readonly string Prefs = Path.Combine(Path.GetTempPath(), "android-tests-prefs.txt");
        /// <summary>
        /// A fixed draw time makes the printed text independent of the clock; PrintTicket stamps
        /// the ticket three minutes before it.
        /// </summary>
        static readonly DateTime Draw = new DateTime(2026, 12, 13, 14, 30, 0);
        /// <summary>
        /// The field initializer runs before the constructor body switches to Android, so this
        /// holds the real platform, which Dispose restores.
        /// </summary>
        readonly RuntimePlatform platform = Application.platform;

        public AndroidTests()
        {
            Engine.Reset();
            JavaStandIns.Register();
            Environment.SetEnvironmentVariable("HOIN_PRINTER_OUTPUT", Output);
            Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Prefs);
            // Without this delete, text left by an earlier test would satisfy or break the
            // emptiness checks below.
            File.Delete(Output);
            PlayerPrefs.DeleteAll();
            // ZPlayerPrefs is initialized again after DeleteAll; the tests read and write the
            // saved printer address through it.
            ZPlayerPrefs.Initialize(Static_SettingsVariable.ZPlayerPrefsPass, Static_SettingsVariable.ZPlayerPrefsSalt);
            // Both flags are static and shared by every test in the printer collection, so they
            // are cleared here rather than trusted.
            Static_PrinterVariable.IsConnected = Static_PrinterVariable.HasError = false;
            Static_RuntimeVariable.Retailer_Data = new RetailerLogin_Response { Code = "T-1001" };
            Application.platform = RuntimePlatform.Android;
        }

        public void Dispose()
        {
            Application.platform = platform;
            File.Delete(Output);
            File.Delete(Prefs);
        }

        /// <summary>
        /// Returns an empty string when nothing was written, so tests can assert equality with ""
        /// for a print that was refused.
        /// </summary>
        static string Printed() => File.Exists(Output) ? File.ReadAllText(Output) : "";

        /// <summary>
        /// popup receives the handler's user messages, such as the printer-disconnected text; it
        /// may be left null when a test does not read it.
        /// </summary>
        static PrintHandler Handler(popupScript popup = null)
        {
            var h = new GameObject("PrintHandler").AddComponent<PrintHandler>();
            h.BrandName = "LUCKY";
            h.popupMsg = popup;
            return h;
        }

        // A ticket, printed as GameController prints one once it is posted.
        static void PrintTicket(PrintHandler h) =>
            h.PrintTicket("LC10", 5001, Draw, Draw.AddMinutes(-3), 30, new List<TicketPost_Request.TicketDetails>
            {
                new TicketPost_Request.TicketDetails { Item = "1", Point = 10 },
                new TicketPost_Request.TicketDetails { Item = "5", Point = 20 }
            }, "123456", false, true, GameType.LC10);

        [Fact]
        public void Ticket_posted_in_the_game_scene_prints_through_the_Android_printer()
        {
            var server = TestSession.StartServer();
            try
            {
                Static_RuntimeVariable.Draw_Data = new GetGameDetails_Response();
                Scenes.RegisterAll();
                SceneManager.LoadScene(Static_FixedVariable.SceneName_Login);
                // The version label is filled once the login scene is running, and only then are
                // the typed commands acted on.
                Assert.True(Host.Until(() => GameObject.Find("lblVersionInfo")?.GetComponent<Text>().text.Length > 0));
                foreach (var command in new[] { "type TextEmail RT1001", "type TextPassword 1234", "click Login" })
                    Host.Run(command);
                // All three must hold before betting: cards built, a draw loaded and the printer
                // connected. Printing_while_not_connected shows that a bet prints nothing without
                // a connection.
                Assert.True(Host.Until(() => UnityEngine.Object.FindObjectOfType<GameController>()?._CardList.Count > 0 && Static_RuntimeVariable.Draw_Data.GameID != 0 && Static_PrinterVariable.IsConnected));
                var card = UnityEngine.Object.FindObjectOfType<GameController>()._CardList[0];
                Host.Click(card.gameObject, PointerEventData.InputButton.Left);
                // This is read after the click, so it is the chip just placed; the ticket line is
                // item and quantity joined by a dash, e.g. item 5 with 10 prints "5-10".
                int points = card.Quantity;
                Host.Run("click BetButton");
                Assert.True(Host.Until(() => Printed().Contains("Ticket ID#")));
                string text = Printed();
                Assert.Contains("Terminal Name:   RT1001", text);
                Assert.Contains("Game ID:   " + Static_RuntimeVariable.Draw_Data.GameID, text);
                Assert.Contains(card.Item + "-" + points, text);
            }
            finally
            {
                // The stop sits in finally so a failed assertion does not leave the server holding
                // its port for the next test.
                server.Stop();
            }
        }

        [Fact]
        public void Printer_setup_lists_saves_connects_test_prints_and_destroys()
        {
            var w = new GameObject("Printer").AddComponent<AndroidPrintWrapper>();
            var list = w.PrinterList();
            // The device listing used here yields exactly two printers.
            Assert.Equal(2, list.Count);
            w.SavePrinterAddress(list.Keys.First(), list.Values.First());
            Assert.Equal(list.Keys.First(), ZPlayerPrefs.GetString(Static_FixedVariable.key_PrinterAddress));
            // The state callback keeps IsConnected true only for StateConnected; every other state
            // reported later, such as the one Destroy sends, turns it false.
            w.Init(state => Static_PrinterVariable.IsConnected = state == PrintHandler.StateConnected, null, null);
            w.ConnectPrinter();
            Assert.True(Static_PrinterVariable.IsConnected);
            w.TestPrint("LUCKY");
            Assert.StartsWith("LUCKY", Printed());
            // After Destroy the wrapper is disconnected, so the second test print must not reach
            // the output file.
            w.Destroy();
            Assert.False(Static_PrinterVariable.IsConnected);
            w.TestPrint("AGAIN");
            Assert.DoesNotContain("AGAIN", Printed());
        }

        [Fact]
        public void Bluetooth_open_and_close_call_the_listeners()
        {
            int on = 0, off = 0;
            BluetoothWrapper.Instance.Init(() => on++, () => off++);
            Assert.True(BluetoothWrapper.Instance.openBlueTooth());
            Assert.True(BluetoothWrapper.Instance.getBlueToothState());
            // Opening calls only the on listener, once; closing then calls only the off listener.
            Assert.Equal((1, 0), (on, off));
            BluetoothWrapper.Instance.closeBlueTooth();
            Assert.Equal((1, 1), (on, off));
        }

        /// <summary>
        /// Throws from Start, so the exception is raised on the first frame after the component is
        /// added and reaches ExceptionManager as a logged exception.
        /// </summary>
        class Failing : MonoBehaviour
        {
            void Start() => throw new InvalidOperationException("boom");
        }

        static Text Text(string name) => new GameObject(name).AddComponent<Text>();

        /// <summary>
        /// Builds an ErrorMessageBox with its three texts and close button, left inactive so a test
        /// can tell whether the exception handler showed it.
        /// </summary>
        static ErrorMessageBox ErrorBox(Transform parent)
        {
            var box = new GameObject("ErrorMsgBox").AddComponent<ErrorMessageBox>();
            box.transform.SetParent(parent, false);
            box.txtTitle = Text("ErrorTitle");
            box.txtMessage = Text("ErrorMessage");
            box.txtActionButton = Text("ErrorActionText");
            box.CloseButton = new GameObject("ErrorClose");
            box.gameObject.SetActive(false);
            return box;
        }

        [Fact]
        public void Exception_in_a_scene_shows_the_Bug_dialog_of_the_scene_only()
        {
            // The closed window's dialog is found first.
            var scene = new GameObject("Canvas").transform;
            var closedWindow = new GameObject("ResultHistory");
            closedWindow.transform.SetParent(scene, false);
            var windowBox = ErrorBox(closedWindow.transform);
            // The window is deactivated after its box is created, so that box lies under an
            // inactive parent; the test expects it to stay hidden.
            closedWindow.SetActive(false);
            var box = ErrorBox(scene);
            var categories = new List<ErrorCategory>();
            box.OnAction.AddListener(categories.Add);
            new GameObject("ExceptionManager").AddComponent<ExceptionManager>();
            // A warning is not an exception, so the dialog must stay hidden.
            Debug.LogWarning("not an exception");
            Assert.False(box.gameObject.activeSelf);
            new GameObject("Failing").AddComponent<Failing>();
            // One frame runs Failing.Start, which throws and lets the manager show the scene's box
            // with the message.
            Engine.Frame(Host.FrameSeconds);
            Assert.True(box.gameObject.activeSelf);
            Assert.False(windowBox.gameObject.activeSelf);
            Assert.Contains("boom", box.txtMessage.text);
            // The action button reports the category, and a single Bug entry is expected.
            box.ButtonClick_Action();
            Assert.Equal(ErrorCategory.Bug, Assert.Single(categories));
        }

        [Fact]
        public void Printing_while_not_connected_prints_nothing()
        {
            var popup = new GameObject("Popup").AddComponent<popupScript>();
            popup.txtMessage = Text("PopupMessage");
            PrintTicket(Handler(popup));
            // Not connected, the handler writes nothing and shows the disconnected message in the
            // popup instead.
            Assert.Equal("", Printed());
            Assert.Equal(Static_FixedVariable.Message_PrinterDisconnected, popup.txtMessage.text);
        }

        [Fact]
        public void Printer_error_sets_HasError_and_blocks_connecting()
        {
            var h = Handler();
            // A saved address that the test expects the connect attempt to fail on, which sets
            // HasError.
            ZPlayerPrefs.SetString(Static_FixedVariable.key_PrinterAddress, "00:00:00:00:00:00");
            h.ConnectPrinter();
            Assert.True(Static_PrinterVariable.HasError);
            // A paired printer's address: still no connection until the printer is destroyed.
            ZPlayerPrefs.SetString(Static_FixedVariable.key_PrinterAddress, h.GetComponent<AndroidPrintWrapper>().PrinterList().Keys.First());
            h.ConnectPrinter();
            // With HasError set, even a listed printer's address does not connect.
            Assert.False(Static_PrinterVariable.IsConnected);
            PrintTicket(h);
            // The print is dropped while the error flag stands.
            Assert.Equal("", Printed());
        }
    }
}
