using System.Linq;

namespace Static
{
    /// <summary>
    /// Bet limits read from the common settings the login scene loads (key/value pairs). A key may
    /// name a game type and chance ("MinBet_3_1"), a game type ("MinTotalBet_3") or neither
    /// ("MinBet"); the most specific key present wins, else the default here.
    /// </summary>
    public static class Static_SettingsVariable
    {
        public const string ZPlayerPrefsPass = "rt-client-prefs";
        public const string ZPlayerPrefsSalt = "rt-client-salt";

        static int GameTypeID => (int)Static_RuntimeVariable.SelectedGameType;

        static int Read(int fallback, params string[] keys)
        {
            var settings = Static_RuntimeVariable.CommonSettings;
            foreach (var key in keys)
            {
                var item = settings?.FirstOrDefault(x => x.Key == key);
                if (item != null && int.TryParse(item.Value, out int value))
                    return value;
            }
            return fallback;
        }

        /// <summary>
        /// Least points one card of this chance may carry. Triple_Chance defaults to 10 on a
        /// single digit, 2 on two digits and 1 on three; other games to 1.
        /// </summary>
        public static int MinBetQuantiy(int chance)
        {
            int fallback = 1;
            if (Static_RuntimeVariable.SelectedGameType == GameType.Triple_Chance)
                fallback = chance == 1 ? 10 : chance == 2 ? 2 : 1;
            return Read(fallback, "MinBet_" + GameTypeID + "_" + chance, "MinBet_" + GameTypeID, "MinBet");
        }

        public static int MaxBetQuantiy(int chance)
        {
            return Read(500, "MaxBet_" + GameTypeID + "_" + chance, "MaxBet_" + GameTypeID, "MaxBet");
        }

        // Least total points of one ticket.
        public static int MinTotalBet()
        {
            return Read(1, "MinTotalBet_" + GameTypeID, "MinTotalBet");
        }

        // Seconds before the draw after which no ticket is taken.
        public static int LastBetBeforeDrawTime => Read(5, "LastBetBeforeDrawTime");
    }
}
