/*
 * Runs a teleporting sniper as a looping state machine. After the idle routine it beams out, stays
 * hidden with its body disabled, then beams back in at a spot supplied by Do_SetSniperSpot. It
 * blinks white while winding up, fires repeated 360-degree volleys, and blinks again before one
 * fast aimed shot that needs line of sight. After a wind-down it beams out again, without passing
 * through idle. Each step waits on its own tuned frame timer, while the 10-frame
 * mTimerBeamedToggle is shared by beaming out and in to time when the sprite hides and reappears.
 */
namespace FutureDeathArena.Thing.Enemy
{
    using AlreNo.Thing;
    using AlreNo.Utils;

    internal class FdThingEnemySpaceSniper : FdThing
    {
        public const int STEP_IDLE = 0;
        public const int STEP_GO_AWAY = 1;
        public const int STEP_AWAY = 2;
        public const int STEP_APPEARING = 3;
        public const int STEP_WIND_UP = 4;
        public const int STEP_TELEGRAPH = 5;
        public const int STEP_SHOOT = 6;
        public const int STEP_SHOOT_SNIPE = 7;
        public const int STEP_WIND_DOWN = 8;

        public int mStep;
        public double mAngle;
        /// <summary>
        /// Tracks whether the white flash shader is on, so each blink toggle knows which way to
        /// switch.
        /// </summary>
        public bool mIsWhite;
        public bool mCanThrusterPuff;
        /// <summary>
        /// Where the sniper reappears. It starts as the spawn point and is refilled by
        /// Do_SetSniperSpot at the end of every hidden period.
        /// </summary>
        public OeVector2 mSpot;
        public OeFrameTimer mTimerGoAway;
        public OeFrameTimer mTimerAway;
        public OeFrameTimer mTimerAppearing;
        public OeFrameTimer mTimerWindUp;
        public OeFrameTimer mTimerTelegraph;
        public OeFrameTimer mTimerShoot;
        public OeFrameTimer mTimerShootSnipe;
        public OeFrameTimer mTimerWindDown;
        /// <summary>
        /// Shared by STEP_GO_AWAY and STEP_APPEARING to offset hiding and showing the sprite from
        /// the beam effect.
        /// </summary>
        public OeFrameTimer mTimerBeamedToggle;

        public FdThingEnemySpaceSniper()
        {
            mSpot = new OeVector2();
            mTimerGoAway = new OeFrameTimer();
            mTimerAway = new OeFrameTimer();
            mTimerAppearing = new OeFrameTimer();
            mTimerWindUp = new OeFrameTimer();
            mTimerTelegraph = new OeFrameTimer();
            mTimerShoot = new OeFrameTimer();
            mTimerShootSnipe = new OeFrameTimer();
            mTimerWindDown = new OeFrameTimer();
            mTimerBeamedToggle = new OeFrameTimer();
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
        }

        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {
            base.Do_Draw(spriteBatch, delta);

            if (mStep == 0)
            {
                Do_DrawLineOfSight(spriteBatch, 0, 0, false, 0);
            }
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mStep = 0;
            mAngle = 0;
            mIsWhite = false;
            mCanThrusterPuff = true;
            mSpot.Reset();
            mSpot.x = Get_X();
            mSpot.y = Get_Y();
            Do_ResetFrameTimer(mTimerBeamedToggle, 10);
            Do_ResetFrameTimer(mTimerGoAway, Get_TuningAsInt("FRAMES_GO_AWAY"));
            Do_ResetFrameTimer(mTimerAway, Get_TuningAsInt("FRAMES_AWAY"));
            Do_ResetFrameTimer(mTimerAppearing, Get_TuningAsInt("FRAMES_APPEARING"));
            Do_ResetFrameTimer(mTimerWindUp, Get_TuningAsInt("FRAMES_WIND_UP"));
            Do_ResetFrameTimer(mTimerShoot, Get_TuningAsInt("FRAMES_SHOOT"));
            Do_ResetFrameTimer(mTimerShootSnipe, Get_TuningAsInt("FRAMES_SHOOT_SNIPE"));
            Do_ResetFrameTimer(mTimerWindDown, Get_TuningAsInt("FRAMES_WIND_DOWN"));
            Do_ResetFrameTimer(mTimerTelegraph, Get_TuningAsInt("FRAMES_TELEGRAPH"));
            Get_Body().mIgnoreBakedCollision = false;
            Do_SetAsEnemy();
        }

