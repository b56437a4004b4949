/*
 * A bullet shared by several thing names, whose behaviour is configured through public fields
 * after it starts. Do_JustStarted resets every field, with -1 meaning a limit is off, and
 * registers the two collision callbacks. Each Do_Action handles several steps in order: delayed
 * completion, restoring baked collision, refreshing the attack id, enemy lifetime, player despawn,
 * name-based trails, off-screen removal and a start delay. It then moves by one of several modes
 * and applies acceleration afterwards. Collisions either reflect the bullet or route to Destroy,
 * which disables the body, runs mCallbackOnDeath and sets image phase Int32.MinValue.
 */
using System;
using FutureDeathArena.Thing.Sys;
using AlreNo;
using AlreNo.Collision;
using AlreNo.Globals;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Object {
    class FdThingObjectBullet : FdThing {


        /// <summary>
        /// Frames spent in delayed completion; 0 marks the first such frame, when the impact image
        /// is chosen.
        /// </summary>
        public int mCounterCompletion;
        /// <summary>
        /// Frames left before baked collision is turned back on; 0 means no countdown is running.
        /// </summary>
        public int mCounterRestoreBakedCollision;

        /// <summary>
        /// Frame interval for stamping a fresh attack id on the body; -1 disables it.
        /// </summary>
        public int mRefreshAttackIdMax;
        public int mRefreshAttackIdCurrent;

        /// <summary>
        /// Bounces so far and the bounce limit; -1 for mMaxReflects means no limit.
        /// </summary>
        public int mReflectCounter;
        public int mMaxReflects;

        /// <summary>
        /// Frames left before an enemy bullet destroys itself; -1 disables it.
        /// </summary>
        public int mEnemyBulletTimeLife;

        public int mPasses;
        public int mDelay;

        /// <summary>
        /// Frames elapsed and the limit for player bullet despawn; -1 for the limit disables it.
        /// </summary>
        public int mPlayerBulletDespawnCounter;
        public int mPlayerBulletDespawnMax;

        /// <summary>
        /// Added on top of mSpeed; it changes by mAccel after each moving frame.
        /// </summary>
        public float mCurrentAccel;
        public float mAccel;
        public float mAccelLimit;
        public float mDirectionX;
        public float mDirectionY;
        public float mSpeed;

        public bool mIsDecel;
        public bool mIsChampionBullet;
        public bool mIsAttackingClosestEnemy;

        //When wanting to destroy bullet visually in instance when it matters
        public bool mIsComplete;

        //Needed for champions
        public bool mOnlyCollisionCollidesDestroy;

        public bool mIsReflecting;
        public bool mIsSuperBullet;
        public bool mIsTargetMaster;

        /// <summary>
        /// A non-zero value switches movement to heading for this point, or for the master when
        /// mIsTargetMaster is set.
        /// </summary>
        public OeVector2 mTargetPosition;

        public OeGlobals.Callback mCallbackOnDeath;

        protected int _mType;
        /// <summary>
        /// Makes the first Do_Action after starting skip movement.
        /// </summary>
        protected bool _mIsFirstFrame;

        public FdThingObjectBullet() {
            mTargetPosition = new OeVector2();
        }

        #region OTA Event Methods

        public override void Do_JustStarted() {
            base.Do_JustStarted();

            mCounterCompletion = 0;
            mCounterRestoreBakedCollision = 0;

            mRefreshAttackIdMax = -1;
            mRefreshAttackIdCurrent = 0;
            mReflectCounter = 0;
            mMaxReflects = -1;

            mEnemyBulletTimeLife = -1;

            mPasses = 0;
            mDelay = 0;

            mPlayerBulletDespawnCounter = 0;
            mPlayerBulletDespawnMax = -1;

            mCurrentAccel = 0.0f;
            mAccel = 0.0f;
            mAccelLimit = 0.0f;
            mDirectionX = 0.0f;
            mDirectionY = 0.0f;
            mSpeed = 0.0f;
            mIsDecel = false;
            mIsChampionBullet = false;
            mIsAttackingClosestEnemy = false;
            mIsComplete = false;

            mOnlyCollisionCollidesDestroy = false;
            mIsReflecting = false;
            mIsSuperBullet = false;

            mIsTargetMaster = false;

            mTargetPosition.Reset();
            mCallbackOnDeath = null;

            _mType = 0;
            _mIsFirstFrame = true;

            Get_Body().mCannotBePushed = true;
            Get_Body().mIgnoreBullets = true;
            Get_Body().mIsBullet = true;
            Get_Body().mUsesSmallerHurtbox = true;

            Get_Body().mCollideWithBody = CollidedWithBody;
            Get_Body().mCollideWithCollision = CollidedWithCollision;
        }

        public void CallbackExplosion(object o) {
            Do_ExploderExplode();
        }

        public void CallbackExplosionChamp(object o) {
            // The explosion's body gets type -125, this bullet's attack id as its tag, and
            // DAMAGE_SUPER damage when the gun power-up is held, otherwise DAMAGE.
            OeThing anExplosion = Do_ExploderExplode();
            
            anExplosion.Get_Body().mType = -125;
  
            
            anExplosion.Get_Body().mDamage = (FdGameStatus.Current().HAS_POWER_UP_GUN) ? Get_GlobalTuningAsInt("DAMAGE_SUPER") : Get_GlobalTuningAsInt("DAMAGE");

            anExplosion.Get_Body().mIntTag = Get_AttackId();

            if (Get_GlobalTuningAsInt("HURTS_SELF") == 1) {
                ((FdThingObjectExplosion)anExplosion).mIsAlternatingDamage = true;
            }
        }

        public bool CollidedWithCollision(int x, int y, int width, int height, int directionX, int directionY, int collisionBit, bool isVertical) {

            // Reflecting bullets bounce off collision instead of being destroyed.
            if (mIsReflecting) {
                HandleReflecting(isVertical);

                return true;
            }

            // Uses delayed completion so the impact image can play first.
            Destroy(false, false);

            return true;
        }

        public void HandleReflecting(bool isVertical) {
            // A horizontal hit flips X; a vertical hit flips Y.
            if (!isVertical) {
                mDirectionX = -mDirectionX;
            } else {
                mDirectionY = -mDirectionY;
            }

            // Checked after the flip. With mMaxReflects 2, bounces at counters 0 and 1 succeed,
            // and the one at counter 2 destroys the bullet.
            if (mReflectCounter >= mMaxReflects && mMaxReflects != -1) {
                Destroy(true, false);

                return;
            }

            // Each successful bounce stamps the body with a new attack id.
            Get_Body().mIntTag = Get_AttackId();
            mReflectCounter++;
        }

        public void CollidedWithBody(OeBody body1, OeBody body2, int directionX, int directionY, int otherDirectionX, int otherDirectionY, bool isVertical) {

            // Bodies are ignored entirely, so only collision callbacks can destroy this bullet.
            if (mOnlyCollisionCollidesDestroy) {
                return;
            }

            if (mIsReflecting) {
                // While reflecting, only bodies with mPushes cause a bounce; other bodies leave
                // the bullet untouched.
                if (body2.mPushes) {
                    HandleReflecting(isVertical);
                }

                return;
            }

            // Hits on an invincible player are ignored and the bullet stays alive.
            if (Get_Player() != null && body2 == Get_Player().Get_Body()) {
                if (Get_FdPlayer().mIsInvincible == true )
                    return;
            }

            // Hit feedback is shown for things whose body type is not -125, and for any bullet
            // body; in every case the bullet is destroyed below.
            if ((body2.mType != -125 && body2.GetThing() != null) || body2.mIsBullet) {
                bool hasSuccess = body2.mIsDisplayingHitSuccess;

                FdThingKitBasicEnemy kit = ((FdThing)body2.GetThing()).Get_Kit();

                // A main body with a kit uses the kit's invincibility; extra bodies and things
                // without a kit use mIsDisplayingHitSuccess.
                if (kit != null && !body2.mIsExtraBody)
                    hasSuccess = kit.mIsInvincible == false;

                if (hasSuccess) {
                    Do_AddParticle("HITSPARKPLAYERMGUN");
                    Do_SetImage(0, int.MinValue);
                } else {
                    // Failed hits play the invulnerable sound only for these three names. The
                    // spark is placed 3 times the direction ahead, and for most variants it is
                    // given an X constant of the opposite sign.
                    if (Get_Name().Equals("OBJECT_BULLET_MG") || Get_Name().Equals("PLAYER_PARASITE_BULLET") || Get_Name().Equals("PLAYER_SHIBA_BULLET")) {
                        Do_PlaySound("genObjectInvulnerable");

                        if (Get_Name().Equals("OBJECT_BULLET_MG")) {
                            if (mIsSuperBullet) {
                                Do_AddParticle("HITSPARKPLAYERMGUNSUPERINVULNERABLE",
                                    Get_X() + (mDirectionX * 3),
                                    Get_Y()).mConstant.x = -mDirectionX * 3;
                            } else {
                                Do_AddParticle("HITSPARKPLAYERMGUNINVULNERABLE",
                                    Get_X() + (mDirectionX * 3),
                                    Get_Y()).mConstant.x = -mDirectionX * 3;
                            }
                        } else if (Get_Name().Equals("PLAYER_PARASITE_BULLET")) {
                            Do_AddParticle("HITSPARKPLAYERPARASITEINVULN",
                            Get_X() + (mDirectionX * 3),
                            Get_Y());
                        } else if (Get_Name().Equals("PLAYER_SHIBA_BULLET")) {
                            if (mIsSuperBullet) {
                                Do_AddParticle("HITSPARKPLAYERSHIBASUPERINVULN",
                                    Get_X() + (mDirectionX * 3),
                                    Get_Y()).mConstant.x = -mDirectionX * 3;
                            } else {
                                Do_AddParticle("HITSPARKPLAYERSHIBAINVULN",
                                    Get_X() + (mDirectionX * 3),
                                    Get_Y()).mConstant.x = -mDirectionX * 3;
                            }
                        }
                    }
                }
            }

                // Body hits complete immediately and skip the delayed impact image.
                Destroy(false, true);
        }

        private void Destroy(bool destroyReflect, bool doNotDelayCompletion) {
            // A reflecting bullet survives ordinary destroy requests; only the reflect limit and
            // off-screen removal pass destroyReflect true.
            if (mIsReflecting && !destroyReflect) {
                return;
            }

            // True completes at once. Otherwise mIsComplete lets Do_Action show an impact image
            // first.
            if (doNotDelayCompletion) {
                Do_SetComplete();

            } else {
                mIsComplete = true;
            }

            Get_Body().mIsDisabled = true;

            if (mCallbackOnDeath != null) {
                mCallbackOnDeath(this);
            }

            // Do_Action sets the impact image at counter 0, then completes once the phase reads
            // Int32.MinValue again.
            Do_SetImage(0, Int32.MinValue);
        }

        public override void Do_Action() {
            base.Do_Action();

            if (mIsComplete) {
                // The first delayed-completion frame picks the impact image: 142 for super
                // bullets, 141 otherwise.
                if (mCounterCompletion == 0) {
                    if (mIsSuperBullet) {
                        Do_SetImage(0, 142);
                    } else {
                        Do_SetImage(0, 141);
                    }
                }

                mCounterCompletion++;

                if (Get_CurrentImagePhase(0) == Int32.MinValue) {
                    Do_SetComplete();
                }

                return;
            }

            if (mCounterRestoreBakedCollision > 0) {
                mCounterRestoreBakedCollision--;

                if (mCounterRestoreBakedCollision == 0) {
                    Get_Body().mIgnoreBakedCollision = false;
                }
            }

            if (mRefreshAttackIdMax != -1) {
                mRefreshAttackIdCurrent++;

                if (mRefreshAttackIdCurrent >= mRefreshAttackIdMax) {
                    Get_Body().mIntTag = Get_AttackId();

                    mRefreshAttackIdCurrent = 0;
                }
            }

            // Counts down to 0 and destroys on the following frame. For example, 2 decrements on
            // two frames and destroys on the third.
            if (mEnemyBulletTimeLife != -1) {

                if (mEnemyBulletTimeLife <= 0) {
                    Destroy(false, false);
                } else {
                    mEnemyBulletTimeLife--;
                }
            }

            // Counts up and destroys once the counter reaches the limit, returning at once; a
            // limit of 3 destroys on the third frame.
            if (mPlayerBulletDespawnMax != -1) {
                mPlayerBulletDespawnCounter++;

                if (mPlayerBulletDespawnCounter >= mPlayerBulletDespawnMax) {
                    Destroy(false, false);
                    return;
                }
            }

            // Trails are emitted every 3 level frames for super OBJECT_BULLET_MG and
            // OBJECT_BULLET_BIG, and every 5 for normal OBJECT_BULLET_MG.
            if (Get_Name().Equals("OBJECT_BULLET_MG")) {
                if (mIsSuperBullet) {
                    if (Is_LevelFrameCountModulo(3, 0)) {
                        Do_AddParticle("BULLETTRAILMGUNSUPER");
                    }
                } else {
                    if (Is_LevelFrameCountModulo(5, 0)) {
                        Do_AddParticle("BULLETTRAILMGUN");
                    }
                }
            }

            if (Get_Name().Equals("OBJECT_BULLET_BIG")) {
                if (Is_LevelFrameCountModulo(3, 0)) {
                    Do_AddParticle("BULLETTRAILSPHEROIDKING");
                }
            }

            // Off-screen removal overrides reflection and completes immediately.
            if (!Is_OnScreen()) {
                Destroy(true, true);
                return;
            }

            // The delay holds the bullet still, but the lifetime and off-screen checks above keep
            // running.
            if (mDelay > 0) {
                mDelay--;
                return;
            }

            // Movement starts on the second Do_Action.
            if (_mIsFirstFrame == false) {
                float finalSpeed = mSpeed + mCurrentAccel;

                if (mIsChampionBullet) {
                    // Champion bullets complete as soon as mCurrentAccel is 0 at the start of a
                    // moving frame. For example, with mIsDecel, 1.0 minus 0.25 per frame reaches 0
                    // after four moving frames.
                    if (mCurrentAccel == 0) {
                        Destroy(false, true);
                        return;
                    }

                    Do_Move(mDirectionX * finalSpeed,
                        mDirectionY * finalSpeed);
                } else if (mIsAttackingClosestEnemy) {
                    // Heads for the centre of the player master's closest enemy, moving straight
                    // when there is none; with no master the bullet does not move.
                    if (Get_Master() != null) {
                        FdThing closestEnemy = ((FdThingPlayer)Get_Master()).mClosestEnemy;
                        if (closestEnemy != null) {
                            OeRectangle hitbox = closestEnemy.Get_TrackableRectangle();

                            Do_MoveSomewhere(hitbox.GetCenterX(), hitbox.GetCenterY(), finalSpeed);
                        } else {
                            Do_Move(mDirectionX * finalSpeed, mDirectionY * finalSpeed);
                        }
                    }
                } else if (mTargetPosition.IsZero()) {
                    Do_Move(mDirectionX * finalSpeed, mDirectionY * finalSpeed);
                }
                else {
                    if (mIsTargetMaster) {
                        // Both target modes complete the bullet once Do_MoveSomewhere returns
                        // true.
                        if (Get_Master() != null && Do_MoveSomewhere(Get_Master().Get_X(), Get_Master().Get_Y(), finalSpeed)) {
                            Destroy(false, true);
                        }

                    } else if (Do_MoveSomewhere(mTargetPosition.x, mTargetPosition.y, finalSpeed)) {
                        Destroy(false, true);
                    }
                }

                // Applied after moving, capped by mAccelLimit unless it is 0, and floored at 0
                // when decelerating. For example, mSpeed 2, mAccel 0.5 and limit 1 give speeds of
                // 2, 2.5, 3, 3.
                if (!mIsDecel) {
                    mCurrentAccel += mAccel;

                    if (mAccelLimit != 0) {
                        if (mCurrentAccel > mAccelLimit) {
                            mCurrentAccel = mAccelLimit;
                        }
                    }
                } else {
                    mCurrentAccel -= mAccel;

                    if (mCurrentAccel < 0) {
                        mCurrentAccel = 0;
                    }
                }
            } else {
                _mIsFirstFrame = false;
            }
        }

        /// <summary>
        /// Sets the body's type and also adds that type to its mIgnore list.
        /// </summary>
        public void SetType(int type) {
            Get_Body().mIgnore.Add(type);
            Get_Body().mType = type;
        }

        #endregion
    }
}
