/*
 * Runs a charging gunner. After Do_DefaultIdleRoutine triggers it, it loops through wind-up, a
 * timed shooting phase of spread-shot waves, wind-down, and a dash toward a random valid spot near
 * the player. The dash starts at SPEED and loses SPEED / mLimiter per frame. It ends when the
 * speed drops below zero, or when the stalker hits a wall or leaves most of the screen, in which
 * case it waits before winding up again. While the kit's death loop runs, nothing else happens
 * that frame.
 */
namespace FutureDeathArena.Thing.Enemy;

using AlreNo;
using AlreNo.Utils;

// Process of Animations
// 0 - Resting 
// 1 - Running 

class FdThingEnemyDesertStalker : FdThing
{
  public const int STEP_IDLE = 0;
  public const int STEP_WIND_UP = 1;
  public const int STEP_SHOOT = 2;
  public const int STEP_WIND_DOWN = 3;
  public const int STEP_MOVING = 4;
  public const int STEP_HIT_WALL = 5;

  public int mDelay;
  public int mBulletCount;
  public int mStep;
  public int mDirection;
  public int mFramesShoot;
  public float mAccel;
  /// <summary>
  /// Divisor for dash deceleration. With SPEED 6 and mLimiter 30, speed falls by 0.2 per frame and
  /// drops below zero after about 31 frames. UpdateLimiter draws a new value for each dash.
  /// </summary>
  public float mLimiter;
  public double mAngle;
  public double mLastAngle;
  public OeVector2 mSpot;
  public OeFrameTimer mTimerWindUp;
  public OeFrameTimer mTimerWindDown;
  public OeFrameTimer mTimerShootPhase;
  public OeFrameTimer mTimerWallWait;

  public FdThingEnemyDesertStalker()
  {
    this.mSpot = new OeVector2();
    this.mTimerWindUp = new OeFrameTimer();
    this.mTimerWindDown = new OeFrameTimer();
    this.mTimerShootPhase = new OeFrameTimer();
    this.mTimerWallWait = new OeFrameTimer();

    this.Do_InitKit();
    this.Get_Kit().mPermIsIgnoringGravity = true;
    this.Get_Kit().mPermEnemyType = 1;
    this.Get_Kit().mPermDeathBoxPercentage.x = 1.25f;
    this.Get_Kit().mPermDeathBoxPercentage.y = 1.25f;
  }

  public override void Do_JustStarted()
  {
    base.Do_JustStarted();
    mDelay = 0;
    mBulletCount = 0;
    mStep = FdThingEnemyDesertStalker.STEP_IDLE;
    mDirection = this.Get_DirectionToPlayerX();
    mFramesShoot = this.Get_TuningAsInt("FRAMES_SHOOT");
    mAccel = GetSpeed();
    mLimiter = 0;
    mAngle = 0;
    mLastAngle = -9999;
    mSpot.Reset();
    this.Do_ResetFrameTimer(mTimerWindUp, this.Get_TuningAsInt("FRAMES_WIND_UP"));
    this.Do_ResetFrameTimer(mTimerWindDown, this.Get_TuningAsInt("FRAMES_WIND_DOWN"));
    this.Do_ResetFrameTimer(mTimerWallWait, this.Get_TuningAsInt("FRAMES_WALL_WAIT"));
    // The shooting phase lasts ten wave intervals plus any WAVE_DELAY pause, because the timer is
    // not updated while mDelay counts down.
    this.Do_ResetFrameTimer(mTimerShootPhase, 10 * mFramesShoot);
    UpdateLimiter();
    this.Get_Body().mIgnoreBakedCollision = false;
    this.Get_Body().mCannotBePushed = true;
    this.Do_SetAsEnemy();
  }

  public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
  {
    base.Do_Draw(spriteBatch, delta);

    if (mStep == FdThingEnemyDesertStalker.STEP_IDLE)
    {
      this.Do_DrawLineOfSight(spriteBatch, 0, 0, false, 0);
    }
  }

  public void UpdateLimiter()
  {
    mLimiter = this.Get_TuningAsInt("LIMITER_BASE") + base.Get_SeededRandom().NextInt(this.Get_TuningAsInt("LIMITER_BODY"));
  }

  public float GetSpeed()
  {
    return this.Get_TuningAsFloat("SPEED");
  }

  public void Spread_Shot()
  {
    int offsetX = 10;
    int offsetY = -11;
    int radAngle = 5;
    float initSpeed = this.Get_TuningAsFloat("SHOT_SPEED");
    this.Do_AddParticle("GENENEMYMGUNFLASH",
        base.Get_X() + base.Get_FacingDirection() * offsetX,
        base.Get_Y() + offsetY);
    // Fires one straight bullet on the first pass plus a pair at ±5°, ±10° and so on up to ±25°,
    // eleven bullets in all. All of them leave from the muzzle offset mirrored by facing.
    for (int i = 0; i < 5; i++)
    {

      if (i == 0)
      {
        this.Do_ShootBullet("OBJECT_BULLET_OVAL", true, 0, initSpeed,
            base.Get_FacingDirection() * offsetX, offsetY);
      }
      this.Do_ShootBullet("OBJECT_BULLET_OVAL", true, OeMath.ToRadians(radAngle * (i + 1)), initSpeed,
          base.Get_FacingDirection() * offsetX, offsetY);
      this.Do_ShootBullet("OBJECT_BULLET_OVAL", true, OeMath.ToRadians(radAngle * -(i + 1)), initSpeed,
          base.Get_FacingDirection() * offsetX, offsetY);
    }

  }