        private void HandleThrusterPuffs()
        {
            if (Is_LevelFrameCountModulo(1, 0))
            {
                // Puff Calculations On Left Foot (X).
                int footLeftOffset = -4;
                // Puff Calculations On Right Foot (X).
                int footRightOffset = -1;
                // Puff Calculations On Both Feet (Y).
                int offsetY = 6;

                // Puffs On Both Feet.
                Do_AddParticle("THRUSTERPUFF", Get_X() + Get_FacingDirection() * footLeftOffset, Get_Y() + offsetY);
                // Offsets are multiplied by the facing direction so the puffs mirror with the
                // sprite. Facing -1 puts them 4 and 1 units right of centre.
                Do_AddParticle("THRUSTERPUFF", Get_X() + Get_FacingDirection() * footRightOffset, Get_Y() + offsetY);
            }
        }

        public override void Do_Action()
        {
            base.Do_Action();

            if (Is_CreditsSequence())
            {
                Do_SetFlipX(true);
                Do_SetImage(0, 0);
                return;
            }

            // Facing is refreshed every frame before the step logic, even while hidden.
            Do_FacePlayer();

            if (mCanThrusterPuff)
            {
                HandleThrusterPuffs();
            }

            switch (mStep)
            {
                case STEP_IDLE:
                    {
                        Do_SetImage(0, 0);
                        Do_IdleCircle(0.1f, false, true, STEP_AWAY);
                        mStep = Do_DefaultIdleRoutine(mStep, STEP_GO_AWAY, Get_Kit());

                        // The beam-out effect plays at the spot the sniper is leaving.
                        if (mStep != STEP_IDLE)
                        {
                            Do_PlaySound("genBeamed");
                            Do_AddParticle("HUMANBEAMEDUP", Get_X(), Get_Y());
                        }

                        break;
                    }
                case STEP_GO_AWAY:
 
                    // Once the toggle timer fires, the sniper is invisible, puff-free and
                    // bodiless. The longer go-away timer then decides when it counts as fully
                    // away.
                    if( mTimerBeamedToggle.Update() )
                    {
                        Do_SetDrawDisabled(true);
                        mCanThrusterPuff = false;
                        Get_Body().mIsDisabled = true;
                    }
                    
                    if( mTimerGoAway.Update() )
                    {
                        Get_Body().mIsDisabled = true;
                        mStep = STEP_AWAY;
                    }

                    break;
                case STEP_AWAY:
                {
                    if (mTimerAway.Update())
                    {
                        // The new spot is chosen only now, at the end of the hidden period. The
                        // body is re-enabled and snapped there before the arrival beam plays at
                        // the new position.
                        Do_SetSniperSpot(mSpot);
                        Get_Body().mIsDisabled = false;
                        Get_Body().ForcePosition(mSpot.x, mSpot.y);
                        mStep = STEP_APPEARING;

                        if (mStep != STEP_AWAY)
                        {
                            Do_SetImage(0, 0);
                            Do_PlaySound("genBeamed");
                            Do_AddParticle("HUMANBEAMEDUP", Get_X(), Get_Y());
                        }
                    }

                    break;
                }
                case STEP_APPEARING:

                    // The sprite stays hidden until the toggle timer fires, so the beam effect is
                    // seen first.
                    if( mTimerBeamedToggle.Update() )
                    {
                        Do_SetShader(null);
                        Do_SetDrawDisabled(false);
                        mCanThrusterPuff = true;
                    }

                    if (mTimerAppearing.Update())
                    {
                        // Visibility and puffs are restored here too, in case this timer ends
                        // before the toggle timer.
                        Do_SetDrawDisabled(false);
                        mCanThrusterPuff = true;
                        mStep = STEP_WIND_UP;
                        Do_SetImage(0, 3);
                    }

                    break;
                case STEP_WIND_UP:
                    {
                        // Each time the 5-frame check passes the flash flips, giving a steady
                        // blink during the wind-up.
                        if (Is_LevelFrameCountModulo(5, 0))
                        {
                            if (!mIsWhite)
                            {
                                mIsWhite = true;
                                Do_SetShaderAsWhiteFlash();
                            }
                            else
                            {
                                mIsWhite = false;
                                Do_SetShader(null);
                            }
                        }

                        if (mTimerWindUp.Update())
                        {
                            mStep = STEP_TELEGRAPH;
                        }

                        break;
                    }
                case STEP_TELEGRAPH:
                    // Clears any flash left from the wind-up, so the telegraph pause shows the
                    // plain sprite.
                    Do_SetShader(null);

                    if (mTimerTelegraph.Update())
                    {
                        mAngle = Get_AngleToPlayer();
                        mStep = STEP_SHOOT;
                    }

                    break;
                case STEP_SHOOT:
                    // A 360-degree volley goes out on every shoot-timer frame that is a multiple
                    // of 5, for example frames 0, 5 and 10.
                    if (mTimerShoot.mCurrentFrame % 5 == 0)
                    {
                        Do_Shoot360(8, Get_TuningAsFloat("SHOT_SPEED"), 0);
                    }

                    // Past the halfway point of the shoot timer, the sprite switches to its next
                    // image.
                    if (mTimerShoot.GetPercentage() > 0.5f)
                    {
                        Do_SetImage(0, 1);
                    }

                    if (mTimerShoot.Update())
                    {
                        mStep = STEP_SHOOT_SNIPE;
                    }

                    break;
                case STEP_SHOOT_SNIPE:
                    Do_FacePlayer();

                    if (Is_LevelFrameCountModulo(5, 0))
                    {
                        if (!mIsWhite)
                        {
                            mIsWhite = true;
                            Do_SetShaderAsWhiteFlash();
                        }
                        else
                        {
                            mIsWhite = false;
                            Do_SetShader(null);
                        }
                    }

                    // When the snipe timer ends, the flash and mIsWhite are both cleared so the
                    // next blink starts from the plain sprite.
                    if (mTimerShootSnipe.Update())
                    {
                        mIsWhite = false;
                        Do_SetShader(null);

                        // Without line of sight the aimed shot is skipped, but the cycle still
                        // moves on to the wind-down.
                        if (Is_InLineOfSightWithPlayer())
                        {
                            int helpOffsetX = 12;
                            int helpOffsetY = -2;
                            Do_SetImage(0, 2);
                            Do_PlaySound("genEnemyShotFast");
                            Do_AddParticle("GENENEMYMGUNFLASH", Get_X() + Get_FacingDirection() * helpOffsetX, Get_Y() + helpOffsetY);
                            // The bullet spawns at the same offset as the muzzle flash: 12 units
                            // ahead on the facing side, with a Y offset of -2.
                            Do_ShootBullet("OBJECT_BULLET_ORBITER", true, 0, Get_TuningAsFloat("SNIPE_SHOT_SPEED"), Get_FacingDirection() * helpOffsetX, helpOffsetY);
                        }

                        mStep = STEP_WIND_DOWN;
                    }

                    break;
                case STEP_WIND_DOWN:
                    // Returns to the resting image once the firing animation has finished.
                    if (Is_AnimationComplete(0, 2))
                    {
                        Do_SetImage(0, 0);
                    }

                    if (mTimerWindDown.Update())
                    {
                        // Loops back to beaming out rather than idle, so the cycle keeps repeating
                        // after the first activation.
                        mStep = STEP_GO_AWAY;

                        if (mStep != STEP_WIND_DOWN)
                        {
                            Do_PlaySound("genBeamed");
                            Do_AddParticle("HUMANBEAMEDUP", Get_X(), Get_Y());
                        }
                    }

                    break;
            }

            Do_UpdateKit();
        }
    }
}
