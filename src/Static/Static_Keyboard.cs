using System;
using UnityEngine;

namespace Static
{
    /// <summary>
    /// Terminal key map and the keyboard grids of the game boards. Digits, arrows, Tab, Enter,
    /// Backspace and Delete are used by the scripts themselves, so the shortcuts are Escape and
    /// the F-keys.
    /// </summary>
    public static class Static_Keyboard
    {
        public static KeyCode Key_Close { get; } = KeyCode.Escape;
        public static KeyCode Key_Bet { get; } = KeyCode.F1;
        public static KeyCode Key_Clear { get; } = KeyCode.F2;
        public static KeyCode Key_Repeat { get; } = KeyCode.F3;
        public static KeyCode Key_Double { get; } = KeyCode.F4;
        public static KeyCode Key_Barcode { get; } = KeyCode.F5;
        public static KeyCode Key_Claim { get; } = KeyCode.F6;
        public static KeyCode Key_CancelTicket { get; } = KeyCode.F7;
        public static KeyCode Key_Ticket { get; } = KeyCode.F8;
        public static KeyCode Key_Log { get; } = KeyCode.F9;
        public static KeyCode Key_BoardChange { get; } = KeyCode.F10;
        public static KeyCode Key_Minimize { get; } = KeyCode.F11;

        /// <summary>
        /// Triple Chance: SingleBoard is chance 1, DoubleBoard chance 2, TripleBoard_N chance 3 tab N.
        /// The other lobby games use SingleBoard only.
        /// </summary>
        public enum BoardType
        {
            SingleBoard,
            DoubleBoard,
            TripleBoard_0,
            TripleBoard_1,
            TripleBoard_2,
            TripleBoard_3,
            TripleBoard_4,
            TripleBoard_5,
            TripleBoard_6,
            TripleBoard_7,
            TripleBoard_8,
            TripleBoard_9
        }

        /// <summary>
        /// Arrow keys move one step (Item1 row, Item2 column); a step off the grid or onto a spot
        /// without an item keeps the position, as does any other key.
        /// </summary>
        public static Tuple<int, int> GetNextPosition(KeyCode key, Tuple<int, int> position, BoardType boardType, GameType gameType)
        {
            int row = position.Item1;
            int col = position.Item2;

            switch (key)
            {
                case KeyCode.UpArrow:
                    row--;
                    break;
                case KeyCode.DownArrow:
                    row++;
                    break;
                case KeyCode.LeftArrow:
                    col--;
                    break;
                case KeyCode.RightArrow:
                    col++;
                    break;
                default:
                    return position;
            }

            var next = new Tuple<int, int>(row, col);
            return MovementGridItem(gameType, boardType, next) == null ? position : next;
        }

        /// <summary>
        /// RowColName at a position (Item1 row, Item2 column; focus starts at 0,0), null where the
        /// grid has none. A card's RowColName is its Item; a row/column entry's RowColName is also
        /// its GameObject name "r_ROW_CHANCE" / "c_COL_CHANCE" as GameController.RowColMultiValueChange
        /// reads it (cards matched by RowPosition/ColPosition and ChanceType).
        /// Spin to Win: row 0, columns 0-9: "0".."9".
        /// Fun Andar Bahar: row 0: "A", "B".
        /// Triple Chance SingleBoard: row 0, columns 0-9: "0".."9" (chance 1).
        /// Triple Chance DoubleBoard: rows 0-9 x columns 0-9: "RC" ("00".."99", chance 2, card
        /// RowPosition R, ColPosition C); column 10: "r_R_2"; row 10: "c_C_2".
        /// Triple Chance TripleBoard_N: rows 0-9 x columns 0-9: "NRC" ("N00".."N99", chance 3,
        /// TabLocation N); column 10: "r_R_3"; row 10: "c_C_3" (one set for all tabs, applied to
        /// the selected tab).
        /// American Roulette: column 0: "0" (row 0), "00" (row 1); columns 1-12 x rows 0-2: the
        /// number 3*column-row (row 0: 3,6..36; row 2: 1,4..34; card RowPosition = row,
        /// ColPosition = column, zeros outside rows 0-2); column 13: "r_0_1".."r_2_1" (the 2-to-1
        /// rows, chance 1).
        /// </summary>
        public static string MovementGridItem(GameType gameType, BoardType boardType, Tuple<int, int> position)
        {
            int row = position.Item1;
            int col = position.Item2;

            switch (gameType)
            {
                case GameType.Spin_to_Win:
                    return row == 0 && InRange(col, 9) ? col.ToString() : null;

                case GameType.FunAB:
                    return row == 0 && InRange(col, 1) ? (col == 0 ? "A" : "B") : null;

                case GameType.Triple_Chance:
                    if (boardType == BoardType.SingleBoard)
                    {
                        return row == 0 && InRange(col, 9) ? col.ToString() : null;
                    }

                    if (!InRange(row, 10) || !InRange(col, 10) || (row == 10 && col == 10))
                    {
                        return null;
                    }

                    int chance = boardType == BoardType.DoubleBoard ? 2 : 3;

                    if (col == 10)
                    {
                        return "r_" + row + "_" + chance;
                    }

                    if (row == 10)
                    {
                        return "c_" + col + "_" + chance;
                    }

                    string tab = chance == 2 ? "" : (boardType - BoardType.TripleBoard_0).ToString();
                    return tab + row + col;

                case GameType.Amerikan_Roulette:
                    if (col == 0)
                    {
                        return row == 0 ? "0" : row == 1 ? "00" : null;
                    }

                    if (!InRange(row, 2) || !InRange(col, 13))
                    {
                        return null;
                    }

                    return col == 13 ? "r_" + row + "_1" : (3 * col - row).ToString();
            }

            return null;
        }

        private static bool InRange(int value, int max)
        {
            return value >= 0 && value <= max;
        }
    }
}
