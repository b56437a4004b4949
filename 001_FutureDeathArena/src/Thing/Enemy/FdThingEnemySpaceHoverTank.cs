/*
 * A gravity-free tank that idles until the shared idle routine wakes it, then repeats a cycle. It
 * rises, pauses, hovers sideways toward the player, pauses, drops to the ground and pauses again
 * before rising. Each moving phase fires its own bullet pattern on level frames that are multiples
 * of BULLET_FREQUENCY. mAccel accumulates speed within a phase and is zeroed at each switch, and
 * mTimerDecideHowHigh doubles as the rise's frame counter.
 */
using AlreNo;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
	class FdThingEnemySpaceHoverTank : FdThing
	{
		public const int STEP_IDLE				    = 0;
		public const int STEP_HOVER_UP			    = 1;
		public const int STEP_HOVER_OVER		    = 2;
		public const int STEP_FALL			        = 3;
		public const int STEP_WAIT_AFTER_GROUND	    = 4;
		public const int STEP_WAIT_BEFORE_DOWN	    = 5;
        public const int STEP_WAIT_BEFORE_HORIZ_HOVER = 6;

        public int mStep;
		public float mAccel;
        /// <summary>
        /// Chosen on the first frame of each rise: true means rise for a fixed 60 frames, false
        /// means rise until above the player.
        /// </summary>
        public bool mGoToFixedHeight;

        /// <summary>
        /// Incremented during the rise, and reset when the horiz-hover wait starts so the next rise
        /// decides again.
        /// </summary>
        public OeFrameTimer mTimerDecideHowHigh;
		public OeFrameTimer mTimerWaitAfterDown;
		public OeFrameTimer mTimerWaitBeforeDown;
        public OeFrameTimer mTimerWaitBeforeHorizHover;

        public FdThingEnemySpaceHoverTank()
		{
			Do_InitKit();
			Get_Kit().mPermIsIgnoringGravity = true;

            mTimerDecideHowHigh     = new OeFrameTimer();
            mTimerWaitAfterDown     = new OeFrameTimer();
            mTimerWaitBeforeDown    = new OeFrameTimer();
            mTimerWaitBeforeHorizHover = new OeFrameTimer();

			Get_Kit().mPermEnemyType = 1;
			Get_Kit().mPermDeathBoxPercentage.x = 1.25f;
			Get_Kit().mPermDeathBoxPercentage.y = 1.25f;
		}

		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{
			base.Do_Draw(spriteBatch, delta);

			if(mStep == STEP_IDLE)
				Do_DrawLineOfSight(spriteBatch, 0, 0, false);
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			mStep = 0;
			mAccel = 0;
            mGoToFixedHeight = false;

            Do_ResetFrameTimer(mTimerDecideHowHigh, Get_TuningAsInt("FRAMES_WAIT_DECIDE_HOW_HIGH"));
			Do_ResetFrameTimer(mTimerWaitBeforeDown, Get_TuningAsInt("FRAMES_WAIT_BEFORE_DOWN"));
			Do_ResetFrameTimer(mTimerWaitAfterDown,  Get_TuningAsInt("FRAMES_WAIT_AFTER_GROUND"));
            Do_ResetFrameTimer(mTimerWaitBeforeHorizHover,  Get_TuningAsInt("FRAMES_WAIT_BEFORE_HORIZ_HOVER"));

			Do_SetAsEnemy();
			// It cannot be pushed, so its scripted moves are not disturbed by other bodies.
			Get_Body().mCannotBePushed = true;
			Do_SetAsUsingBulletCollisionEngine();
		}

		public override void Do_Action()
		{
			base.Do_Action();

            // While the death loop runs, everything else, including Do_UpdateKit, is skipped.
            if (Get_Kit().DeathLoop())
                return;
             
            // handle credits mode
            if (Is_CreditsSequence())
            {
                Do_SetFlipX(true);
                Do_SetImage(0, 0);
                return;
            }

			int bulletFreq = Get_TuningAsInt("BULLET_FREQUENCY");

			switch(mStep)
			{
				case STEP_IDLE:					
                    Do_SetImage(0, 0);
					mStep = Do_DefaultIdleRoutine(mStep, STEP_HOVER_UP, Get_Kit());
					break;

				case STEP_HOVER_UP:
                    // Frame 0 marks the first frame of a rise.
                    if (mTimerDecideHowHigh.mCurrentFrame == 0)
                    {
                        Do_SetImage(0, 1);

                        // Y grows downward here, so this is true when the player is no more than
                        // 32 px above the tank.
                        if (Get_PlayerY() >= Get_Y() - 32)
                        {
                            mGoToFixedHeight = true;
                        }
                        else
                        {
                            mGoToFixedHeight = false;
                        }
                    }

					if(!mGoToFixedHeight)
                    {
                        // Stops once it is more than UPPER_OFFSET above the player, or on hitting
                        // a ceiling. With UPPER_OFFSET 48 and player Y 200, the rise ends once Y
                        // drops below 152.
                        if (Get_PlayerY() - Get_TuningAsInt("UPPER_OFFSET") > Get_Y() || Get_Kit().mWasTouchedUp)
						{
							mStep = STEP_WAIT_BEFORE_HORIZ_HOVER;
							mAccel = 0;
						}
						else 
						{		
							if(Is_LevelFrameCountModulo(bulletFreq, 0))
							{
                                // Four sideways shots, left and right, at 24 px out from the
                                // center, at two heights.
                                Do_ShootBullet(-1, 0, Get_TuningAsFloat("BULLET_SPEED"), -24, 0);
								Do_ShootBullet(1, 0, Get_TuningAsFloat("BULLET_SPEED"), 24, 0);
                                Do_ShootBullet(-1, 0, Get_TuningAsFloat("BULLET_SPEED"), -24, -8);
								Do_ShootBullet(1, 0, Get_TuningAsFloat("BULLET_SPEED"), 24, -8);
							}

							// up
							Do_Move(0, ( -1 - mAccel));
							
							// Rising speed grows each frame. With UP_ACCEL 0.1, the tank moves up
							// 1, then 1.1, then 1.2.
							mAccel += Get_TuningAsFloat("UP_ACCEL");
						}
                    }
                    else
                    {
                        // Fixed-height rise: stops after 60 counted frames or on a ceiling hit.
                        if (mTimerDecideHowHigh.mCurrentFrame >= 60 || Get_Kit().mWasTouchedUp)
						{
							mStep = STEP_WAIT_BEFORE_HORIZ_HOVER;
							mAccel = 0;
						}
						else 
						{		
							if(Is_LevelFrameCountModulo(bulletFreq, 0))
							{
                                Do_ShootBullet(-1, 0, Get_TuningAsFloat("BULLET_SPEED"), -24, 0);
								Do_ShootBullet(1, 0, Get_TuningAsFloat("BULLET_SPEED"), 24, 0);
                                Do_ShootBullet(-1, 0, Get_TuningAsFloat("BULLET_SPEED"), -24, -8);
								Do_ShootBullet(1, 0, Get_TuningAsFloat("BULLET_SPEED"), 24, -8);
							}

							// up
							Do_Move(0, (-1 - mAccel));
							
							mAccel += Get_TuningAsFloat("UP_ACCEL");
						}
                    }

                    // Incremented after the checks, so the decision block above sees frame 0 only
                    // once per rise.
                    mTimerDecideHowHigh.Increment();
					
					break;

                case STEP_WAIT_BEFORE_HORIZ_HOVER:
                    // Resetting here, not at the end of the rise, keeps the counter at 0 for the
                    // next rise.
                    if (mTimerWaitBeforeHorizHover.mCurrentFrame == 0)
                    {
                        mTimerDecideHowHigh.Reset();
                    }

                    if (mTimerWaitBeforeHorizHover.Update())
                        mStep = STEP_HOVER_OVER;
                    break;

				case STEP_HOVER_OVER:
					if(Is_LevelFrameCountModulo(bulletFreq, 0))
					{
						// While hovering, the side shots move at double speed and two shots fall
						// straight down, 20 px either side.
						float bspeed  = Get_TuningAsFloat("BULLET_SPEED");
						float bspeed2 = bspeed * 2;
					
						Do_ShootBullet(-1, 0, bspeed2, -24, -8);
						Do_ShootBullet(1, 0, bspeed2, 24, -8);

						Do_ShootBullet(0, 1, bspeed, -20, 0);
						Do_ShootBullet(0, 1, bspeed,  20, 0);
					}

					// Stops within 10 px of the player horizontally, or at a wall.
					if(Get_DistanceToPlayerX() < 10  || Get_Kit().HasTouchedCollisionX())
					{
						mStep = STEP_WAIT_BEFORE_DOWN;
						mAccel = 0;
					}
					else 
					{
						if(Get_DirectionToPlayerX() < 0)
						{
							Do_SetImage(0, 2);
						}
						else
						{
							Do_SetImage(0, 3);
						}

						// Sideways speed starts at 1 and grows by HORIZ_ACCEL each frame.
						Do_Move(Get_DirectionToPlayerX() * (1 + mAccel), 0);
						mAccel += Get_TuningAsFloat("HORIZ_ACCEL");
					}

					break;

				case STEP_WAIT_BEFORE_DOWN:
					Do_SetImage(0, 1);

					if(mTimerWaitBeforeDown.Update())
						mStep = STEP_FALL;
					break;

				case STEP_FALL:
					if(Is_LevelFrameCountModulo(bulletFreq, 0))
					{
						float bspeed = Get_TuningAsFloat("BULLET_SPEED");
						// While falling, it shoots up and to both sides.
						Do_ShootBullet(0, -1, bspeed,  -20, 0);
						Do_ShootBullet(0, -1, bspeed, 20, 0);

						Do_ShootBullet(-1, 0, bspeed, -24, -8);
						Do_ShootBullet(1, 0, bspeed, 24, -8);
					}

					Do_SetImage(0, 0);
					
					// On landing, speed is cleared and a big thud and shake mark the impact.
					if(Get_Kit().mWasTouchedDown)
					{
						mAccel = 0;

						Do_PlaySound("genThudBig");
						Do_AddCameraShakeWhileOnScreen(10, 1, 1, 1, 1, 1.0f);

						mStep = STEP_WAIT_AFTER_GROUND;
					}
					else 
					{
						Do_Move(0, 1 + mAccel);
						mAccel += Get_TuningAsFloat("DOWN_ACCEL");
					}

					break;

				case STEP_WAIT_AFTER_GROUND:
					// The ground wait leads back to STEP_HOVER_UP, so once awake the tank never
					// returns to idle.
					if(mTimerWaitAfterDown.Update())
						mStep = STEP_HOVER_UP;
					break;
			}

			Do_UpdateKit();
		}
	}
}
