/*
 * A gravity-free enemy that launches off a surface and slows until its speed turns negative, so it
 * comes back; it then waits before the next launch. Do_JustReset reads the launch direction into
 * mStartingDirection. Do_Action then cycles idle, wait and attack, and calls Jump on every attack
 * frame. Jump moves along the launch axis by BASE_SPEED plus mAccel, drifts toward the player on
 * the other axis by mDirection, and fires one eight-way volley per arc. mAccel and mWait are
 * shared between Jump and the attack step, which clears both when the arc ends.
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
	class FdThingEnemyDesertArcBat : FdThing
	{

        public const int STEP_IDLE = 0;
        public const int STEP_WAIT = 1;
        public const int STEP_ATTACK = 2;

        /// <summary>
        /// Sideways drift step, taken from the player's direction on the axis not used for the
        /// launch. Jump negates it when the body hits something on that axis.
        /// </summary>
        public int mDirection;
        public int mStep;

        /// <summary>
        /// Launch direction filled by Do_LauncherSetup. IsVertical treats any x of 0 as vertical,
        /// and the sign of x or y sets which way each arc starts.
        /// </summary>
        public OePoint mStartingDirection;
        public OeFrameTimer mTimerWait;

        /// <summary>
        /// Added to BASE_SPEED in each Jump and lowered by DECEL every frame. This runs the launch
        /// speed down through zero and turns the bat back.
        /// </summary>
        public float mAccel;
        /// <summary>
        /// Latches after the volley so that an arc fires only one eight-way shot.
        /// </summary>
        public bool mWait;

        public FdThingEnemyDesertArcBat()
            : base()
        {
            mStartingDirection = new OePoint();

            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;

            mTimerWait = new OeFrameTimer();

        }

        // ----------------------------------------------------------------------

            public override void Do_JustReset()
            {
                base.Do_JustReset();

                mStartingDirection.Reset();
                if (!Get_FdExtension().IsCreditsSequence())
                {
                    Do_LauncherSetup(mStartingDirection);

                    // A horizontal launch with x of -1 faces left. Horizontal launches are pushed
                    // 5 units along their launch direction, while vertical launches get no push.
                    if (mStartingDirection.x == -1)
                    {
                        Do_SetFlipX(true);
                        Get_Body().ForceMove(-5, 0);
                    }
                    if (mStartingDirection.x == 1)
                    {
                        Get_Body().ForceMove(5, 0);
                    }
                }
            }

            public override void Do_JustStarted()
		    {
			    base.Do_JustStarted();

                mDirection = 0;
                mStep = 0;
                mAccel = 0;
                mWait = false;
                UpdateDirection();

                Do_ResetFrameTimer(mTimerWait, Get_TuningAsInt("FRAMES_WAIT"));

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

                switch (mStep)
                {
                    case STEP_IDLE:
                    {
                        // The idle routine decides when to move on to STEP_WAIT, and its result is
                        // stored directly as the new step.
                        mStep = Do_DefaultIdleRoutine(mStep, STEP_WAIT, Get_Kit());
                        break;
                    }
                    case STEP_WAIT:
                    {
                        Do_SetImage(0, 0);

                        if (mTimerWait.Update() == true)
                        {
                            // The drift is re-aimed only at launch. It stays fixed for the whole
                            // arc, apart from the bounces in Jump.
                            UpdateDirection();
                            mStep = STEP_ATTACK;
                            // Jump also runs on the launch frame, so the bat moves on the same
                            // frame it leaves STEP_WAIT.
                            Jump();
                        }
                        break;
                    }
                    case STEP_ATTACK:
                    {
                        Do_SetImage(0, 1);

                        bool endJump = false;

                        // Each check looks for a touch on the side opposite the launch direction,
                        // which is where the bat returns once its speed is negative. For example,
                        // x == 1 launches toward +x, and the arc ends on a left-side touch.
                        if (mStartingDirection.y == -1 && Get_Kit().mWasTouchedDown == true)
                        {
                            endJump = true;
                        }
                        if (mStartingDirection.x == 1 && Get_Kit().mWasTouchedLeft == true)
                        {
                            endJump = true;
                        }
                        if (mStartingDirection.y == 1 && Get_Kit().mWasTouchedUp == true)
                        {
                            endJump = true;
                        }
                        if (mStartingDirection.x == -1 && Get_Kit().mWasTouchedRight == true)
                        {
                            endJump = true;
                        }

                        if (endJump == true)
                        {
                            // Both are cleared so the next arc starts again at BASE_SPEED and can
                            // fire again.
                            mAccel = 0;
                            mWait = false;
                            mStep = STEP_WAIT;
                        }
                        else
                        {
                            Jump();
                        }
                        break;
                    }
                }

                Do_UpdateKit();
		    }

            public void UpdateDirection()
            {
                // Vertical launches drift on X and horizontal ones drift on Y, so the drift is
                // always across the launch axis.
                if (IsVertical() == true)
                {
                    mDirection = Get_DirectionToPlayerX();
                }
                else
                {
                    mDirection = Get_DirectionToPlayerY();
                }
            }

            public bool IsVertical()
            {
                if (mStartingDirection.x != 0)
                {
                    return false;
                }

                return true;
            }

            public void Jump()
            {
                // Speed is read before this frame's DECEL is subtracted. With BASE_SPEED 3 and
                // DECEL 0.5 the speeds run 3, 2.5, ... 0. The eighth frame gives -0.5, which
                // reverses the move and fires the volley.
                float speed = Get_TuningAsFloat("BASE_SPEED") + mAccel;

                if (IsVertical() == true)
                {
                    // A touch on the drift axis bounces the drift the other way.
                    if (Get_Kit().HasTouchedCollisionX() == true)
                    {
                        mDirection = -mDirection;
                    }

                    // The launch-axis move takes its sign from mStartingDirection.y, so a negative
                    // speed moves the bat back toward where it started.
                    Do_Move(mDirection, speed * mStartingDirection.y);
                }
                else
                {
                    if (Get_Kit().HasTouchedCollisionY() == true)
                    {
                        mDirection = -mDirection;
                    }

                    Do_Move(speed * mStartingDirection.x, mDirection);
                }
                mAccel -= Get_TuningAsFloat("DECEL");

                // The volley fires on the first frame speed is negative, at the turn of the arc.
                // mWait then blocks repeats until the attack step clears it.
                if (mWait == false)
                {
                    if (speed < 0)
                    {
                        float bulletSpeed = Get_TuningAsFloat("BULLET_SPEED");
                        Do_EightWayShot(bulletSpeed);
                        mWait = true;
                    }
                }
            }

    }
}
