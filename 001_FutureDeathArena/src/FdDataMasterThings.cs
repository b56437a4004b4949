namespace FutureDeathArena
{
    /// <summary>
    /// Names of the things that a master thing summons.
    /// </summary>
    static class FdDataMasterThings
    {
        public const string MINISCUTTLESHELL = "MINI_SCUTTLE_SHELL";
    }
}
