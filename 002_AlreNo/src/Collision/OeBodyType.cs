namespace AlreNo.Collision
{
    /// <summary>
    /// Body types (OeBody.mType) that the engine itself tests for.
    /// </summary>
    public static class OeBodyType
    {
        /// <summary>
        /// The player's bodies and the player's shots.
        /// </summary>
        public const int PLAYER = -125;

        /// <summary>
        /// Hurts the player on contact.
        /// </summary>
        public const int Danger = 70;
    }
}
