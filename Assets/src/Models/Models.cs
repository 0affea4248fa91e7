using System;
using System.Collections.Generic;

namespace Models
{
    // Request and response bodies of the game service, serialised with Newtonsoft.Json under
    // these C# names. Every response carries Status (success) and Message (reason when not).

    /// <summary>
    /// Body of most calls: who asks and for which game. Built at login (Static_RuntimeVariable).
    /// </summary>
    public class Common_Request
    {
        public string AccessCode { get; set; }
        public string AuthToken { get; set; }
        public int RetailerID { get; set; }
        public bool ShowAllDraw { get; set; }
        public int DrawSkipID { get; set; }
        public int GameTypeID { get; set; }
        public int GameID { get; set; }
    }

    /// <summary>
    /// Plain answer. For the update check, ID is the server's app version and Status tells
    /// whether updating is required.
    /// </summary>
    public class ResponseBase
    {
        public bool Status { get; set; }
        public string Message { get; set; }
        public int ID { get; set; }
    }

    public class RetailerLogin_Request
    {
        public string AccessCode { get; set; }
        public string AuthToken { get; set; }
        public string City { get; set; }
        public string Code { get; set; }
        public string Country { get; set; }
        public string DeviceID { get; set; }
        public string IPAddr { get; set; }
        public string ISP { get; set; }
        public string Password { get; set; }
        public byte PlatformID { get; set; }
        public string Region { get; set; }
        public string SystemID { get; set; }
    }

    /// <summary>
    /// The logged-in retailer (ID is the retailer ID); kept as Static_RuntimeVariable.Retailer_Data.
    /// </summary>
    public class RetailerLogin_Response : ResponseBase
    {
        public string Code { get; set; }
        public string AuthToken { get; set; }
        public decimal Balance { get; set; }
        public bool AutoBet { get; set; }
        public bool AutoClaim { get; set; }
        public bool ShowJackpot { get; set; }
        public bool ShowAllDraw { get; set; }
        public int DrawSkipID { get; set; }
    }

    /// <summary>
    /// Common settings as key/value pairs (keys: see Static_SettingsVariable).
    /// </summary>
    public class Sett_CommonKeyVal_Response : ResponseBase
    {
        public List<KeyVal> datalist { get; set; } = new List<KeyVal>();

        public class KeyVal
        {
            public string Key { get; set; }
            public string Value { get; set; }
        }
    }

    public class RetailerGameList_Response : ResponseBase
    {
        public List<RetailerGame> datalist { get; set; } = new List<RetailerGame>();

        public class RetailerGame
        {
            // GameID is the GameTypeID of the game.
            public int GameID { get; set; }
            public bool ActiveInGame { get; set; }
        }
    }

    /// <summary>
    /// The next open draw of a game type and its latest results (newest first).
    /// </summary>
    public class GetGameDetails_Response : ResponseBase
    {
        public int GameID { get; set; }
        public int GameTypeID { get; set; }
        public string GameName { get; set; }
        public DateTime DrawTime { get; set; }
        public DateTime CurrentTime { get; set; }
        // Seconds between draws.
        public int TimeSpan { get; set; }
        public List<OldResult> OldResultList { get; set; } = new List<OldResult>();

        public class OldResult
        {
            public string Result { get; set; }
            public DateTime DrawTime { get; set; }
            public string Multiply { get; set; }
        }
    }

    /// <summary>
    /// A draw's result with the retailer's balance and win on it after the pay-out.
    /// </summary>
    public class GetResult_Response : ResponseBase
    {
        public int GameID { get; set; }
        public string Result { get; set; }
        public string JackpotMultiply { get; set; }
        public double Balance { get; set; }
        public decimal WinPoint { get; set; }
    }

    public class TicketPost_Request
    {
        public string AccessCode { get; set; }
        public string AuthToken { get; set; }
        public int RetailerID { get; set; }
        public int GameTypeID { get; set; }
        // 0 when GameIDLists names the (advance) draws.
        public int GameID { get; set; }
        public bool AutoClaim { get; set; }
        public decimal TotalAmount { get; set; }
        public List<TicketDetails> Details { get; set; } = new List<TicketDetails>();
        public List<GameIDList> GameIDLists { get; set; }

        public class TicketDetails
        {
            public int ChanceID { get; set; }
            public string Item { get; set; }
            public int Point { get; set; }
            // Name of the chance, filled by the server in ticket details.
            public string PlayType { get; set; }
        }

        public class GameIDList
        {
            public int ID { get; set; }
            public DateTime DrawTime { get; set; }
        }
    }

    /// <summary>
    /// TicketID for one draw; TicketIDList (in GameIDLists order) for an advance post.
    /// </summary>
    public class TicketPost_Response : ResponseBase
    {
        public int TicketID { get; set; }
        public List<int> TicketIDList { get; set; } = new List<int>();
        public DateTime TicketTime { get; set; }
        public decimal Balance { get; set; }
    }

    /// <summary>
    /// A manual spin posts a ticket and draws its result at once.
    /// </summary>
    public class ManualSpin_Response : ResponseBase
    {
        public int GameID { get; set; }
        public string Result { get; set; }
        public string JackpotMultiply { get; set; }
        public decimal Balance { get; set; }
        public decimal WinPoint { get; set; }
    }

    public class GetRecentResult_Response : ResponseBase
    {
        public List<RecentResultList> datalist { get; set; } = new List<RecentResultList>();

        public class RecentResultList
        {
            public string Result { get; set; }
            public DateTime DrawTime { get; set; }
            public string Multiply { get; set; }
        }
    }

    public class RetailerTicketList_Response : ResponseBase
    {
        public List<RetailerTicketList> datalist { get; set; } = new List<RetailerTicketList>();

        public class RetailerTicketList
        {
            public int TicketID { get; set; }
            public DateTime TicketTime { get; set; }
            public int GameID { get; set; }
            public DateTime DrawTime { get; set; }
            public decimal SalePoint { get; set; }
            public decimal WinPoint { get; set; }
            public decimal ClaimPoint { get; set; }
            public string Result { get; set; }
            public string JackpotMultiply { get; set; }
        }
    }
}
