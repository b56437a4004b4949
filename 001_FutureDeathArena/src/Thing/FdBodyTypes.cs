namespace FutureDeathArena.Thing
{
    /// <summary>
    /// Body types (OeBody.mType) as FdThingPlayer.TakeDamage reads them.
    /// </summary>
    static class FdBodyTypes
    {
        /// <summary>
        /// Hurts the player on touch; the bodies that use it also ignore bullets.
        /// </summary>
        public const int DAMAGE_INVINCIBLE_SHEILD = 70;
    }
}
