/*
 * Drives a crawler that the Core spawns during Reflect. It first runs horizontally at SPEED_X. A
 * side hit, or the player being more than 6 pixels to its left, switches it to STEP_TRANSFER,
 * where it accelerates vertically. Any vertical hit blows it up with a minor explosion and a
 * camera shake.
 */
using AlreNo;
using AlreNo.Collision;
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Mini
{
	internal class FdThingMiniCoreCrawler : FdThing
	{
		public const int STEP_FIRST = 0;
		public const int STEP_TRANSFER = 1;

		public int mStep;

		public int mTransferDirection;

		public int mCollisionHackCounter;

		public float mVelocityY;

		public FdThingMiniCoreCrawler()
		{
		}

		public bool ColliderCollision(int x, int y, int width, int height, int myDirectionX, int myDirectionY, int collisionBit, bool isVertical)
		{
			if (isVertical)
			{
				Do_PlaySound("genExplosionMinor");

				Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1);

				OeThing Explosion = Do_BuildSummon(Get_X(), Get_Y(), true, null, "OBJECT_EXPLOSION_MINOR");
				Do_AddSummon(Explosion);

				Do_Explode();
			}
			else if (mStep == STEP_FIRST)
			{
				GoFlying();
			}

			return true;
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			mStep = STEP_FIRST;
			// The transfer direction is the opposite of the camera side it spawned on. The
			// sprite's vertical flip is set from whether it starts below or above the room's
			// centre Y.
			mTransferDirection = -Get_DirectionFromCameraSideY();
			mCollisionHackCounter = 0;
			mVelocityY = 0;

			int direction = Get_Y() > Get_RoomRectangle().GetCenterY() ? -1 : 1;
			Do_SetFlipY(-direction);

			Get_Body().mIgnoreBakedCollision = true; // So it can pass by the camera barrier to get to spawn
			Get_Body().mCollideWithCollision = ColliderCollision;
			Get_Body().mType = 70;
			Get_Body().mIgnoreBullets = true;
		}

		public void GoFlying()
		{
			Do_SetImage(0, 1);

			Do_PlaySound("miniCoreCrawlerFlying");

			Get_Body().mIgnoreBakedCollision = false;

			mStep = STEP_TRANSFER;
		}

		public override void Do_Action()
		{
			base.Do_Action();

			float x = Get_TuningAsFloat("SPEED_X");
			float y = Get_TuningAsFloat("SPEED_Y");

			switch (mStep)
			{
				case STEP_FIRST:
					Do_Move(x, 0);

					if (Get_PlayerX() < Get_X() - 6)
					{
						GoFlying();
					}

					break;

				case STEP_TRANSFER:
					// Velocity starts at 0 and grows by ACCEL after each move. So the first
					// transfer frame moves nothing, and later frames move by velocity × direction
					// × SPEED_Y.
					Do_Move(0, mVelocityY * (mTransferDirection * y));

					mVelocityY += Get_TuningAsFloat("ACCEL");
					break;
			}

			// Baked collision is switched back on after 120 frames in either step, even if
			// GoFlying never ran.
			if (mCollisionHackCounter >= 120)
			{
				Get_Body().mIgnoreBakedCollision = false;
			}
			else
			{
				mCollisionHackCounter++;
			}
		}
	}
}
