/*
 * Checks the static game rules the scenes depend on: arrow-key moves on the board grid, picking
 * winning cards from a result string, wheel and reel angles for a result, game-type ids mapped to
 * types and scenes, and bet limits read from common settings. Each test calls the static helpers
 * directly. Where a card list is needed, the tests build PlayCards components on new GameObjects.
 * The bet-limit test writes shared static runtime state and empties the settings list again at its
 * end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.Common;
using Models;
using Static;
using UnityEngine;
using Xunit;
using static Static.Static_Keyboard;

namespace Tests
{
    /// <summary>
    /// Membership in the "printer" collection makes xUnit run these tests one at a time with the
    /// other classes of that collection, which matters because they write static state such as the
    /// selected game type and the common settings.
    /// </summary>
    [Collection("printer")]
    public class StaticRulesTests
    {
        [Fact]
        public void Board_keys_wrap_at_the_edge_and_skip_blank_cells()
        {
            // Card52: Left from "c_0_1" steps over the blank corner and wraps to the row's end.
            var next = GetNextPosition(KeyCode.LeftArrow, Tuple.Create(4, 1), BoardType.SingleBoard, GameType.Card52);
            // Positions are (row, column) tuples; column 13 names "c_12_1", so in this row the
            // name's first index is the column minus one, as with "c_0_1" at column 1.
            Assert.Equal(Tuple.Create(4, 13), next);
            Assert.Equal("c_12_1", MovementGridItem(GameType.Card52, BoardType.SingleBoard, next));
            // Up from the top row wraps to the bottom one; a key that is no arrow stays put.
            Assert.Equal(Tuple.Create(4, 2), GetNextPosition(KeyCode.UpArrow, Tuple.Create(0, 2), BoardType.SingleBoard, GameType.Card52));
            // Up from row 0 landing on row 4 means the Card52 single board's bottom row is index
            // 4.
            Assert.Equal(Tuple.Create(2, 2), GetNextPosition(KeyCode.A, Tuple.Create(2, 2), BoardType.SingleBoard, GameType.Card52));
        }

        /// <summary>
        /// Each card becomes a real PlayCards component on its own GameObject named after the item,
        /// with Item and ChanceType set, so SearchWinningCards sees the same type it gets in a
        /// scene.
        /// </summary>
        static List<PlayCards> Cards(params (string item, int chance)[] cards) =>
            cards.Select(c =>
            {
                var card = new GameObject(c.item).AddComponent<PlayCards>();
                card.Item = c.item;
                card.ChanceType = c.chance;
                return card;
            }).ToList();

        /// <summary>
        /// Winners are flattened to "item/chance" strings in the order returned, so the asserts
        /// below also check that order.
        /// </summary>
        static string[] Wins(GameType type, List<PlayCards> cards, string result) =>
            Static_Function.SearchWinningCards(type, cards, result).Select(c => c.Item + "/" + c.ChanceType).ToArray();

        [Fact]
        public void Winning_cards_are_the_parts_of_the_result_their_chance_reads()
        {
            UnityEngine.Engine.Reset();
            Assert.Equal(new[] { "7/1" }, Wins(GameType.LC10, Cards(("7", 1), ("1", 1)), "7"));
            // For result "123", chance 1 reads the last digit "3", chance 2 the last two "23", and
            // chance 3 all of "123"; so "2"/1, "12"/2 and "3"/3 do not win.
            Assert.Equal(new[] { "3/1", "23/2", "123/3" },
                Wins(GameType.Triple_Chance, Cards(("3", 1), ("23", 2), ("123", 3), ("2", 1), ("12", 2), ("3", 3)), "123"));
            // For LCAbc each chance reads one dash-separated part: chance 1 "A3", chance 2 "B5",
            // chance 3 "C7"; "A5" and "C3" differ from their parts.
            Assert.Equal(new[] { "A3/1", "B5/2", "C7/3" },
                Wins(GameType.LCAbc, Cards(("A3", 1), ("B5", 2), ("C7", 3), ("A5", 1), ("C3", 3)), "A3-B5-C7"));
            // An empty result gives no winners.
            Assert.Empty(Wins(GameType.LC10, Cards(("7", 1)), ""));
        }

        /// <summary>
        /// Each angle is a result's index scaled to its wheel or reel: degrees for wheels, the cell
        /// height for slot reels.
        /// </summary>
        [Fact]
        public void Wheel_angle_is_the_result_index_on_its_wheel_or_reel()
        {
            // LC12 wheel: 12 cells of 30 degrees, "1" first.
            Assert.Equal(0, Static_ResultList.GetWheelAngle(GameType.LC12, "1", WheelPosition.Single));
            // "4" is index 3 on the LC12 wheel, and 3 × 30 = 90.
            Assert.Equal(90, Static_ResultList.GetWheelAngle(GameType.LC12, "4", WheelPosition.Single));
            // LCAbc turns slot reels: the index times the cell height.
            Assert.Equal(7 * Static_ResultList.SlotCellHeight, Static_ResultList.GetWheelAngle(GameType.LCAbc, "7", WheelPosition.Single));
            // A multiplier lands on the multiplier reel.
            Assert.Equal(Static_ResultList.ResultList_Multiply.IndexOf("2X") * 360 / Static_ResultList.ResultList_Multiply.Count,
                Static_ResultList.GetWheelAngle(GameType.LC12, "2X", WheelPosition.Single));
        }

        [Fact]
        public void Game_type_ids_map_to_types_and_scenes()
        {
            // Id 3 gives Triple_Chance, the type whose id appears in the setting keys of the
            // bet-limit test.
            Assert.Equal(GameType.Triple_Chance, Static_FixedVariable.GameTypeByGameTypeID(3));
            Assert.Equal(Static_FixedVariable.SceneName_GM_Abc, Static_FixedVariable.SceneNameByGameTypeID(42));
            Assert.Equal(Static_FixedVariable.SceneName_GM_LCHorse, Static_FixedVariable.SceneNameByGameTypeID(18));
            // An unknown id such as 999 gives GameType.Unknown for the type and the login scene
            // for the scene.
            Assert.Equal(GameType.Unknown, Static_FixedVariable.GameTypeByGameTypeID(999));
            Assert.Equal(Static_FixedVariable.SceneName_Login, Static_FixedVariable.SceneNameByGameTypeID(999));
        }

        [Fact]
        public void Bet_limits_come_from_the_most_specific_common_setting()
        {
            // The selected type's id 3 is part of the specific keys such as "MinBet_3_2", so it
            // must be set before the limits are read.
            Static_RuntimeVariable.SelectedGameType = GameType.Triple_Chance;
            Static_RuntimeVariable.CommonSettings = new List<Sett_CommonKeyVal_Response.KeyVal>();
            // With no settings at all, the minimums for chances 1, 2 and 3 come out as 10, 2 and
            // 1.
            Assert.Equal(new[] { 10, 2, 1 }, new[] { 1, 2, 3 }.Select(Static_SettingsVariable.MinBetQuantiy));

            Static_RuntimeVariable.CommonSettings = new List<Sett_CommonKeyVal_Response.KeyVal>
            {
                new Sett_CommonKeyVal_Response.KeyVal { Key = "MinBet", Value = "4" },
                new Sett_CommonKeyVal_Response.KeyVal { Key = "MinBet_3_2", Value = "6" },
                new Sett_CommonKeyVal_Response.KeyVal { Key = "MaxBet_3", Value = "50" },
                new Sett_CommonKeyVal_Response.KeyVal { Key = "MinTotalBet", Value = "20" },
            };
            // Chance 2 finds "MinBet_3_2" = 6; chance 1 has no "MinBet_3_1" and falls back to
            // plain "MinBet" = 4; the maximum comes from the type-level "MaxBet_3" = 50.
            Assert.Equal(6, Static_SettingsVariable.MinBetQuantiy(2));
            Assert.Equal(4, Static_SettingsVariable.MinBetQuantiy(1));
            Assert.Equal(50, Static_SettingsVariable.MaxBetQuantiy(1));
            Assert.Equal(20, Static_SettingsVariable.MinTotalBet());
            // The empty list leaves later tests without these keys.
            Static_RuntimeVariable.CommonSettings = new List<Sett_CommonKeyVal_Response.KeyVal>();
        }
    }
}
