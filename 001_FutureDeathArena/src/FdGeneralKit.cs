namespace FutureDeathArena
{
    /// <summary>
    /// Sizes in pixels of the game's 16-pixel tile grid.
    /// </summary>
    static class FdGeneralKit
    {
        public const int TIER_SIZE = 16;
        public const int HALF_TILE_SIZE = TIER_SIZE / 2;
    }
}
