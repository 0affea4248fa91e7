using System.Collections.Generic;
using Models;

namespace Static
{
    /// <summary>
    /// Session state shared by every scene: the request identity, the logged-in retailer, the
    /// current draw and result, and the board selections.
    /// </summary>
    public static class Static_RuntimeVariable
    {
        public static Common_Request Common_Request { get; set; } = new Common_Request();
        // Null until login succeeds; scenes check it to know whether a retailer is logged in.
        public static RetailerLogin_Response Retailer_Data { get; set; }
        public static GetGameDetails_Response Draw_Data { get; set; } = new GetGameDetails_Response();
        public static GetResult_Response Result_Data { get; set; } = new GetResult_Response();
        public static List<Sett_CommonKeyVal_Response.KeyVal> CommonSettings { get; set; } = new List<Sett_CommonKeyVal_Response.KeyVal>();

        public static GameType SelectedGameType { get; set; } = GameType.Unknown;
        public static int SelectedChip { get; set; }
        public static int DefaultChip { get; set; }
        public static bool LockUserInput { get; set; }
        public static bool EraseModeEnabled { get; set; }
        // The board as last posted, for the Repeat button.
        public static List<TicketPost_Request.TicketDetails> RepeatCardData { get; } = new List<TicketPost_Request.TicketDetails>();
        public static int LobbyPageSelectedGameIndex { get; set; }
        public static int LastOpenedGame { get; set; }
        // Number of advance draws selected; 0 when betting on the current draw only.
        public static int AdvanceSelectedCount { get; set; }

        public static void Retailer_Data_clear()
        {
            Retailer_Data = null;
        }

        // Leaves an empty result (Result null) rather than none, so readers see "no result".
        public static void Result_Data_clear()
        {
            Result_Data = new GetResult_Response();
        }
    }
}
