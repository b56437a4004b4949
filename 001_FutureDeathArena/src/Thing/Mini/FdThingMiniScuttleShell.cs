/*
 * Moves a shell spawned by the mini-boss straight up or down. On start it picks a vertical
 * direction from where its master sits against the camera center, and each frame it scales its
 * speed by a tuning factor up to a cap. Its body's collision callback can bounce it once when
 * tuning enables it; otherwise it fires an optional bullet, explodes and completes.
 */
using AlreNo.Collision;
using AlreNo.Utils;
namespace FutureDeathArena.Thing.Mini
{
    class FdThingMiniScuttleShell : FdThing
    {
        public int mDirectionY;
        public float mCurrentVel;
        /// <summary>
        /// Set after the first bounce, so it marks that the bounce has already been used.
        /// </summary>
        public bool mIsFirst;

        public FdThingMiniScuttleShell()
        {

        }

        public void CallbackExplosion(object o)
        {
            Do_ExploderExplode();
        }

        /// <summary>
        /// Wall callback. The first hit with two bounces enabled reverses direction and keeps the
        /// speed; any other hit explodes and disables the body. It returns true in both cases.
        /// </summary>
        public bool CollidedWithCollision(int x, int y, int width, int height, int directionX, int directionY, int collisionBit, bool isVertical)
        {
            //if not first, and double bounce enabled
            if (!mIsFirst && Get_TuningAsInt("DOES_TWO_BOUNCES") == 1)
            {
                Do_PlaySound(FdDataSounds.ENEMYWALKERRETALIATORREFLECT);

                mDirectionY = -mDirectionY;
                Do_SetFlipY(-mDirectionY);

                if (Get_TuningAsInt("SHOOTS_BULLET_ON_FIRST_COLLIDE") == 1)
                {
                    Do_ShootBullet(true, 0, Get_TuningAsFloat("FIRST_BULLET_SPEED"));
                }

                mIsFirst = true;

                return true;
            }

            if (Get_TuningAsInt("SHOOTS_BULLET_ON_SECOND_COLLIDE") == 1)
            {
                Do_ShootBullet(true, 0, Get_TuningAsFloat("SECOND_BULLET_SPEED"));
            }
            
            Do_Explode();
            Destroy();

            return true;
        }

        private void Destroy()
        {
            Do_SetComplete();
            Get_Body().mIsDisabled = true;
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mDirectionY = 0;
            if (Get_Master() != null)
            {
                // Shells below the camera center get -1 and others get 1; with no master the
                // direction stays 0 and the shell does not move.
                mDirectionY = Get_Master().Get_Y() > Get_Camera().GetCenterY() ? -1 : 1;
            }
            // Speed grows by multiplying. Example with ACCEL 1.1: .1, .11, .121 and so on, passing
            // 1 after about 25 frames.
            mCurrentVel = .1f;

            mIsFirst = false;

            Get_Body().mCannotBePushed = true;
            Get_Body().mIgnoreBullets = true;
            Get_Body().mIsBullet = true;
            Get_Body().mUsesSmallerHurtbox = true;

            Get_Body().mCollideWithCollision = CollidedWithCollision;
            Get_Body().mType = FdBodyTypes.DAMAGE_INVINCIBLE_SHEILD;

            Do_SetFlipY(-mDirectionY);
        }

        public override void Do_Action()
        {
            base.Do_Action();

            float accel = Get_TuningAsFloat("ACCEL");
            float maxspeed = Get_TuningAsFloat("MAX_SPEED");

            mCurrentVel = OeMath.Min(mCurrentVel * accel, maxspeed);

            if(mCurrentVel < 1)
            {
                Do_SetAnimationTimeLimit(0, 0, 10);
            }

            if(mCurrentVel > 1 && mCurrentVel < 2)
            {
                Do_SetAnimationTimeLimit(0, 0, 6);
            }

            if (mCurrentVel > 2 && mCurrentVel < 4)
            {
                Do_SetAnimationTimeLimit(0, 0, 3);
            }

            Do_Move(0, mDirectionY * mCurrentVel);
        }
    }
}
