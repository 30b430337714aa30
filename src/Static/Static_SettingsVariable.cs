/*
 * Adjustable client settings and per-game bet limits. The three limit methods read the shared
 * Static_RuntimeVariable.SelectedGameType, so a game type must be selected before calling them,
 * and the chance type ID matters only for some games. Game types with no matching case fall to a
 * default: 0 for both per-chance limits and 1 for MinTotalBet.
 */
using Assets.scripts.Common;
using UnityEngine;
using static UnityEngine.Mathf;

namespace Static
{
    public static class Static_SettingsVariable
    {
        public static string ZPlayerPrefsPass { get; set; } = "YOUR_PREFS_PASSWORD";
        public static string ZPlayerPrefsSalt { get; set; } = "YOUR_PREFS_SALT";
        /// <summary>
        /// These timing values and the two preference strings above are settable floats and strings
        /// that no code in this class reads.
        /// </summary>
        public static float LastBetBeforeDrawTime { get; set; } = 10;

        public static float PopupShowTime { get; set; } = 5;
        public static float WinMsgShowTime { get; set; } = 2;
        /// <summary>
        /// Largest allowed quantity for one chance type. Andar_Bahar and DoubleTwist allow 10000
        /// for chance types 1 and 2 but 1000 for type 3, and the triple games allow 5000 for types
        /// 1 to 3. Any other chance ID for those games breaks out of the inner switch to return 0;
        /// for example, Andar_Bahar with ChanceTypeID 4 returns 0. Every other listed game ignores
        /// the chance type.
        /// </summary>
        public static int MaxBetQuantiy(int ChanceTypeID)
        {
            switch (Static_RuntimeVariable.SelectedGameType)
            {
                case GameType.Spin_to_Win:
                case GameType.Spin2WinTwist:
                    return 10000;

                case GameType.Andar_Bahar:
                case GameType.DoubleTwist:
                    switch (ChanceTypeID)
                    {
                        case 1:
                            return 10000;
                        case 2:
                            return 10000;
                        case 3:
                            return 1000;
                    }
                    break;
                case GameType.Triple_Chance:
                case GameType.TripleTwist:
                    switch (ChanceTypeID)
                    {
                        case 1:
                            return 5000;
                        case 2:
                            return 5000;
                        case 3:
                            return 5000;
                    }
                    break;

                case GameType.Amerikan_Roulette:
                    return 5000;
                case GameType.European_Roulette:
                    return 5000;
                case GameType.Mini_Roulette:
                    return 5000;


                case GameType.Card_Joker:
                    return 10000;

                case GameType.Card_16:
                case GameType.Card16Twist:
                    return 10000;

                case GameType.Card_24:
                    return 10000;

                case GameType.Card_12Twist:
                    return 10000;

                case GameType.Card52:
                    return 10000;

                case GameType.LC10:
                case GameType.LC12:
                case GameType.LCHorse:
                case GameType.Card120:
                case GameType.FunAB:
                    return 10000;
            }
            // Reached by unlisted game types and by unmatched chance IDs in the nested switches.
            return 0;
        }

        /// <summary>
        /// Smallest allowed quantity for one chance type. Only European_Roulette, Mini_Roulette,
        /// Card_12Twist and Card16Twist depend on it: chance type 1 gets 2, 5, 2 and 2, and any
        /// other ID gets 10, so Mini_Roulette with type 3 returns 10. FunAB and LCHorse return 10,
        /// and unlisted game types return 0.
        /// </summary>
        public static int MinBetQuantiy(int ChanceTypeID)
        {
            switch (Static_RuntimeVariable.SelectedGameType)
            {
                case GameType.FunAB:
                    return 10;
                case GameType.Spin_to_Win:
                case GameType.Andar_Bahar:
                case GameType.Triple_Chance:
                case GameType.Card_Joker:
                case GameType.Card_16:
                case GameType.Card_24:
                case GameType.DoubleTwist:
                case GameType.TripleTwist:
                case GameType.Card52:
                case GameType.Spin2WinTwist:
                case GameType.Card120:
                    return 1;
                case GameType.Amerikan_Roulette:
                    return 1;
                case GameType.European_Roulette:
                    if (ChanceTypeID == 1)
                        return 2;
                    return 10;
                case GameType.Mini_Roulette:
                    if (ChanceTypeID == 1)
                        return 5;
                    return 10;
                case GameType.Card_12Twist:
                case GameType.Card16Twist:
                    if (ChanceTypeID == 1)
                        return 2;
                    return 10;
                case GameType.LC10:
                case GameType.LC12:
                    return 1;
                case GameType.LCHorse:
                    return 10;
            }
            return 0;
        }

        /// <summary>
        /// Only FunAB differs here by returning 10; the six listed games and every unlisted type
        /// all return 1, so those cases match the fallback.
        /// </summary>
        public static int MinTotalBet()
        {
            switch (Static_RuntimeVariable.SelectedGameType)
            {
                case GameType.Spin_to_Win:
                case GameType.Andar_Bahar:
                case GameType.Triple_Chance:
                case GameType.DoubleTwist:
                case GameType.TripleTwist:
                case GameType.Spin2WinTwist:
                    return 1;
                case GameType.FunAB:
                    return 10;
            }
            return 1;
        }

    }
}
