/*
 * Moves an enemy steadily along one axis, reversing whenever it touches collision on that axis,
 * while Do_MoveCircle adds a wave on the other axis driven by mDegree. Settings pick the axis and
 * the start direction, defaulting to horizontal and 1. While the player is in line of sight, a
 * frame timer counts toward firing an accelerating bullet along the angle to the player.
 */
namespace FutureDeathArena.Thing.Enemy;

using AlreNo;
using AlreNo.Thing;
using AlreNo.Utils;

// Process of Animations
// 0 - Going 
class FdThingEnemyDesertSineWaver : FdThing
{
  public const int STEP_GOING = 0;

  const string SETTING_BLN_IS_VERTICAL = "BLN_IS_VERTICAL";
  const string SETTING_INT_DIRECTION = "INT_DIRECTION";

  public int mDirection;
  public int mStep;
  public float mDegree;
  public bool mIsVertical;
  public OeFrameTimer mTimerShoot;

  public FdThingEnemyDesertSineWaver()
  {
    mTimerShoot = new OeFrameTimer();

    this.Do_InitKit();
    this.Get_Kit().mPermIsIgnoringGravity = true;
    this.Do_InitSetting(FdThingEnemyDesertSineWaver.SETTING_BLN_IS_VERTICAL, "F");
    this.Do_InitSetting(FdThingEnemyDesertSineWaver.SETTING_INT_DIRECTION, "1");
  }

  public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
  {
    base.Do_Draw(spriteBatch, delta);

    if (mStep == FdThingEnemyDesertSineWaver.STEP_GOING)
    {
      this.Do_DrawLineOfSight(spriteBatch, 0, 0, false, 0);
    }
  }

  public override void Do_JustStarted()
  {
    base.Do_JustStarted();
    mDirection = this.Get_SettingToInt(FdThingEnemyDesertSineWaver.SETTING_INT_DIRECTION);
    mStep = FdThingEnemyDesertSineWaver.STEP_GOING;
    // Wave phase passed to Do_MoveCircle. It starts at 180 and grows by DEGREE_ADD each frame, so
    // with DEGREE_ADD 5 it reads 180, 185, 190.
    mDegree = 180;
    mIsVertical = this.Get_SettingToBoolean(FdThingEnemyDesertSineWaver.SETTING_BLN_IS_VERTICAL);
    this.Do_ResetFrameTimer(mTimerShoot, this.Get_TuningAsInt("FRAMES_SHOOT"));
    mTimerShoot.SetToTwoFourths();
    this.Get_Body().mIgnoreBakedCollision = false;
    this.Do_SetAsEnemy();
  }

  public override void Do_Action()
  {
    base.Do_Action();

    if (mIsVertical)
    {
      if (this.Get_Kit().HasTouchedCollisionY())
      {
        // Flipping the sign reverses the straight-line travel from this frame on, while the wave
        // phase keeps running.
        mDirection = -mDirection;
      }
    }
    else
    {
      if (this.Get_Kit().HasTouchedCollisionX())
      {
        mDirection = -mDirection;
      }
    }

    switch (mStep)
    {
      case STEP_GOING:
        {
          float speed = this.Get_TuningAsFloat("SPEED");
          if (!mIsVertical)
          {
            this.Do_Move(mDirection * speed, 0);
            // move y after move x so that it may get adjacency
            this.Do_MoveCircle(this, mDegree, 0, this.Get_TuningAsFloat("RADIUS"), false, true);
          }
          else
          {
            this.Do_Move(0, mDirection * speed);
            // move x after move y so that it may get adjacency
            this.Do_MoveCircle(this, mDegree, 0, this.Get_TuningAsFloat("RADIUS"), true, false);
          }
          mDegree = mDegree + this.Get_TuningAsFloat("DEGREE_ADD");

          // The shoot timer only advances while the player is visible, and losing sight resets it,
          // so the full FRAMES_SHOOT wait restarts. The first shot instead starts from the
          // two-fourths state set in Do_JustStarted.
          if (this.Is_InLineOfSightWithPlayer())
          {
            if (mTimerShoot.Update())
            {
              double angle = this.Get_AngleToPlayer();
              float directionX = (float)OeThing.Get_VectorFromRadianAngleX(angle);
              float directionY = (float)OeThing.Get_VectorFromRadianAngleY(angle);
              this.Do_ShootAccel("OBJECT_BULLET_ACCEL", directionX, directionY, true);

            }
          }
          else
          {
            mTimerShoot.Reset();
          }
        }
        break;
    }

    this.Do_UpdateKit();
  }
}
