// Plain stand-in for the game's web service: an HttpListener on loopback answering every call of
// Static_ServiceVariable with JSON (the Models classes), from state kept in memory: retailers and
// their sessions, draws per game type every DrawSeconds, tickets, wins, claims and cancels.
// Settings (retailers, games, rates, common settings) come from settings.json beside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Models;
using Newtonsoft.Json;
using Static;

namespace GameServer
{
    public class Server
    {
        // Open draws kept ahead of time per game type: the current one and the advance ones.
        const int OpenDraws = 11;
        static readonly string[] Routes = { "app/updatecheck", "settings/common", "retailer/login", "retailer/version", "retailer/logout", "retailer/games",
            "game/details", "game/advance", "ticket/post", "ticket/postadvance", "ticket/manualspin", "result/pre", "result/current", "result/list",
            "ticket/list", "ticket/details", "ticket/claim", "ticket/cancel", "retailer/salereport" };

        class Settings
        {
            public int ServerVersion;
            public bool ForceUpdate;
            public string AccessCode;
            public int DrawSeconds = 60;
            public Dictionary<string, string> CommonSettings = new Dictionary<string, string>();
            public List<Retailer> Retailers = new List<Retailer>();
            public List<Game> Games = new List<Game>();
        }

        class Retailer
        {
            public int ID;
            public string Code, Password, Name;
            public decimal Balance, CommissionPercent, BonusPercent;
            public bool AutoBet, AutoClaim, ShowJackpot, ShowAllDraw;
            public int DrawSkipID;
            public List<int> Games = new List<int>();
            [JsonIgnore] public string Token;
        }

        // GameID is the GameTypeID; Rates[chance - 1] is paid per point won (the last rate serves
        // higher chances).
        class Game
        {
            public int GameID;
            public GameType Type;
            public string Name;
            public bool Active;
            public List<decimal> Rates = new List<decimal>();
        }

        // Result is null while the draw is open.
        class Draw
        {
            public int GameID;
            public Game Game;
            public DateTime DrawTime;
            public string Result, Multiply;
        }

        class Ticket
        {
            public int TicketID;
            public Retailer Retailer;
            public Draw Draw;
            public DateTime TicketTime;
            public decimal Sale, Win, Claim;
            public bool AutoClaim, Cancelled;
            public List<TicketPost_Request.TicketDetails> Items;
        }

        readonly Settings settings;
        readonly Dictionary<int, List<Draw>> draws = new Dictionary<int, List<Draw>>();
        readonly Dictionary<int, string> forced = new Dictionary<int, string>();
        readonly List<Ticket> tickets = new List<Ticket>();
        readonly Random random = new Random();
        readonly bool verbose = Environment.GetEnvironmentVariable("GAMESERVER_VERBOSE") != null;
        int nextGameID = 1001, nextTicketID = 500001;
        HttpListener listener;

