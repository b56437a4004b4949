/*
 * A heavy enemy that fires one big bullet, then hops toward the player in an arc and lands before
 * repeating. Two systems run in Do_Action. A turret fires three-shot bursts with a cooldown in
 * every step except idle. A step machine goes through wind up, shoot, wind down, hover up and
 * hover down, then back to wind up. The hover steps share mAccel: it grows while rising and is not
 * cleared when the descent begins, so the fall first slows the climb and the path forms an arc.
 * Do_JustStarted sets up all timers and randomises the wind-down length once per start.
 */
using AlreNo.Utils;
using AlreNo;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Input;
using AlreNo.Collections;
using AlreNo.LevelData;

namespace FutureDeathArena.Thing.Enemy
{
	class FdThingEnemyDesertHoverCaravan : FdThing
	{

        public const int STEP_IDLE = 0;
        public const int STEP_WIND_UP = 1;
        public const int STEP_SHOOT = 2;
        public const int STEP_WIND_DOWN = 3;
        public const int STEP_HOVER_UP = 4;
        public const int STEP_HOVER_DOWN = 5;

        /// <summary>
        /// Frames spent rising in the current hop. The rise can end by height only after this
        /// exceeds MINIMUM_AIR_TIME.
        /// </summary>
        public int mMinBoostCounter;

        /// <summary>
        /// Index of the next turret shot in the burst, 0 to 2, which picks the shot's horizontal
        /// offset.
        /// </summary>
        public int mBulletCounter;
        public int mStep;
        /// <summary>
        /// Hop direction. It is taken toward the player when the wind-down ends and is kept for the
        /// whole hop.
        /// </summary>
        public int mDirectionX;
        public float mAccel;
        /// <summary>
        /// True while the turret waits out mTimerTurretCooldown between bursts.
        /// </summary>
        public bool mTurretCooldown;

        public OeFrameTimer mTimerWindDown;
        public OeFrameTimer mTimerShoot;
        public OeFrameTimer mTimerWindUp;
        public OeFrameTimer mTimerTurretShoot;
        public OeFrameTimer mTimerTurretCooldown;

        public FdThingEnemyDesertHoverCaravan()
            : base()
        {
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;

            mTimerWindDown = new OeFrameTimer();
            mTimerShoot = new OeFrameTimer();
            mTimerWindUp = new OeFrameTimer();
            mTimerTurretShoot = new OeFrameTimer();
            mTimerTurretCooldown = new OeFrameTimer();


            Get_Kit().mPermEnemyType = 1;

            // The death box is scaled to 125 percent on each axis.
            Get_Kit().mPermDeathBoxPercentage.x = 1.25f;
            Get_Kit().mPermDeathBoxPercentage.y = 1.25f;
        }

            public override void Do_JustStarted()
		    {
			    base.Do_JustStarted();

                mMinBoostCounter = 0;

                mBulletCounter = 0;
                mStep = STEP_IDLE;
                mDirectionX = Get_DirectionToPlayerX();
                mAccel = 0;
                mTurretCooldown = false;

                Do_ResetFrameTimer(mTimerWindUp, Get_TuningAsInt("FRAMES_WIND_UP"));
                Do_ResetFrameTimer(mTimerShoot, Get_TuningAsInt("FRAMES_SHOOT"));
                int windDownBase = Get_TuningAsInt("FRAMES_WIND_DOWN_BASE");
                int windDownBody = Get_TuningAsInt("FRAMES_WIND_DOWN_BODY");
                // The random part is drawn once per start, so every wind-down in this life lasts
                // the same time. That time is FRAMES_WIND_DOWN_BASE plus a seeded value bounded by
                // FRAMES_WIND_DOWN_BODY.
                int windDownRnd = Get_SeededRandom().NextInt(windDownBody);
                Do_ResetFrameTimer(mTimerWindDown, windDownBase + windDownRnd);
                Do_ResetFrameTimer(mTimerTurretShoot, Get_TuningAsInt("FRAMES_TURRET_SHOOT"));
                Do_ResetFrameTimer(mTimerTurretCooldown, Get_TuningAsInt("FRAMES_TURRET_COOLDOWN"));
                
                // The body can't be pushed and carries damage 1 and type 70, the same type value
                // the other desert enemies here set.
                Get_Body().mCannotBePushed = true;
                Get_Body().mType = 70;
                Get_Body().mDamage = 1;


                Do_SetAsEnemy();
		    }

            public float GetSpeed()
            {
                return Get_TuningAsFloat("SPEED");
            }

