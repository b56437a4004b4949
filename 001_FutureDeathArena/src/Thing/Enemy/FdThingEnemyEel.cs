/*
 * Controls an eel that lies in wait and bites along a fixed axis. In the idle step it checks
 * whether the player is within BITE_RADIUS across that axis and in line of sight. If so, it winds
 * up, lunges to a point one tile past the player, waits, and slides back to its initial position.
 * A tall extra body trails behind the head and is repositioned by ExtraBodyCode every frame. The
 * main body ignores all collision except from the end of wind-up until the eel is back home.
 */
namespace FutureDeathArena.Thing.Enemy;

using AlreNo;
using AlreNo.Collision;
using AlreNo.Utils;

// Process of Animations
// 0 - Idle
// 1 - Up
// 2 - Bite
// 3 - Down

class FdThingEnemyEel : FdThing
{
  public const int STEP_IDLE = 0;
  public const int STEP_WIND_UP = 1;
  public const int STEP_ATTACK = 2;
  public const int STEP_WAIT = 3;
  public const int STEP_GO_BACK = 4;
  public const int BODY_WIDTH = 10;
  public const int BODY_HEIGHT = 256;
  protected const string SETTINGS_INT_DIRECTION_X = "INT_DIRECTION_X";
  protected const string SETTINGS_INT_DIRECTION_Y = "INT_DIRECTION_Y";
  public int mStep;
  public float mTarget;
  public OePoint mDirection;
  public OeFrameTimer mTimerWait;
  public OeFrameTimer mTimerProne;
  /// <summary>
  /// Shifts the line-of-sight origin 10 units along the facing direction, both for drawing and for
  /// the idle check.
  /// </summary>
  public int LOS_OFFSET = 10;

  public FdThingEnemyEel()
  {
    // The trailing body is BODY_WIDTH by BODY_HEIGHT, shares type 70 with the main body, and
    // ignores baked collision.
    OeBody extraBody1 = base.Do_ExtraBodyAdd(BODY_WIDTH, BODY_HEIGHT);
    extraBody1.mType = 70;
    extraBody1.mCannotBePushed = true;
    extraBody1.mIgnoreBakedCollision = true;
    extraBody1.mIsDisplayingHitSuccess = true;

    this.Do_InitKit();
    this.Get_Kit().mPermIsIgnoringGravity = true;
    this.Get_Kit().mPermIsPushingDisabled = true;
    mTimerProne = new OeFrameTimer();
    mTimerWait = new OeFrameTimer();
    mDirection = new OePoint();

    this.Do_InitSetting(FdThingEnemyEel.SETTINGS_INT_DIRECTION_X, "0");
    this.Do_InitSetting(FdThingEnemyEel.SETTINGS_INT_DIRECTION_Y, "-1");
  }


  public override void Do_JustReset()
  {
    base.Do_JustReset();
    base.Get_ExtraBody(0).Resize(BODY_WIDTH, BODY_HEIGHT);

    // Summons ignore the direction settings and always face X -1.
    if (!this.Is_Summon())
    {
      mDirection.x = this.Get_SettingToInt(SETTINGS_INT_DIRECTION_X);
      mDirection.y = this.Get_SettingToInt(SETTINGS_INT_DIRECTION_Y);
    }
    else
    {
      mDirection.x = -1;
      mDirection.y = 0;
    }

    // Y is checked before X, so a setting with both components nonzero uses the vertical layout.
    // With both components zero, no offset, flip or rotation is applied.
    if (mDirection.y == -1)
    {
      this.Do_SetDrawOffset(0, 260);
    }
    else if (mDirection.y == 1)
    {
      this.Do_SetDrawOffset(0, 260);
      base.Do_SetFlipY(true);
    }
    else if (mDirection.x == 1)
    {
      this.Do_SetDrawOffset(260, 0);
      base.Do_SetFlipX(true);
      this.Rotation = 90;
      // Only the horizontal orientations flip the extra body, and for them the draw offset moves
      // to X.
      this.Get_ExtraBody(0).FlipBody();
    }
    else if (mDirection.x == -1)
    {
      this.Do_SetDrawOffset(260, 0);
      this.Rotation = 270;
      this.Get_ExtraBody(0).FlipBody();
    }
  }

  public override void Do_JustStarted()
  {
    base.Do_JustStarted();
    mStep = FdThingEnemyEel.STEP_IDLE;
    mTarget = 0;
    this.Do_ResetFrameTimer(mTimerWait, this.Get_TuningAsInt("FRAMES_AFTER_ATTACK_WAIT_LENGTH"));
    this.Do_ResetFrameTimer(mTimerProne, this.Get_TuningAsInt("FRAMES_WIND_UP_LENGTH"));
    this.Get_Body().mIgnoreBakedCollision = true;
    this.Get_Body().mIgnoreAllCollision = true;
    this.Get_Body().mType = 70;
    this.Do_SetAsEnemy();
    // Copied here so the trailing body collides with the same things as the head.
    base.Get_ExtraBody(0).mCollideWithBody = base.Get_Body().mCollideWithBody;
  }