        public Server(string settingsPath)
        {
            settingsPath = settingsPath ?? Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "settings.json");
            settings = JsonConvert.DeserializeObject<Settings>(File.ReadAllText(settingsPath));
        }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Start(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        // Test hook: the next draw of this game type to close gets this result.
        public void ForceResult(int gameTypeID, string result)
        {
            lock (this)
                forced[gameTypeID] = result;
        }

        // Test hook: closes the open draw of this game type now (result null: forced or random);
        // returns its GameID.
        public int CloseDraw(int gameTypeID, string result = null)
        {
            lock (this)
            {
                var draw = Schedule(FindGame(gameTypeID)).First(d => d.Result == null);
                Close(draw, result);
                return draw.GameID;
            }
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 && int.TryParse(args[0], out int p) ? p : 5080;
            int i = Array.IndexOf(args, "--settings");
            new Server(i >= 0 && i + 1 < args.Length ? args[i + 1] : null).Start(port);
            Console.WriteLine("listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            string body, answer;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            var path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
            try
            {
                object response = null;
                if (path.Length >= 3 && path[0] == "api" && Routes.Contains(path[1] + "/" + path[2]))
                    lock (this)
                        response = Route(path[1] + "/" + path[2], string.Join("/", path.Skip(3)), body);
                context.Response.StatusCode = response == null ? 404 : 200;
                answer = response == null ? "" : JsonConvert.SerializeObject(response, new WholePoints());
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 500;
                answer = e.Message;
            }
            if (verbose)
                Console.Error.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + body + " -> " + context.Response.StatusCode + " " + answer);
            var bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static ResponseBase Fail(string message) => new ResponseBase { Message = message };

        object Route(string route, string arg, string body)
        {
            foreach (var list in draws.Values)
                Schedule(list[0].Game);
            if (route == "retailer/login")
                return Login(JsonConvert.DeserializeObject<RetailerLogin_Request>(body));
            if (route == "ticket/post" || route == "ticket/postadvance" || route == "ticket/manualspin")
                return Post(route, JsonConvert.DeserializeObject<TicketPost_Request>(body));
            var req = JsonConvert.DeserializeObject<Common_Request>(body) ?? new Common_Request();
            if (req.AccessCode != settings.AccessCode)
                return Fail("Access denied: unknown client.");
            if (route == "app/updatecheck")
                return new ResponseBase { Status = settings.ForceUpdate, ID = settings.ServerVersion };
            if (route == "settings/common")
                return new Sett_CommonKeyVal_Response { Status = true, datalist = settings.CommonSettings.Select(x => new Sett_CommonKeyVal_Response.KeyVal { Key = x.Key, Value = x.Value }).ToList() };
            var r = Authorise(req.AuthToken, req.RetailerID);
            if (r == null)
                return Fail("Session expired: please log in again.");
            var game = FindGame(req.GameTypeID);
            var ticket = tickets.FirstOrDefault(t => t.Retailer == r && t.TicketID.ToString() == arg);
            switch (route)
            {
                case "retailer/version":
                    if (settings.ForceUpdate && int.TryParse(arg, out int version) && version < settings.ServerVersion)
                        return Fail("Update required: version " + settings.ServerVersion + ".");
                    return new ResponseBase { Status = true };
                case "retailer/logout":
                    r.Token = null;
                    return new ResponseBase { Status = true };
                case "retailer/games":
                    return new RetailerGameList_Response { Status = true, datalist = r.Games.Select(id => new RetailerGameList_Response.RetailerGame { GameID = id, ActiveInGame = FindGame(id)?.Active == true }).ToList() };
                case "game/details":
                    if (game == null)
                        return Fail("Unknown game.");
                    var all = Schedule(game);
                    var open = all.First(d => d.Result == null);
                    return new GetGameDetails_Response
                    {
                        Status = true, GameID = open.GameID, GameTypeID = game.GameID, GameName = game.Name, DrawTime = open.DrawTime,
                        CurrentTime = DateTime.Now, TimeSpan = settings.DrawSeconds,
                        OldResultList = all.Where(d => d.Result != null).Reverse().Take(10).Select(d => new GetGameDetails_Response.OldResult { Result = d.Result, DrawTime = d.DrawTime, Multiply = d.Multiply }).ToList()
                    };
                case "game/advance":
                    if (game == null)
                        return Fail("Unknown game.");
                    return new AdvanceDrawList_Response { Status = true, datalist = Schedule(game).Where(d => d.Result == null).Skip(1).Select(d => new AdvanceDrawList_Response.AdvanceDraw { GameID = d.GameID, DrawTime = d.DrawTime }).ToList() };
                case "result/pre":
                case "result/current":
                    var draw = game == null ? null : Schedule(game).FirstOrDefault(d => d.GameID == req.GameID);
                    if (draw == null)
                        return Fail("Draw not found.");
                    if (draw.Result == null && draw != draws[game.GameID].First(d => d.Result == null))
                        return Fail("Draw not yet played.");
                    if (draw.Result == null)
                        Close(draw, null);
                    return new GetResult_Response { Status = true, GameID = draw.GameID, Result = draw.Result, JackpotMultiply = draw.Multiply, Balance = (double)r.Balance, WinPoint = tickets.Where(t => t.Retailer == r && t.Draw == draw && !t.Cancelled).Sum(t => t.Win) };
                case "result/list":
                    if (game == null || !DateTime.TryParseExact(arg, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out DateTime day))
                        return Fail("Unknown game or date.");
                    return new GetRecentResult_Response { Status = true, datalist = Schedule(game).Where(d => d.Result != null && d.DrawTime.Date == day).Reverse().Select(d => new GetRecentResult_Response.RecentResultList { Result = d.Result, DrawTime = d.DrawTime, Multiply = d.Multiply }).ToList() };
                case "retailer/salereport":
                    var days = arg.Split('/');
                    if (days.Length != 2 || !DateTime.TryParseExact(days[0], "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out DateTime from)
                        || !DateTime.TryParseExact(days[1], "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out DateTime to))
                        return Fail("Unknown date.");
                    if (from > to)
                        return Fail("The from date is after the to date.");
                    var sold = tickets.Where(t => t.Retailer == r && !t.Cancelled && t.TicketTime.Date >= from && t.TicketTime.Date <= to).ToList();
                    return new RetailerSaleReport_Response
                    {
                        Status = true, RetailerName = r.Name, Total = SaleReport(r, to, sold),
                        datalist = Enumerable.Range(0, (to - from).Days + 1).Select(i => from.AddDays(i)).Select(d => SaleReport(r, d, sold.Where(t => t.TicketTime.Date == d))).ToList()
                    };
                case "ticket/list":
                    return new RetailerTicketList_Response
                    {
                        Status = true,
                        datalist = tickets.Where(t => t.Retailer == r && !t.Cancelled && (req.GameTypeID == 0 || t.Draw.Game.GameID == req.GameTypeID)).Reverse().Select(t => new RetailerTicketList_Response.RetailerTicketList
                        {
                            TicketID = t.TicketID, TicketTime = t.TicketTime, GameID = t.Draw.GameID, DrawTime = t.Draw.DrawTime, SalePoint = t.Sale,
                            WinPoint = t.Win, ClaimPoint = t.Claim, Result = t.Draw.Result ?? "", JackpotMultiply = t.Draw.Multiply ?? ""
                        }).ToList()
                    };
                case "ticket/details":
                    if (ticket == null)
                        return Fail("Unknown ticket.");
                    return new RetailerTicketDetails_Response
                    {
                        Status = true, TicketID = ticket.TicketID, GameID = ticket.Draw.GameID, GameTypeID = ticket.Draw.Game.GameID, GameName = ticket.Draw.Game.Name,
                        DrawTime = ticket.Draw.DrawTime, TicketTime = ticket.TicketTime, SalePoint = ticket.Sale,
                        datalist = ticket.Items.Select(x => new TicketPost_Request.TicketDetails { ChanceID = x.ChanceID, Item = x.Item, Point = x.Point, PlayType = PlayType(ticket.Draw.Game.Type, x.ChanceID) }).ToList()
                    };
                case "ticket/claim":
                    if (ticket == null)
                        return Fail("Unknown ticket.");
                    if (ticket.Cancelled)
                        return Fail("Ticket was cancelled.");
                    if (ticket.Draw.Result == null)
                        return Fail("Draw not yet played.");
                    if (ticket.Win == 0)
                        return Fail("Not a winning ticket.");
                    if (ticket.Claim > 0)
                        return Fail("Ticket already claimed.");
                    Pay(ticket);
                    return Receipt(ticket);
                case "ticket/cancel":
                    if (ticket == null)
                        return Fail("Unknown ticket.");
                    if (ticket.Cancelled)
                        return Fail("Ticket already cancelled.");
                    if (ticket.Draw.Result != null)
                        return Fail("Draw already played: the ticket cannot be cancelled.");
                    ticket.Cancelled = true;
                    r.Balance += ticket.Sale;
                    return Receipt(ticket);
            }
            return Fail("Unknown call.");
        }

        Retailer Authorise(string token, int retailerID)
        {
            return settings.Retailers.FirstOrDefault(x => x.Token != null && x.Token == token && x.ID == retailerID);
        }

        Game FindGame(int gameTypeID) => settings.Games.FirstOrDefault(g => g.GameID == gameTypeID);

        object Login(RetailerLogin_Request req)
        {
            if (req?.AccessCode != settings.AccessCode)
                return Fail("Access denied: unknown client.");
            var r = settings.Retailers.FirstOrDefault(x => x.Code == req.Code);
            if (r == null || r.Password != req.Password)
                return Fail("Wrong code or password.");
            r.Token = Guid.NewGuid().ToString("N");
            return new RetailerLogin_Response
            {
                Status = true, Message = "Welcome, " + r.Name, ID = r.ID, Code = r.Code, AuthToken = r.Token, Balance = r.Balance,
                AutoBet = r.AutoBet, AutoClaim = r.AutoClaim, ShowJackpot = r.ShowJackpot, ShowAllDraw = r.ShowAllDraw, DrawSkipID = r.DrawSkipID
            };
        }

        // Ticket post, advance post (one ticket per GameIDLists entry) and manual spin (the open
        // draw is drawn at once).
        object Post(string route, TicketPost_Request req)
        {
            if (req?.AccessCode != settings.AccessCode)
                return Fail("Access denied: unknown client.");
            var r = Authorise(req.AuthToken, req.RetailerID);
            if (r == null)
                return Fail("Session expired: please log in again.");
            var game = FindGame(req.GameTypeID);
            if (game == null || !game.Active)
                return Fail("Unknown game.");
            if (req.Details == null || req.Details.Count == 0)
                return Fail("No items played.");
            var board = Static_ResultList.GetBoardItems(game.Type);
            var wrong = req.Details.FirstOrDefault(x => x.Point < 1 || !board.Contains(new KeyValuePair<string, int>(x.Item, x.ChanceID)));
            if (wrong != null)
                return Fail("Invalid item: " + wrong.Item + " (chance " + wrong.ChanceID + ").");
            decimal sale = req.Details.Sum(x => x.Point);
            if (req.TotalAmount != sale)
                return Fail("Total does not match the items.");
            var all = Schedule(game);
            List<Draw> targets;
            if (route == "ticket/postadvance")
                targets = (req.GameIDLists ?? new List<TicketPost_Request.GameIDList>()).Select(x => all.FirstOrDefault(d => d.GameID == x.ID)).ToList();
            else if (route == "ticket/manualspin")
                targets = new List<Draw> { all.First(d => d.Result == null) };
            else
                targets = new List<Draw> { all.FirstOrDefault(d => d.GameID == req.GameID) };
            if (targets.Count == 0 || targets.Any(d => d == null || d.Result != null))
                return Fail("Draw closed.");
            if (sale * targets.Count > r.Balance)
                return Fail("Insufficient balance.");
            r.Balance -= sale * targets.Count;
            var now = DateTime.Now;
            var posted = targets.Select(d => new Ticket { TicketID = nextTicketID++, Retailer = r, Draw = d, TicketTime = now, Sale = sale, AutoClaim = req.AutoClaim, Items = req.Details }).ToList();
            tickets.AddRange(posted);
            if (route == "ticket/manualspin")
            {
                targets[0].DrawTime = now;
                Close(targets[0], null);
                return new ManualSpin_Response { Status = true, GameID = targets[0].GameID, Result = targets[0].Result, JackpotMultiply = targets[0].Multiply, Balance = r.Balance, WinPoint = posted[0].Win };
            }
            return new TicketPost_Response { Status = true, TicketID = posted[0].TicketID, TicketIDList = posted.Select(t => t.TicketID).ToList(), TicketTime = now, Balance = r.Balance };
        }

        // The draws of a game type: closes those whose time has come and keeps OpenDraws open ones
        // ahead, each DrawSeconds after the one before (the first one DrawSeconds from now).
        List<Draw> Schedule(Game game)
        {
            if (!draws.TryGetValue(game.GameID, out var list))
                draws[game.GameID] = list = new List<Draw>();
            while (true)
            {
                while (list.Count(d => d.Result == null) < OpenDraws)
                    list.Add(new Draw { GameID = nextGameID++, Game = game, DrawTime = (list.LastOrDefault()?.DrawTime ?? DateTime.Now).AddSeconds(settings.DrawSeconds) });
                var open = list.First(d => d.Result == null);
                if (open.DrawTime > DateTime.Now)
                    return list;
                Close(open, null);
            }
        }

        // Draws the result (given, forced by the test hook or at random) and settles the tickets.
        void Close(Draw draw, string result)
        {
            if (result == null && forced.TryGetValue(draw.Game.GameID, out result))
                forced.Remove(draw.Game.GameID);
            if (result == null)
            {
                var results = Static_ResultList.GetResultList(draw.Game.Type);
                result = results[random.Next(results.Count)];
            }
            draw.Result = result;
            draw.Multiply = "N";
            foreach (var t in tickets.Where(t => t.Draw == draw && !t.Cancelled))
            {
                var rates = draw.Game.Rates;
                t.Win = t.Items.Where(x => Static_Function.IsWinningItem(draw.Game.Type, x.ChanceID, x.Item, result))
                    .Sum(x => x.Point * (rates.Count == 0 ? 1 : rates[Math.Min(Math.Max(x.ChanceID, 1), rates.Count) - 1]));
                if (t.AutoClaim && t.Win > 0)
                    Pay(t);
            }
        }

        static void Pay(Ticket t)
        {
            t.Claim = t.Win;
            t.Retailer.Balance += t.Win;
        }

        // A day's (or the range's) row: the points sold and claimed, commission and bonus as the
        // retailer's percents of the sale, and what is left (NTP).
        static RetailerSaleReport_Response.SaleReport SaleReport(Retailer r, DateTime day, IEnumerable<Ticket> sold)
        {
            decimal sale = sold.Sum(t => t.Sale), claim = sold.Sum(t => t.Claim), commi = sale * r.CommissionPercent / 100, bonus = sale * r.BonusPercent / 100;
            return new RetailerSaleReport_Response.SaleReport { SaleDate = day, SalePoint = sale, ClaimPoint = claim, CommiPoint = commi, BonusPoint = bonus, NTP = sale - claim - commi - bonus };
        }

        static TicketClaim_Response Receipt(Ticket t)
        {
            return new TicketClaim_Response
            {
                Status = true, TicketID = t.TicketID, GameID = t.Draw.GameID, GameName = t.Draw.Game.Name, DrawTime = t.Draw.DrawTime,
                SalePoint = t.Sale, ClaimPoint = t.Claim, ActionTime = DateTime.Now, Balance = t.Retailer.Balance
            };
        }

        static string PlayType(GameType type, int chance)
        {
            var names = type == GameType.Triple_Chance || type == GameType.TripleTwist ? new[] { "Single", "Double", "Triple" }
                : type == GameType.Andar_Bahar || type == GameType.DoubleTwist ? new[] { "Andar", "Bahar", "Jodi" }
                : type == GameType.LC220 ? new[] { "Panel", "Single" }
                : type == GameType.LCAbc ? new[] { "A", "B", "C" } : new[] { "Single" };
            return chance >= 1 && chance <= names.Length ? names[chance - 1] : chance.ToString();
        }
    }

    // Points go out as plain JSON numbers ("90", not "90.0"), as the client prints them as read.
    class WholePoints : JsonConverter<decimal>
    {
        public override void WriteJson(JsonWriter writer, decimal value, JsonSerializer serializer) =>
            writer.WriteRawValue((value / 1.000000000000000000000000000000000m).ToString(System.Globalization.CultureInfo.InvariantCulture));

        public override decimal ReadJson(JsonReader reader, Type objectType, decimal existingValue, bool hasExistingValue, JsonSerializer serializer) =>
            throw new NotSupportedException();

        public override bool CanRead => false;
    }
}
