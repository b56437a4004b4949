/*
 * Runs the "SIR SQUID" boss as a three-state machine. It first glides to the camera centre while
 * invincible. It then lunges at the nearest player in slowing bursts and fires rings of bullets
 * between them. After five lunges it winds up and makes a straight spinning charge, then returns
 * to attacking. Each frame, health thresholds at 75% and 50% shorten the timers and make it shoot
 * more often.
 */
using AlreNo;
using AlreNo.Thing;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Boss
{
	internal class FdThingBossSquid : FdThing
	{
		public FdThingBossSquid()
		{
			this.Do_InitKit();
			this.Get_Kit().mPermIsIgnoringGravity = true;
			this.Get_Kit().mPermEnemyType = 3;
			this.mMovement = new OeVector2();
			this.mTimerSpin = new OeFrameTimer();
			this.mTimerMove = new OeFrameTimer();
			this.mTimerMoveWait = new OeFrameTimer();
			this.mTimerWaitShoot = new OeFrameTimer();
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			this.mMoveCounter = 0;
			this.mSpinCounter = 0;
			this.mState = 0;
			this.mAccel = 4f;
			this.mAngle = 0.0;
			this.mIsSpinning = false;
			this.mIsMoving = false;
			this.mMovement.Reset();
			this.Do_ResetFrameTimer(this.mTimerSpin, 45);
			this.Do_ResetFrameTimer(this.mTimerMove, 60);
			this.Do_ResetFrameTimer(this.mTimerMoveWait, 30);
			this.Do_ResetFrameTimer(this.mTimerWaitShoot, 30);
			// While entering, the boss is invincible and passes through baked collision;
			// StateBegin turns both off once it reaches the centre.
			this.Get_Kit().mIsInvincible = true;
			base.Get_Body().mIgnoreBakedCollision = true;
			this.Do_SetAsEnemy();
		}

		public override void Do_DrawHud(OeSpriteBatch spriteBatch)
		{
			base.Do_DrawHud(spriteBatch);
			// The health bar is hidden during the entrance.
			if(this.mState != 0)
			{
				this.Get_Kit().DrawBossBar(spriteBatch, "SIR SQUID");
			}
		}

		public override void Do_Action()
		{
			base.Do_Action();
			this.Do_UpdateKit();
			// Timer limits are updated before the state runs, so a health drop takes effect the
			// same frame.
			this.UpdateTimers();
			switch(this.mState)
			{
			case 0:
				this.StateBegin();
				return;
			case 1:
				this.StateAttack();
				return;
			case 2:
				this.StateSpin();
				return;
			default:
				return;
			}
		}

		public void StateSpin()
		{
			// Spin rotates 10 degrees per frame through both wind-up and charge; rotation returns
			// to 0 when the charge ends.
			base.Rotation += 10f;
			if(!this.mIsSpinning)
			{
				// The wind-up lasts mTimerSpin frames (45, then 40 or 35 at lower health). After
				// that the charge angle is locked and the body shrinks to 40 by 40.
				if(this.mTimerSpin.Update())
				{
					this.mIsSpinning = true;
					this.mAngle = base.Get_AngleToPlayer();
					base.Get_Body().SetWidth(40);
					base.Get_Body().SetHeight(40);
				}
			}
			else
			{
				float speed = 10f;
				double moveX = OeThing.Get_VectorFromRadianAngleX(this.mAngle) * (double)speed;
				double moveY = OeThing.Get_VectorFromRadianAngleY(this.mAngle) * (double)speed;
				// Each component is truncated toward zero, so a 45-degree charge moves 7 and 7
				// rather than 7.07.
				base.Do_Move((float)((int)moveX), (float)((int)moveY));
				// The charge ends on timeout, on leaving the screen or on hitting collision.
				// mTimerMove is reset because StateAttack reuses it for lunges.
				if(this.mTimerMove.Update() || !base.Is_OnScreen() || this.Get_Kit().HasTouchedCollision())
				{
					base.Get_Body().SetWidth(base.Get_Body().GetOriginalWidth());
					base.Get_Body().SetHeight(base.Get_Body().GetOriginalHeight());
					base.Rotation = 0f;
					this.mState = 1;
					this.mIsSpinning = false;
					this.mTimerMove.Reset();
				}
			}
		}

		public void StateBegin()
		{
			if(base.Do_MoveSomewhere((float)base.Get_Camera().GetCenterX(), (float)base.Get_Camera().GetCenterY(), 3f))
			{
				this.mState = 1;
				base.Get_Body().mIgnoreBakedCollision = false;
				this.Get_Kit().mIsInvincible = false;
			}
		}

		public void StateAttack()
		{
			if(!this.mIsMoving)
			{
				// Five finished lunges trigger a spin. Both counters are cleared, so the shot
				// count restarts afterwards.
				if(this.mSpinCounter >= 5)
				{
					this.mState = 2;
					this.mSpinCounter = 0;
					this.mMoveCounter = 0;
					return;
				}
				if(this.mMoveCounter >= this.GetMoveCounterAmount())
				{
					// Once a burst is due, this returns every frame until mTimerWaitShoot expires,
					// holding the squid still.
					if(!this.mTimerWaitShoot.Update())
					{
						return;
					}
					// Ten bullets at 36-degree steps make one full ring at speed 5.
					for(int i = 0; i < 10; i++)
					{
						this.Do_ShootBullet(false, (double)OeMath.ToRadians((float)(36 * i)), 5f);
					}
					this.mMoveCounter = 0;
				}
				if(this.mTimerMoveWait.Update())
				{
					this.mIsMoving = true;
					return;
				}
			}
			else
			{
				base.Do_MoveToClosestPlayer(this.mAccel);
				// Starting at 4 and falling by 1/15 per frame, the speed reaches 0 after 60
				// frames. That matches mTimerMove's unchanged 60-frame limit, so each lunge eases
				// to a stop.
				this.mAccel -= 0.06666667f;
				if(this.mAccel < 0f)
				{
					this.mAccel = 0f;
				}
				if(this.mTimerMove.Update())
				{
					this.mIsMoving = false;
					this.mAccel = 4f;
					this.mMoveCounter++;
					this.mSpinCounter++;
				}
			}
		}

		private int GetMoveCounterAmount()
		{
			// This sets the lunges needed between bursts: 3 above 75% health, 2 below it and 1
			// below 50%. For example, 60 of 100 health gives 2.
			if((float)this.Get_Kit().mCurrentHealth < (float)this.Get_Kit().mMaxHealth * 0.5f)
			{
				return 1;
			}
			if((float)this.Get_Kit().mCurrentHealth < (float)this.Get_Kit().mMaxHealth * 0.75f)
			{
				return 2;
			}
			return 3;
		}

		public void UpdateTimers()
		{
			if((float)this.Get_Kit().mCurrentHealth < (float)this.Get_Kit().mMaxHealth * 0.5f)
			{
				this.mTimerSpin.mFrameLimit = 35;
				this.mTimerMoveWait.mFrameLimit = 10;
				this.mTimerWaitShoot.mFrameLimit = 5;
				return;
			}
			// No branch handles health at 75% or above, so limits set earlier stay in place even
			// if health rises again.
			if((float)this.Get_Kit().mCurrentHealth < (float)this.Get_Kit().mMaxHealth * 0.75f)
			{
				this.mTimerSpin.mFrameLimit = 40;
				this.mTimerMoveWait.mFrameLimit = 20;
				this.mTimerWaitShoot.mFrameLimit = 15;
			}
		}

		public const int STATE_BEGIN = 0;

		public const int STATE_ATTACK = 1;

		public const int STATE_SPIN = 2;

		public const float INITIAL_ACCEL = 4f;

		public int mMoveCounter;

		public int mSpinCounter;

		public int mState;

		public float mAccel;

		public double mAngle;

		public bool mIsSpinning;

		public bool mIsMoving;

		public OeVector2 mMovement;

		public OeFrameTimer mTimerSpin;

		public OeFrameTimer mTimerMove;

		public OeFrameTimer mTimerMoveWait;

		public OeFrameTimer mTimerWaitShoot;
	}
}
