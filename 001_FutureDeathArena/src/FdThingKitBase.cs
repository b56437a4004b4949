/*
 * Abstract game-side base for thing kits that passes the thing on to the engine base.
 */
using AlreNo.Thing;
using AlreNo.Utils;
using AlreNo.ThingKit;
using AlreNo.Resources;

using FutureDeathArena.Thing.Sys;

namespace FutureDeathArena
{
	abstract class FdThingKitBase : OeThingKitBase
	{
		public FdThingKitBase(OeThing thing) : base(thing)
		{
		}
	}
}
