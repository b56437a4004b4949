/*
 * Breakable plants are imprinted as tile 50. A plant breaks when a damaging bullet body of type
 * -125 hits it, when a non-bullet body that cannot be pushed touches it, or on a type 0 broadcast
 * naming its starting tile and variant. While breaking it emits sand and disables its body. At one
 * point in the break animation it broadcasts to its four neighbouring tiles, so breakage spreads
 * across touching plants of the same variant. When the animation ends it clears its tile and
 * completes.
 */
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.Collision;
using AlreNo.Resources;

namespace FutureDeathArena.Thing.Object
{
	internal class FdThingObjectVegetation : FdThing
	{
		public bool mIsBreaking;

		public FdThingObjectVegetation()
		{
		}

		public bool BeforeColliderBody(OeBody body1, OeBody body2, int myDirectionX, int myDirectionY, int otherDirectionX, int otherDirectionY, bool isVertical)
		{
			if (!this.mIsBreaking)
			{
				// Breaking needs either a damaging bullet of type -125 or an unpushable non-bullet
				// body; other bodies leave the plant standing.
				if ((body2.mType == -125 && body2.mIsBullet && body2.mDamage > 0) || (!body2.mIsBullet && body2.mCannotBePushed))
				{
					this.Break();
					if (!body2.mIsBullet)
					{
						return false;
					}
					else
					{
						return true;
					}
				}
			}
			return true;
		}

		public void Break()
		{
			this.mIsBreaking = true;
			this.Do_SetImage(0, 1);
			this.Get_Body().mIsDisabled = true;
		}

		public override void Do_JustReset()
		{
			base.Do_JustReset();
			this.Do_ImprintTile(50);
		}

		public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3)
		{
			base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);
			// Matching packet3 against GetID stops the two variants from spreading into each
			// other.
			if (!this.mIsBreaking && type == 0 && packet1 == this.Get_InitialX() && packet2 == this.Get_InitialY() && packet3 == this.GetID())
			{
				this.Break();
			}
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			this.mIsBreaking = false;
			this.Get_Body().mIsStatic = true;
			this.Get_Body().mPushes = true;
			this.Get_Body().mType = 1;
			this.Get_Body().mBeforeCollideWithBody = this.BeforeColliderBody;
			this.Get_Body().mIsDisplayingHitSuccess = true;
			this.Do_SetIgnoringTransitionsJustDraw(true);
		}

		public override void Do_Action()
		{
			base.Do_Action();
			if (this.mIsBreaking)
			{
				this.Do_AddParticle("SAND", this.Get_X(), this.Get_Y());
				this.Do_AddParticle("SAND", this.Get_X(), this.Get_Y());
				OeAnimation animation = this.Get_Animation(0, 1);
				// Requiring frame 1 at time 0 makes Spread run on one frame only, not on every
				// tick that shows frame 1.
				if (animation.GetCurrentFrame() == 1 && animation.GetCurrentTime() == 0)
				{
					this.Spread();
				}
				if (animation.IsAnimationComplete())
				{
					this.Destroy();
				}
			}
		}

		public int GetID()
		{
			if (this.Get_Name().Equals("OBJECT_VEGETATION_ALT"))
			{
				return 1;
			}
			return 0;
		}

		public void Spread()
		{
			int packet3 = GetID();
			int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
			// Neighbours are the starting position offset by one tile, and receivers compare their
			// own starting position exactly. Spreading therefore only reaches plants placed
			// exactly one tile apart.
			this.Do_SendBroadcast(0, (int)this.Get_InitialX() + tileSize, (int)this.Get_InitialY(), packet3);
			this.Do_SendBroadcast(0, (int)this.Get_InitialX() - tileSize, (int)this.Get_InitialY(), packet3);
			this.Do_SendBroadcast(0, (int)this.Get_InitialX(), (int)this.Get_InitialY() + tileSize, packet3);
			this.Do_SendBroadcast(0, (int)this.Get_InitialX(), (int)this.Get_InitialY() - tileSize, packet3);
		}

		public void Destroy()
		{
			this.Do_SetComplete();
			// Imprinting 0 undoes the tile 50 set in Do_JustReset.
			this.Do_ImprintTile(0);
		}
	}
}
