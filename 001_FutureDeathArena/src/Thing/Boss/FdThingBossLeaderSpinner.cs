/*
 * Ring attack that, on start, summons a tuned number of spheroids tagged 0 to N-1 and places them
 * evenly on a circle around itself. Do_Action runs three steps: while starting, the ring follows
 * the player and rotates; while stopped, it follows without rotating; then it records the player's
 * position and sends every spheroid toward that point with growing acceleration. When all
 * spheroids report arrival, they are destroyed and the spinner completes. Spheroids are always
 * looked up by tag, so the tags set at start link the spawn loop, the ring update, the attack and
 * Callback.
 */
using AlreNo.Thing;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Boss
{
    class FdThingBossLeaderSpinner : FdThing
    {
        public const int STEP_STARTING = 0;
        public const int STEP_STOPPED = 1;
        public const int STEP_ATTACK = 2;

        public int mDegree;
        public int mStep;
        public int mCounter;
        public float mAccel;
        public OeVector2 mVec;

        /// <summary>
        /// Gives the angular spacing in whole degrees, so SPHEROIDS_AMOUNT must be positive. With 4
        /// spheroids the step is 90; with 7 it is 51 because of integer division, which leaves a
        /// 54-degree last gap.
        /// </summary>
        public int GetDiff() { return 360 / GetMagicAmount(); }
        public int GetRadiusAmount() { return Get_TuningAsInt("SPHEROIDS_RADIUS"); }
        public int GetMagicAmount() { return Get_TuningAsInt("SPHEROIDS_AMOUNT"); }

        public FdThingBossLeaderSpinner()
        {
            mVec = new OeVector2();
        }

        public void Callback(object caller)
        {
            int amount = GetMagicAmount();
            for (int i = 0; i < amount; i++)
            {
                Destroy(i);
            }
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mDegree = 0;
            mStep = STEP_STARTING;
            mCounter = 0;
            mAccel = 0;
            mVec.Reset();

            Get_Body().mIgnoreBakedCollision = false;
            Get_Body().mCannotBePushed = true;
            Get_Body().mIgnoreAllCollision = true;

            int amount = GetMagicAmount();

            for (int i = 0; i < amount; i++)
            {
                OeThing thing = Do_BuildSummon(GetTargetX(i), GetTargetY(i), true, null, "BOSS_LEADER_SPHEROID");
                thing.Do_SetTag(i);
                thing.Get_Body().mIgnoreBakedCollision = true;
                thing.Get_Body().mIgnoreBullets = true;
                Do_AddSummon(thing);
            }

            Do_PlaySound("bossLeaderSwordSpawn");
            Do_SetAsEnemy();
        }

        public override void Do_Action()
        {
            base.Do_Action();

            if (mStep == STEP_STARTING || mStep == STEP_STOPPED)
            {   
                // While the ring is forming or paused, the spinner is pinned to the player, so the
                // circle is laid out around the player's position.
                Get_Body().ForcePosition(Get_PlayerX(), Get_PlayerY());

                int amount = GetMagicAmount();
               
                for (int i = 0; i < amount; i++)
                {
                    OeThing thing = Get_SummonByTag(i);

                    if (thing != null)
                    {
                        // Moves each spheroid by the difference between its ring slot and its
                        // current position, which places it on its slot for the current mDegree.
                        thing.Get_Body().Move((GetTargetX(i) - thing.Get_X()), (GetTargetY(i) - thing.Get_Y()));
                    }
                }
            }
            
            switch (mStep)
            {
                case STEP_STARTING:

                    mDegree += Get_TuningAsInt("ROTATION_SPEED");

                    // The counter is compared before it is incremented, so the rotation step is
                    // added ROTATION_TIME + 1 times before the switch.
                    if (mCounter >= Get_TuningAsInt("ROTATION_TIME"))
                    {
                        mStep = STEP_STOPPED;
                        mCounter = 0;
                    }
                    else
                    {
                        mCounter++;
                    }
                    break;

                case STEP_STOPPED:

                    if (mCounter >= Get_TuningAsInt("STOP_TIME"))
                    {
                        mAccel = Get_TuningAsFloat("STARTING_ACCEL");
                        // The target is fixed here, so the spheroids fly to where the player stood
                        // on this frame, not to where the player moves afterward.
                        mVec.x = Get_PlayerX();
                        mVec.y = Get_PlayerY();

                        mStep = STEP_ATTACK;
                        mCounter = 0;
                    }
                    else
                    {
                        mCounter++;
                    }
                    break;

                case STEP_ATTACK:

                    int amount = GetMagicAmount();
                    bool haveAllArrived = true;

                    for (int i = 0; i < amount; i++)
                    {
                        OeThing thing = Get_SummonByTag(i);

                        if (thing.Do_MoveSomewhere(mVec.x, mVec.y, mAccel) == false)
                        {
                            haveAllArrived = false;

                            // The multiplier is applied once for each spheroid still moving. With
                            // three spheroids that have not arrived, mAccel grows by ACCEL_MUL
                            // cubed in a single frame.
                            mAccel *= Get_TuningAsFloat("ACCEL_MUL");
                        }
                    }

                    if (haveAllArrived == true)
                    {
                        Do_DestroySummons();
                        Do_SetComplete();
                    }
                    break;
            }
        }

        public int GetLocation(int i)
        {
            return i % GetMagicAmount();
        }

        public float GetTargetX(int i)
        {
            // For example, with radius 32, mDegree 0 and slot 1 of 4, the angle is 90, so the
            // offset is 0 in X and 32 in Y.
            float divX = (float)OeMath.Cos(OeMath.ToRadians(mDegree + (GetLocation(i) * GetDiff()))) * GetRadiusAmount();

            return Get_X() + divX;
        }

        public float GetTargetY(int i)
        {
            float divY = (float)OeMath.Sin(OeMath.ToRadians(mDegree + (GetLocation(i) * GetDiff()))) * GetRadiusAmount();

            return Get_Y() + divY;
        }

        void Destroy(int i)
        {
            OeThing thing = Get_SummonByTag(i);
            
            if (thing != null) 
            { 
                thing.Do_SetComplete(); 
            }
        }
    }
}
