// Host example: plays the part of the Unity engine host for the game scripts (a plain stand-in).
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.common;
using Assets.scripts.Print;
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using Static;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameHost
{
    /// <summary>
    /// The scenes, built in code under Static_FixedVariable's names; each builder returns the
    /// scene's script. Objects are named as the fields that hold them.
    /// </summary>
    public static class Scenes
    {
        // The lobby's games (GameID as the server knows it), in lobby order.
        public static readonly GameType[] LobbyGames =
        {
            GameType.LCAbc, GameType.LC10, GameType.LC12, GameType.Spin_to_Win, GameType.Andar_Bahar,
            GameType.Triple_Chance, GameType.Card_Joker, GameType.Card_12Twist
        };

        public static void RegisterAll()
        {
            SceneManager.Register(Static_FixedVariable.SceneName_Login, () => Login());
            SceneManager.Register(Static_FixedVariable.SceneName_GameSelection, () => GameSelection());
            SceneManager.Register(Static_FixedVariable.SceneName_TicketDetails, () => TicketDetails());
            // Scenes with no script in the code load empty.
            foreach (var name in new[] { Static_FixedVariable.SceneName_Settings, Static_FixedVariable.SceneName_Updater, Static_FixedVariable.scene_Password })
                SceneManager.Register(name, () => { });
            // The lobby's games and the two it does not list (horse race, manual spin); each selects
            // its game as the lobby does.
            foreach (var type in LobbyGames.Append(GameType.LCHorse).Append(GameType.LCard))
            {
                var t = type;
                SceneManager.Register(Static_FixedVariable.SceneNameByGameTypeID((int)t), () =>
                {
                    Static_RuntimeVariable.SelectedGameType = t;
                    Static_RuntimeVariable.Common_Request.GameTypeID = (int)t;
                    GameScene.Build(t);
                });
            }
        }

        static Transform Canvas() => UI.Obj(null, "Canvas").transform;

        public static LoginScript Login()
        {
            var root = Canvas();
            UI.EventSystem();
            var s = root.gameObject.AddComponent<LoginScript>();
            s.lblVersionInfo = UI.Text(root, "lblVersionInfo");
            s.TextEmail = UI.Input(root, "TextEmail");
            s.TextPassword = UI.Input(root, "TextPassword");
            UI.Button(root, "Login", s.LoginValidate);
            UI.Button(root, "Save", s.SaveCredential);
            UI.Button(root, "Exit", s.ExitApplication);
            s.PopupDialog = UI.Popup(root);
            s.ErrorMsgBox = UI.ErrorBox(root, s.OnSystemError_Handler);
            // Nothing else starts it; it stays across scenes, so one is enough.
            if (Object.FindObjectOfType<Assets.scripts.Utility.ExceptionManager>() == null)
                UI.Add<Assets.scripts.Utility.ExceptionManager>(null, "ExceptionManager");
            return s;
        }

        // Per game: a button named as its GameType (opens it), a child Fav_<name> (SaveToFav) and a
        // hidden hover image; the favourites row gets copies of the favourite games.
        public static gameSelection GameSelection()
        {
            var root = Canvas();
            UI.EventSystem();
            var s = root.gameObject.AddComponent<gameSelection>();
            UI.Set(s, "RetailerText", UI.Text(root, "RetailerText"));
            UI.Set(s, "RetailerBalance", UI.Text(root, "RetailerBalance"));
            var scroll = UI.Add<ScrollRect>(root, "GameScroll");
            UI.Set(s, "scrollRect", scroll);
            var buttons = new List<GameSelectionBtn>();
            foreach (var type in LobbyGames)
            {
                var name = type.ToString();
                var b = UI.Add<GameSelectionBtn>(scroll.transform, name);
                b.GameID = (int)type;
                b.gameObject.AddComponent<Button>().onClick.AddListener(() => s.onGameLinkClick(b));
                UI.Button(b.transform, "Fav_" + name, b.SaveToFav);
                var hover = UI.Image(b.transform, "Hover_" + name);
                hover.gameObject.AddComponent<Text>().text = "focus"; // so `show` tells the focused game
                hover.gameObject.SetActive(false);
                UI.Set(b, "imageHover", hover);
                UI.Get<Button.ButtonClickedEvent>(b, "onFavClick").AddListener(s.RefreshFavList);
                buttons.Add(b);
            }
            UI.Set(s, "GameBtnList", buttons);
            UI.Set(s, "btnFabGrid", UI.Add<GridLayoutGroup>(root, "Favourites"));
            UI.Set(s, "KeyboardPanel", UI.Obj(root, "KeyboardPanel", false));
            UI.Button(root, "ScrollLeft", s.ScrollLeft);
            UI.Button(root, "ScrollRight", s.ScrollRight);
            UI.Button(root, "Settings", s.SettingsClick);
            UI.Button(root, "Back", s.BackToLoginScene);
            s._ErrorDialog = UI.ErrorBox(root, s.OnSystemError_Handler);
            return s;
        }

        public static TicketDetails TicketDetails()
        {
            var root = Canvas();
            UI.EventSystem();
            Printer();
            var s = root.gameObject.AddComponent<TicketDetails>();
            s.txtBalance = UI.Text(root, "Balance");
            var tickets = UI.Obj(root, "TicketPage").transform;
            s.TicketGrid = Grid<TicketGridAdapter>(tickets, "TicketGrid", "TicketRow",
                "TicketID", "TicketTime", "GameID", "DrawTime", "PlayPoint", "WinPoint", "ClaimPoint", "WinCoin:Image",
                "ClaimBtn:Button", "CancelBtn:Button", "PrintBtn:Button", "DetailsBtn:Button", "MultiplyCoin:Image", "Result", "Multiply");
            s.TicketGrid.GameScript = s;
            s.DetailsWindow = UI.Obj(root, "DetailsWindow", false);
            s.TicketItemGrid = Grid<TicketItemGridAdapter>(s.DetailsWindow.transform, "TicketItemGrid", "ItemRow",
                "Item", "Count", "ChanceType", "BackgroundImage:Image");
            UI.Button(s.DetailsWindow.transform, "CloseDetails", s.ButtonClick_CloseDetails);
            ReportPage(root, s, tickets.gameObject);
            UI.Button(root, "Back", s.ButtonClick_Back);
            s._PopupMessageBox = UI.Popup(root);
            s._ErrorDialog = UI.ErrorBox(root, s.OnSystemError_Handler);
            return s;
        }

        // The sale report page beside the ticket list, each with its tab button (TicketTab, ReportTab):
        // from and to dates (txtDateFrom, txtDateTo), ShowReport, PrintReport, ReportGrid of ReportRow
        // cells and the totals (ReportTotal).
        static void ReportPage(Transform root, TicketDetails s, GameObject tickets)
        {
            var page = UI.Obj(root, "ReportPage").transform;
            s.ReportFrom = UI.Add<DateSelector>(page, "ReportFrom");
            s.ReportFrom.txtDate = UI.Input(s.ReportFrom.transform, "txtDateFrom");
            s.ReportTo = UI.Add<DateSelector>(page, "ReportTo");
            s.ReportTo.txtDate = UI.Input(s.ReportTo.transform, "txtDateTo");
            UI.Button(page, "ShowReport", s.ButtonClick_ShowReport, "Show");
            UI.Button(page, "PrintReport", s.ButtonClick_PrintReport, "Print");
            s.ReportGrid = Grid<RetailerSaleReportGridAdapter>(page, "ReportGrid", "ReportRow", "SaleDate", "SalePoint", "ClaimPoint", "Commi", "BONUS", "NTP");
            s.txtReportTotal = UI.Text(page, "ReportTotal");
            var tab = UI.Add<TabController>(root, "Tabs");
            tab.TabPages = new[] { tickets, page.gameObject };
            UI.Button(tab.transform, "TicketTab", () => tab.ButtonMouseClick(0), "Tickets");
            UI.Button(tab.transform, "ReportTab", () => tab.ButtonMouseClick(1), "Report");
        }

        // The receipt printer, kept across scenes (one for the game and ticket scenes).
        public static PrintHandler Printer()
        {
            var printer = Object.FindObjectOfType<PrintHandler>();
            if (printer != null) return printer;
            printer = UI.Add<PrintHandler>(null, "PrintHandler");
            printer.BrandName = "DRAW GAME";
            Object.DontDestroyOnLoad(printer.gameObject);
            return printer;
        }

        // The game scene's result history window (hidden): a date field, LoadResult, CloseResult and
        // a grid of ResultRow cells; the sprites are named as the results.
        public static ResultHistory ResultWindow(Transform root)
        {
            var w = UI.Add<ResultHistory>(root, "ResultHistory");
            var grid = Grid<ResultHistGridAdapter>(w.transform, "ResultGrid", "ResultRow", "Result", "DrawTime", "Multiply", "ResultImg:Image");
            foreach (var (set, list) in new[] { ("LC10", Static_ResultList.ResultList_LC10), ("LC12", Static_ResultList.ResultList_LC12), ("LCJoker", Static_ResultList.ResultList_12), ("AR", Static_ResultList.ResultList_AR) })
                UI.Set(grid, "ResultImg_" + set, list.Select(n => new Sprite { name = n }).ToArray());
            UI.Set(w, "grid", grid);
            w._SelectedDate = UI.Add<DateSelector>(w.transform, "DateSelector");
            w._SelectedDate.txtDate = UI.Input(w._SelectedDate.transform, "txtDate");
            UI.Button(w.transform, "LoadResult", w.LoadResult, "Show");
            UI.Button(w.transform, "CloseResult", w.CloseWindow, "Close");
            w._ErrorDialog = UI.ErrorBox(w.transform, w.OnSystemError_Handler, "ResultErrorMsgBox");
            w.gameObject.SetActive(false);
            return w;
        }

        // A grid adapter with a hidden cell prefab; each view is "Name" (a Text) or "Name:Image"/"Name:Button".
        public static T Grid<T>(Transform parent, string name, string cellName, params string[] views) where T : MonoBehaviour
        {
            var grid = UI.Add<T>(parent, name);
            var cell = UI.Obj(grid.transform, cellName, false);
            foreach (var v in views)
            {
                var p = v.Split(':');
                if (p.Length == 1) UI.Text(cell.transform, p[0]);
                else if (p[1] == "Image") UI.Image(cell.transform, p[0]);
                else UI.Button(cell.transform, p[0]);
            }
            var param = UI.Get<GridParams>(grid, "Parameters");
            param.CellPrefab = cell;
            param.Content = UI.Obj(grid.transform, "Content").transform;
            return grid;
        }
    }
}