		    public override void Do_Action()
		    {
			    base.Do_Action();

                // While the kit's death loop runs, nothing else acts, including the turret.
                if (Get_Kit().DeathLoop() == true)
                {
                    return;
                }

                if (Is_CreditsSequence())
                {
                    Do_SetFlipX(true);
                    Do_SetImage(0, 0);
                    return;
                }

                // The turret runs alongside every step except idle, separately from the step
                // machine.
                if (mStep != STEP_IDLE)
                {
                    if (mTurretCooldown == false)
                    {
                        if (mTimerTurretShoot.Update() == true)
                        {
                            int offX = 0;
                            int offY = 0;

                            int dist = 15;

                            // Burst offsets by shot: shot 0 fires from -15 on X, shot 1 from the
                            // centre, and shot 2 from +15.
                            if (mBulletCounter == 0)
                            {
                                offX = -dist;
                            }
                            if (mBulletCounter == 2)
                            {
                                offX = dist;
                            }

                            Do_PlaySound("genEnemyShotWeak");
                            Do_AddParticle("GENENEMYMGUNFLASH", Get_X() + offX, Get_Y() + offY);
                            Do_ShootBullet(true, 0, Get_TuningAsFloat("TURRET_BULLET_SPEED"), offX, offY);

                            mBulletCounter += 1;
                            // After the third shot the counter wraps to 0, and the turret rests
                            // until mTimerTurretCooldown fires.
                            if (mBulletCounter >= 3)
                            {
                                mBulletCounter = 0;
                                mTurretCooldown = true;
                            }
                        }
                    }
                    else
                    {
                        if (mTimerTurretCooldown.Update() == true)
                        {
                            mTurretCooldown = false;
                        }
                    }
                }

                switch (mStep)
                {
                    case STEP_IDLE:
                        {
                            Do_SetImage(0, 0);
                            mStep = Do_DefaultIdleRoutine(mStep, STEP_WIND_UP, Get_Kit());
                            break;
                        }
                    case STEP_WIND_UP:
                        {
                            Do_SetImage(0, 1);
                            if (mTimerWindUp.Update() == true)
                            {
                                mStep = STEP_SHOOT;
                            }
                            break;
                        }
                    case STEP_SHOOT:
                        {
                            if (mTimerShoot.Update() == true)
                            {
                                int offX = 0;
                                int offY = 7;

                                Do_AddParticle("GENENEMYMGUNFLASH", Get_X() + (Get_FacingDirection() * offX), Get_Y() +offY);
                                Do_PlaySound("genEnemyShotGreater");
                                Do_SetImage(0, 0);
                                // offX is 0, so the big bullet leaves from 7 on Y whichever way
                                // the body faces. The bullet passes through baked collision.
                                Do_ShootBullet("OBJECT_BULLET_BIG", true, 0, Get_TuningAsFloat("SPEED_BULLET"), (Get_FacingDirection() * offX), offY).Get_Body().mIgnoreBakedCollision = true;
                                mStep = STEP_WIND_DOWN;
                            }
                            break;
                        }
                    case STEP_WIND_DOWN:
                        {
                            if (mTimerWindDown.Update() == true)
                            {
                                mStep = STEP_HOVER_UP;
                                // The hop direction is chosen here, once per hop.
                                mDirectionX = Get_DirectionToPlayerX();
                            }
                            break;
                        }
                    case STEP_HOVER_UP:
                        {
                            Do_SetImage(0, 2);
                            // Touching the ceiling ends the rise at once. Otherwise the rise ends
                            // only when Y is below the player's Y plus 20 and the minimum air time
                            // has passed.
                            if (Get_Kit().mWasTouchedUp == true)
                            {
                                mStep = STEP_HOVER_DOWN;
                            }
                            else if (Get_Y() < Get_PlayerY() + 20 && mMinBoostCounter > Get_TuningAsInt("MINIMUM_AIR_TIME"))
                            {
                                mStep = STEP_HOVER_DOWN;
                                mMinBoostCounter = 0;
                            }
                            else
                            {
                                // The vertical step is -1 - mAccel, and mAccel rises by
                                // HOVER_ACCEL each frame. The step therefore grows more negative
                                // as the climb goes on.
                                Do_Move(mDirectionX * GetSpeed(), -1 - mAccel);
                                mAccel += Get_TuningAsFloat("HOVER_ACCEL");
                                mMinBoostCounter ++;
                            }


                            break;
                        }
                    case STEP_HOVER_DOWN:
                        {
                            Do_SetImage(0, 0);
                            if (Get_Kit().mWasTouchedDown == true)
                            {
                                Do_PlaySound("genThudBig");
                                Do_AddCameraShakeWhileOnScreen(10, 1, 1, 1, 1, 1);
                                // Landing resets mAccel so the next hop starts with a vertical
                                // step of -1.
                                mStep = STEP_WIND_UP;
                                mAccel = 0;
                            }
                            else
                            {
                                // A ceiling hit while mAccel is still positive means the body is
                                // still climbing. Setting mAccel to -1 makes the next vertical
                                // step -1 - (-1) = 0, so the fall starts from rest.
                                if (Get_Kit().mWasTouchedUp == true && mAccel > 0)
                                {
                                    Do_PlaySound("genThud");
                                    Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1);
                                    mAccel = -1;
                                }
                                
                                // mAccel carries over from the rise and now falls by HOVER_ACCEL.
                                // With HOVER_ACCEL 0.1 and mAccel 2 at the switch, the steps go
                                // -3, -2.9, ... reach 0 on the 31st frame, then turn positive.
                                Do_Move(mDirectionX * GetSpeed(), -1 - mAccel);
                                mAccel -= Get_TuningAsFloat("HOVER_ACCEL");
                            }
                            break;
                        }
                }

                Do_UpdateKit();
		    }
	}
}
