using Assets.scripts.Common;
using System.Collections.Generic;
using System.Linq;

namespace Static
{
    /// <summary>
    /// Result codes of each game, in the order of the games' result sprites, and the winning bet
    /// spots of a result. Cards are rank + suit (ranks A,2..10,J,Q,K; suits C,D,H,S), e.g. "KH",
    /// "10S"; lists run suit by suit.
    /// </summary>
    public static class Static_ResultList
    {
        private static readonly string[] Suits = { "C", "D", "H", "S" };
        private static readonly string[] Ranks = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };

        public static List<string> ResultList_SC { get; } = Numbers(0, 9);
        public static List<string> ResultList_12 { get; } = Cards("J", "Q", "K");
        public static List<string> ResultList_16 { get; } = Cards("J", "Q", "K", "A");
        public static List<string> ResultList_24 { get; } = Cards("9", "10", "J", "Q", "K", "A");
        public static List<string> ResultList_12Twist { get; } = Cards("J", "Q", "K");
        public static List<string> ResultList_52 { get; } = Cards(Ranks);
        public static List<string> ResultList_LC10 { get; } = Numbers(1, 10);
        public static List<string> ResultList_LC12 { get; } = Numbers(1, 12);
        public static List<string> ResultList_LCHR { get; } = Numbers(1, 12);
        /// <summary>
        /// A Fun Andar Bahar result is a card code + "0" + the side A (Andar) or B (Bahar), e.g. "KH0A".
        /// </summary>
        public static List<string> ResultList_FunAB { get; } = Cards(Ranks);

        /// <summary>
        /// Triple Chance: chance 3 spots on the three digits, chance 2 on the last two, chance 1 on
        /// the last one. Fun Andar Bahar: the spot of the result's side. Others: Item == result.
        /// </summary>
        public static List<PlayCards> SearchWinningCards(GameType gameType, List<PlayCards> cards, string result)
        {
            if (string.IsNullOrEmpty(result))
            {
                return new List<PlayCards>();
            }

            switch (gameType)
            {
                case GameType.Triple_Chance:
                    return cards.Where(x => x.ChanceType >= 1 && x.ChanceType <= result.Length
                        && x.Item == result.Substring(result.Length - x.ChanceType)).ToList();

                case GameType.FunAB:
                    return cards.Where(x => x.Item == result.Substring(result.Length - 1)).ToList();

                default:
                    return cards.Where(x => x.Item == result).ToList();
            }
        }

        private static List<string> Cards(params string[] ranks)
        {
            return Suits.SelectMany(s => ranks.Select(r => r + s)).ToList();
        }

        private static List<string> Numbers(int from, int to)
        {
            return Enumerable.Range(from, to - from + 1).Select(n => n.ToString()).ToList();
        }
    }
}