  public override void Do_Action()
  {
    base.Do_Action();

    if (this.Get_Kit().DeathLoop())
    {
      return;
    }

    if (this.Is_CreditsSequence())
    {
      this.Do_SetFlipX(true);
      this.Do_SetImage(0, 1);
      return;
    }

    base.Do_FacePlayer(false);

    switch (mStep)
    {
      case FdThingEnemyDesertStalker.STEP_IDLE:
        base.Do_SetImage(0, 0);
        mStep = base.Do_DefaultIdleRoutine(mStep, FdThingEnemyDesertStalker.STEP_WIND_UP, this.Get_Kit());
        if (mStep != FdThingEnemyDesertStalker.STEP_IDLE)
        {
          base.Do_SetImage(0, 1);
        }
        break;
      case FdThingEnemyDesertStalker.STEP_WIND_UP:
        if (mTimerWindUp.Update())
        {
          base.Do_PlaySound("enemyStalkerShoot");
          mStep = FdThingEnemyDesertStalker.STEP_SHOOT;
        }
        break;
      case FdThingEnemyDesertStalker.STEP_SHOOT:
        if (mDelay > 0)
        {
          mDelay--;
        }
        else
        {
          // A wave tick falls on each nonzero multiple of mFramesShoot. Counts 0 to 2 fire, 3 and
          // 4 are silent, 5 starts a WAVE_DELAY pause, and later counts fire again, giving two
          // bursts with a gap.
          if (mTimerShootPhase.mCurrentFrame != 0 && mTimerShootPhase.mCurrentFrame % mFramesShoot == 0)
          {
            if (mBulletCount != 3
                && mBulletCount != 4
                && mBulletCount != 5)
            {
              Spread_Shot();
            }
            else if (mBulletCount == 5)
            {
              mDelay = this.Get_TuningAsInt("WAVE_DELAY");
            }

            mBulletCount++;
          }
          if (mTimerShootPhase.Update())
          {
            mBulletCount = 0;
            base.Do_SetImage(0, 0);
            mStep = FdThingEnemyDesertStalker.STEP_WIND_DOWN;
          }
        }
        break;
      case FdThingEnemyDesertStalker.STEP_WIND_DOWN:
        if (mTimerWindDown.Update())
        {
          mStep = FdThingEnemyDesertStalker.STEP_MOVING;
          // A new target angle, a new limiter and full speed are set before each dash.
          UpdateSpot();
          UpdateLimiter();
          mAccel = GetSpeed();
        }
        break;
      case FdThingEnemyDesertStalker.STEP_MOVING:
        // The running animation plays at time limit 3 while dashing and at 6 against the wall.
        this.Get_Animation(0, 0).SetTimeLimit(3);
        this.Do_MoveAtRadianAngle(mAngle, mAccel);
        mAccel -= GetSpeed() / mLimiter;

        // Touching collision on either axis, or leaving 95% of the screen, ends the dash. If the
        // speed also dropped below zero this frame, the check below wins and the wall wait is
        // skipped.
        if (base.Get_Kit().HasTouchedCollisionX()
            || base.Get_Kit().HasTouchedCollisionY()
            || !base.Is_OnScreen(0.95f))
        {
          this.Do_PlaySound("genThudBig");
          this.Do_AddCameraShakeWhileOnScreen(10, 1, 1, 1, 1, 1f);
          mStep = FdThingEnemyDesertStalker.STEP_HIT_WALL;
        }

        if (mAccel < 0)
        {
          mAccel = 0;
          this.Do_SetImage(0, 1);
          mStep = FdThingEnemyDesertStalker.STEP_WIND_UP;
        }
        break;
      case FdThingEnemyDesertStalker.STEP_HIT_WALL:
        this.Get_Animation(0, 0).SetTimeLimit(6);
        mAccel = 0;
        if (mTimerWallWait.Update())
        {
          this.Do_SetImage(0, 1);
          mStep = FdThingEnemyDesertStalker.STEP_WIND_UP;
        }
        break;
    }

    this.Do_UpdateKit();
  }

  public void UpdateSpot()
  {
    mLastAngle = mAngle;
    // Fills mSpot from a search around the player's position and aims the dash at it. The previous
    // angle is kept in mLastAngle.
    this.Get_RandomValidSpot(this.mSpot, false, false, true, base.Get_PlayerX(), base.Get_PlayerY(), 100, 200, 40, -1);
    this.mAngle = this.Get_AngleToSomewhere(this.mSpot.x, this.mSpot.y);
  }
}
