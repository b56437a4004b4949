/*
 * An enemy that wanders between random nearby spots and, when the player is close on one axis and
 * in sight, winds up and charges straight along a single axis until it hits something or leaves
 * the screen. Do_Action runs the cycle idle → wind-up → attack → wind-down, with two frame timers
 * gating the pauses. After a charge, mIgnoreTimer blocks sensing for 60 frames while the beetle
 * keeps wandering. UpdateSpot picks the next wander target and toggles mFlip on each call. Before
 * the first sighting it searches close to the start position; afterwards it uses tuned distances
 * with no anchor point.
 */
using AlreNo;
using AlreNo.Collision;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyBeetle : FdThing
    {
        /* My constants */
        public const int STEP_IDLE = 0;
        public const int STEP_WIND_UP = 1;
        public const int STEP_ATTACK = 2;
        public const int STEP_WIND_DOWN = 3;

        /* My Members */
        public int mOffsetX;
        /// <summary>
        /// Line-of-sight origin offset, placed on the side opposite the beetle's wander direction;
        /// the same offset is used for drawing the sight line.
        /// </summary>
        public int mOffsetY;
        public int mStep;
        /// <summary>
        /// Frames left during which sensing is skipped.
        /// </summary>
        public int mIgnoreTimer;
        public double mCurrentAngle;
        /// <summary>
        /// Once set it is only cleared by Do_JustStarted, and from then on UpdateSpot uses tuned
        /// search distances.
        /// </summary>
        public bool mSawPlayer;
        /// <summary>
        /// Alternated by every UpdateSpot call and passed as a pair of opposite flags to the spot
        /// search.
        /// </summary>
        public bool mFlip;
        /// <summary>
        /// Charge direction; after Reset only one axis is set to the player's direction.
        /// </summary>
        public OePoint mDirection;
        public OeVector2 mSpot;
        public OeFrameTimer mTimerWindUp;
        public OeFrameTimer mTimerWindDown;

        public FdThingEnemyBeetle()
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

            // The sight line is drawn only while idle, using the same offset as the sensing check.
            if (mStep == FdThingEnemyBeetle.STEP_IDLE)
            {
                Do_DrawLineOfSight(spriteBatch, mOffsetX, mOffsetY, false, 0);
            }
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mOffsetX = 0;
            mOffsetY = 0;
            mStep = FdThingEnemyBeetle.STEP_IDLE;
            mIgnoreTimer = 0;
            mCurrentAngle = 0;
            mSawPlayer = false;

            mFlip = Get_SeededRandom().NextBoolean();

            mDirection.Reset();
            mSpot.Reset();
            
            Do_ResetFrameTimer(mTimerWindUp, Get_TuningAsInt("FRAMES_WIND_UP"));
            Do_ResetFrameTimer(mTimerWindDown, Get_TuningAsInt("FRAMES_WIND_DOWN"));
            
            Do_SetAsEnemy();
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

            // A zero spot means none has been chosen yet, so the first active frame picks one.
            if (mSpot.IsZero()) UpdateSpot();

            // Each sign is -1, 0 or 1, giving the per-axis direction toward the wander spot.
            int xDiff = OeMath.Signum(mSpot.x - Get_X());
            int yDiff = OeMath.Signum(mSpot.y - Get_Y());
 
            switch (mStep)
            {
                case STEP_IDLE:
                    {
                        if (mIgnoreTimer <= 0)
                        {
                            // Example: width 16 gives 12. Heading right and down (xDiff 1, yDiff
                            // 1) puts the sight origin at (-12, -12), behind the beetle. The x
                            // value is reused for y.
                            int ignoreX = Get_Width() / 2 + 4;
                            mOffsetX = -(xDiff * ignoreX);
                            mOffsetY = -(yDiff * ignoreX);

                            int gap = Get_TuningAsInt("SENSING_GAP");
                            bool xEnough = Get_DistanceToPlayerX() < gap;
                            bool yEnough = Get_DistanceToPlayerY() < gap;

                            // Being within the gap on either axis is enough, but line of sight is
                            // also required.
                            if ((xEnough || yEnough) && Is_InLineOfSightWithPlayer(mOffsetX, mOffsetY))
                            {
                                mSawPlayer = true;

                                int offsetX = 6;
                                int offsetY = -8;

                                mDirection.Reset();

                                // Close on Y means the player shares roughly the same row, so the
                                // charge goes horizontally. Otherwise the player is close on X and
                                // the charge goes vertically.
                                if (yEnough) mDirection.x = Get_DirectionToPlayerX();
                                else mDirection.y = Get_DirectionToPlayerY();

                                Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);
                                
                                mStep = STEP_WIND_UP;
                                // On a vertical charge mDirection.x is 0, so the sweat particle
                                // has no horizontal offset.
                                Do_AddParticle("ALERTSWEAT16", Get_X() + mDirection.x * offsetX, Get_Y() + offsetY).mFlipX = Is_FlipX();
                                Do_PlaySound("enemyBeetleAggro");
                            }
                        }
                        else
                        {
                            mIgnoreTimer--;
                        }

                        // Skipped on the frame sensing switched to wind-up, so the beetle does not
                        // step toward its spot while alerted.
                        if (mStep == STEP_IDLE)
                        {
                            if (xDiff == -1)
                            {
                                Do_SetFlipX(true);
                            }
                            else if (xDiff == 1)
                            {
                                Do_SetFlipX(false);
                            }

                            // When Do_MoveSomewhere returns true, a fresh spot is chosen.
                            if (Do_MoveSomewhere(mSpot.x, mSpot.y, Get_TuningAsFloat("SPEED")))
                            {
                                UpdateSpot();
                            }
                        }
                    }
                    break;

                case STEP_WIND_UP:
                    {
                        // The beetle holds still until the wind-up timer fires.
                        if (mTimerWindUp.Update()) mStep = STEP_ATTACK;
                    }
                    break;

                case STEP_ATTACK:
                    Do_SetImage(0, 1);

                    // The charge ends on touching collision on either axis, or once
                    // Is_OnScreen(.95f) is false.
                    if (Get_Kit().HasTouchedCollisionX() || Get_Kit().HasTouchedCollisionY() || !Is_OnScreen(.95f))
                    {
                        mStep = STEP_WIND_DOWN;
                        Do_PlaySound("genThudBig");
                        Do_AddCameraShakeWhileOnScreen(10, 1, 1, 1, 1, 1);
                        Do_SetImage(0, 2);
                    }
                    else
                    {
                        float speed = Get_TuningAsFloat("ATTACK_SPEED");
                        Do_Move(mDirection.x * speed, mDirection.y * speed);
                    }

                    break;

                case STEP_WIND_DOWN:
                    {
                        if (mTimerWindDown.Update())
                        {
                            // Gives 60 frames of wandering before the beetle can sense the player
                            // again.
                            mIgnoreTimer = 60;

                            UpdateSpot();
                            mStep = STEP_IDLE;
                            Do_SetImage(0, 0);
                        }
                    }
                    break;
            }

            Do_UpdateKit();
        }

        public void UpdateSpot()
        {
            float maxDis = Get_TuningAsFloat("MAX_SEARCH_DISTANCE");
            float minDis = Get_TuningAsFloat("MINIMUM_FROM_CURRENT_SPOT");

            if (!mSawPlayer)
            {
                // Before any sighting the search is fixed to 16–48 units around the initial
                // position; afterwards -1 is passed for both origin coordinates.
                maxDis = 48;
                minDis = 16;
            }

            float fromX = mSawPlayer ? -1 : Get_InitialX();
            float fromY = mSawPlayer ? -1 : Get_InitialY();

            Get_RandomValidSpot(mSpot, mFlip, !mFlip, true, fromX, fromY, -1, maxDis, minDis, -1);
            // Toggled after each search, so consecutive calls swap the pair of flags.
            mFlip = !mFlip;
        }
    }
}
