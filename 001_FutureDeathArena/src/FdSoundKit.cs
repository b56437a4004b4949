namespace FutureDeathArena
{
    /// <summary>
    /// Sound names.
    /// </summary>
    static class FdSoundKit
    {
        public const string ENEMYBEETLEAGGRO = "enemyBeetleAggro";
    }
}
