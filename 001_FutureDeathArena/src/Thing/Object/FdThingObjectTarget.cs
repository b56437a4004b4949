/*
 * A gravity-free, unpushable target follows its level node path through an OeThingKitNodeMoving
 * helper when it has nodes, and stays in place otherwise.
 */
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.Collision;
using AlreNo.Collections;

namespace FutureDeathArena.Thing.Object
{
	internal class FdThingObjectTarget : FdThing
	{
		private OeThingKitNodeMoving mNodeKit;

		public FdThingObjectTarget()
		{
			this.Do_InitKit();
			this.Get_Kit().mPermIsIgnoringGravity = true;
			this.Get_Kit().mPermIsPushingDisabled = true;
			this.mNodeKit = new OeThingKitNodeMoving(this);
			this.mNodeKit.SetupKit(1, false);
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			this.mNodeKit.Reset();
			this.Get_Body().mType = 0;
		}

		public override void Do_Action()
		{
			base.Do_Action();
			// Without nodes the mover is never updated, and only the kit update runs.
			if (this.Get_Nodes().Count != 0)
			{
				this.mNodeKit.UpdateAiKitNodeMoving(2.0f);
			}
			this.Do_UpdateKit();
		}
	}
}
