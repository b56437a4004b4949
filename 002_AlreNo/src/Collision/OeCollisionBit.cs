namespace AlreNo.Collision
{
    /// <summary>
    /// Special values of the collision grid.
    /// </summary>
    public static class OeCollisionBit
    {
        /// <summary>
        /// A cell with no collision.
        /// </summary>
        public const int EMPTY = 0;

        /// <summary>
        /// Asks a check to match any bit that is not EMPTY. No cell holds it.
        /// </summary>
        public const int ANY = -1;
    }
}
