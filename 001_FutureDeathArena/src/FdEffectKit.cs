namespace FutureDeathArena
{
    /// <summary>
    /// Particle names.
    /// </summary>
    static class FdEffectKit
    {
        public const string ALERTBANG8 = "ALERTBANG8";
    }
}
