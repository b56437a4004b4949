namespace AlreNo.Thing
{
    /// <summary>
    /// Body types shared by things of more than one kind.
    /// </summary>
    public static class OeSharedBody
    {
        /// <summary>
        /// A boss barrier or wall; it hurts the player on contact.
        /// </summary>
        public const int TYPE_BARRIER = 71;
    }
}
