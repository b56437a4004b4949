namespace FutureDeathArena.Thing.Enemy
{
    /// <summary>
    /// Gun offset that FdThingEnemyLongLegs shoots from.
    /// </summary>
    static class FdThingOtto
    {
        /// <summary>
        /// Pixels from the centre to the muzzle along the facing direction.
        /// </summary>
        public const int SHOOT_FORWARD_X = 12;
    }
}
