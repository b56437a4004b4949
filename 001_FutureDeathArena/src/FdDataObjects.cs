namespace FutureDeathArena
{
    /// <summary>
    /// Names of the bullet things that enemies fire.
    /// </summary>
    static class FdDataObjects
    {
        public const string BULLET_OVAL = "OBJECT_BULLET_OVAL";
    }
}