  public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
  {
    base.Do_Draw(spriteBatch, delta);


    if (mStep == FdThingEnemyEel.STEP_IDLE)
    {
      this.Do_DrawLineOfSight(spriteBatch, this.mDirection.x * LOS_OFFSET, this.mDirection.y * LOS_OFFSET, false, 0);
    }
  }

  public void ExtraBodyCode()
  {
    // Places the extra body 256 / 2 + 8 = 136 units behind the head, opposite the facing. For
    // example, facing Y -1 puts it at Y + 136.
    int distance = FdThingEnemyEel.BODY_HEIGHT / 2 + 8;
    base.Get_ExtraBody(0).ForcePosition(
        this.Get_X() - (mDirection.x * distance),
        this.Get_Y() - (mDirection.y * distance));
    base.Do_ExtraBodiesUpdate();
  }

  public override void Do_Action()
  {
    base.Do_Action();

    if (this.Is_CreditsSequence())
    {
      // In the credits sequence only the trailing body is kept in place, and no steps or kit
      // update run.
      ExtraBodyCode();
      return;
    }
    int delay = 3;
    switch (mStep)
    {
      case FdThingEnemyEel.STEP_IDLE:
        this.Do_SetImage(0, 0);
        if (this.Is_LevelFrameCountModulo(120, 0))
        {
          this.Do_AddParticle("BUBBLETEN",
                  this.Get_X(),
                  this.Get_Y() - 10);
        }

        // The bite target is one tile past the player along the facing. With a tile size of 16,
        // facing Y -1 and the player at Y 100, mTarget is 84.
        int height = OeConfigFile.ENGINE_TILE_SIZE;
        int width = OeConfigFile.ENGINE_TILE_SIZE;
        float aX = this.Get_PlayerX();
        float aY = this.Get_PlayerY();
        bool ready = false;
        int radius = this.Get_TuningAsInt("BITE_RADIUS");
        if (mDirection.y != 0)
        {
          // Vertical eels need the player within BITE_RADIUS on X, and horizontal ones need it
          // within BITE_RADIUS on Y.
          if (OeMath.Abs(this.Get_X() - aX)
              < radius)
          {
            ready = true;
            mTarget = aY + height * mDirection.y;
          }
        }
        else if (mDirection.x != 0)
        {
          if (OeMath.Abs(this.Get_Y() - aY)
              < radius)
          {
            ready = true;
            mTarget = aX + width * mDirection.x;
          }
        }
        if (ready && this.Is_InLineOfSightWithPlayer(
            this.mDirection.x * LOS_OFFSET, this.mDirection.y * LOS_OFFSET))
        {
          mStep = FdThingEnemyEel.STEP_WIND_UP;
        }
        break;
      case FdThingEnemyEel.STEP_WIND_UP:
        this.Do_SetImage(0, 1);
        if (mTimerProne.Update())
        {
          // Collision is switched on only when the lunge starts, and off again once the eel is
          // home.
          this.Get_Body().mIgnoreAllCollision = false;
          mStep = FdThingEnemyEel.STEP_ATTACK;
        }
        break;
      case FdThingEnemyEel.STEP_ATTACK:
        this.Do_SetImage(0, 1);
        if (this.Is_LevelFrameCountModulo(delay, 0))
        {
          this.Do_AddParticles("BUBBLESIX", 2,
                  this.Get_X(),
                  this.Get_Y());
        }
        float speed = this.Get_TuningAsFloat("ATTACK_SPEED");
        if (mDirection.x != 0)
        {
          // The true result of Do_MoveSomewhere is taken as arrival, so the chomp plays on
          // reaching mTarget rather than on contact with the player.
          if (this.Do_MoveSomewhere(mTarget, this.Get_Y(), speed))
          {
            base.Do_PlaySound("enemyEelChomp");
            mStep = FdThingEnemyEel.STEP_WAIT;
          }

        }
        else
        {
          if (this.Do_MoveSomewhere(this.Get_X(), mTarget, speed))
          {
            base.Do_PlaySound("enemyEelChomp");
            mStep = FdThingEnemyEel.STEP_WAIT;
          }
        }
        break;
      case FdThingEnemyEel.STEP_WAIT:
        this.Do_SetImage(0, 2);
        if (mTimerWait.Update())
        {
          mStep = FdThingEnemyEel.STEP_GO_BACK;
        }
        break;
      case FdThingEnemyEel.STEP_GO_BACK:
        this.Do_SetImage(0, 3);
        float backSpeed = this.Get_TuningAsFloat("BACKWARDS_SPEED");
        if (this.Do_MoveSomewhere(this.Get_InitialX(), this.Get_InitialY(), backSpeed))
        {
          mStep = FdThingEnemyEel.STEP_IDLE;
          this.Get_Body().mIgnoreAllCollision = true;
        }
        break;
    }
    // Runs after this frame's movement so the trailing body follows the head's new position.
    ExtraBodyCode();
    this.Do_UpdateKit();
  }
}
