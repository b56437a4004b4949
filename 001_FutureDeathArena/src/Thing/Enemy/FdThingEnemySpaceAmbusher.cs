/*
 * A flying enemy that follows path nodes toward the player and then fires two fanned sweeps of
 * bullets. After the idle routine hands over, the steps run MOVING, WARMUP, SHOOTINGUP, WARMDOWN,
 * SHOOTINGDOWN, COOLDOWN, then WARMUP again with mIsSecond set. The second up-sweep returns to
 * MOVING. mBulletCounter walks between -RANGE and RANGE, and each shot is turned from the angle
 * captured at the end of a warm-up by the counter times BULLET_OFFSET degrees. Move steers toward
 * a path node in mDestination and asks for a new node on arrival. An extra 10 by 24 body that
 * cannot be pushed is kept in front of it.
 */
using AlreNo.Collision;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemySpaceAmbusher : FdThing
    {
        public const int STEP_IDLE = 0;
        public const int STEP_MOVING = 1;
        public const int STEP_WARMUP = 2;
        public const int STEP_SHOOTINGUP = 3;
        public const int STEP_WARMDOWN = 4;
        public const int STEP_SHOOTINGDOWN = 5;
        public const int STEP_COOLDOWN = 6;

        /// <summary>
        /// Current fan position. The up-sweep raises it toward RANGE and the down-sweep lowers it
        /// toward -RANGE, with one shot per step.
        /// </summary>
        public int mBulletCounter;
        public int mStep;
        /// <summary>
        /// Base aim for a sweep, taken from the angle to the player when a warm-up or warm-down
        /// ends and kept fixed for the whole sweep.
        /// </summary>
        public double mCurrentAngle;
        /// <summary>
        /// Marks that the down-sweep and cooldown have happened, so reaching RANGE on the next
        /// up-sweep returns to MOVING instead of WARMDOWN.
        /// </summary>
        public bool mIsSecond;
        public bool mIsCooldown;
        public bool mGoingDown;
        /// <summary>
        /// Target path node filled in by UpdateNode. Move treats a value reporting IsNegativeOne as
        /// having no node yet.
        /// </summary>
        public OeVector2 mDestination;
        public OeFrameTimer mTimerMoving;
        public OeFrameTimer mTimerWarmUp;
        public OeFrameTimer mTimerWarmDown;
        public OeFrameTimer mTimerCooldown;
        public OeFrameTimer mTimerShoot;

        public FdThingEnemySpaceAmbusher()
        {
            // The extra body ignores baked collision and cannot be pushed. It is moved to the
            // ambusher's facing side during the moving step.
            OeBody body = Do_ExtraBodyAdd(10, 24);
            body.mCannotBePushed = true;
            body.mIgnoreBakedCollision = true;

            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
        
            mDestination = new OeVector2();
            mTimerWarmUp = new OeFrameTimer();
            mTimerWarmDown = new OeFrameTimer();
            mTimerMoving = new OeFrameTimer();
            mTimerShoot = new OeFrameTimer();
            mTimerCooldown = new OeFrameTimer();
        }

        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {
            base.Do_Draw(spriteBatch, delta);

            if (mStep == STEP_IDLE)
            {
                Do_DrawLineOfSight(spriteBatch);
            }
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            // Starts at -RANGE so the first up-sweep covers the whole fan from one side to the
            // other.
            mBulletCounter = -GetRange();

            mStep = 0;
            
            mCurrentAngle = 0;
            mIsSecond = false;
            mIsCooldown = false;
            mGoingDown = false;
            mDestination.Reset();

            Do_ResetFrameTimer(mTimerMoving, Get_TuningAsInt("FRAMES_MOVING_BASE"));
            Do_ResetFrameTimer(mTimerWarmUp, Get_TuningAsInt("FRAMES_WARM_UP"));
            Do_ResetFrameTimer(mTimerWarmDown, Get_TuningAsInt("FRAMES_WARM_DOWN"));
            Do_ResetFrameTimer(mTimerShoot, Get_TuningAsInt("FRAMES_SHOOT"));
            Do_ResetFrameTimer(mTimerCooldown, Get_TuningAsInt("FRAMES_COOLDOWN_BASE"));

            Do_SetAsEnemy();
        }

        public void UpdateStep()
        {
            UpdateNode();
        }

        public int GetRange()
        {
            return Get_TuningAsInt("RANGE");
        }

        public void Move(float mul)
        {
            // With no node yet, this frame only asks for one and does not move.
            if (mDestination.IsNegativeOne())
            {
                UpdateNode();
                return;
            }

            // Heads for a point 8 units right of and below the node position, at the tuned SPEED
            // times the multiplier. Reaching it asks for the next node.
            if (Do_MoveSomewhere(mDestination.x + 8, mDestination.y + 8, mul * Get_TuningAsFloat("SPEED")))
            {
                UpdateStep();
            }
        }

        public void Shoot()
        {
            int xmod = 10;
            int ymod = -3;

            Do_AddParticle("GENENEMYMGUNFLASH", Get_X() + (Get_FacingDirection() * xmod), Get_Y() + (ymod));

            // Sound plays only on counter values divisible by 3, including negative ones such as
            // -3, so a long sweep does not play it on every shot.
            if (mBulletCounter % 3 == 0)
            {
                Do_PlaySound("genEnemyShotWeak");
            }
            // Example with RANGE 3: the first up-sweep shoots at counter values -3 through 2 and
            // the down-sweep at 3 through -2, each six shots fanned around mCurrentAngle.
            Do_ShootBullet(false, mCurrentAngle + OeMath.ToRadians(mBulletCounter * Get_TuningAsFloat("BULLET_OFFSET")), Get_TuningAsFloat("BULLET_SPEED"), Get_DirectionToPlayerX() * (xmod), ymod);
        }

        private void HandleThrusterPuffs()
        {
            // A modulo of 1 always leaves zero, so two puffs are added every frame.
            if (Is_LevelFrameCountModulo(1, 0))
            {
                float x = 2.5f;
                float y = 7.5f;

                // The offset (2.5, 7.5) and its mirror (-2.5, 7.5) are rotated by the current
                // Rotation, so the puffs stay below the body as it turns.
                OeVector2 rotated = OeMath.ReturnRotatedOrangeVector2(x, y, Rotation);

                Do_AddParticle("THRUSTERPUFF", Get_X() + rotated.x, Get_Y() + rotated.y);

                rotated = OeMath.ReturnRotatedOrangeVector2(-x, y, Rotation);

                Do_AddParticle("THRUSTERPUFF", Get_X() + rotated.x, Get_Y() + rotated.y);
            }
        }

        public override void Do_Action()
        {
            base.Do_Action();

            int range = Get_TuningAsInt("RANGE");

            float topSpeedMul = Get_TuningAsFloat("TOP_SPEED_MUL");
            float lowSpeedMul = Get_TuningAsFloat("LOW_SPEED_MUL");

            // It faces the player on every frame, whatever the step.
            Do_SetFlipX(Get_DirectionToPlayerX() == 1 ? false : true);

            HandleThrusterPuffs();

            switch (mStep)
            {
                case STEP_IDLE:
                    Do_SetImage(0, 0);
                    
                    Do_IdleCircle(0.1f, false, true);
                    mStep = Do_DefaultIdleRoutine(mStep, STEP_MOVING, Get_Kit());
                    // Remember these just in case
                    if (mStep != STEP_IDLE)
                    {
                        // Asks for the first path node as it leaves idle, so MOVING starts with a
                        // destination.
                        UpdateStep();
                    }

                    break;

                case STEP_MOVING:

                    Do_SetImage(0, 1);

                    // The timer advances every frame, but the step changes only once it has
                    // expired and the player is in line of sight. On the switching frame it does
                    // not move.
                    if (mTimerMoving.Update() && Is_InLineOfSightWithPlayer())
                    {
                        mStep = STEP_WARMUP;
                    }
                    else
                    {
                        Move(topSpeedMul);
                    }

                    // Only the moving step brings the extra body to 8 units on the facing side.
                    Do_ExtraBodiesForceToMyPosition(Get_FacingDirection() * 8, 0, true);
                    Do_ExtraBodiesUpdate();

                    break;

                case STEP_WARMUP:
                    Do_SetImage(0, 2);

                    if (mTimerWarmUp.Update())
                    {
                        mStep = STEP_SHOOTINGUP;
                        mCurrentAngle = Get_AngleToPlayer();
                    }
                    Move(lowSpeedMul);
                    break;

                case STEP_SHOOTINGUP:

                    if (mTimerShoot.Update())
                    {
                        Shoot();

                        mBulletCounter++;

                        // When the counter reaches RANGE, the second pass resets it to 0 and goes
                        // back to moving. The next cycle's first up-sweep therefore runs from 0 to
                        // RANGE, covering only half the fan.
                        if (mBulletCounter == range)
                        {
                            if (mIsSecond)
                            {
                                mBulletCounter = 0;
                                mIsSecond = false;
                                mStep = STEP_MOVING;
                            }
                            else
                            {
                                mStep = STEP_WARMDOWN;
                            }
                        }
                    }

                    Move(lowSpeedMul);

                    break;

                case STEP_WARMDOWN:
                    if (mTimerWarmDown.Update())
                    {
                        mCurrentAngle = Get_AngleToPlayer();
                        mStep = STEP_SHOOTINGDOWN;
                    }
                    Move(lowSpeedMul);
                    break;

                case STEP_SHOOTINGDOWN:

                    if (mTimerShoot.Update())
                    {
                        Shoot();

                        mBulletCounter--;

                        // The down-sweep always ends at -RANGE, which sets up the full-width
                        // second up-sweep after cooldown.
                        if (mBulletCounter == -range)
                        {
                            mStep = STEP_COOLDOWN;
                        }
                    }

                    Move(lowSpeedMul);

                    break;

                case STEP_COOLDOWN:
                    if (mTimerCooldown.Update())
                    {
                        mIsSecond = true;
                        mStep = STEP_WARMUP;
                    }
                    Move(lowSpeedMul);
                    break;
            }

            Do_UpdateKit();
        }

        public void UpdateNode()
        {
            // Writes the chosen node position into mDestination, searching from the ambusher's
            // position toward the player's.
            Get_CollisionEngine().GetBestPathNodePosition(mDestination, false, Get_X(), Get_Y(), Get_PlayerX(), Get_PlayerY(), 100);
        }
    } // End of class
}
