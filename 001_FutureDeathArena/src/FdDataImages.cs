namespace FutureDeathArena
{
    /// <summary>
    /// Image states (the first argument of Do_SetImage).
    /// </summary>
    static class FdDataImages
    {
        public const int MINISCUTTLE = 0;
    }
}
