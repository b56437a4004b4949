/*
 * Keeps thing names as string constants, so that summon calls and name comparisons share one
 * spelling. Each value repeats its constant's name and must stay equal to the key in the thing
 * settings.
 */
namespace FutureDeathArena.Thing
{
    /// <summary>
    /// Thing names, as the thing settings are keyed, that objects summon or compare against.
    /// </summary>
    static class FdThingData
    {
        /// <summary>
        /// String equality is by value and case-sensitive, so a thing's name matches one of these
        /// only when it is spelled exactly the same.
        /// </summary>
        public const string OBJECT_BULLET_BOULDER = "OBJECT_BULLET_BOULDER";
        public const string OBJECT_CRATE_BASE = "OBJECT_CRATE_BASE";
        public const string OBJECT_CRATE_DESERT = "OBJECT_CRATE_DESERT";
        public const string OBJECT_CRATE_FLORA = "OBJECT_CRATE_FLORA";
        public const string OBJECT_CRATE_OCEAN = "OBJECT_CRATE_OCEAN";
        public const string OBJECT_CRATE_SECRET = "OBJECT_CRATE_SECRET";
        public const string OBJECT_CRATE_SPACE = "OBJECT_CRATE_SPACE";
        public const string OBJECT_DESERT_FLAME_BLOCK_FIRE = "OBJECT_DESERT_FLAME_BLOCK_FIRE";
        public const string OBJECT_EXPLOSION_MINOR = "OBJECT_EXPLOSION_MINOR";
        public const string OBJECT_HEALTH_BIG = "OBJECT_HEALTH_BIG";
        public const string OBJECT_HEALTH_SMALL = "OBJECT_HEALTH_SMALL";
        public const string OBJECT_ONEUP = "OBJECT_ONEUP";
        public const string OBJECT_POWERUP = "OBJECT_POWERUP";
    }
}
