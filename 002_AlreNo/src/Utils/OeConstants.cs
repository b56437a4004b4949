namespace AlreNo.Utils
{
    /// <summary>
    /// Shared constant values.
    /// </summary>
    public static class OeConstants
    {
        /// <summary>
        /// Matches the -1 that OeThing.Get_DirectionToPlayerX returns for left.
        /// </summary>
        public const int DIRECTION_LEFT = -1;
        public const int POSITIVE = 1;
        public const int NONE = -1;
        public const int YES = 1;

        /// <summary>
        /// Body type 0, as harmless bodies such as pickups use.
        /// </summary>
        public const int COLLIDER_TYPE_NONE = 0;
    }
}
