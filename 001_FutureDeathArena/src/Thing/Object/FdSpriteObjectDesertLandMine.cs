namespace FutureDeathArena.Thing.Object
{
    /// <summary>
    /// Image state and phases of the desert land mine, the same 0, 1, 2 order that
    /// FdThingObjectSpaceLandMine sets by number.
    /// </summary>
    static class FdSpriteObjectDesertLandMine
    {
        public const int LAYER_BASIC = 0;

        public const int IMAGE_SAFE = 0;
        public const int IMAGE_TRIP = 1;
        public const int IMAGE_BOOM = 2;
    }
}
