namespace FutureDeathArena
{
    /// <summary>
    /// Sound names, as the audio manager holds them.
    /// </summary>
    static class FdDataSounds
    {
        public const string ENEMYWALKERRETALIATORREFLECT = "enemyWalkerRetaliatorReflect";
        public const string GENENEMYSHOTWEAK = "genEnemyShotWeak";
        public const string MINISCUTTLEWALLHIT = "miniScuttleWallHit";
    }
}
