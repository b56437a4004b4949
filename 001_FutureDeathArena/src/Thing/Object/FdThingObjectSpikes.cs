/*
 * Static spikes take their facing from the thing's name. Each of the four names sets mDirection to
 * a value from 0 to 3, sets a rotation or a vertical flip, and shifts the body 4 units on one
 * axis. Opposite facings shift with opposite signs. Any other name keeps direction 0, no rotation
 * and no shift.
 */
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Collision;

namespace FutureDeathArena.Thing.Object
{
	internal class FdThingObjectSpikes : FdThing
	{
		public int mDirection;

		public FdThingObjectSpikes()
		{
		}

		public override void Do_JustReset()
		{
			this.mDirection = 0;
			// The shift is forced onto the body once per reset, so it is not applied twice during
			// a run.
			int displacement = 4;
			if (this.Get_Name().Equals("OBJECT_SPIKES_UP"))
			{
				this.mDirection = 0;
				this.Get_Body().ForceMoveY(displacement);
			}
			else if (this.Get_Name().Equals("OBJECT_SPIKES_LEFT"))
			{
				this.mDirection = 1;
				this.Rotation = 270.0f;
				this.Get_Body().ForceMoveX(displacement);
			}
			else if (this.Get_Name().Equals("OBJECT_SPIKES_DOWN"))
			{
				this.mDirection = 2;
				this.Do_SetFlipY(true);
				this.Get_Body().ForceMoveY(-displacement);
			}
			else if (this.Get_Name().Equals("OBJECT_SPIKES_RIGHT"))
			{
				this.mDirection = 3;
				this.Rotation = 90.0f;
				this.Get_Body().ForceMoveX(-displacement);
			}
		}

		public override void Do_JustStarted()
		{
			this.Get_Body().mIsStatic = true;
			this.Get_Body().mType = 70;
		}
	}
}
