/*
 * A gravity-free enemy that, once its idle routine hands over, flies toward a random spot near the
 * player, winds up, fires once, winds down and returns to idle. UpdateSpot records the start
 * position in mOldPosition and picks mSpot. STEP_MOVE_TO_SPOT ends on arrival or after
 * MAX_DISTANCE_LIMIT of travel from mOldPosition. Three frame timers, sized from tuning in
 * Do_JustStarted, time the remaining phases, and from the move phase on the sprite turns toward
 * the player each frame.
 */
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using FutureDeathArena.Thing.Sys;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyJetpackRobot : FdThing
    {
        public const int STEP_IDLE = 0;
        public const int STEP_MOVE_TO_SPOT = 1;
        public const int STEP_WIND_UP = 2;
        public const int STEP_SHOOT = 3;
        public const int STEP_WIND_DOWN = 4;

        public int mStep;
        public int mDirection;

        public OeVector2 mSpot;
        public OeVector2 mOldPosition;

        public OeFrameTimer mTimerWindUp;
        public OeFrameTimer mTimerShoot;
        public OeFrameTimer mTimerWindDown;

        public FdThingEnemyJetpackRobot()
        {
            mTimerWindUp = new OeFrameTimer();
            mTimerShoot = new OeFrameTimer();
            mTimerWindDown = new OeFrameTimer();

            Do_InitKit();

            Get_Kit().mPermIsIgnoringGravity = true;

            mSpot = new OeVector2();
            mOldPosition = new OeVector2();
        }

        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {
            base.Do_Draw(spriteBatch, delta);

            mDirection = Get_DirectionToPlayerX();
            if (mStep == STEP_IDLE)
            {
                Do_DrawLineOfSight(spriteBatch);
            }
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mStep = STEP_IDLE;
            mDirection = 0;
            mSpot.Reset();
            mOldPosition.Reset();
            Do_ResetFrameTimer(mTimerWindUp, Get_TuningAsInt("FRAMES_WIND_UP"));
            Do_ResetFrameTimer(mTimerShoot, Get_TuningAsInt("FRAMES_SHOOT"));
            Do_ResetFrameTimer(mTimerWindDown, Get_TuningAsInt("FRAMES_WIND_DOWN"));

            Get_Body().mIgnoreBakedCollision = false;

            Do_SetAsEnemy();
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
                    Do_IdleCircle(.1f, false, true, 2);
                    mStep = Do_DefaultIdleRoutine(mStep, STEP_MOVE_TO_SPOT, Get_Kit());
                    // A new spot is picked on the frame the idle routine hands over, so travel is
                    // measured from the current position.
                    if (mStep != STEP_IDLE)
                    {
                        Do_SetImage(0, 1);
                        UpdateSpot();
                    }
                    break;
                case STEP_MOVE_TO_SPOT:
                    // The sprite is flipped whenever the player is not to the left.
                    Do_SetFlipX(Get_DirectionToPlayerX() != OeConstants.DIRECTION_LEFT);
                    Do_SetImage(0, 1);
                    float speed = Get_TuningAsFloat("SPEED");
                    float maxDistance = Get_TuningAsFloat("MAX_DISTANCE_LIMIT");
                    // Travel is capped by straight-line distance from where the move began, so the
                    // move also ends if the spot lies farther away than the cap.
                    if (Get_DistanceToSomewhere(mOldPosition.x, mOldPosition.y) >= maxDistance)
                    {
                        mStep = STEP_WIND_UP;
                    }
                    else if (Do_MoveSomewhere(mSpot.x, mSpot.y, speed))
                    {
                        mStep = STEP_WIND_UP;
                    }
                    break;
                case STEP_WIND_UP:
                    Do_SetFlipX(Get_DirectionToPlayerX() != OeConstants.DIRECTION_LEFT);
                    Do_SetImage(0, 2);
                    if (mTimerWindUp.Update())
                    {
                        mStep = STEP_SHOOT;
                    }
                    break;
                case STEP_SHOOT:
                    Do_SetFlipX(Get_DirectionToPlayerX() != OeConstants.DIRECTION_LEFT);
                    // Nothing fires until mTimerShoot reports done; then one shot goes out and the
                    // step moves on, so each cycle fires exactly once.
                    if (mTimerShoot.Update())
                    {
                        Do_SetImage(0, 3);
                        // The muzzle sits 12 ahead along the facing direction and 2 up, and both
                        // the flash and the bullets use it.
                        int bulletOffsetX = 12;
                        int bulletOffsetY = -2;
                        Do_PlaySound(SOUND_GEN_ENEMY_SHOT_WEAK);
                        Do_AddParticle(PARTICLE_GEN_ENEMY_MACHINE_GUN_FLASH, Get_X() + Get_FacingDirection() * bulletOffsetX,
                        Get_Y() + bulletOffsetY);

                        float bulletSpeed = Get_TuningAsFloat("BULLET_SPEED");
                        // A tuning value of exactly 1 selects a spread of SPREAD_WIDTH; any other
                        // value fires a single bullet.
                        if (Get_TuningAsInt("BULLET_IS_SPREAD") == 1)
                        {
                            Do_ShotgunShot(Get_TuningAsInt("SPREAD_WIDTH"), bulletSpeed,
                            Get_FacingDirection() * bulletOffsetX, bulletOffsetY);
                        }
                        else
                        {
                            Do_ShootBullet(true, 0, bulletSpeed, Get_FacingDirection() * bulletOffsetX, bulletOffsetY);
                        }

                        mStep = STEP_WIND_DOWN;
                    }
                    break;
                case STEP_WIND_DOWN:
                    Do_SetFlipX(Get_DirectionToPlayerX() != OeConstants.DIRECTION_LEFT);
                    // The idle sprite returns once the wind-down timer is past half.
                    if (mTimerWindDown.GetPercentage() > .5f)
                    {
                        Do_SetImage(0, 0);
                    }
                    // Going back to STEP_IDLE runs the idle routine again before the next move.
                    if (mTimerWindDown.Update())
                    {
                        mStep = STEP_IDLE;
                        UpdateSpot();
                    }
                    break;
            }

            Do_UpdateKit();
        }

        /// <summary>
        /// Stores the current position as the travel origin, then asks Get_RandomValidSpot to fill
        /// mSpot. The player is the anchor, with the spot between MIN_DISTANCE_TO_ANCHOR and
        /// MAX_DISTANCE_TO_ANCHOR from it, and the tuned MIN_DISTANCE_TO_CURRENT_SPOT is passed as
        /// well.
        /// </summary>
        public void UpdateSpot()
        {
            mOldPosition.x = Get_X();
            mOldPosition.y = Get_Y();
            Get_RandomValidSpot(mSpot, false, false, true, Get_PlayerX(), Get_PlayerY(),
            Get_TuningAsInt("MIN_DISTANCE_TO_ANCHOR"), Get_TuningAsInt("MAX_DISTANCE_TO_ANCHOR"),
            Get_TuningAsInt("MIN_DISTANCE_TO_CURRENT_SPOT"), -1);
        }
    }
}
