namespace FutureDeathArena.Thing.Object
{
    /// <summary>
    /// Image state and phases of the crates, one phase per INT_WHAT_LEVEL value 0 to 4.
    /// </summary>
    static class FdSpriteObjectCrate
    {
        public const int LAYER_BASIC = 0;

        public const int IMAGE_OCEAN = 0;
        public const int IMAGE_FLOWER = 1;
        public const int IMAGE_BASE = 2;
        public const int IMAGE_DESERT = 3;
        public const int IMAGE_SPACE = 4;
    }
}
