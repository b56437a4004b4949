/*
 * A patrolling enemy that wanders between random spots and watches along horizontal and vertical
 * lines from one corner of its body. When the player is seen, it winds up, charges along a single
 * axis firing bullets sideways and backward, stops at a wall or near the screen edge, winds down,
 * ignores the player for 60 frames and then picks a new spot. UpdateSpot is shared by patrol
 * arrival and wind-down. Its search area depends on whether the player was ever seen, and the two
 * flags it passes alternate on each call.
 */
using AlreNo.Resources;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
	class FdThingEnemySpaceBeetle : FdThing
	{
		public const int STEP_IDLE		    = 0;
		public const int STEP_WIND_UP 		= 1;
		public const int STEP_ATTACK	    = 2;
		public const int STEP_WIND_DOWN	    = 3;

		/// <summary>
		/// Charge axis; the sighting code sets only one component, so the charge is purely
		/// horizontal or purely vertical.
		/// </summary>
		public OePoint mDirection;

		/// <summary>
		/// Origin offset for the line-of-sight test, reused by Do_Draw so the drawn line matches
		/// the sensing line.
		/// </summary>
		public int mOffsetX;
		public int mOffsetY;
		public int mStep;
		/// <summary>
		/// Frames left in which idle skips sensing; set to 60 after wind-down and counted down
		/// while idle.
		/// </summary>
		public int mIgnoreTimer;
        public double mCurrentAngle;

		public OeFrameTimer mTimerWindUp;
        public OeFrameTimer mTimerWindDown;

        /// <summary>
        /// Patrol target; a zero vector is treated as having no spot, and Do_Action then asks
        /// UpdateSpot for one.
        /// </summary>
        public OeVector2 mSpot;
        /// <summary>
        /// Set true on the first sighting and cleared only in Do_JustStarted, after which
        /// UpdateSpot searches more widely.
        /// </summary>
        public bool mSawPlayer;
        /// <summary>
        /// Starts from the seeded random generator and is toggled by every UpdateSpot call.
        /// </summary>
        public bool mFlip;

        public FdThingEnemySpaceBeetle()
		{
			Do_InitKit();
			Get_Kit().mPermIsIgnoringGravity = true;

            mDirection = new OePoint(); 
            mSpot = new OeVector2();
            mTimerWindUp = new OeFrameTimer();
            mTimerWindDown = new OeFrameTimer();
		}

		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{
			base.Do_Draw(spriteBatch, delta);

			if(mStep == STEP_IDLE)
				Do_DrawLineOfSight(spriteBatch, mOffsetX, mOffsetY, false);
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			mOffsetX = 0;
			mOffsetY = 0;
			mStep = 0;
			mIgnoreTimer = 0;
            mCurrentAngle = 0;
            mSawPlayer = false;
            mFlip = Get_SeededRandom().NextBoolean();

            mDirection.Reset();
            mSpot.Reset();                        

            // Both timers are reset here only, using tuning frame counts.
            Do_ResetFrameTimer(mTimerWindUp, Get_TuningAsInt("FRAMES_WIND_UP"));
			Do_ResetFrameTimer(mTimerWindDown, Get_TuningAsInt("FRAMES_WIND_DOWN"));
            
            Do_SetAsEnemy();
            Do_SetAsUsingBulletCollisionEngine();
		}

		public override void Do_Action()
		{ 
			base.Do_Action();

            // handle credits mode
            if (Is_CreditsSequence())
            {
                Do_SetFlipX(true);
                Do_SetImage(0, 0);
                return;
            }

            if (mSpot.IsZero())
                UpdateSpot();

            // right
            int dirX = OeMath.Signum(mSpot.x - Get_X());
            // down
            int dirY = OeMath.Signum(mSpot.y - Get_Y());

			switch(mStep)
			{
				case STEP_IDLE:
					if(mIgnoreTimer <= 0)
					{
                        // center to the corner that it is pointed towards, which is SPOT based
                        int offsetVar = (Get_Width() / 2) + 4;
                        // The offset points away from the travel direction. With width 16,
                        // offsetVar is 12, so heading right and down (1, 1) gives offsets (-12,
                        // -12).
                        mOffsetX = -(dirX * offsetVar);
                        mOffsetY = -(dirY * offsetVar);

						// sense player on the horizontal or vertical lines
						int var = Get_TuningAsInt("SENSING_GAP");
						// Each flag means the player is within SENSING_GAP on that axis, which
						// puts them roughly on a vertical or horizontal line through the beetle.
						bool horizontal = Get_DistanceToPlayerX() < var;
						bool vertical = Get_DistanceToPlayerY() < var;
						
                        // see the player...
						if((horizontal || vertical) && Is_InLineOfSightWithPlayer(mOffsetX, mOffsetY))
						{
                            mSawPlayer = true;

                            // show the exclamation point in player view
                            int exailOffsetX = 6;
                            int exailOffsetY = -8;

                            // reset
                            mDirection.Reset();

                            // Near the same X means the player is roughly above or below the
                            // beetle. If both flags are true, this branch wins and mDirection.x is
                            // set.
                            if (vertical) // look at player horizontally
                            {
                                mDirection.x = Get_DirectionToPlayerX();
                            }
                            else // look at player vertically
                            {
                                mDirection.y = Get_DirectionToPlayerY();
                            }

                            Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);

                            mStep = STEP_WIND_UP;

							// The particle sits 8 px up and 6 px toward the charge X direction;
							// for a vertical charge mDirection.x is 0, so it is centered.
							Do_AddParticle("ALERTSWEAT16", this.Get_X() + (mDirection.x * exailOffsetX), this.Get_Y() + exailOffsetY).mFlipX = Is_FlipX();
                            Do_PlaySound("enemyBeetleAggro");
						}
					}
					else
					{
						mIgnoreTimer--;
					}

					// Reached when nothing was sensed or the ignore timer is still running, so
					// patrol keeps going.
					if(mStep == STEP_IDLE)
					{
						// if sensing, do not aim at target
                        if(dirX == -1)
						{
                            Do_SetFlipX(true);
						}
                        else if(dirX == 1)
						{
                            Do_SetFlipX(false);
						}

                        // go to patrol spot
                        if (Do_MoveSomewhere(mSpot.x, mSpot.y, Get_TuningAsFloat("SPEED")))
                            UpdateSpot();
					}

					break;

                case STEP_WIND_UP:
                    // Wind-up lasts FRAMES_WIND_UP frames of the timer before the charge starts.
                    if (mTimerWindUp.Update())
                    {
                        mStep = STEP_ATTACK;
                    }
                    break;

				case STEP_ATTACK:
                    // Fires on level frames that are multiples of BULLET_FREQUENCY, not on frames
                    // counted from the start of the charge.
                    if (Is_LevelFrameCountModulo(Get_TuningAsInt("BULLET_FREQUENCY"), 0))
					{
						float bulletSpeed = Get_TuningAsFloat("BULLET_SPEED");

                        // mDirection.x means the bug is horizontal, so shoot up/down
                        if(mDirection.x != 0)
						{
                            Do_ShootBullet(0, 1, bulletSpeed);
                            Do_ShootBullet(0, -1, bulletSpeed);

                            if (Get_TuningAsInt("HAS_EXTRA_SHOTS") == 1)
                            {
                                Do_ShootBullet(0, 1, bulletSpeed * 0.5f);
                                Do_ShootBullet(0, -1, bulletSpeed * 0.5f);
                            }
						}
						else
                        {
                            Do_ShootBullet(1, 0, bulletSpeed);
                            Do_ShootBullet(-1, 0, bulletSpeed);

                            if (Get_TuningAsInt("HAS_EXTRA_SHOTS") == 1)
                            {
                                Do_ShootBullet(1, 0, bulletSpeed * 0.5f);
                                Do_ShootBullet(-1, 0, bulletSpeed * 0.5f);
                            }
                        }

						// A double-speed shot opposite to the charge direction.
						Do_ShootBullet(-mDirection.x, -mDirection.y, bulletSpeed * 2);
					}

                    Do_SetImage(0, 1);

                    // and stop above a certain range so that the player doesnt get shot
                    if (Get_Kit().HasTouchedCollisionX() || Get_Kit().HasTouchedCollisionY() || !Is_OnScreen(0.95f))
                    {
                        mStep = STEP_WIND_DOWN;

                        Do_PlaySound("genThudBig");
                        Do_AddCameraShakeWhileOnScreen(10, 1, 1, 1, 1, 1.0f);
                        Do_SetImage(0, 2);
                    }
                    else
                    {
                        // fly towards player
                        float speed = Get_TuningAsFloat("ATTACK_SPEED");
                        Do_Move(mDirection.x * speed, mDirection.y * speed);
                    }
					
					break;

				case STEP_WIND_DOWN:
                    if (mTimerWindDown.Update())
                    {
						// After wind-down, 60 frames of not sensing give the beetle time to move
						// to its new spot.
						mIgnoreTimer = 60;
                        UpdateSpot();
						mStep = STEP_IDLE;
                        Do_SetImage(0, 0);
					}
					break;
			}

			Do_UpdateKit();
		}

        /// <summary>
        /// Before any sighting it searches within 48 px of its initial position, at least 16 px
        /// from the current spot. After a sighting it uses the tuning distances and passes -1 as
        /// the center. The two flags are passed as mFlip and its inverse, then mFlip toggles, so
        /// they swap on every call.
        /// </summary>
        public void UpdateSpot()
        {
            // dist is different when player was sighted or not
            float dist = Get_TuningAsFloat("MAX_SEARCH_DISTANCE");
            float minDist = Get_TuningAsFloat("MINIMUM_FROM_CURRENT_SPOT");

            if (!mSawPlayer)
            {
                dist = 48;
                minDist = 16;
            }

            // check near initial position only if player not yet seen
            float centerX = mSawPlayer ? -1 : Get_InitialX();
            float centerY = mSawPlayer ? -1 : Get_InitialY();

            // get patrol spot
            Get_RandomValidSpot(mSpot, mFlip, !mFlip, true, centerX, centerY, -1, dist, minDist, -1);
            mFlip = !mFlip;
        }
	}
}
