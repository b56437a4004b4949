namespace FutureDeathArena.Thing.Object
{
    /// <summary>
    /// Image state and phases of the damage orb, in the order it shows them.
    /// </summary>
    static class FdSpriteObjectDamageOrb
    {
        public const int LAYER_BASIC = 0;

        public const int IMAGE_FORM = 0;
        public const int IMAGE_IDLE = 1;
        public const int IMAGE_BROKE = 2;
    }
}
