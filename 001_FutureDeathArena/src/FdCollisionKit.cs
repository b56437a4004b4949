namespace FutureDeathArena
{
    /// <summary>
    /// Body types (OeBody.mType).
    /// </summary>
    static class FdCollisionKit
    {
        /// <summary>
        /// Hurts the player on touch, the type FdThingEnemySpaceTurret sets in the same place.
        /// </summary>
        public const int TYPE_OVERLAP = 70;
    }
}
