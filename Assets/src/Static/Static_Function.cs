using System;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.Common;
using Models;
using UnityEngine;

namespace Static
{
    /// <summary>
    /// Game rules and display helpers: which cards a result wins, colours and names of results,
    /// and the order of ticket items on a receipt.
    /// </summary>
    public static class Static_Function
    {
        public static string TruncateLongString(string str, int maxLength)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;
            return str.Length <= maxLength ? str : str.Substring(0, maxLength);
        }

        #region Colours
        static readonly Color Red = new Color(0.8f, 0f, 0f);
        static readonly int[] RouletteRed = { 1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36 };

        /// <summary>
        /// Zero (and 00) green, red numbers red, the others black, or white on a dark background.
        /// On the mini wheel (0-12) the odd numbers are red.
        /// </summary>
        public static Color RouletteColorByResult(string result, bool mini = false, bool darkBackground = true)
        {
            if (!int.TryParse(result, out int number) || number == 0)
                return Color.green;
            bool red = mini ? number % 2 == 1 : RouletteRed.Contains(number);
            return red ? Red : darkBackground ? Color.white : Color.black;
        }

        /// <summary>
        /// LC12's 1-12 stand for K, Q, J of hearts, spades, diamonds, clubs in rows of four:
        /// hearts and diamonds (1, 3, 5, 7, 9, 11) red, the others black.
        /// </summary>
        public static Color LC12ColorByResult(string result)
        {
            if (!int.TryParse(result, out int number) || number < 1)
                return Color.black;
            return (number - 1) % 2 == 0 ? Red : Color.black;
        }

        // A card ("KH", "10D") by its suit: hearts and diamonds red, spades and clubs black.
        public static Color JokerColorByResult(string result)
        {
            if (string.IsNullOrEmpty(result))
                return Color.black;
            char suit = result[result.Length - 1];
            return suit == 'H' || suit == 'D' ? Red : Color.black;
        }

        static readonly Color[] HorseColors =
        {
            new Color(0.8f, 0f, 0f), new Color(0f, 0.2f, 0.8f), new Color(0f, 0.5f, 0f), new Color(1f, 0.5f, 0f),
            new Color(0.5f, 0f, 0.6f), Color.black, new Color(0.45f, 0.25f, 0.1f), new Color(1f, 0.4f, 0.7f),
            new Color(0f, 0.55f, 0.55f), new Color(0.5f, 0f, 0f), new Color(0.4f, 0.4f, 0.4f), new Color(0f, 0f, 0.4f)
        };
        static readonly string[] HorseNames =
        {
            "Thunder", "Comet", "Blaze", "Storm", "Arrow", "Shadow", "Rocket", "Spirit", "Falcon", "Tornado", "Majestic", "Lightning"
        };

        // The colour of horse 1-12.
        public static Color LCHorseColorByResult(string result)
        {
            return int.TryParse(result, out int number) && number >= 1 && number <= HorseColors.Length ? HorseColors[number - 1] : Color.black;
        }

        public static string GetHorseNameByResult(string result)
        {
            return int.TryParse(result, out int number) && number >= 1 && number <= HorseNames.Length ? HorseNames[number - 1] : string.Empty;
        }
        #endregion

        #region Items
        // The single digit of an LC220 panel: the sum of its digits, last digit ("128" gives "1").
        static string PanelSingle(string panel)
        {
            return (panel.Sum(c => c - '0') % 10).ToString();
        }

        /// <summary>
        /// An LC220 panel with its single digit: "128-1" on one line, or "128" over "1". A single
        /// digit stays as it is.
        /// </summary>
        public static string GetItemForLC220(string item, bool singleLine)
        {
            if (item == null || item.Length != 3 || !item.All(char.IsDigit))
                return item;
            return item + (singleLine ? "-" : Environment.NewLine) + PanelSingle(item);
        }

        // Andar_Bahar's boards: chance 1 Andar (first digit), 2 Bahar (last digit), 3 the pair.
        public static string GetBoardNameByChance(int chanceID)
        {
            return chanceID == 1 ? "A" : chanceID == 2 ? "B" : string.Empty;
        }

        /// <summary>
        /// The family of a number: each digit or its cut (digit + 5), in either order for a pair.
        /// "12" gives 12, 17, 62, 67, 21, 26, 71, 76; "3" gives 3, 8.
        /// </summary>
        public static string[] FindFamilyItem(string item)
        {
            if (string.IsNullOrEmpty(item) || !item.All(char.IsDigit))
                return new[] { item };
            IEnumerable<string> family = new[] { string.Empty };
            foreach (char c in item)
            {
                var pair = new[] { c.ToString(), ((c - '0' + 5) % 10).ToString() };
                family = family.SelectMany(f => pair.Select(d => f + d)).ToList();
            }
            var list = family.ToList();
            if (item.Length == 2)
                list.AddRange(list.Select(x => new string(x.Reverse().ToArray())).ToList());
            return list.Distinct().ToArray();
        }

        /// <summary>
        /// Receipt order: by chance, then as the game lists its results, then by number.
        /// </summary>
        public static List<TicketPost_Request.TicketDetails> ItemListOrderForPrint(List<TicketPost_Request.TicketDetails> details, GameType gameType)
        {
            var order = Static_ResultList.GetResultList(gameType);
            return details.OrderBy(x => x.ChanceID).ThenBy(x => order.IndexOf(x.Item)).ThenBy(x => x.Item.Length)
                .ThenBy(x => x.Item, StringComparer.Ordinal).ToList();
        }
        #endregion

        #region Winning
        /// <summary>
        /// The items of a chance that a result wins: the part of the result the chance reads.
        /// Triple_Chance "123": chance 1 "3", 2 "23", 3 "123". Andar_Bahar "47": chance 1 "4",
        /// 2 "7", 3 "47". LC220 "128": chance 2 its single "1", else "128". LCard "10-H": "10".
        /// LCAbc "A3-B5-C7": A3, B5 and C7. Any other game: the result itself.
        /// </summary>
        public static string[] WinningItems(GameType gameType, int chance, string result)
        {
            if (string.IsNullOrEmpty(result))
                return new string[0];
            switch (gameType)
            {
                case GameType.Triple_Chance:
                case GameType.TripleTwist:
                    int length = Math.Max(1, Math.Min(chance, result.Length));
                    return new[] { result.Substring(result.Length - length) };
                case GameType.Andar_Bahar:
                case GameType.DoubleTwist:
                    if (chance == 1) return new[] { result.Substring(0, 1) };
                    if (chance == 2) return new[] { result.Substring(result.Length - 1) };
                    return new[] { result };
                case GameType.LC220:
                    return new[] { chance == 2 ? PanelSingle(result) : result };
                case GameType.LCard:
                    return new[] { result.Length > 2 ? result.Substring(0, result.Length - 2) : result };
                case GameType.LCAbc:
                    return result.Split('-');
                default:
                    return new[] { result };
            }
        }

        public static bool IsWinningItem(GameType gameType, int chance, string item, string result)
        {
            return WinningItems(gameType, chance, result).Contains(item);
        }

        // The board cards the result wins.
        public static List<PlayCards> SearchWinningCards(GameType gameType, List<PlayCards> cards, string result)
        {
            return cards.Where(x => IsWinningItem(gameType, x.ChanceType, x.Item, result)).ToList();
        }
        #endregion
    }
}
