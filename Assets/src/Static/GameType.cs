namespace Static
{
    /// <summary>
    /// Game types by the ID the game service uses for them (GameTypeID); Unknown is 0.
    /// </summary>
    public enum GameType
    {
        Unknown = 0,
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
        Card52 = 11,
        Spin2WinTwist = 12,
        DoubleTwist = 13,
        TripleTwist = 14,
        Card16Twist = 15,
        LC10 = 16,
        LC12 = 17,
        LCHorse = 18,
        Card120 = 19,
        LCard = 20,
        LC220 = 21,
        RouletteSpin = 22,
        LCAbc = 42
    }

    /// <summary>
    /// Which wheel of a multi-wheel board a value lands on: Single is the innermost (last digit),
    /// Triple the outermost (first digit of three).
    /// </summary>
    public enum WheelPosition
    {
        Single,
        Double,
        Triple
    }

    public enum MathAction
    {
        Add,
        Substract,
        Fixed
    }
}
