namespace FutureDeathArena
{
    /// <summary>
    /// Image phases of the Scuttle mini-boss, beside the ones it sets by number (0 idle, 3 tackle
    /// startup, 8 and 9 shell). The leap is phase 7, which the explode startup shows and the
    /// explode action then retimes.
    /// </summary>
    static class FdDataAnimations
    {
        public const int MINISCUTTLERECOIL = 2;
        public const int MINISCUTTLESTANDANTICIPATE = 4;
        public const int MINISCUTTLETACKLE = 5;
        public const int MINISCUTTLESTANLAND = 6;
        public const int MINISCUTTLESTANLEAP = 7;
    }
}
