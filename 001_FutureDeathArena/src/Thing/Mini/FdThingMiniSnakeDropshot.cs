/*
 * Projectile summoned by the snake boss that moves by mVelocity each frame, then adds the ACCEL
 * tuning to its vertical speed. On hitting level collision it fires a bullet ring or a single
 * bullet if tuning asks, plays a sound and explodes.
 */
using AlreNo.Collision;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Mini
{
	class FdThingMiniSnakeDropshot : FdThing
	{
		public OeVector2 mVelocity;

		public FdThingMiniSnakeDropshot() : base()
		{
			mVelocity = new OeVector2();
		}

		public bool ColliderCollision(int x, int y, int width, int height, int myDirectionX, int myDirectionY, int collisionBit, bool isVertical)
		{
			if (Get_TuningAsInt("MOVE_DROPSHOT_SHOOT_BULLET") == 1)
			{
				if (Get_TuningAsInt("MOVE_DROPSHOT_SHOOT_360") == 1)
				{
					Do_Shoot360(Get_TuningAsInt("MOVE_DROPSHOT_360_BULLET_COUNT"), Get_TuningAsFloat("BULLET_SPEED"), 0);
				}
				else
				{
					Do_ShootBullet(true, 0, Get_TuningAsFloat("BULLET_SPEED"));
				}
			}
			Do_PlaySound("miniSnakeDropshotHitWall");
			Do_Explode();
			return true;
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			mVelocity.x = Get_TuningAsFloat("STARTING_VELOCITY_X");
			mVelocity.y = -Get_TuningAsFloat("STARTING_VELOCITY_Y");
			// Level collision routes to ColliderCollision, which explodes the projectile and
			// returns true.
			Get_Body().mCollideWithCollision = ColliderCollision;
			Get_Body().mType = OeBodyType.Danger;
			Get_Body().mIgnoreBullets = true;
			Do_SetAsUsingBulletCollisionEngine();
		}

		public override void Do_Action()
		{
			base.Do_Action();
			Do_Move(mVelocity.x, mVelocity.y);
			mVelocity.y += Get_TuningAsFloat("ACCEL");
		}
	}
}
