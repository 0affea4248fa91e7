using System.Collections.Generic;
using System.Linq;

namespace Static
{
    /// <summary>
    /// The possible results of each game, and where a value sits on the game's wheels or reels.
    /// Sprite arrays indexed by these lists must follow the same order.
    /// </summary>
    public static class Static_ResultList
    {
        static readonly string[] Suits = { "H", "S", "D", "C" };

        static List<string> Range(int from, int to) => Enumerable.Range(from, to - from + 1).Select(x => x.ToString()).ToList();
        static List<string> Cards(params string[] ranks) => Suits.SelectMany(s => ranks.Select(r => r + s)).ToList();
        static List<string> Join(IEnumerable<string> first, IEnumerable<string> second, string separator = "") => first.SelectMany(a => second.Select(b => a + separator + b)).ToList();

        public static readonly List<string> Digits = Range(0, 9);
        // Jackpot multipliers ("N" = none), the last reel of slot games.
        public static readonly List<string> ResultList_Multiply = new[] { "N" }.Concat(Range(2, 10).Select(x => x + "X")).ToList();

        public static readonly List<string> ResultList_SC = Range(0, 9);
        public static readonly List<string> ResultList_Double = Join(Digits, Digits);
        public static readonly List<string> ResultList_Triple = Join(ResultList_Double, Digits);
        // Roulettes in the order of the numbers round the wheel.
        public static readonly List<string> ResultList_AR = "0 28 9 26 30 11 7 20 32 17 5 22 34 15 3 24 36 13 1 00 27 10 25 29 12 8 19 31 18 6 21 33 16 4 23 35 14 2".Split(' ').ToList();
        public static readonly List<string> ResultList_ER = "0 32 15 19 4 21 2 25 17 34 6 27 13 36 11 30 8 23 10 5 24 16 33 1 20 14 31 9 22 18 29 7 28 12 35 3 26".Split(' ').ToList();
        public static readonly List<string> ResultList_MR = Range(0, 12);
        // Card rank + suit (H, S, D, C), e.g. "KH".
        public static readonly List<string> ResultList_12 = Join(new[] { "K", "Q", "J" }, Suits);
        public static readonly List<string> ResultList_12Twist = ResultList_12;
        public static readonly List<string> ResultList_16 = Join(new[] { "A", "K", "Q", "J" }, Suits);
        public static readonly List<string> ResultList_24 = Cards("A", "K", "Q", "J", "10", "9");
        public static readonly List<string> ResultList_52 = Cards("2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A");
        public static readonly List<string> ResultList_LC10 = Range(1, 9).Concat(new[] { "0" }).ToList();
        public static readonly List<string> ResultList_LC12 = Range(1, 12);
        public static readonly List<string> ResultList_LCHR = Range(1, 12);
        // LCard: rank, "-", suit, e.g. "10-H"; the rank alone is the played item.
        public static readonly List<string> ResultList_LCARD_Only = new List<string> { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
        public static readonly List<string> ResultList_LCARD = Join(ResultList_LCARD_Only, Suits, "-");
        // Card120: a box (A1..B5) and a card (JC..KH), e.g. "A1JC".
        public static readonly List<string> ResultList_120Box = Join(new[] { "A", "B" }, Range(1, 5));
        public static readonly List<string> ResultList_120Card = Join(new[] { "J", "Q", "K" }, new[] { "C", "D", "S", "H" });
        public static readonly List<string> ResultList_120 = Join(ResultList_120Box, ResultList_120Card);
        // LC220: every three-digit panel with digits in rising order, 0 counting as ten ("120").
        public static readonly List<string> ResultList_220 = ResultList_Triple.Where(Rising).ToList();
        // LCAbc: one digit each for A, B and C, e.g. "A3-B5-C7".
        public static readonly List<string> ResultList_ABC = Join(Join(Digits.Select(d => "A" + d), Digits.Select(d => "B" + d), "-"), Digits.Select(d => "C" + d), "-");

        static bool Rising(string panel)
        {
            var v = panel.Select(c => c == '0' ? 10 : c - '0').ToArray();
            return v[0] <= v[1] && v[1] <= v[2];
        }

        /// <summary>
        /// Every result a draw of this game can have.
        /// </summary>
        public static List<string> GetResultList(GameType type)
        {
            switch (type)
            {
                case GameType.Spin_to_Win:
                case GameType.Spin2WinTwist: return ResultList_SC;
                case GameType.Andar_Bahar:
                case GameType.DoubleTwist: return ResultList_Double;
                case GameType.Triple_Chance:
                case GameType.TripleTwist: return ResultList_Triple;
                case GameType.Amerikan_Roulette: return ResultList_AR;
                case GameType.European_Roulette:
                case GameType.RouletteSpin: return ResultList_ER;
                case GameType.Mini_Roulette: return ResultList_MR;
                case GameType.Card_Joker: return ResultList_12;
                case GameType.Card_12Twist: return ResultList_12Twist;
                case GameType.Card_16:
                case GameType.Card16Twist: return ResultList_16;
                case GameType.Card_24: return ResultList_24;
                case GameType.Card52: return ResultList_52;
                case GameType.LC10: return ResultList_LC10;
                case GameType.LC12: return ResultList_LC12;
                case GameType.LCHorse: return ResultList_LCHR;
                case GameType.LCard: return ResultList_LCARD;
                case GameType.Card120: return ResultList_120;
                case GameType.LC220: return ResultList_220;
                case GameType.LCAbc: return ResultList_ABC;
                default: return new List<string>();
            }
        }

        /// <summary>
        /// The items a board offers, each with its chance (PlayCards.Item, ChanceType), e.g.
        /// Triple_Chance: 0-9 on chance 1, 00-99 on 2, 000-999 on 3.
        /// </summary>
        public static List<KeyValuePair<string, int>> GetBoardItems(GameType type)
        {
            List<string>[] chances;
            switch (type)
            {
                case GameType.Andar_Bahar:
                case GameType.DoubleTwist: chances = new[] { Digits, Digits, ResultList_Double }; break;
                case GameType.Triple_Chance:
                case GameType.TripleTwist: chances = new[] { Digits, ResultList_Double, ResultList_Triple }; break;
                case GameType.LC220: chances = new[] { ResultList_220, Digits }; break;
                case GameType.LCAbc: chances = "ABC".Select(c => Digits.Select(d => c + d).ToList()).ToArray(); break;
                case GameType.LCard: chances = new[] { ResultList_LCARD_Only }; break;
                default: chances = new[] { GetResultList(type) }; break;
            }
            return chances.SelectMany((items, i) => items.Select(x => new KeyValuePair<string, int>(x, i + 1))).ToList();
        }

        /// <summary>
        /// Games shown on slot reels (SpinWheel IndividualSlot: Spin2WinTwist, Card16Twist,
        /// Card_12Twist; SplitSlot: Card120; FourSlot: LCAbc); the others turn wheels.
        /// </summary>
        public static bool IsSlotGame(GameType type)
        {
            return type == GameType.Spin2WinTwist || type == GameType.Card16Twist || type == GameType.Card_12Twist
                || type == GameType.Card120 || type == GameType.LCAbc;
        }

        // Height of one cell of a slot reel (SpinWheel.SlotImageLength).
        public const int SlotCellHeight = 100;

        // The symbol strips of a game's wheels or reels; the multiplier reel comes after them.
        static List<string>[] Wheels(GameType type)
        {
            switch (type)
            {
                case GameType.Andar_Bahar:
                case GameType.DoubleTwist:
                case GameType.Triple_Chance:
                case GameType.TripleTwist:
                case GameType.LCAbc: return new[] { Digits };
                case GameType.LC220: return new[] { ResultList_220, Digits };
                case GameType.Card120: return new[] { ResultList_120Box, ResultList_120Card };
                default: return new[] { GetResultList(type) };
            }
        }

        /// <summary>
        /// Where value rests: on a wheel its index times 360/count degrees, on a slot reel its index
        /// times the cell height. Position picks the wheel of a multi-wheel game (Single = the
        /// last); the digit wheels all carry 0-9. Unknown values rest at 0.
        /// </summary>
        public static int GetWheelAngle(GameType type, string value, WheelPosition position)
        {
            var wheels = Wheels(type);
            var wheel = wheels[System.Math.Min((int)position, wheels.Length - 1)];
            if (!wheel.Contains(value))
                wheel = wheels.FirstOrDefault(w => w.Contains(value)) ?? ResultList_Multiply;
            int index = System.Math.Max(wheel.IndexOf(value), 0);
            return IsSlotGame(type) ? index * SlotCellHeight : index * 360 / wheel.Count;
        }
    }
}
