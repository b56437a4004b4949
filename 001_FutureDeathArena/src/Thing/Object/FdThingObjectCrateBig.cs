/*
 * A large crate with 600 health that fills a 2×2 block of 8-pixel tiles. Do_JustReset writes tile
 * value 50 into those four tiles. The kit's death callback writes 0 back into the same four tiles.
 * Do_Action updates the kit each frame.
 */
using System;
using Microsoft.Xna.Framework;
using AlreNo.Utils;
using AlreNo.LevelData;
using AlreNo.Collision;
using AlreNo.Thing;
using AlreNo.ThingKit;

namespace FutureDeathArena.Thing.Object
{
	class FdThingObjectCrateBig : FdThing
	{
		public FdThingObjectCrateBig() : base()
		{
			this.Do_InitKit();
			this.Get_Kit().mMaxHealth = 600;
			this.Get_Kit().mPermIsIgnoringGravity = true;
			this.Get_Kit().mPermIsPushingDisabled = true;

			this.Get_Kit().mCallbackOnDeath = this.Callback;
		}

		public void Callback(object caller)
		{
			this.Imprint(0);
		}

        public override void Do_JustReset()
        {
            base.Do_JustReset();
            // Shifts the body 8 pixels right and down before imprinting. The tiles are then
            // stamped relative to this new position.
            this.Get_Body().ForceMove(8, 8);
            this.Imprint(50);
        }

        public void Imprint(int type)
		{
			int tileSize = 8;
			// Stamps offsets (0,0), (8,0), (0,8) and (8,8), which covers a 16×16 area.
			this.Do_ImprintTile(type, 0, 0);
			this.Do_ImprintTile(type, tileSize, 0);
			this.Do_ImprintTile(type, 0, tileSize);
			this.Do_ImprintTile(type, tileSize, tileSize);
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			this.Get_Body().mIgnoreEverythingExceptPlayer = true;
			this.Get_Body().mType = 1;
			this.Get_Body().mPushes = true;
		}

		public override void Do_Action()
		{
			base.Do_Action();


            this.Do_UpdateKit();
		}
	}
}
