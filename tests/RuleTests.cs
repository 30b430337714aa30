/*
 * Checks game rules straight against the static helpers, with no service running. It covers which
 * bet spots win a result, how arrow keys move over each board and which item each cell holds, the
 * per-game limits a bet spot enforces, and how points split into chips. Spot builds the bet spots
 * and Winners reads the results back. Tests that depend on player state or the selected game call
 * PlayerHost.Reset first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.scripts.Common;
using Player;
using Static;
using UnityEngine;
using Xunit;
using static Static.Static_Keyboard;

namespace Tests
{
    /// <summary>The rules the game rounds rest on, without the service.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Builds a bet spot on a new object named Item_ plus the item. It gets a popup and a count
        /// label so that limit messages and count text can be read back. The chance value is stored
        /// as ChanceType and defaults to 1.
        /// </summary>
        static PlayCards Spot(string item, int chance = 1)
        {
            var spot = Kit.Add<PlayCards>("Item_" + item);
            spot.Item = item;
            spot.ChanceType = chance;
            spot.popupMsg = Kit.Popup(null);
            spot.txtCount = Kit.Label("Count", spot.gameObject);
            return spot;
        }

        /// <summary>
        /// Writes the spots SearchWinningCards returns as ChanceType:Item, in the order it returns
        /// them, so one string comparison checks both which spots win and their order.
        /// </summary>
        static string Winners(GameType game, string result, params PlayCards[] spots)
        {
            return string.Join(",", Static_ResultList.SearchWinningCards(game, spots.ToList(), result).Select(x => x.ChanceType + ":" + x.Item));
        }

        [Fact]
        public void WinningBetsFollowEachLobbyGamesRule()
        {
            PlayerHost.Reset();
            Assert.Equal("1:7", Winners(GameType.Spin_to_Win, "7", Spot("7"), Spot("1")));
            // For result 123 only the spots equal to its last three, two and one digits win,
            // listed from chance 3 down to 1; 124, 12 and 1 lose.
            Assert.Equal("3:123,2:23,1:3", Winners(GameType.Triple_Chance, "123", Spot("123", 3), Spot("124", 3), Spot("23", 2), Spot("12", 2), Spot("3", 1), Spot("1", 1)));
            // 0 and 00 are separate items, so a result of 00 does not pay the 0 spot.
            Assert.Equal("1:00", Winners(GameType.Amerikan_Roulette, "00", Spot("0"), Spot("00")));
            Assert.Equal("1:B", Winners(GameType.FunAB, "10S0B", Spot("A"), Spot("B")));
            Assert.Equal(52, Static_ResultList.ResultList_FunAB.Distinct().Count());
            Assert.Contains("10S", Static_ResultList.ResultList_FunAB);
        }

        [Fact]
        public void ArrowsMoveOverEachBoardAndStopAtItsEdges()
        {
            var start = Tuple.Create(0, 0);
            // From the top-left cell, Right moves one column, Left stays at the edge and a
            // non-arrow key changes nothing. The FunAB and roulette lines show that column 1 and
            // row 1 are the last ones on those boards.
            Assert.Equal(Tuple.Create(0, 1), GetNextPosition(KeyCode.RightArrow, start, BoardType.SingleBoard, GameType.Spin_to_Win));
            Assert.Equal(start, GetNextPosition(KeyCode.LeftArrow, start, BoardType.SingleBoard, GameType.Spin_to_Win));
            Assert.Equal(Tuple.Create(0, 1), GetNextPosition(KeyCode.RightArrow, Tuple.Create(0, 1), BoardType.SingleBoard, GameType.FunAB));
            Assert.Equal(start, GetNextPosition(KeyCode.Return, start, BoardType.SingleBoard, GameType.Spin_to_Win));
            Assert.Equal(Tuple.Create(1, 0), GetNextPosition(KeyCode.DownArrow, Tuple.Create(1, 0), BoardType.SingleBoard, GameType.Amerikan_Roulette));

            // MovementGridItem maps a cell to the item the board shows there. Triple Chance names
            // depend on the board type, and a cell off the board gives null.
            Assert.Equal("9", MovementGridItem(GameType.Spin_to_Win, BoardType.SingleBoard, Tuple.Create(0, 9)));
            Assert.Equal("B", MovementGridItem(GameType.FunAB, BoardType.SingleBoard, Tuple.Create(0, 1)));
            Assert.Equal("r_0_2", MovementGridItem(GameType.Triple_Chance, BoardType.DoubleBoard, Tuple.Create(0, 10)));
            Assert.Equal("c_4_3", MovementGridItem(GameType.Triple_Chance, BoardType.TripleBoard_3, Tuple.Create(10, 4)));
            Assert.Equal("325", MovementGridItem(GameType.Triple_Chance, BoardType.TripleBoard_3, Tuple.Create(2, 5)));
            Assert.Equal("00", MovementGridItem(GameType.Amerikan_Roulette, BoardType.SingleBoard, Tuple.Create(1, 0)));
            Assert.Equal("3", MovementGridItem(GameType.Amerikan_Roulette, BoardType.SingleBoard, Tuple.Create(0, 1)));
            Assert.Null(MovementGridItem(GameType.Spin_to_Win, BoardType.SingleBoard, Tuple.Create(1, 0)));
        }

        [Fact]
        public void BetSpotKeepsItsGamesLimits()
        {
            PlayerHost.Reset();
            // Limits depend on the selected game, so it is set before the spot is changed.
            Static_RuntimeVariable.SelectedGameType = GameType.FunAB;
            var spot = Spot("A");
            // With FunAB selected, 5 is below the minimum: SetQuantity leaves 0 and shows the
            // low-limit message, while SetQuantityExclMin accepts 5.
            spot.SetQuantity(5);
            Assert.Equal(0, spot.Quantity);
            Assert.Equal(Static_FixedVariable.Message_LimitLow, spot.popupMsg.txtMessage.text);
            spot.SetQuantityExclMin(5);
            Assert.Equal(5, spot.Quantity);
            // Over the maximum the quantity is clamped to 10000 with the exceeded message. A
            // negative value gives 0 and an empty count label.
            spot.SetQuantity(20000);
            Assert.Equal(10000, spot.Quantity);
            Assert.Equal(Static_FixedVariable.Message_LimitExceeded, spot.popupMsg.txtMessage.text);
            spot.SetQuantity(-3);
            Assert.Equal(0, spot.Quantity);
            Assert.Equal("", spot.txtCount.text);

            Static_RuntimeVariable.SelectedGameType = GameType.Triple_Chance;
            // The argument is the chance type, so the same game gives different limits per chance,
            // as European Roulette shows for 1 and 2.
            Assert.Equal(5000, Static_SettingsVariable.MaxBetQuantiy(3));
            Assert.Equal(1, Static_SettingsVariable.MinBetQuantiy(3));
            Static_RuntimeVariable.SelectedGameType = GameType.European_Roulette;
            Assert.Equal(2, Static_SettingsVariable.MinBetQuantiy(1));
            Assert.Equal(10, Static_SettingsVariable.MinBetQuantiy(2));
        }

        [Fact]
        public void ChipSplitTakesTheLargestChipsThatLeaveNoFiveOrFifteen()
        {
            // Writes each chip as count x value, in the order ChipCounter returns them.
            string Split(int points) => string.Join(",", Static_Function.ChipCounter(points).Select(x => x.Value + "x" + x.Key));
            Assert.Equal("3x10", Split(30));
            Assert.Equal("4x10", Split(40));
            // 75 becomes 50 plus 25, and 55 two 25s rather than 50 plus a 5. Likewise 30 and 40
            // use tens rather than a 25 with a 5 or 15 left over.
            Assert.Equal("1x50,1x25", Split(75));
            Assert.Equal("2x25", Split(55));
            Assert.Equal("1x10000,1x1000,1x25", Split(11025));
            // Zero points give no chips at all.
            Assert.Equal("", Split(0));
        }
    }
}
