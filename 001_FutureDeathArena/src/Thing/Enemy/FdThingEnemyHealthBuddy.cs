/*
 * A gravity-free enemy that idles until the player comes near, then flees from the player for a
 * fixed 360-frame window. During that window it flashes white faster and faster, then marks itself
 * complete. Do_JustStarted loads tuning and resets the teleport timer, and Do_Action runs the
 * idle/flee step machine once per frame, ending with Do_UpdateKit. Callback, registered as the
 * kit's death callback, decides what a kill leaves behind: a health pickup, a power-up, or score
 * when the player could not use either. ScaredMovement and Move share mCurrentSpeed and keep every
 * step inside the camera view.
 */
using Microsoft.Xna.Framework;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using FutureDeathArena.Thing.Object;
using FutureDeathArena.Thing.Sys;
using System;
using FdThingParticleAlert = AlreNo.LevelData.OeParticleInstance;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyHealthBuddy : FdThing
    {
        public const int BLINK_INTERVAL = 60;

        public const int STEP_IDLE = 0;
        public const int STEP_FLEE = 1;

        public OeFrameTimer mTimerTeleport;
        public int mStep;
        public float mCurrentSpeed;
        public float mAccel;
        public float mMaxSpeed;
        public bool mIsBigHeal;
        public bool mFlip;
        public bool mIsWhite;

        protected const string SETTINGS_BLN_IS_BIG_HEAL = "BLN_IS_BIG_HEAL";

        public FdThingEnemyHealthBuddy()
        {
            Do_InitKit();

            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mCallbackOnDeath = Callback;
            mTimerTeleport = new OeFrameTimer();

            // Registers the setting with default "F"; Do_JustStarted reads it back by character to
            // set mIsBigHeal, but only for instances that are not summons.
            Do_InitSetting(SETTINGS_BLN_IS_BIG_HEAL, "F");
        }

        /// <summary>
        /// The line of sight is drawn only while the buddy is still idle.
        /// </summary>
        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {
            base.Do_Draw(spriteBatch, delta);

            if (mStep == STEP_IDLE)
            {
                Do_DrawLineOfSight(spriteBatch);
            }
        }

        /// <summary>
        /// Runs when the kit reports death. The sounds and particle always play; what follows
        /// depends on Get_Name(), so one class serves both ENEMY_HEALTH_BUDDY and
        /// ENEMY_POWER_BUDDY, and any other name drops nothing.
        /// </summary>
        public void Callback(object o)
        {
            Do_PlaySound("genShatter");
            Do_PlaySound("enemyHealthBuddyDeath");
            Do_AddParticle("ENEMYWALKERRETALIATORSHIELDBREAK");

            if (Get_Name().Equals("ENEMY_HEALTH_BUDDY"))
            {
                FdThingPlayer player = Get_FdPlayer();
                // A player already at full health, or the no-healing modifier, turns the drop into
                // score; the early return skips the pickup.
                if (player.mHealth == player.mMaxHealth || FdGameStatus.IS_MOD_NO_HEALING_ON)
                {
                    AddScoreInstead();
                    return;
                }

                // Summoned buddies always have mIsBigHeal false, so only placed ones can drop the
                // big pickup.
                if (mIsBigHeal)
                {
                    OeThing item = Do_BuildSummon(Get_X(), Get_Y(), true, null, "OBJECT_HEALTH_BIG");
                    Do_AddSummon(item);
                }
                else
                {
                    OeThing item = Do_BuildSummon(Get_X(), Get_Y(), true, null, "OBJECT_HEALTH_SMALL");
                    Do_AddSummon(item);
                }
            }

            if (Get_Name().Equals("ENEMY_POWER_BUDDY"))
            {
                // && binds tighter than ||, so score replaces the drop when the player already
                // holds all three power-ups, or whenever the no-power-up modifier is on.
                if (FdGameStatus.Current().HAS_POWER_UP_BOOST && FdGameStatus.Current().HAS_POWER_UP_GUN && FdGameStatus.Current().HAS_POWER_UP_SHIELD || FdGameStatus.IS_MOD_NO_POWER_UP_ON)
                {
                    AddScoreInstead();
                    return;
                }

                // The summoned object is cast to FdThingObjectHealth and turned into a power-up,
                // given the seeded random source.
                FdThingObjectHealth item = (FdThingObjectHealth)Do_BuildSummon(Get_X(), Get_Y(), true, null, "OBJECT_POWERUP");
                item.SetAsPowerup(Get_SeededRandom());
                Do_AddSummon(item);
            }
        }

        public void AddScoreInstead()
        {
            SpawnScore(false, 0, 0, 0, 0, 0, 0, 0, 0, 1);
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mStep = STEP_IDLE;
            mCurrentSpeed = 0;
            mAccel = Get_TuningAsFloat("ACCEL");
            mMaxSpeed = Get_TuningAsFloat("MAX_SPEED");
            // 360 frames is the whole flee window: Do_Action stops moving the buddy at frame 350
            // and marks it complete when the timer finishes.
            Do_ResetFrameTimer(mTimerTeleport, 360);

            // Summoned buddies ignore the setting and are always small.
            if (!Is_Summon())
            {
                mIsBigHeal = Get_SettingToBooleanByChar(SETTINGS_BLN_IS_BIG_HEAL);
            }
            else
            {
                mIsBigHeal = false;
            }
            mFlip = Get_SeededRandom().NextBoolean();
            mIsWhite = false;

            Get_Body().mType = 0;
            Get_Body().mIgnore.Add(70);

            Do_SetAsTrackable();
        }

        /// <summary>
        /// Raises mCurrentSpeed by mAccel each frame, clamped to mMaxSpeed (accel 0.3, max 1 gives
        /// 0.3, 0.6, 0.9, 1.0). It then passes the speed negated to Move, so each step points away
        /// from the player.
        /// </summary>
        public void ScaredMovement()
        {
            if (mCurrentSpeed <= mMaxSpeed)
            {
                if (mCurrentSpeed + mAccel <= mMaxSpeed)
                {
                    mCurrentSpeed = mCurrentSpeed + mAccel;
                }
                else
                {
                    mCurrentSpeed = mMaxSpeed;
                }
            }

            Move(-mCurrentSpeed, Get_PlayerX(), Get_PlayerY());
        }

        /// <summary>
        /// Steps one frame toward (targetX, targetY) at speed and returns true when the remaining
        /// distance was no more than speed, in which case it lands exactly on the target. With a
        /// negative speed the distance always exceeds it, so the angle branch runs with a reversed
        /// vector and the thing moves away.
        /// </summary>
        public bool Move(float speed, float targetX, float targetY)
        {
            float vectX = 0;
            float vectY = 0;
            bool didFinishMove = false;

            if (Get_DistanceFromSomewhere(targetX, targetY) > speed)
            {
                double radianAngle = Get_AngleToSomewhere(targetX, targetY);
                vectX = (float)(Get_VectorFromRadianAngleX(radianAngle) * speed);
                vectY = (float)(Get_VectorFromRadianAngleY(radianAngle) * speed);
            }
            else
            {
                vectX = targetX - Get_Body().GetPositionX();
                vectY = targetY - Get_Body().GetPositionY();
                didFinishMove = true;
            }

            // The allowed area is the camera rectangle shrunk by 48 on the left and right and 32
            // on the top and bottom.
            int offsetX = 48;
            int offsetY = 32;
            float left = Get_Camera().GetLeft() + offsetX;
            float right = Get_Camera().GetRight() - offsetX;
            float top = Get_Camera().GetTop() + offsetY;
            float bottom = Get_Camera().GetBottom() - offsetY;

            float finalX = Get_X() + vectX;
            float finalY = Get_Y() + vectY;
            // Each axis is tested on its own. With camera left 0 the bound is 48, so a buddy at x
            // 50 stepping -5 (to 45) loses only its X motion and can still slide vertically.
            if (finalX < left || finalX > right)
            {
                vectX = 0;
            }
            if (finalY < top || finalY > bottom)
            {
                vectY = 0;
            }

            Do_Move(vectX, vectY);
            return didFinishMove;
        }

        public override void Do_Action()
        {
            base.Do_Action();

            // During the credits the buddy holds a fixed pose and returns before the step machine
            // and Do_UpdateKit.
            if (Is_CreditsSequence())
            {
                Do_SetFlipX(true);
                Do_SetImage(0, 1);
                return;
            }

            switch (mStep)
            {
                case STEP_IDLE:
                    if (mStep == STEP_IDLE)
                    {
                        // Faces by the body's last horizontal direction while circling in place.
                        Do_SetFlipX(Get_Body().GetLastDirectionX() != DIRECTION_LEFT);
                        Do_IdleCircle(0.1f, false, true, 2);
                        // The idle routine's result is not stored. The buddy switches to fleeing
                        // only when the routine has left idle and the player is also closer than
                        // 160.
                        if (Do_DefaultIdleRoutine(mStep, STEP_FLEE, Get_Kit()) != STEP_IDLE)
                        {
                            if (Get_DistanceToPlayer() < 160)
                            {
                                Do_PlaySound(SOUND_ENEMY_BEETLE_AGGRO);
                                mStep = STEP_FLEE;
                            }
                        }
                    }
                    break;
                case STEP_FLEE:
                    {
                        int offsetX = 10;
                        int offsetY = -8;
                        Do_FacePlayer();
                        Do_SetImage(0, 1);
                        // Every 40 level frames a sweat particle appears 10 to the side away from
                        // the player and 8 up, flipped to match the sprite.
                        if (Is_LevelFrameCountModulo(40, 0))
                        {
                            FdThingParticleAlert item = (FdThingParticleAlert)Do_AddParticle(PARTICLE_ALERT_SWEAT_16,
                            Get_X() + Get_DirectionToPlayerX() * (-1) * offsetX, Get_Y() + offsetY);
                            item.mFlipX = Is_FlipX();
                        }

                        // The flash speeds up as the timer advances: 5 of every 60 frames below
                        // 50%, 5 of every 12 from 50% to 80% (BLINK_INTERVAL / 5), and 5 of every
                        // 6 above 80% (BLINK_INTERVAL / 10).
                        if (mTimerTeleport.GetPercentage() < .5f)
                        {
                            if (mTimerTeleport.mCurrentFrame % BLINK_INTERVAL < 5)
                            {
                                Do_SetShaderAsWhiteFlash();
                            }
                            else
                            {
                                Do_SetShader(null);
                            }
                        }

                        if (mTimerTeleport.GetPercentage() >= .5f && mTimerTeleport.GetPercentage() <= .8f)
                        {
                            if (mTimerTeleport.mCurrentFrame % (BLINK_INTERVAL / 5) < 5)
                            {
                                Do_SetShaderAsWhiteFlash();
                            }
                            else
                            {
                                Do_SetShader(null);
                            }
                        }

                        if (mTimerTeleport.GetPercentage() > .8f)
                        {
                            if (mTimerTeleport.mCurrentFrame % (BLINK_INTERVAL / 10) < 5)
                            {
                                Do_SetShaderAsWhiteFlash();
                            }
                            else
                            {
                                Do_SetShader(null);
                            }
                        }

                        // Frame 350 of 360 plays the beam-up sound and particle. From then on
                        // movement stops, so the buddy stays still until the timer finishes and
                        // Do_SetComplete runs.
                        if (mTimerTeleport.mCurrentFrame == 350)
                        {
                            Do_PlaySound(SOUND_GEN_BEAMED);
                            Do_AddParticle(PARTICLE_HUMAN_BEAMED_UP);
                        }

                        if (mTimerTeleport.mCurrentFrame < 350)
                        {
                            ScaredMovement();
                        }
                        if (mTimerTeleport.Update())
                        {
                            Do_SetComplete();
                        }
                    }
                    break;
            }

            Do_UpdateKit();
        }
    }
}
