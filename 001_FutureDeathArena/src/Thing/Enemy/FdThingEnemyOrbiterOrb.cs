/*
 * An orb summoned by FdThingEnemyOrbiter. Once its idle routine lets it go, it orbits its master
 * at an offset in its own eight-way direction and shoots on a timer. It switches to an attack step
 * in two cases: when it leaves idle with no master, or when it hears its own master's death
 * broadcast. In the attack step it travels in a straight line, reversing each axis it hits and
 * firing one bullet on every collision frame.
 */
using AlreNo.Collision;
using AlreNo.Globals;
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyOrbiterOrb : FdThing
    {
        public const int STEP_IDLE = 0;
        public const int STEP_ORBIT = 1;
        public const int STEP_ATTACK = 2;

        public int mStep;
        /// <summary>
        /// Set on start and cleared only in STEP_ATTACK, so only the first attack frame skips
        /// movement.
        /// </summary>
        public bool mIsFirstFrame;

        public OeFrameTimer mTimerShoot;

        /// <summary>
        /// Unit axis signs (-1, 0 or 1). They set both the orbit slot around the master and the
        /// attack travel direction.
        /// </summary>
        public OePoint mDirection;

        public FdThingEnemyOrbiterOrb()
        {
            mTimerShoot = new OeFrameTimer();
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
            mDirection = new OePoint();
        }

        #region statemachine
        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            mStep = STEP_IDLE;
            mIsFirstFrame = true;
            Do_ResetFrameTimer(mTimerShoot, Get_TuningAsInt("FRAMES_TIME_ORBITING_SHOOT"));
            mTimerShoot.SetToTwoFourths();
            // Random default on each axis. FdThingEnemyOrbiter also assigns mDirection on every
            // orb it builds.
            mDirection.x = Get_RandomBinaryDirection();
            mDirection.y = Get_RandomBinaryDirection();
            Get_Body().mType = 70;
            Get_Body().mDamage = 1;
            Do_SetAsEnemy();
        }

        public void ShootBullet()
        {
            Do_ShootBullet(true, 0, Get_TuningAsFloat("BULLET_SPEED"));
        }

        public override void Do_Action()
        {
            base.Do_Action();
            switch (mStep)
            {
                case STEP_IDLE:
                    {
                        mStep = Do_DefaultIdleRoutine(mStep, STEP_ORBIT, Get_Kit());
                        // An orb leaving idle with no master has nothing to orbit, so it attacks
                        // at once.
                        if (mStep != STEP_IDLE)
                        {
                            if (Get_Master() == null)
                            {
                                mStep = STEP_ATTACK;
                            }
                        }
                    }
                    break;
                case STEP_ORBIT:
                    {
                        if (mTimerShoot.Update())
                        {
                            ShootBullet();
                        }
                        float offset = Get_TuningAsFloat("ORBIT_OFFSET");
                        // Diagonal slots are scaled so their distance matches the straight ones.
                        // For example, an ORBIT_OFFSET of 20 becomes about 14.14 on each axis,
                        // which is still 20 away.
                        if(mDirection.x != 0 && mDirection.y != 0)
                        {
                            offset *= 0.70710f;
                        }
                        float orbitSpeed = Get_TuningAsFloat("ORBIT_SPEED");
                        AlreNo.Thing.OeThing master = Get_Master();
                        if (master != null)
                        {
                            // The target follows the master's current position every frame. If the
                            // master is gone, the orb stays still in this step.
                            Do_MoveSomewhere(master.Get_X() + mDirection.x * offset, master.Get_Y() + mDirection.y * offset, orbitSpeed);
                        }                        
                    }
                    break;
                case STEP_ATTACK:
                    {
                        // Touching on both axes in one frame flips both signs, but still fires
                        // only one bullet.
                        if (Get_Kit().HasTouchedCollisionX() || Get_Kit().HasTouchedCollisionY())
                        {
                            if (Get_Kit().HasTouchedCollisionX())
                            {
                                mDirection.x = -mDirection.x;
                            }
                            if (Get_Kit().HasTouchedCollisionY())
                            {
                                mDirection.y = -mDirection.y;
                            }
                            ShootBullet();
                        }
                        if (!mIsFirstFrame)
                        {
                            float speed = Get_TuningAsFloat("ATTACK_SPEED");
                            Do_Move(mDirection.x * speed, mDirection.y * speed);
                        }
                        else
                        {
                            mIsFirstFrame = false;
                        }
                    }
                    break;
            }

            Do_UpdateKit();
        }

        /// <summary>
        /// Only type 1 messages whose first packet matches this orb's master trigger the attack, so
        /// orbs from other orbiters ignore them. With no master, the message is ignored here.
        /// </summary>
        public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3)
        {
            base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);
            if (type == 1)
            {
                AlreNo.Thing.OeThing master = Get_Master();
                if (master != null)
                {
                    if (packet1 == master.Get_InstanceId())
                    {
                        mStep = STEP_ATTACK;
                    }
                }                
            }            
        }

        #endregion
    }
}
