/*
 * Drives a teleporting sniper. It hovers in place until Do_DefaultIdleRoutine triggers it, then
 * repeatedly beams out and reappears at a spot from Do_SetSniperSpot. From there it winds up with
 * a hit flash, telegraphs, fires one orbiter bullet if the player is in sight, and beams out
 * again. Each step ends on its own frame timer. mTimerBeamedToggle, shared by the vanish and
 * reappear steps, hides or shows the sprite partway through, and mCanThrusterPuff keeps the
 * exhaust particles in line with visibility. The sniper turns to face the player every frame, so
 * all facing-based offsets mirror with it.
 */
namespace FutureDeathArena.Thing.Enemy;

using AlreNo;
using AlreNo.Utils;

// Process of Animations
// 0 - Non-Aim
// 1 - Aim
// 2 - Shoot

class FdThingEnemyDesertSniper : FdThing
{
  /// <summary>
  /// STEP_IDLE is used only at the start. After that the cycle runs GO_AWAY, AWAY, APPEARING,
  /// WIND_UP, TELEGRAPH, SHOOT and WIND_DOWN, then back to GO_AWAY.
  /// </summary>
  public const int STEP_IDLE = 0;
  public const int STEP_GO_AWAY = 1;
  public const int STEP_AWAY = 2;
  public const int STEP_APPEARING = 3;
  public const int STEP_WIND_UP = 4;
  public const int STEP_TELEGRAPH = 5;
  public const int STEP_SHOOT = 6;
  public const int STEP_WIND_DOWN = 7;

  public int mStep;
  public bool mIsWhite;
  public bool mCanThrusterPuff;
  /// <summary>
  /// Starts as the spawn position and is overwritten with the new sniper spot each time the AWAY
  /// step ends.
  /// </summary>
  public OeVector2 mSpot;
  public OeFrameTimer mTimerGoAway;
  public OeFrameTimer mTimerAway;
  public OeFrameTimer mTimerAppearing;
  public OeFrameTimer mTimerWindUp;
  public OeFrameTimer mTimerTelegraph;
  public OeFrameTimer mTimerShoot;
  public OeFrameTimer mTimerWindDown;
  public OeFrameTimer mTimerBeamedToggle;

  public FdThingEnemyDesertSniper()
  {
    mSpot = new OeVector2();
    mTimerGoAway = new OeFrameTimer();
    mTimerAway = new OeFrameTimer();
    mTimerAppearing = new OeFrameTimer();
    mTimerWindUp = new OeFrameTimer();
    mTimerTelegraph = new OeFrameTimer();
    mTimerShoot = new OeFrameTimer();
    mTimerWindDown = new OeFrameTimer();
    mTimerBeamedToggle = new OeFrameTimer();

    Do_InitKit();
    Get_Kit().mPermIsIgnoringGravity = true;
  }

  public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
  {
    base.Do_Draw(spriteBatch, delta);

    if (mStep == FdThingEnemyDesertSniper.STEP_IDLE)
    {
      this.Do_DrawLineOfSight(spriteBatch, 0, 0, false, 0);
    }
  }

  public override void Do_JustStarted()
  {
    base.Do_JustStarted();
    mStep = FdThingEnemyDesertSniper.STEP_IDLE;
    mIsWhite = false;
    mCanThrusterPuff = true;
    mSpot.Reset();
    mSpot.x = base.Get_X();
    mSpot.y = base.Get_Y();
    base.Do_ResetFrameTimer(mTimerGoAway, base.Get_TuningAsInt("FRAMES_GO_AWAY"));
    base.Do_ResetFrameTimer(mTimerAway, base.Get_TuningAsInt("FRAMES_AWAY"));
    base.Do_ResetFrameTimer(mTimerAppearing, base.Get_TuningAsInt("FRAMES_APPEARING"));
    base.Do_ResetFrameTimer(mTimerWindUp, base.Get_TuningAsInt("FRAMES_WIND_UP"));
    base.Do_ResetFrameTimer(mTimerShoot, base.Get_TuningAsInt("FRAMES_SHOOT"));
    base.Do_ResetFrameTimer(mTimerWindDown, base.Get_TuningAsInt("FRAMES_WIND_DOWN"));
    base.Do_ResetFrameTimer(mTimerTelegraph, base.Get_TuningAsInt("FRAMES_TELEGRAPH"));
    // Uses a fixed 10-frame toggle instead of a tuning value. This class does not reset it between
    // the GO_AWAY and APPEARING steps, which both update it.
    base.Do_ResetFrameTimer(mTimerBeamedToggle, 10);
    base.Get_Body().mIgnoreBakedCollision = false;
    base.Do_SetAsEnemy();
  }

