namespace FutureDeathArena.Thing.Object
{
    /// <summary>
    /// Image state and phases of OBJECT_CORE. Each phase equals the core id that
    /// FdThing.Do_SummonCore gives: 0 to 5 for the levels, 6 to 8 for the boss-rush modes.
    /// </summary>
    static class FdSpriteObjectCore
    {
        public const int LAYER_BASIC = 0;

        public const int IMAGE_BIG = 0;
        public const int IMAGE_GREEN = 1;
        public const int IMAGE_RED = 2;
        public const int IMAGE_TEAL = 3;
        public const int IMAGE_PURPLE = 4;
        public const int IMAGE_GOLD = 5;
        public const int IMAGE_KEY = 6;
        public const int IMAGE_SKULL = 7;
        public const int IMAGE_TIME = 8;
    }
}
