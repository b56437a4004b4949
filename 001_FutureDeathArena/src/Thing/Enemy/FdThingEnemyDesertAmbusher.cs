/*
 * A flying enemy that travels along path nodes toward the player. Once its moving timer fires
 * while the player is in sight, it warms up and fires two fanned sweeps of bullets, then cools
 * down. mBulletCounter climbs from -RANGE to RANGE during STEP_SHOOTINGUP and falls back in
 * STEP_SHOOTINGDOWN. Each shot adds mBulletCounter × BULLET_OFFSET degrees to the angle locked
 * when the preceding warm step ends. Move keeps travelling to the current node, at reduced speed
 * while attacking, and requests a new node on arrival or when the destination is IsNegativeOne.
 * One extra body is kept 8 units toward the facing side.
 */
using AlreNo;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.Collision;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyDesertAmbusher : FdThing
    {
        public const int STEP_IDLE = 0;
        public const int STEP_MOVING = 1;
        public const int STEP_WARMUP = 2;
        public const int STEP_SHOOTINGUP = 3;
        public const int STEP_WARMDOWN = 4;
        public const int STEP_SHOOTINGDOWN = 5;
        public const int STEP_COOLDOWN = 6;

        /* My Members */
        public int mBulletCounter;

        /// <summary>
        /// Cycle: idle → moving → warm-up → shoot up → warm-down → shoot down → cooldown → moving.
        /// </summary>
        public int mStep;
        public double mCurrentAngle;
        public bool mIsCooldown;
        public bool mGoingDown;

        /// <summary>
        /// Filled in place by the collision engine's path-node search.
        /// </summary>
        public OeVector2 mDestination;
        public OeFrameTimer mTimerMoving;
        public OeFrameTimer mTimerWarmUp;
        public OeFrameTimer mTimerWarmDown;
        public OeFrameTimer mTimerCooldown;
        public OeFrameTimer mTimerShoot;

        public FdThingEnemyDesertAmbusher()
        {
            {
                OeBody extra = Do_ExtraBodyAdd(10, 24);
                extra.mCannotBePushed = true;
                extra.mIgnoreBakedCollision = true;
            }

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

            if (mStep == FdThingEnemyDesertAmbusher.STEP_IDLE)
            {
                Do_DrawLineOfSight(spriteBatch, 0, 0, false, 0);
            }
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            // Starting at -RANGE makes the first upward sweep begin at its lowest offset.
            mBulletCounter = -GetRange();
            mStep = FdThingEnemyDesertAmbusher.STEP_IDLE;
            mCurrentAngle = 0;
            mIsCooldown = false;
            mGoingDown = false;
            mDestination.Reset();

            Do_ResetFrameTimer(mTimerMoving, Get_TuningAsInt("FRAMES_MOVING_BASE"));
            Do_ResetFrameTimer(mTimerWarmUp, Get_TuningAsInt("FRAMES_WARM_UP"));
            Do_ResetFrameTimer(mTimerWarmDown, Get_TuningAsInt("FRAMES_WARM_DOWN"));
            Do_ResetFrameTimer(mTimerCooldown, Get_TuningAsInt("FRAMES_COOLDOWN_BASE"));
            Do_ResetFrameTimer(mTimerShoot, Get_TuningAsInt("FRAMES_SHOOT"));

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

        /// <summary>
        /// The mul argument scales the tuned speed: the top multiplier while travelling, the low
        /// one during attacks and cooldown.
        /// </summary>
        public void Move(float mul)
        {
            if (mDestination.IsNegativeOne())
            {
                UpdateNode();
                return;
            }

            // Heads for the node position shifted by 8 on each axis, and picks the next node once
            // Do_MoveSomewhere returns true.
            if (Do_MoveSomewhere(mDestination.x + 8, mDestination.y + 8, mul * Get_TuningAsFloat("SPEED")))
            {
                UpdateStep();
            }
        }

        public void Shoot()
        {
            int[] offsets = new int[]{ 10, -3 };
            Do_AddParticle("GENENEMYMGUNFLASH", Get_X() + Get_FacingDirection() * offsets[0], Get_Y() + offsets[1]);
            // The sound plays only when the counter is a multiple of 3, including 0 and negative
            // values.
            if(mBulletCounter % 3 == 0) Do_PlaySound("genEnemyShotWeak");

            // Facing scales only the locked angle, not the fan offset. Example: BULLET_OFFSET 5
            // and counter -2 add -10 degrees.
            Do_ShootBullet("OBJECT_BULLET_OVAL", false, Get_FacingDirection() * mCurrentAngle + OeMath.ToRadians(mBulletCounter * Get_TuningAsFloat("BULLET_OFFSET")), Get_TuningAsFloat("BULLET_SPEED"), Get_FacingDirection() * offsets[0], offsets[1]);
        }

        private void HandleThrusterPuffs()
        {
            // A modulo of 1 always matches, so two puffs spawn every frame.
            if (Is_LevelFrameCountModulo(1, 0))
            {
                float xOffset = 2.5f;
                float yOffset = 7.5f;

                // The two puffs mirror each other in x around the body, with both offsets rotated
                // by the current Rotation.
                OeVector2 offsets = OeMath.ReturnRotatedOrangeVector2(xOffset, yOffset, Rotation);
                Do_AddParticle("THRUSTERPUFF", Get_X() + offsets.x, Get_Y() + offsets.y);
                offsets = OeMath.ReturnRotatedOrangeVector2(-xOffset, yOffset, Rotation);
                Do_AddParticle("THRUSTERPUFF", Get_X() + offsets.x, Get_Y() + offsets.y);
            }
        }

        public override void Do_Action()
        {
            base.Do_Action();

            Do_SendCreditsBroadcast(6);

            if (Is_CreditsSequence())
            {
                ExtraBodyStuff();
                Do_SetFlipX(true);
                Do_SetImage(0, 1);
                return;
            }

            int range = Get_TuningAsInt("RANGE");
            float moveTopSpeedMul = Get_TuningAsFloat("TOP_SPEED_MUL");
            float moveLowSpeedMul = Get_TuningAsFloat("LOW_SPEED_MUL");

            HandleThrusterPuffs();

            switch (mStep)
            {
                case STEP_IDLE:
                    {
                        Do_FacePlayer();
                        Do_SetImage(0, 0);
                        Do_IdleCircle(.1f, false, true, 2);
                        mStep = Do_DefaultIdleRoutine(mStep, STEP_MOVING, Get_Kit());

                        // The first destination is requested as soon as idle ends.
                        if (mStep != STEP_IDLE) UpdateStep();
                    }
                    break;

                case STEP_MOVING:
                    {
                        Do_FacePlayer();
                        Do_SetImage(0, 1);

                        // The timer advances every frame. Warm-up starts only on a frame when it
                        // fires with the player in sight; otherwise the enemy keeps moving.
                        bool result = mTimerMoving.Update();
                        if (result && Is_InLineOfSightWithPlayer())
                        {
                            mStep = STEP_WARMUP;
                        }
                        else
                        {
                            Move(moveTopSpeedMul);
                        }

                        ExtraBodyStuff();
                    }
                    break;

                case STEP_WARMUP:
                    {
                        Do_SetImage(0, 2);
                        bool result = mTimerWarmUp.Update();
                        if (result)
                        {
                            Do_FacePlayer();
                            mStep = STEP_SHOOTINGUP;
                            // The angle is locked here, so the whole upward sweep fans around
                            // where the player was at this moment.
                            mCurrentAngle = Get_AngleToPlayer();
                        }
                        Move(moveLowSpeedMul);
                    }
                    break;

                case STEP_SHOOTINGUP:
                    {
                        bool result = mTimerShoot.Update();
                        if (result)
                        {
                            Do_RandomShake(0, 1);
                            Shoot();
                            mBulletCounter += 1;
                            // Example: RANGE 3 fires at counters -3 through 2, then the counter
                            // reaches 3 and warm-down begins. That makes six shots per sweep.
                            if (mBulletCounter == range)
                            {
                                Do_ClearShake(0);
                                mStep = STEP_WARMDOWN;
                            }
                        }
                        Move(moveLowSpeedMul);
                    }
                    break;

                case STEP_WARMDOWN:
                    {
                        bool result = mTimerWarmDown.Update();
                        if (result)
                        {
                            Do_FacePlayer();
                            mCurrentAngle = Get_AngleToPlayer();
                            mStep = STEP_SHOOTINGDOWN;
                        }
                        Move(moveLowSpeedMul);
                    }
                    break;

                case STEP_SHOOTINGDOWN:
                    {
                        bool result = mTimerShoot.Update();
                        if (result)
                        {
                            Do_RandomShake(0, 1);
                            Shoot();
                            mBulletCounter -= 1;
                            // The downward sweep fires at 3 through -2 and leaves the counter at
                            // -RANGE, ready for the next cycle's upward sweep.
                            if (mBulletCounter == -range)
                            {
                                Do_ClearShake(0);
                                mStep = STEP_COOLDOWN;
                            }
                        }
                        Move(moveLowSpeedMul);
                    }
                    break;

                case STEP_COOLDOWN:
                    {
                        bool result = mTimerCooldown.Update();
                        if (result)
                        {
                            mStep = STEP_MOVING;
                        }
                        Move(moveLowSpeedMul);
                    }
                    break;
            }
            Do_UpdateKit();
        }

        public void ExtraBodyStuff()
        {
            // The extra body is placed 8 units toward the facing side each call, so it swaps sides
            // when the enemy turns.
            Do_ExtraBodiesForceToMyPosition(Get_FacingDirection() * 8, 0, true);
            Do_ExtraBodiesUpdate();
        }

        public void UpdateNode()
        {
            // Searches for the best path node from the enemy's position toward the player and
            // writes it into mDestination.
            Get_CollisionEngine().GetBestPathNodePosition(mDestination, false, Get_X(), Get_Y(), Get_PlayerX(), Get_PlayerY(), 100);
        }
    }
}
