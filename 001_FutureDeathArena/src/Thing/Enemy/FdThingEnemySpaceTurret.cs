/*
 * Fixed enemy that fires straight shots along a direction read from its INT_DIRECTION_X and
 * INT_DIRECTION_Y settings. Do_JustStarted turns those settings into mDirection, the sprite flip
 * and rotation, and primes the three frame timers from tuning. Do_Action then cycles through idle,
 * warmup and attack steps. Each warmup ends in one bullet. Each attack wait either loops back to
 * warmup or, once BULLET_COUNT shots have gone, clears mBulletCounter and returns to idle.
 */
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.Globals;

namespace FutureDeathArena.Thing.Enemy
{
	class FdThingEnemySpaceTurret : FdThing
	{
		public const int STEP_IDLE       = 0;
		public const int STEP_WARMUP     = 1;
		public const int STEP_ATTACK     = 2;

		public int mStep;
		public int mBulletCounter;

		public OePoint mDirection;

		public OeFrameTimer mIdleTimer;
		public OeFrameTimer mWarmupTimer;
		public OeFrameTimer mShootTimer;

		private const string SETTING_INT_DIRECTION_X = "INT_DIRECTION_X";
		private const string SETTING_INT_DIRECTION_Y = "INT_DIRECTION_Y";

		public FdThingEnemySpaceTurret()
		{
			Do_InitKit();

			this.Get_Kit().mPermIsIgnoringGravity = true;
			this.Get_Kit().mPermIsPushingDisabled = true;
			// On death Do_ImprintTile gets 0 here, against the 50 passed in Do_JustReset.
			this.Get_Kit().mCallbackOnDeath = new OeThingKitBase.Callback(Callback);

			this.mDirection = new OePoint();

			this.mIdleTimer    = new OeFrameTimer();
			this.mWarmupTimer  = new OeFrameTimer();
			this.mShootTimer   = new OeFrameTimer();

			// Default direction is (-1, 0) when a level sets nothing; Do_JustStarted reads these
			// back at each start.
			this.Do_InitSetting(SETTING_INT_DIRECTION_X, "-1");
			this.Do_InitSetting(SETTING_INT_DIRECTION_Y, "0");
		}

		public void Callback(object caller)
		{
			this.Do_ImprintTile(0);
		}

		public override void Do_JustReset()
		{
			base.Do_JustReset();

			Do_ImprintTile(50);
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			this.mStep = STEP_IDLE;
			this.mBulletCounter = 0;

			this.mDirection.x = this.Get_SettingToInt(SETTING_INT_DIRECTION_X);
			this.mDirection.y = this.Get_SettingToInt(SETTING_INT_DIRECTION_Y);
			// Only x == 1 flips the sprite; -1 and 0 keep it unflipped.
			this.Do_SetFlipX(this.mDirection.x == 1 ? true : false);

			// Vertical aim is shown by rotation; for y of 0 Rotation is left as it was, not reset.
			if (this.mDirection.y == -1)
				this.Rotation = 90;
			else if (this.mDirection.y == 1)
				this.Rotation = 270;

			this.Do_ResetFrameTimer(this.mIdleTimer, this.Get_TuningAsInt("FRAMES_IDLE_LENGTH"));
			this.Do_ResetFrameTimer(this.mWarmupTimer, this.Get_TuningAsInt("FRAMES_WARMUP_LENGTH"));
			this.Do_ResetFrameTimer(this.mShootTimer, this.Get_TuningAsInt("FRAMES_SHOOT_LENGTH"));

			this.Get_Body().mType = 70;
			this.Get_Body().mIgnoreBakedCollision = true;

			this.Do_SetAsEnemy();
		}

		public override void Do_Action()
		{
			base.Do_Action();

			// Runs every frame in every step, so the turret keeps its idle motion while it fires.
			this.Do_IdleCircle(0.05f, false);

			switch (this.mStep)
			{
				//======================================================//
				case STEP_IDLE:
					//=======================//
					this.Do_SetImage(0, 0);

					if (this.mIdleTimer.Update())
						this.mStep = STEP_WARMUP;
					//=======================//
					break;

 				//======================================================//
				case STEP_WARMUP:
					//=======================//
					this.Do_SetImage(0, 1);

					if (this.mWarmupTimer.Update())
					{
						// Muzzle offset along the aim: with direction (-1, 0) the flash and the
						// bullet both start at X - 12, Y.
						int xi = 12;

						this.Do_PlaySound("genEnemyShotWeak");
						this.Do_AddParticle("GENENEMYMGUNFLASH", this.Get_X() + (this.mDirection.x * xi), this.Get_Y() + (this.mDirection.y * xi));

						float speed = this.Get_TuningAsFloat("SHOOT_SPEED");
						Do_ShootBullet(this.mDirection.x, this.mDirection.y, speed, (this.mDirection.x * xi), (this.mDirection.y * xi));

						this.mStep = STEP_ATTACK;
					}
					//=======================//
					break;

 				//======================================================//
				case STEP_ATTACK:
					//=======================//
					this.Do_SetImage(0, 2);

					if (this.mShootTimer.Update())
					{
						// Counted after each shot's attack wait. BULLET_COUNT 3 gives warmup, shot
						// and attack three times (counter 1, 2, 3) before idling. A count of 1 or
						// less gives one shot per cycle.
						this.mBulletCounter ++;

						if (this.mBulletCounter < this.Get_TuningAsInt("BULLET_COUNT"))
							this.mStep = STEP_WARMUP;
						else
						{
							this.mBulletCounter = 0;
							this.mStep = STEP_IDLE;
						}
					}
					//=======================//
					break;
			}

			this.Do_UpdateKit();
		}
	}
}
