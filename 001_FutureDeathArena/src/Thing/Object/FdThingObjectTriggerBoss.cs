/*
 * A marker registers its position with the map extension as the boss room trigger on each reset,
 * then removes itself on its first action.
 */
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.Collision;

namespace FutureDeathArena.Thing.Object
{
	internal class FdThingObjectTriggerBoss : FdThing
	{
		public FdThingObjectTriggerBoss()
		{
		}

		public override void Do_JustReset()
		{
			base.Do_JustReset();
			this.Get_FdExtension().SetBossRoomTrigger(this.Get_X(), this.Get_Y());
		}

		public override void Do_Action()
		{
			base.Do_Action();
			this.Do_SetComplete();
		}
	}
}
