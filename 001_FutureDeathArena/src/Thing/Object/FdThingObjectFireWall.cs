/*
 * A wall of fire that moves with the level's scrolling speed and eases toward a point a set number
 * of tiles right of the camera's left edge. It shakes the camera harder as the player gets closer.
 */
using System;
using AlreNo.Collision;
using AlreNo.LevelData;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Object
{
	class FdThingObjectFireWall : FdThing
	{
		public int mTiles;
		public int mCounter;
		public int mTileDistX;
		public float mVelocity;

		public FdThingObjectFireWall()
			: base()
		{
		}

		public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3)
		{
			base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);
			if (type == 26)
			{
				// Broadcast 26 moves the wall's target point, with each tile adding 16 pixels.
				mTiles = packet1;
			}
		}

		public override void Do_JustReset()
		{
			base.Do_JustReset();
			Get_Body().ForceMove(-240, 0);
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			mTiles = 0;
			mCounter = 0;
			mTileDistX = 0;
			mVelocity = 0;
			Get_Body().mIgnore.Add(70);
			Get_Body().mIgnore.Add(0);
			Get_Body().mIgnore.Add(1);
			if (Get_FdExtension().IsEscapeSequence() == true)
			{
				Get_Body().mType = 72;
			}
			else
			{
				Get_Body().mType = 0;
			}
			Get_Body().mIgnoreBakedCollision = true;
			Get_Body().mCannotBePushed = true;
		}

		public override void Do_Action()
		{
			base.Do_Action();
			int d;
			if (mCounter % 2 == 0)
			{
				for (int c = 0; c < 2; c++)
				{
					OeParticleInstance particle;
					particle = Do_AddParticle("MEDFIREEXPLOSION", Get_X() + 16f + ((Get_Width() / 2) - Get_SeededRandom().NextInt(32)), Get_Y() + (Get_Height() / 2) - Get_SeededRandom().NextInt(272));
					particle.mConstant.x = Get_FdExtension().GetScrollingSpeed() + Get_SeededRandom().NextInt(12);
				}
			}
			if (mCounter % 30 == 0)
			{
				// Distance in 16-pixel tiles from the wall's right edge to the player, truncated.
				// For example, 100 pixels gives 6, which falls in the under-10 band and shakes by
				// 1.
				mTileDistX = (int)((Get_PlayerX() - Get_Body().GetRect().GetRight()) / 16f);
				if (mTileDistX < 3)
				{
					Do_AddCameraShake(30, 4, 4, 4, 4);
				}
				else if (mTileDistX < 6)
				{
					Do_AddCameraShake(30, 2, 2, 2, 2);
				}
				else if (mTileDistX < 10)
				{
					Do_AddCameraShake(30, 1, 1, 1, 1);
				}
				else
				{
					Do_AddCameraShake(30, 0, 1, 0, 1);
				}
			}
			Do_Move(Get_FdExtension().GetScrollingSpeed(), 0f);
			d = 232;
			// The target x is the camera's left edge minus 232, plus 16 per tile; 5 tiles gives
			// left minus 152. Velocity grows by 0.01 each frame until the move reports arrival,
			// then resets to 0.
			if (Do_MoveSomewhere(Get_Camera().GetLeft() - d + (16 * mTiles), Get_Y(), mVelocity) == false)
			{
				mVelocity += 0.01f;
			}
			else
			{
				mVelocity = 0;
			}

			mCounter++;
		}
	}
}
