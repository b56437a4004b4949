/*
 * Runs a turret-like enemy that loops wind-up, shoot and wind-down, emitting a fan of spore
 * summons each cycle. Do_JustReset asks Do_LauncherSetup for the launch direction and shifts the
 * body according to the returned code. Do_JustStarted resets the counters and frame timers, and
 * Do_Action then advances one step per frame. Each spore is given its index and BULLET_LIMIT so
 * that FdThingEnemyDesertSpore.Setup can spread the volley. In the credits sequence the shroom
 * only shows a fixed frame.
 */
namespace FutureDeathArena.Thing.Enemy;

using AlreNo;
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.Utils;

// Process of Animations
// 1 Wind Up - 0
// 2 Shoot - 1
// 3 Wind Down - 2

class FdThingEnemyDesertShroom : FdThing
{
  /// <summary>
  /// Steps start at 1, and for each step Do_Action shows animation index step minus one.
  /// </summary>
  public const int STEP_WIND_UP = 1;
  public const int STEP_SHOOT = 2;
  public const int STEP_WIND_DOWN = 3;

  public int mBulletCount;
  /// <summary>
  /// Offset from the shroom along the axis it does not launch on. It starts at -13 and grows by 4
  /// per spore, so three spores sit at -13, -9 and -5, after which it returns to -13.
  /// </summary>
  public int mSporeOffset;
  public int mStep;
  public OePoint mDirection;
  public OeFrameTimer mTimerShoot;
  public OeFrameTimer mTimerWindUp;
  public OeFrameTimer mTimerWindDown;

  public FdThingEnemyDesertShroom()
  {
    mDirection = new OePoint();
    mTimerWindUp = new OeFrameTimer();
    mTimerWindDown = new OeFrameTimer();
    mTimerShoot = new OeFrameTimer();

    Do_InitKit();
    Get_Kit().mPermIsIgnoringGravity = true;
  }

  public override void Do_JustReset()
  {
    base.Do_JustReset();

    mDirection.Reset();

    if (!Get_FdExtension().IsCreditsSequence())
    {
      int direction = this.Do_LauncherSetup(mDirection);
      // Only return codes 1 and 3 move the body, by -10 and +12 on X.
      if (direction == 1) base.Get_Body().ForceMove(-10, 0);
      else if (direction == 3) base.Get_Body().ForceMove(12, 0);
    }
  }

  public override void Do_JustStarted()
  {
    base.Do_JustStarted();

    mBulletCount = 0;
    mSporeOffset = -13;
    mStep = STEP_WIND_UP;
    this.Do_ResetFrameTimer(mTimerShoot, this.Get_TuningAsInt("FRAMES_SHOOT"));
    this.Do_ResetFrameTimer(mTimerWindUp, this.Get_TuningAsInt("FRAMES_WIND_UP"));
    mTimerWindUp.SetToFourFourths();
    this.Do_ResetFrameTimer(mTimerWindDown, this.Get_TuningAsInt("FRAMES_WIND_DOWN"));
    this.Get_Body().mIgnoreBakedCollision = false;
    this.Do_SetAsEnemy();
  }

  public float GetSpeed()
  {
    return this.Get_TuningAsFloat("SPEED");
  }

  public override void Do_Action()
  {
    base.Do_Action();

    if (this.Is_CreditsSequence())
    {
      this.Do_SetFlipX(true);
      this.Do_SetImage(0, 0);
      return;
    }

    switch (mStep)
    {
      case STEP_WIND_UP:
        this.Do_SetImage(0, 0);
        if (mTimerWindUp.Update())
        {
          mStep = STEP_SHOOT;
        }
        break;
      case STEP_SHOOT:
        this.Do_SetImage(0, 1);
        // Spores are only built after the shoot animation has completed. From then on, one spawn
        // attempt happens on each shoot-timer tick.
        if (this.Is_AnimationComplete(0, 1))
        {
          int limit = this.Get_TuningAsInt("BULLET_LIMIT");
          if (mTimerShoot.Update())
          {
            int delay = 4;
            // If both direction components are zero, both branches run, so two spores are built in
            // one tick and mBulletCount advances by 2.
            if (mDirection.x == 0)
            {
              OeThing summon = this.Do_BuildSummon(this.Get_X() + mSporeOffset, this.Get_Y(), true, null, "ENEMY_DESERT_SPORE");
              ((FdThingEnemyDesertSpore)summon).Setup(mDirection.x, mDirection.y, mBulletCount, limit);
              this.Do_AddSummon(summon);
              mSporeOffset = mSporeOffset + delay;
              mBulletCount++;
            }
            if (mDirection.y == 0)
            {
              OeThing summon = this.Do_BuildSummon(this.Get_X(), this.Get_Y() + mSporeOffset, true, null, "ENEMY_DESERT_SPORE");
              ((FdThingEnemyDesertSpore)summon).Setup(mDirection.x, mDirection.y, mBulletCount, limit);
              this.Do_AddSummon(summon);
              mSporeOffset = mSporeOffset + delay;
              mBulletCount++;
            }
            if (mBulletCount == limit)
            {
              mSporeOffset = -13;
            }
          }

          // The >= test ends the phase even when the count has gone past the limit. The count is
          // cleared here for the next cycle.
          if (mBulletCount >= limit)
          {
            mBulletCount = 0;
            mStep = STEP_WIND_DOWN;
          }
        }
        break;
      case STEP_WIND_DOWN:
        this.Do_SetImage(0, 2);
        if (this.Is_AnimationComplete(0, 2))
        {
          mStep = STEP_WIND_UP;
        }
        break;
    }

    this.Do_UpdateKit();
  }
}
