/*
 * An orb enemy that moves in a circle with four shields held 50 units out on each side, and shoots
 * at the player after keeping line of sight. Do_JustStarted summons the shields and keeps them in
 * mShields. Each frame, Do_Action moves the orb along its circle and moves every shield by the
 * orb's velocity so the formation keeps its shape. The death callback set in the constructor marks
 * every shield complete when the orb dies.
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
    class FdThingEnemyDesertDefenseOrb : FdThing
    {
        public const int STEP_IDLE = 0;
        public const int STEP_WAIT = 1;
        public const int STEP_ATTACK = 2;

        public int mStep;

        public float mDegree;

        public OeFrameTimer mTimerShoot;

        /// <summary>
        /// Shields summoned in Do_JustStarted. The list is cleared and refilled on each start, so
        /// it holds only the four newest shields.
        /// </summary>
        public OeList<OeThing> mShields;

        public FdThingEnemyDesertDefenseOrb()
            : base()
        {
            mShields = new OeList<OeThing>();

            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;

            // Links the shields to the orb's death: the kit calls Callback, which completes each
            // shield in mShields.
            Get_Kit().mCallbackOnDeath = new OeThingKitBase.Callback(Callback);

            mTimerShoot = new OeFrameTimer();
        }

        public void Callback(object caller)
        {
            for (int i = 0; i < mShields.Count; ++i)
            {
                mShields[i].Do_SetComplete();
            }
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mShields.Clear();

            // One shield per side. i of 0 gives (+50, 0), 1 gives (-50, 0), 2 gives (0, +50) and 3
            // gives (0, -50) from the orb's position.
            for (int i = 0; i < 4; ++i)
            {
                int offX = 0;
                int offY = 0;

                int dist = 50;
                int distV = 50;

                if (i == 0)
                {
                    offX = dist;
                }
                if (i == 1)
                {
                    offX = -dist;
                }
                if (i == 2)
                {
                    offY = distV;
                }
                if (i == 3)
                {
                    offY = -distV;
                }

                OeThing shield = Do_BuildSummon(Get_X() + offX, Get_Y() + offY, true, null, "ENEMY_DESERT_DEFENSE_ORB_SHIELD");
                // The left shield is mirrored. The two on the Y axis are rotated 90 and 270
                // degrees, and their bodies are flipped to match.
                if (i == 1)
                {
                    shield.Do_SetFlipX(!shield.Is_FlipX());
                }
                if (i == 2)
                {
                    shield.Rotation = 90;
                    shield.Get_Body().FlipBody();
                }
                if (i == 3)
                {
                    shield.Rotation = 270;
                    shield.Get_Body().FlipBody();
                }

                //
                // Extremely big hack.  The shield should be grabbed from get bodyextents.
                //

                shield.Get_Body().mType = 70;
                // Shields ignore baked level collision, as the orb's own body does further down.
                // The shields and the orb then take the same moves each frame and keep their
                // offsets.
                shield.Get_Body().mIgnoreBakedCollision = true;
                Do_AddSummon(shield);

                mShields.Add(shield);
            }

            mStep = STEP_IDLE;

            mDegree = 0;

            Do_ResetFrameTimer(mTimerShoot, Get_TuningAsInt("FRAMES_SHOOT"));

            Get_Body().mIgnoreBakedCollision = true;

            Do_SetAsEnemy();
        }

        public override void Do_Action()
        {
            base.Do_Action();

            switch (mStep)
            {
                case STEP_IDLE:
                    {
                        mStep = Do_DefaultIdleRoutine(mStep, STEP_WAIT, Get_Kit());
                        break;
                    }
                case STEP_WAIT:
                    {
                        // mDegree advances by DEGREE_ADD each frame, so the orb goes round a
                        // RADIUS-sized circle at a steady angular rate.
                        Do_MoveCircle(this, mDegree, 0, Get_TuningAsFloat("RADIUS"));
                        mDegree += Get_TuningAsFloat("DEGREE_ADD");

                        // Each shield copies the orb's velocity for this frame instead of running
                        // its own circle, which keeps it at its fixed offset.
                        for (int i = 0; i < mShields.Count; ++i)
                        {
                            mShields[i].Get_Body().Move(Get_Body().GetVelocityX(), Get_Body().GetVelocityY());
                        }

                        if (Is_InLineOfSightWithPlayer() == true)
                        {
                            // The orb shakes as a warning once the shot timer passes 75 percent,
                            // and the shot clears the shake.
                            if (mTimerShoot.GetPercentage() > 0.75f)
                            {
                                Do_RandomShake(0, 2);
                            }
                            if (mTimerShoot.Update() == true)
                            {
                                Do_ClearShake(0);
                                Do_ShootBullet(true, 0, Get_TuningAsFloat("BULLET_SPEED"));
                            }
                        }
                        else
                        {
                            Do_ClearShake(0);
                            // Losing sight resets the shot timer, so a shot needs an unbroken
                            // stretch of line of sight.
                            mTimerShoot.Reset();
                        }
                        break;
                    }
                case STEP_ATTACK:
                    {
                        break;
                    }
            }

            Do_UpdateKit();

        }
    }
}
