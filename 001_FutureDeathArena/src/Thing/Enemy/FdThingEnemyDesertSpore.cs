/*
 * Moves a spore shot along one launch axis while a constant sideways speed from Setup fans the
 * volley out. The axis speed starts at MAX_ACCEL_BASE and drops by DECEL each frame until it is
 * held at -FLOATING_SPEED, so the spore slows down and then drifts back. It explodes on touching
 * collision and completes once it is off screen.
 */
namespace FutureDeathArena.Thing.Enemy;

using AlreNo;
using AlreNo.Utils;

// Process of Animations
// 0 - Idle

class FdThingEnemyDesertSpore : FdThing
{
  public float mOtherSpeed;
  public float mAccel;
  public float mWidth;
  public OeVector2 mDirection;

  public FdThingEnemyDesertSpore()
  {
    this.Do_InitKit();
    this.Get_Kit().mPermIsIgnoringGravity = true;
    mDirection = new OeVector2();
  }

  public override void Do_JustStarted()
  {
    base.Do_JustStarted();
    mOtherSpeed = 0;
    mAccel = this.Get_TuningAsFloat("MAX_ACCEL_BASE");
    mWidth = this.Get_TuningAsFloat("WIDTH");
    mDirection.x = 0;
    mDirection.y = -1;
  }

  public void Setup(int directionX, int directionY, int number, int limit)
  {
    mDirection.Reset();
    mDirection.x = directionX;
    mDirection.y = directionY;
    float halfWidth = mWidth / 2.0f;
    // Spreads the sideways speed across the volley: with WIDTH 20 and limit 4, numbers 0 to 3 give
    // -10, -5, 0 and 5. This depends on mWidth already having been set by Do_JustStarted.
    float step = (float)number / (float)limit;
    mOtherSpeed = (mWidth * step) - halfWidth;

  }

  public override void Do_Action()
  {
    base.Do_Action();

    if (this.Get_Kit().HasTouchedCollision())
    {
      this.Do_Explode();
    }

    if (!this.Is_OnScreen(1.1f))
    {
      this.Do_SetComplete();
      return;
    }

    float decel = this.Get_TuningAsFloat("DECEL");
    if (mDirection.x != 0)
    {
      this.Do_Move(mDirection.x * mAccel, mOtherSpeed);
    }
    else
    {
      this.Do_Move(mOtherSpeed, mDirection.y * mAccel);
    }
    mAccel = mAccel - decel;
    float speedVert = this.Get_TuningAsFloat("FLOATING_SPEED");
    if (mAccel < -speedVert)
    {
      mAccel = -speedVert;
    }
    this.Do_UpdateKit();
  }
}
