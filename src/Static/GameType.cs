namespace Static
{
    /// <summary>
    /// Game types by the service's game type ID (the IDs of Static_FixedVariable.SceneNameByGameTypeID).
    /// </summary>
    public enum GameType
    {
        Spin_to_Win = 1,
        Andar_Bahar = 2,
        Triple_Chance = 3,
        Amerikan_Roulette = 4,
        European_Roulette = 5,
        Mini_Roulette = 6,
        Card_Joker = 7,
        Card_16 = 8,
        Card_24 = 9,
        Card_12Twist = 10,
        DoubleTwist = 11,
        TripleTwist = 12,
        Card52 = 13,
        Card16Twist = 14,
        Spin2WinTwist = 15,
        LC10 = 16,
        LC12 = 17,
        LCHorse = 18,
        Card120 = 19,
        FunAB = 22
    }
}
