/*
 * Declares an FdThing subclass that adds no members or overrides.
 */
using AlreNo.Thing;

namespace FutureDeathArena.Thing.Sys
{
    class FdThingPlayerSpawn : FdThing
    {
    }
}
