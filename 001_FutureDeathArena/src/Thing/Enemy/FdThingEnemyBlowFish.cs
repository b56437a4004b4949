/*
 * A swimming enemy that idles until triggered, then repeats a cycle: dash horizontally with
 * decaying speed, stop, fire one shot, dash again. Do_Movement lowers the speed by mAccel each
 * frame and reverses at walls or near the screen edge. STEP_MOVING ends when the speed reaches 0,
 * and STEP_WAIT fires at its timer's midpoint, then restarts the dash at full speed. The first
 * time it is hurt with health at 300 or less, it enters STEP_PUFF: it flashes and sweats until
 * mTimerBurst fires, then releases a ring of bullets and completes itself. Puff_Explosion is also
 * the kit's death callback, so the ring fires on death too.
 */
using AlreNo;
using AlreNo.Collision;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyBlowFish : FdThing
    {
        public const int STEP_IDLE = 0;
        public const int STEP_MOVING = 1;
        public const int STEP_WAIT = 2;
        public const int STEP_PUFF = 3;

        /* My Members */
        public int mStep;
        /// <summary>
        /// Horizontal sign, ±1; starts as the facing direction and flips on each bounce.
        /// </summary>
        int mDirection;

        public float mMainShotSpeed;
        public float mBurstShotSpeed;
        public float mMaxSpeed;
        /// <summary>
        /// Set to mMaxSpeed at the start of every dash and decayed by Do_Movement.
        /// </summary>
        public float mCurrentSpeed;
        public float mAccel;


        /// <summary>
        /// Tracks the white-flash state that STEP_PUFF toggles every 5 level frames.
        /// </summary>
        public bool mIsWhite;
        /// <summary>
        /// Alternates the side on which puff-step sweat particles appear.
        /// </summary>
        public bool mSweatFront;
        /// <summary>
        /// Makes the puff transition one-shot for this life.
        /// </summary>
        public bool mHasPuffed;
        
        public OeFrameTimer mTimerMoveWait;
        public OeFrameTimer mTimerPostAttack;
        public OeFrameTimer mTimerBurst;

        public FdThingEnemyBlowFish()
        {
            mTimerBurst = new OeFrameTimer();
            mTimerMoveWait = new OeFrameTimer();
            mTimerPostAttack = new OeFrameTimer();

            Do_InitKit();

            Get_Kit().mPermIsIgnoringGravity = true;
            // The callback ignores its argument and only runs the burst.
            Get_Kit().mCallbackOnDeath = Callback;
        }

        public void Callback(object o)
        {
            Puff_Explosion();
        }

        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {
            base.Do_Draw(spriteBatch, delta);

            if (mStep == FdThingEnemyBlowFish.STEP_IDLE)
            {
                Do_DrawLineOfSight(spriteBatch, 0, 0, false, 0);
            }
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mStep = FdThingEnemyBlowFish.STEP_IDLE;
            mDirection = Get_FacingDirection();
            mMainShotSpeed = Get_TuningAsFloat("MAIN_SHOT_SPEED");
            mBurstShotSpeed = Get_TuningAsFloat("BURST_SHOT_SPEED");
            mMaxSpeed = Get_TuningAsFloat("MAX_SPEED");
            mCurrentSpeed = 0;
            mAccel = Get_TuningAsFloat("ACCEL_FACTOR");


            mIsWhite = false;
            mSweatFront = true;
            mHasPuffed = false;

            Do_ResetFrameTimer(mTimerMoveWait, Get_TuningAsInt("FRAMES_WAITING"));
            Do_ResetFrameTimer(mTimerPostAttack, Get_TuningAsInt("FRAMES_POST_ATTACK"));
            Do_ResetFrameTimer(mTimerBurst, Get_TuningAsInt("FRAMES_UNTIL_BURST"));

            Get_Body().mIgnoreBakedCollision = false;
            Do_SetAsEnemy();
        }

        public void Do_Movement()
        {

            // Clamps at 0 instead of going negative. Example: max 3, accel 0.4 gives 2.6, 2.2 …
            // 0.2, then 0. The decay happens before the move, so the first dash frame already
            // moves at max minus accel.
            if (mCurrentSpeed - mAccel >= 0)
            {
                mCurrentSpeed -= mAccel;
            }
            else
            {
                mCurrentSpeed = 0;
            }

            // Reversing also flips the sprite, so the facing direction used by STEP_WAIT's shot
            // follows the bounce.
            if (Get_Kit().HasTouchedCollisionX() || !Is_OnScreen(.95f))
            {
                mDirection *= -1;
                Do_SetFlipX(mDirection);
            }

            Do_Move(mCurrentSpeed * mDirection, 0);


        }

        public void Puff_Explosion()
        {
            Do_PlaySound("genExplosionMinor");
            Do_AddParticle("GENMAJOREXPLOSIONSMOKE", Get_X(), Get_Y());
            Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1);
            // Ring size comes from tuning and uses the cached burst speed.
            Do_Shoot360(Get_TuningAsInt("NUMBER_BURST_SHOTS"), mBurstShotSpeed);
        }


        public override void Do_Action()
        {
            base.Do_Action();

            if (Is_CreditsSequence())
            {
                Do_SetFlipX(true);
                Do_SetImage(0, 1);
                return;
            }

            switch (mStep)
            {
                case STEP_IDLE:
                    {

                        Do_SetImage(0, 1);
                        Do_SetAnimationTimeLimit(0, 1, 30);

                        Do_IdleCircle(.1f, false, true, 1);
                        // When the idle routine returns a different step, the first dash starts at
                        // full speed.
                        mStep = Do_DefaultIdleRoutine(mStep, STEP_MOVING, Get_Kit());
                        if (mStep != STEP_IDLE)
                        {
                            mCurrentSpeed = mMaxSpeed;
                        }

                    }
                    break;

                case STEP_MOVING:
                    {
                        
                        Do_SetImage(0, 1);
                        Do_Movement();

                        // Faster swimming plays the animation faster. At half max or above the
                        // time limit is 8, between a quarter and a half it is 12, and below a
                        // quarter it is 18. At exactly a quarter no branch matches and the
                        // previous limit stays.
                        if (mCurrentSpeed >= mMaxSpeed / 2)
                        {
                            Do_SetAnimationTimeLimit(0, 1, 8);
                        }

                        if (mCurrentSpeed > mMaxSpeed / 4 && mCurrentSpeed < mMaxSpeed / 2)
                        {
                            Do_SetAnimationTimeLimit(0, 1, 12);
                        }

                        if (mCurrentSpeed < mMaxSpeed / 4)
                        {
                            Do_SetAnimationTimeLimit(0, 1, 18);
                        }
                        


                        if (Is_LevelFrameCountModulo(15, 0))
                        {
                            Do_AddParticle("BUBBLESIXENEMY");
                        }

                        // Checked after Do_Movement, so the frame that reaches 0 moves 0 and then
                        // switches to waiting.
                        if (mCurrentSpeed <= 0)
                        {
                            mStep = STEP_WAIT;
                        }
                    }
                    break;

                case STEP_WAIT:
                    {
                        Do_SetImage(0, 2);

                        // Fires once, when the timer is at half its limit (limit 60 → frame 30),
                        // spawning the flash and bullet 12 units in front.
                        if (mTimerMoveWait.mCurrentFrame == (mTimerMoveWait.mFrameLimit / 2))
                        {
                            Do_PlaySound("genEnemyShotWeak");
                            Do_AddParticle("GENENEMYMGUNFLASH", Get_X() + 12 * Get_FacingDirection(), Get_Y());
                            Do_ShootBullet("OBJECT_BULLET_OVAL", true, 0, mMainShotSpeed, Get_FacingDirection() * 12, 0);
                        }

                        if (mTimerMoveWait.Update())
                        {
                            mCurrentSpeed = mMaxSpeed;
                            mStep = STEP_MOVING;
                        }
                    }
                    break;

                case STEP_PUFF:
                    {
                        // Setup runs while the burst timer still reads 0: sound, puffed image and
                        // a 24×24 body.
                        if (mTimerBurst.mCurrentFrame == 0)
                        {
                            Do_PlaySound("enemyBlowfishPuff");
                            Do_SetImage(0, 3);
                            Get_Body().Resize(24, 24);
                        }

                        // Alternates white flash and normal shader every 5 level frames.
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

                        if (Is_LevelFrameCountModulo(10, 0))
                        {
                            int[] offsets = new int[]{ 16, -8 };
                            int xPos = 20;

                            // Each 10 level frames a sweat particle appears 20 units to one side
                            // and 8 above, alternating behind and in front. Its flip follows the
                            // side.
                            if (!mSweatFront)
                            {
                                Do_AddParticle("ALERTSWEAT16", Get_X() + (-mDirection) * xPos, Get_Y() + offsets[1]).mFlipX = !Is_FlipX();
                                mSweatFront = true;
                            }
                            else
                            {
                                Do_AddParticle("ALERTSWEAT16", Get_X() + (mDirection) * xPos, Get_Y() + offsets[1]).mFlipX = Is_FlipX();
                                mSweatFront = false;
                            }
                        }



                        if (mTimerBurst.Update())
                        {
                            Puff_Explosion();
                            // The thing completes right after the burst from the puff timer.
                            Do_SetComplete();
                        }
                    }
                    break;
            }

            // Checked after the switch, so STEP_PUFF starts next frame. No step leaves STEP_PUFF
            // except completion, so it overrides any dash or wait. Example: a hit taking health
            // from 350 to 280 triggers it.
            if (Get_Kit().WasHurt() && Get_Kit().mCurrentHealth <= 300)
            {
                if (mHasPuffed == false)
                {
                    mHasPuffed = true;
                    mStep = STEP_PUFF;
                }
            }

            
            Do_UpdateKit();
        }
    }
}