  private void HandleThrusterPuffs()
  {
    if (this.Is_LevelFrameCountModulo(1, 0))
    {
      // Offsets are multiplied by the facing direction. Facing 1 puts the puffs at X-4 and X-1,
      // facing -1 puts them at X+4 and X+1, and both sit at Y+6.
      int offsetFrontX = -4;
      int offsetBackX = -1;
      int offsetY = 6;

      this.Do_AddParticle("THRUSTERPUFF",
          base.Get_X() + base.Get_FacingDirection() * offsetFrontX,
          base.Get_Y() + offsetY);
      this.Do_AddParticle("THRUSTERPUFF",
          base.Get_X() + base.Get_FacingDirection() * offsetBackX,
          base.Get_Y() + offsetY);
    }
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

    base.Do_FacePlayer(false);

    if (mCanThrusterPuff)
    {
      this.HandleThrusterPuffs();
    }

    switch (mStep)
    {
      case FdThingEnemyDesertSniper.STEP_IDLE:
        base.Do_SetImage(0, 0);
        base.Do_IdleCircle(0.1f, false, true, 2);
        // Returns either the current step or STEP_GO_AWAY. The beam sound and particle play only
        // on the frame it switches.
        mStep = base.Do_DefaultIdleRoutine(mStep, FdThingEnemyDesertSniper.STEP_GO_AWAY, this.Get_Kit());
        if (mStep != FdThingEnemyDesertSniper.STEP_IDLE)
        {
          base.Do_PlaySound("genBeamed");
          this.Do_AddParticle("HUMANBEAMEDUP", base.Get_X(), base.Get_Y());
        }
        break;
      case FdThingEnemyDesertSniper.STEP_GO_AWAY:
        if (mTimerBeamedToggle.Update())
        {
          // Hiding the sprite, stopping the puffs and disabling the body happen when the toggle
          // timer fires, independent of when the go-away timer moves on.
          this.Do_SetDrawDisabled(true);
          mCanThrusterPuff = false;
          this.Get_Body().mIsDisabled = true;
        }
        if (mTimerGoAway.Update())
        {
          mStep = FdThingEnemyDesertSniper.STEP_AWAY;
        }
        break;
      case FdThingEnemyDesertSniper.STEP_AWAY:
        if (mTimerAway.Update())
        {
          // get sniperspot
          base.Do_SetSniperSpot(mSpot);
          // The body is re-enabled and moved before the effects below, so the beam particle
          // appears at the new spot.
          this.Get_Body().mIsDisabled = false;
          this.Get_Body().ForcePosition(mSpot.x, mSpot.y);
          mStep = FdThingEnemyDesertSniper.STEP_APPEARING;
          if (mStep != FdThingEnemyDesertSniper.STEP_AWAY)
          {
            base.Do_SetImage(0, 0);
            base.Do_PlaySound("genBeamed");
            this.Do_AddParticle("HUMANBEAMEDUP", base.Get_X(), base.Get_Y());
          }
        }
        break;
      case FdThingEnemyDesertSniper.STEP_APPEARING:
        if (mTimerBeamedToggle.Update())
        {
          this.Do_SetShader(null);
          this.Do_SetDrawDisabled(false);
          mCanThrusterPuff = true;
        }
        // Completing the appearing timer also forces the sprite visible and turns puffs on, even
        // if the toggle timer has not fired yet.
        if (mTimerAppearing.Update())
        {
          this.Do_SetDrawDisabled(false);
          mCanThrusterPuff = true;
          mStep = FdThingEnemyDesertSniper.STEP_WIND_UP;
          base.Do_SetImage(0, 1);
        }
        break;
      case FdThingEnemyDesertSniper.STEP_WIND_UP:
        // Drives the hit flash from the wind-up timer's current frame with period 10. The
        // telegraph step then clears the shader, which ends the flash.
        this.Do_SetHitFlashByModuloOverHalf(10, mTimerWindUp.mCurrentFrame);
        if (mTimerWindUp.Update())
        {
          mStep = FdThingEnemyDesertSniper.STEP_TELEGRAPH;
        }
        break;
      case FdThingEnemyDesertSniper.STEP_TELEGRAPH:
        this.Do_SetShader(null);
        if (mTimerTelegraph.Update())
        {
          mStep = FdThingEnemyDesertSniper.STEP_SHOOT;
        }
        break;
      case FdThingEnemyDesertSniper.STEP_SHOOT:
        if (mTimerShoot.Update())
        {
          // Line of sight is checked only on the frame the timer elapses. Without it no bullet
          // fires, but the step still moves to wind-down, so the shot is skipped rather than
          // retried.
          if (base.Is_InLineOfSightWithPlayer())
          {
            int offsetX = 12;
            int offsetY = -2;
            this.Do_SetImage(0, 2);
            base.Do_PlaySound("genEnemyShotFast");
            this.Do_AddParticle("GENENEMYMGUNFLASH",
                base.Get_X() + base.Get_FacingDirection() * offsetX,
                base.Get_Y() + offsetY);
            base.Do_ShootBullet("OBJECT_BULLET_ORBITER", true, 0, base.Get_TuningAsFloat("SHOT_SPEED"),
                base.Get_FacingDirection() * offsetX, offsetY);
          }
          mStep = FdThingEnemyDesertSniper.STEP_WIND_DOWN;
        }
        break;
      case FdThingEnemyDesertSniper.STEP_WIND_DOWN:
        if (this.Is_AnimationComplete(0, 2))
        {
          base.Do_SetImage(0, 0);
        }
        if (mTimerWindDown.Update())
        {
          mStep = FdThingEnemyDesertSniper.STEP_GO_AWAY;
          if (mStep != FdThingEnemyDesertSniper.STEP_WIND_DOWN)
          {
            base.Do_PlaySound("genBeamed");
            this.Do_AddParticle("HUMANBEAMEDUP", base.Get_X(), base.Get_Y());
          }
        }
        break;
    }
    this.Do_UpdateKit();
  }
}
