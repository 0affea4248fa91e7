/*
 * Fixed texts and the version number, plus a two-step lookup from the service's numeric GameTypeID
 * to a GameType and from there to the scene that plays it. SceneNameByGameTypeID goes through
 * GameTypeByGameTypeID, so an id the enum lacks is handled the same as a known game without a
 * scene.
 */
using System;

namespace Static
{
    /// <summary>
    /// Fixed names and texts: scene names (the host registers its scenes under them), stored-pref
    /// keys, messages, error texts and the app version.
    /// </summary>
    public static class Static_FixedVariable
    {
        #region Version
        /// <summary>
        /// The running build's number; the update-check and retailer-version URLs take it as their
        /// {0}.
        /// </summary>
        public const int AppVersionID = 1;
        // Filled by the login scene's update check.
        public static int AppVersionIDServer { get; set; }
        /// <summary>
        /// Set alongside AppVersionIDServer by the same update check.
        /// </summary>
        public static bool AppVersionForceRequired { get; set; }
        #endregion

        #region Scenes
        /// <summary>
        /// These strings must match the scene names exactly; a mismatch only fails when that scene
        /// is loaded.
        /// </summary>
        public const string SceneName_Login = "Login";
        public const string SceneName_GameSelection = "GameSelection";
        public const string SceneName_Settings = "Settings";
        public const string SceneName_TicketDetails = "TicketDetails";
        public const string SceneName_Updater = "Updater";
        public const string scene_Password = "Password";
        public const string SceneName_GM_9 = "GM_9";
        public const string SceneName_GM_DC = "GM_DC";
        public const string SceneName_GM_TCA = "GM_TCA";
        public const string SceneName_GM_12 = "GM_12";
        public const string SceneName_GM_12Twist = "GM_12Twist";
        public const string SceneName_GM_LC10 = "GM_LC10";
        public const string SceneName_GM_LC12 = "GM_LC12";
        public const string SceneName_GM_Abc = "GM_Abc";
        public const string SceneName_GM_LCHorse = "GM_LCHorse";
        public const string SceneName_GM_LCard = "GM_LCard";
        #endregion

        #region Stored keys
        /// <summary>
        /// Changing one of these keys makes values stored under the old key unreadable.
        /// </summary>
        public const string Key_UserName = "UserName";
        public const string Key_Password = "Password";
        public const string Key_SystemID = "SystemID";
        public const string key_FavList = "FavList";
        public const string key_PrinterAddress = "PrinterAddress";
        public const string key_PrinterName = "PrinterName";
        #endregion

        #region Messages
        /// <summary>
        /// Some of these end in ": " because a value, such as points or an error, is appended after
        /// them.
        /// </summary>
        public const string Message_PlaceYourBetPlz = "Place your bets please.";
        public const string Message_BetTimeOver = "Betting time is over for this draw.";
        public const string Message_MinimumBet = "Total bet is below the minimum.";
        public const string Message_LowBalance = "Insufficient balance.";
        public const string Message_LimitLow = "Bet is below the minimum limit.";
        public const string Message_LimitExceeded = "Bet exceeds the maximum limit.";
        public const string Message_SingleItemAllowed = "Only one item may be played.";
        public const string Message_BetInProgress = "The previous bet is still being posted.";
        public const string Message_BoardCleared = "Board cleared.";
        public const string Message_BoardMultiplied = "Board doubled.";
        public const string Message_BoardRepeated = "Board repeated.";
        public const string Message_TicketPostError = "Request failed: ";
        public const string Message_TicketPostSucceded = "Ticket posted: ";
        public const string Message_TicketDataLoad = "Unable to load data.";
        public const string Message_LastChance = "Last chance!";
        public const string Message_NoMoreBet = "No more bets.";
        public const string Message_NewVersion = "New version available";
        public const string Message_PleaseWait = "Please wait...";
        public const string Message_Saved = "Saved.";
        public const string Message_TicketClaimed = "Ticket claimed, points: ";
        public const string Message_TicketCancelled = "Ticket cancelled, points refunded: ";
        public const string Message_InvalidTicketNo = "Enter a valid ticket number.";
        public const string Message_PrinterConnected = "Printer connected.";
        public const string Message_PrinterDisconnected = "Printer not connected.";
        public const string Message_PrinterError = "Printer error: ";
        #endregion

        #region Errors
        /// <summary>
        /// ServiceCall uses this as the title when a request fails at the network level and offers
        /// the login.
        /// </summary>
        public const string Error_Code_NetworkIssue = "Network issue: the game service cannot be reached.";
        public const string Error_Code_RequiredInput = "Please fill in all required fields.";
        public const string Error_Code_UnableToGetDrawDetails = "Unable to get the draw details.";
        #endregion

        /// <summary>
        /// Enum.IsDefined checks the number against the declared values. For example, 42 gives
        /// LCAbc, while 23 and -1 give Unknown.
        /// </summary>
        public static GameType GameTypeByGameTypeID(int id)
        {
            return Enum.IsDefined(typeof(GameType), id) ? (GameType)id : GameType.Unknown;
        }

        /// <summary>
        /// The scene of a game that has one; any other id leads back to the login scene.
        /// </summary>
        public static string SceneNameByGameTypeID(int id)
        {
            // Ten game types have their own scene. Any other type goes to the login scene,
            // including the roulettes, Card_16, Card52, LC220 and Unknown. So id 4
            // (Amerikan_Roulette) returns "Login", and so does an undefined id like 99.
            switch (GameTypeByGameTypeID(id))
            {
                case GameType.Spin_to_Win: return SceneName_GM_9;
                case GameType.Andar_Bahar: return SceneName_GM_DC;
                case GameType.Triple_Chance: return SceneName_GM_TCA;
                // Card_Joker (7) is the game that plays in GM_12. Card_16 and Card_24 fall to the
                // default.
                case GameType.Card_Joker: return SceneName_GM_12;
                case GameType.Card_12Twist: return SceneName_GM_12Twist;
                case GameType.LC10: return SceneName_GM_LC10;
                case GameType.LC12: return SceneName_GM_LC12;
                case GameType.LCAbc: return SceneName_GM_Abc;
                case GameType.LCHorse: return SceneName_GM_LCHorse;
                case GameType.LCard: return SceneName_GM_LCard;
                default: return SceneName_Login;
            }
        }
    }
}
