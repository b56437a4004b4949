/*
 * A turret that rolls sideways until it passes the player or hits a wall, then locks its aim on
 * the player and fires until its lifetime runs out, then explodes. Do_JustStarted picks its
 * vertical side from the room centre and hooks ColliderCollision into the bullet collision engine.
 * GoAttack is the single switch from rolling to attacking, reached from either the pass check or
 * the wall callback.
 */
using AlreNo.Thing;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Boss {
    class FdThingBossDefenseRoller : FdThing {
        public const int STEP_ROLLING = 0;
        public const int STEP_ATTACKING = 1;

        public int mDirectionY;
        public int mStep;
        public int mDirectionX;
        public double mAngle;
        public OeFrameTimer mTimerExist;

        public FdThingBossDefenseRoller() : base() {
            mTimerExist = new OeFrameTimer();
        }
        public override void Do_JustStarted() {
            base.Do_JustStarted();
            // A spawn below the room's centre gives -1, and one above or on the centre gives 1.
            // The sprite is flipped to match, and the same sign is passed to every shot.
            mDirectionY = Get_Y() > Get_RoomRectangle().GetCenterY() ? -1 : 1;
            Do_SetFlipY(-mDirectionY);
            mStep = 0;
            mDirectionX = 0;
            mAngle = 0.0;
            Do_ResetFrameTimer(mTimerExist, Get_TuningAsInt("FRAMES_EXISTING"));
            Get_Body().mIgnoreBullets = true;
            Get_Body().mType = 70;
            Get_Body().mCollideWithCollision = ColliderCollision;
            Do_SetAsUsingBulletCollisionEngine();
        }

        /// <summary>
        /// A horizontal hit starts the attack only while the roller is still rolling, and the
        /// method returns true in every case.
        /// </summary>
        public bool ColliderCollision(int x, int y, int width, int height, int myDirectionX, int myDirectionY, int collisionBit, bool isVertical) {
            if (!isVertical && mStep == STEP_ROLLING) {
                GoAttack();
            }
            return true;
        }

        public void GoAttack() {
            // The aim is taken once here, so every later shot goes toward where the player was at
            // this moment.
            mAngle = Get_AngleToPlayer();
            Do_PlaySound("bossDefenseRollerShoot");
            Do_SetImage(0, 1);
            mStep = STEP_ATTACKING;
        }

        public override void Do_Action() {
            base.Do_Action();
            switch (mStep) {
                case STEP_ROLLING:
                    bool touchedWall = false;
                    // The player counts as passed only when they are more than 6 units behind the
                    // roll direction. With mDirectionX at 0, neither check runs and the move is
                    // zero.
                    var FUDGE_DISTANCE = 6;
                    if (mDirectionX == 1) {
                        if (Get_PlayerX() < Get_X() - FUDGE_DISTANCE) {
                            touchedWall = true;
                        }
                    }
                    else if (mDirectionX == -1) {
                        if (Get_PlayerX() > Get_X() + FUDGE_DISTANCE) {
                            touchedWall = true;
                        }
                    }
                    if (touchedWall) {
                        GoAttack();
                    }
                    else {
                        Do_Move(mDirectionX * Get_TuningAsFloat("ROLLING_SPEED"), 0);
                    }
                    break;
                case STEP_ATTACKING:
                    // mTimerExist advances only in this step, so the firing rhythm and the
                    // lifetime both count from the start of the attack. With BULLET_FREQUENCY 10,
                    // a shot goes out whenever the frame count is a multiple of 10; shotgun mode
                    // adds two shots 0.05 to either side of the aim.
                    if (mTimerExist.mCurrentFrame % Get_TuningAsInt("BULLET_FREQUENCY") == 0) {
                        if (Get_TuningAsInt("IS_SHOTGUN") == 1) {
                            Do_ShootBullet(false, mAngle - 0.05f, Get_TuningAsFloat("BULLET_SPEED"), 0, 4 * mDirectionY);
                            Do_ShootBullet(false, mAngle, Get_TuningAsFloat("BULLET_SPEED"), 0, 4 * mDirectionY);
                            Do_ShootBullet(false, mAngle + 0.05f, Get_TuningAsFloat("BULLET_SPEED"), 0, 4 * mDirectionY);
                        }
                        else {
                            Do_ShootBullet(false, mAngle, Get_TuningAsFloat("BULLET_SPEED"), 0, 4 * mDirectionY);
                        }
                    }
                    if (mTimerExist.Update()) {
                        Do_Explode();
                    }
                    break;
            }
        }
    }
}
