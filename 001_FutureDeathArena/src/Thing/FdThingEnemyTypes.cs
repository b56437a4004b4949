namespace FutureDeathArena.Thing
{
    /// <summary>
    /// Enemy types for FdThingKitBasicEnemy.mPermEnemyType.
    /// </summary>
    static class FdThingEnemyTypes
    {
        /// <summary>
        /// Kit type of the Scuttle mini-boss: the mini-boss type that the other mini-bosses set.
        /// </summary>
        public const int TYPE_GROUND = FdThingKitBasicEnemy.TYPE_MINI_BOSS;
    }
}
