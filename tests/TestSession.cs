using System;
using System.IO;
using System.Linq;
using System.Net;
using Assets.scripts.Common;
using Assets.scripts.Games;
using GameHost;
using Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Static;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using static Static.Static_RuntimeVariable;

namespace Tests
{
    /// <summary>The server stand-in and the session that the scene tests run against.</summary>
    static class TestSession
    {
        // The settings file that the server stand-in's project copies beside the tests.
        static readonly string Settings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.json");

        /// <summary>The server stand-in on a free loopback port, the client pointed at it; edit changes a copy of its settings first.</summary>
        public static GameServer.Server StartServer(Action<JObject> edit = null)
        {
            string path = Settings;
            if (edit != null)
            {
                var json = JObject.Parse(File.ReadAllText(Settings));
                edit(json);
                File.WriteAllText(path = Path.GetTempFileName(), json.ToString());
            }
            var server = new GameServer.Server(path);
            if (path != Settings)
                File.Delete(path);
            int port = GameServer.Server.FreePort();
            server.Start(port);
            Static_ServiceVariable.BaseURL = "http://127.0.0.1:" + port + "/";
            return server;
        }

        public static T Call<T>(string url, object body)
        {
            using (var web = new WebClient())
            {
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                return JsonConvert.DeserializeObject<T>(web.UploadString(url, JsonConvert.SerializeObject(body)));
            }
        }

        /// <summary>Logged in over HTTP: the session as LoginScript leaves it, with the common settings.</summary>
        public static void Login(string code, string password, GameType type)
        {
            var r = Call<RetailerLogin_Response>(Static_ServiceVariable.ServiceURL_RetailerLogin,
                new RetailerLogin_Request { AccessCode = Static_ServiceVariable.AccessCode, Code = code, Password = password });
            Assert.True(r.Status, r.Message);
            Retailer_Data = r;
            Static_RuntimeVariable.Common_Request = new Common_Request { AccessCode = Static_ServiceVariable.AccessCode, AuthToken = r.AuthToken, RetailerID = r.ID, ShowAllDraw = r.ShowAllDraw, DrawSkipID = r.DrawSkipID, GameTypeID = (int)type };
            CommonSettings = Call<Sett_CommonKeyVal_Response>(Static_ServiceVariable.ServiceURL_SettKeyValList, Static_RuntimeVariable.Common_Request).datalist;
            SelectedGameType = type;
        }

        /// <summary>Posts "item=point ..." (chance 1) for the open draw of the session's game; returns the ticket number.</summary>
        public static int Post(params string[] items)
        {
            var details = items.Select(x => x.Split('=')).Select(x => new TicketPost_Request.TicketDetails { ChanceID = 1, Item = x[0], Point = int.Parse(x[1]) }).ToList();
            var c = Static_RuntimeVariable.Common_Request;
            var r = Call<TicketPost_Response>(Static_ServiceVariable.ServiceURL_TicketPost, new TicketPost_Request
            {
                AccessCode = c.AccessCode, AuthToken = c.AuthToken, RetailerID = c.RetailerID, GameTypeID = c.GameTypeID,
                GameID = Call<GetGameDetails_Response>(string.Format(Static_ServiceVariable.ServiceURL_GetGameDetails, c.GameTypeID), c).GameID, TotalAmount = details.Sum(x => x.Point), Details = details
            });
            Assert.True(r.Status, r.Message);
            Retailer_Data.Balance = r.Balance;
            return r.TicketID;
        }

        /// <summary>A fresh board for the game type, as the lobby leaves it before its scene opens.</summary>
        public static void ResetBoard(GameType type, int chip)
        {
            SelectedGameType = type;
            Static_RuntimeVariable.Common_Request.GameTypeID = (int)type;
            SelectedChip = DefaultChip = chip;
            Draw_Data = new GetGameDetails_Response();
            Result_Data = new GetResult_Response();
            RepeatCardData.Clear();
            AdvanceSelectedCount = 0;
            LockUserInput = EraseModeEnabled = false;
        }

        /// <summary>A press on the card held for the given seconds of frames, then released over it.</summary>
        public static void Press(PlayCards card, float seconds)
        {
            var data = new PointerEventData(EventSystem.current) { pointerEnter = card.gameObject };
            card.OnPointerDown(data);
            Host.Frames(seconds);
            card.OnPointerUp(data);
        }

        /// <summary>The game scene as the host builds it, once its draw details have come.</summary>
        public static GameController OpenGame(GameType type, int chip)
        {
            ResetBoard(type, chip);
            SceneManager.Register("Game", () => GameScene.Build(type));
            SceneManager.LoadScene("Game");
            Assert.True(Host.Until(() => Draw_Data.GameID != 0));
            Engine.Frame(Host.FrameSeconds);
            return UnityEngine.Object.FindObjectOfType<GameController>();
        }
    }
}
