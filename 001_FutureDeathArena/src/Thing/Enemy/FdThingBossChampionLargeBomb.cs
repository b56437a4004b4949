/*
 * A gravity-free, invincible bomb slides along mDirection at speed mCurrentAccel, and that speed
 * drops by DECEL each frame. It bounces off walls and is knocked sideways by hits, and the
 * knockback decays on its own. Once the speed goes negative, the bomb stops driving itself and
 * counts down mTimerExplode, flashing and sparking over the last 60 frames. When the timer expires
 * it spawns an explosion and a fire piece on itself, lays four lines of fire out to the camera
 * edges through Fire, and completes. Do_JustStarted zeroes the motion state and loads the timer,
 * so it must run before Do_Action.
 */
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.Collision;

namespace FutureDeathArena.Thing.Enemy
{
	internal class FdThingBossChampionLargeBomb : FdThing
	{
		public float mPushVelocityX;
		public float mCurrentAccel;
		public bool mIsFirstFrame;
		public bool mIsExploding;
		public OeVector2 mDirection;
		public OeFrameTimer mTimerExplode;

		public FdThingBossChampionLargeBomb()
		{
			this.Do_InitKit();
			this.Get_Kit().mPermIsIgnoringGravity = true;
			this.mDirection = new OeVector2();
			this.mTimerExplode = new OeFrameTimer();
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			this.mPushVelocityX = 0;
			this.mCurrentAccel = 0;
			this.mIsFirstFrame = true;
			this.mIsExploding = false;
			this.mDirection.Reset();
			// The timer is loaded here but only ticks once mIsExploding is set, so its full length
			// counts from the end of the slide.
			this.Do_ResetFrameTimer(this.mTimerExplode, this.Get_TuningAsInt("FRAMES_TIME_EXPLODE"));
			this.Get_Body().mType = 70;
			this.Get_Body().mDamage = 1;
			this.Get_Kit().mIsInvincible = true;
		}

		/// <summary>
		/// Steps outward from the bomb one tile at a time along (directionX, directionY) and adds a
		/// fire summon at each step; horizontal lines are rotated 90 degrees. The first piece sits
		/// one tile away because x and y start at addX and addY. Example with a tile size of 16 and
		/// direction (1, 0): pieces go at +16, +32 and so on. The piece that first passes the
		/// camera's right edge is still added before the loop stops.
		/// </summary>
		public void Fire(int directionX, int directionY)
		{
			int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
			int addX = directionX * tileSize;
			int addY = directionY * tileSize;
			int x = addX;
			int y = addY;
			bool doBreak = false;
			float positionX = this.Get_X();
			float positionY = this.Get_Y();
			while (!doBreak)
			{
				float px = positionX + x;
				float py = positionY + y;
				OeThing summon = this.Do_BuildSummon(px, py, true, null, "BOSS_CHAMPION_FIRE");
				summon.Do_SetImage(0, 1);
				if (directionX != 0)
				{
					summon.Rotation = 90.0f;
				}
				this.Do_AddSummon(summon);
				x += addX;
				y += addY;
				// Positive steps stop at the right or bottom camera edge, and negative steps stop
				// at the left or top edge.
				if (directionX > 0 || directionY > 0)
				{
					if (px > this.Get_Camera().GetRight() || py > this.Get_Camera().GetBottom())
					{
						doBreak = true;
					}
				}
				else
				{
					if (px < this.Get_Camera().GetLeft() || py < this.Get_Camera().GetTop())
					{
						doBreak = true;
					}
				}
			}
		}

		public override void Do_Action()
		{
			base.Do_Action();
			if (this.Is_AnimationComplete(0, 0))
			{
				this.Do_SetImage(0, 1);
			}
			if (this.Get_Kit().mWasHit)
			{
				// Each hit adds mDirectionHit times PUSH_SPEED to the existing push, so repeated
				// hits stack.
				this.mPushVelocityX += this.Get_Kit().mDirectionHit * this.Get_TuningAsFloat("PUSH_SPEED");
			}
			if (this.Get_Kit().HasTouchedCollisionX())
			{
				// Hitting a wall on X flips both the knockback and the self-driven X direction, so
				// the bomb rebounds.
				this.mPushVelocityX = -this.mPushVelocityX;
				this.mDirection.x = -this.mDirection.x;
				this.Do_PlaySound("genThud");
			}
			this.Do_Move(this.mPushVelocityX, 0);
			// PUSH_DECEL multiplies the push every frame, so it shrinks geometrically whenever the
			// value is below 1.
			this.mPushVelocityX *= this.Get_TuningAsFloat("PUSH_DECEL");
			if (this.Get_Kit().HasTouchedCollisionY())
			{
				this.mDirection.y = -this.mDirection.y;
				this.Do_PlaySound("genThud");
			}
			if (!this.mIsExploding)
			{
				// The first frame after start does no self-driven move; motion begins on the next
				// frame.
				if (!this.mIsFirstFrame)
				{
					this.Do_Move(this.mDirection.x * this.mCurrentAccel, this.mDirection.y * this.mCurrentAccel);
					// Example: with speed 3 and DECEL 1, the bomb moves 3, 2, 1, then 0. After the
					// 0-step move the speed becomes -1, and the bomb switches to its countdown.
					this.mCurrentAccel -= this.Get_TuningAsFloat("DECEL");
					if (this.mCurrentAccel < 0)
					{
						this.mIsExploding = true;
					}
				}
				else
				{
					this.mIsFirstFrame = false;
				}
			}
			else
			{
				// The exact check plays the alarm only on the frame the remaining time equals 60.
				// The <= 60 block below keeps flashing and sparking on every remaining frame.
				if (this.mTimerExplode.GetRemainingTime() == 60)
				{
					this.Do_PlaySound("bossChampLargeBombAlarm");
				}
				if (this.mTimerExplode.GetRemainingTime() <= 60)
				{
					// Sparks are added on every other level frame.
					if (this.Is_LevelFrameCountModulo(2, 0))
					{
						this.Do_AddParticles("BOSSCHAMPLARGEBOMBSPARKSRIGHT", 2);
						this.Do_AddParticles("BOSSCHAMPLARGEBOMBSPARKSUP", 2);
					}
					this.Do_SetImage(0, 2);
				}
				if (this.mTimerExplode.Update())
				{
					OeThing summonExplode = this.Do_BuildSummon(this.Get_X(), this.Get_Y(), true, null, "OBJECT_EXPLOSION");
					this.Do_AddSummon(summonExplode);
					this.Do_AddCameraShakeWhileOnScreen(45, 1, 1, 1, 1, 1.0f);
					this.Do_PlaySound("bossChampLargeBombExplosion");
					// Fire starts one tile out, so the bomb's own tile gets its fire piece
					// separately here.
					this.Do_AddSummon(this.Do_BuildSummon(this.Get_X(), this.Get_Y(), true, null, "BOSS_CHAMPION_FIRE"));
					this.Fire(1, 0);
					this.Fire(0, 1);
					this.Fire(-1, 0);
					this.Fire(0, -1);
					this.Do_SetComplete();
				}
			}
			this.Do_UpdateKit();
		}
	}
}
