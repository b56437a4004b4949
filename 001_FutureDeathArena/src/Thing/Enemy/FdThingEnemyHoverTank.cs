/*
 * A gravity-free, unpushable enemy that repeats a fixed cycle once its idle routine hands over:
 * rise while firing sideways, pause, slide toward the player, pause, drop to the ground with a
 * thud, pause, and rise again. mStep selects the phase in Do_Action. mAccel holds the speed built
 * up in the current phase and is cleared at each phase change. The three pause lengths come from
 * tuning in Do_JustStarted.
 */
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using FutureDeathArena.Thing.Sys;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyHoverTank : FdThing
    {
        public const int STEP_IDLE = 0;
        public const int STEP_HOVER_UP = 1;
        public const int STEP_HOVER_OVER = 2;
        public const int STEP_FALL = 3;
        public const int STEP_WAIT_AFTER_GROUND = 4;

        public const int STEP_WAIT_BEFORE_DOWN = 5;
        public const int STEP_WAIT_BEFORE_HORIZ_HOVER = 6;

        public int mStep;
        public float mAccel;
        public OeFrameTimer mTimerWaitAfterDown;

        public OeFrameTimer mTimerWaitBeforeDown;
        public OeFrameTimer mTimerWaitBeforeHorizHover;

        public FdThingEnemyHoverTank()
        {
            Do_InitKit();

            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mPermEnemyType = 1;

            Get_Kit().mPermDeathBoxPercentage.x = 1.25f;
            Get_Kit().mPermDeathBoxPercentage.y = 1.25f;

            mTimerWaitAfterDown = new OeFrameTimer();

            mTimerWaitBeforeDown = new OeFrameTimer();
            mTimerWaitBeforeHorizHover = new OeFrameTimer();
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

            mStep = STEP_IDLE;
            mAccel = 0;

            Do_ResetFrameTimer(mTimerWaitBeforeDown, Get_TuningAsInt("FRAMES_WAIT_BEFORE_DOWN"));
            Do_ResetFrameTimer(mTimerWaitAfterDown, Get_TuningAsInt("FRAMES_WAIT_AFTER_GROUND"));

            Do_ResetFrameTimer(mTimerWaitBeforeHorizHover, Get_TuningAsInt("FRAMES_WAIT_BEFORE_HORIZ_HOVER"));

            Do_SetAsEnemy();

            Get_Body().mCannotBePushed = true;
        }

        public override void Do_Action()
        {
            base.Do_Action();

            // While the kit's death loop runs it replaces all behaviour, including the kit update
            // at the end.
            if (Get_Kit().DeathLoop())
            {
                return;
            }

            // During the credits the tank holds a fixed pose and skips the step machine.
            if (Is_CreditsSequence())
            {
                Do_SetFlipX(true);
                Do_SetImage(0, 3);
                return;
            }

            switch (mStep)
            {
                case STEP_IDLE:
                    Do_SetImage(0, 0);
                    mStep = Do_DefaultIdleRoutine(mStep, STEP_HOVER_UP, Get_Kit());
                    break;
                case STEP_HOVER_UP:
                    Do_SetImage(0, 1);
                    // Negative Y is up (rising moves by -1 - mAccel). The rise ends once the tank
                    // is more than UPPER_OFFSET above the player, or as soon as it bumps a
                    // ceiling. For example, a player at y 200 with offset 64 stops the rise once
                    // the tank's y is below 136.
                    if (Get_PlayerY() - Get_TuningAsInt("UPPER_OFFSET") > Get_Y() || Get_Kit().mWasTouchedUp)
                    {
                        mStep = STEP_WAIT_BEFORE_HORIZ_HOVER;
                        mAccel = 0;
                        break;
                    }

                    // Every 6 level frames one bullet goes left and one right, each starting 24
                    // out on its side.
                    if (Is_LevelFrameCountModulo(6, 0))
                    {
                        Do_ShootBullet("OBJECT_BULLET_OVAL", -1, 0, Get_TuningAsFloat("BULLET_SPEED"), -24, 0);
                        Do_ShootBullet("OBJECT_BULLET_OVAL", 1, 0, Get_TuningAsFloat("BULLET_SPEED"), 24, 0);
                    }
                    // Rising speed starts at 1 and grows by UP_ACCEL every frame, with no cap in
                    // this phase.
                    Do_Move(0, -1 - mAccel);
                    mAccel = mAccel + Get_TuningAsFloat("UP_ACCEL");
                    break;
                case STEP_WAIT_BEFORE_HORIZ_HOVER:
                    if(mTimerWaitBeforeHorizHover.Update())
                    {
                        mStep = STEP_HOVER_OVER;
                    }
                    break;
                case STEP_HOVER_OVER:
                    // The slide ends within 10 of the player horizontally or on touching a wall.
                    // Until then, speed toward the player is 1 + mAccel, growing by HORIZ_ACCEL
                    // per frame (1, 1.1, 1.2 with 0.1).
                    if (Get_DistanceToPlayerX() < 10 || Get_Kit().HasTouchedCollisionX())
                    {
                        mStep = STEP_WAIT_BEFORE_DOWN;
                        mAccel = 0;
                    }
                    else
                    {
                        if (Get_DirectionToPlayerX() < 0)
                        {
                            Do_SetImage(0, 2);
                        }
                        else
                        {
                            Do_SetImage(0, 3);
                        }
                        Do_Move((Get_DirectionToPlayerX() * (1 + mAccel)), 0);
                        mAccel = mAccel + Get_TuningAsFloat("HORIZ_ACCEL");
                    }
                    break;
                case STEP_WAIT_BEFORE_DOWN:
                    Do_SetImage(0, 1);
                    if (mTimerWaitBeforeDown.Update())
                    {
                        mStep = STEP_FALL;
                    }
                    break;

                case STEP_FALL:
                    Do_SetImage(0, 0);
                    // Landing resets mAccel, shakes the camera and starts the after-ground pause.
                    // Until then, fall speed is 1 + mAccel, growing by DOWN_ACCEL.
                    if (Get_Kit().mWasTouchedDown)
                    {
                        mAccel = 0;
                        Do_PlaySound("genThudBig");
                        Do_AddCameraShakeWhileOnScreen(10, 1, 1, 1, 1, 1f);
                        mStep = STEP_WAIT_AFTER_GROUND;
                    }
                    else
                    {
                        Do_Move(0, 1 + mAccel);
                        mAccel = mAccel + Get_TuningAsFloat("DOWN_ACCEL");
                    }
                    break;

                case STEP_WAIT_AFTER_GROUND:
                    // After this pause the cycle restarts from the rise, never from idle.
                    if (mTimerWaitAfterDown.Update())
                    {
                        mStep = STEP_HOVER_UP;
                    }
                    break;
            }
            Do_UpdateKit();
        }
    }
}
