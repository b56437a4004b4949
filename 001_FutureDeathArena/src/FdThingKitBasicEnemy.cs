/*
 * Gives an enemy thing its shared combat behaviour: health, damage from bullet bodies,
 * contact-direction flags, gravity and hit-flash sub-kits, score spawning, a death sequence for
 * each enemy tier, a boss intro and an animated boss health bar. Reset loads the tuning for the
 * thing's name, clears all state and installs CollidedWithBody and CollidedWithCollision as the
 * body's collision delegates, so it must run before the kit is used. Collisions set per-frame
 * flags and call TakeDamage, and callbacks that would otherwise run inside a collision are
 * deferred to PostPhysicsUpdate. UpdateBasicEnemyKit clears those flags each frame, so the owner
 * must read them between the collision and that call. Once the enemy is dead, DeathLoop is ticked
 * every frame and drives a frame-counted sequence until the thing is completed.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using AlreNo.ThingKit;
using AlreNo.LevelData;
using AlreNo.Collision;
using AlreNo.Thing;
using AlreNo.Collections;
using AlreNo.Globals;
using FutureDeathArena.Thing.Boss;
using FutureDeathArena.Thing;
using FutureDeathArena.Thing.Sys;

namespace FutureDeathArena
{
    class FdThingKitBasicEnemy : FdThingKitBase
    {
        /// <summary>
        /// Per-frame vertical deceleration handed to the gravity kit when it is built in the
        /// constructor.
        /// </summary>
        public const float Y_DECELERATION = 0.31f;

        /// <summary>
        /// Default cap that the parameterless UpdateBasicEnemyKit passes to the gravity kit's
        /// update.
        /// </summary>
        public const float MAX_Y_DECELRATION = 7;

        /// <summary>
        /// Used as the frame limit of the throttle timer, and as the period in frames at which a
        /// big enemy's death sequence sinks the thing by one pixel.
        /// </summary>
        public const int SLASH_LENGTH = 15;

        /// <summary>
        /// Read from the tuning table on every access rather than cached. The result scales a
        /// bullet's velocity into the pushback queued on this body.
        /// </summary>
        public float ENEMY_KIT_PUSHBACK_MUL { get { return AlreNo.Resources.OeTuningManager.GetGlobal777Tuning("[FLT][ENEMY_BASIC_KIT_PUSHBACK_MUL]"); } }

        /// <summary>
        /// When set, DrawBossBar uses the blue cell sheet and zeroes the pending damage pixels on
        /// every draw, so no yellow segment appears.
        /// </summary>
        public bool mIsBossBarBlue = false;

        /// <summary>
        /// Vertical offset of the boss bar in pixels. Reset sets it to 36 and each UpdateBossBar
        /// call lowers it by one until it reaches 0, which slides the bar up into place. The intro
        /// fill only starts once it is 0.
        /// </summary>
        int _mBossBarDeplacement;

        /// <summary>
        /// Frames elapsed since death. DeathLoop increments it after every tick, and each death
        /// sequence triggers its events on specific values.
        /// </summary>
        public int mDeathCounter;

        /// <summary>
        /// Holds one of the TYPE_ constants below. It selects the death path and whether
        /// UpdateBasicEnemyKit advances the boss bar.
        /// </summary>
        public int mPermEnemyType;

        public const int TYPE_NORMAL = 0;
        public const int TYPE_BIG_ENEMY = 1;
        public const int TYPE_MINI_BOSS = 2;
        public const int TYPE_BOSS = 3;

        /// <summary>
        /// Counts of score pickups for each denomination, loaded from tuning by thing name in Reset
        /// and passed to SpawnScore.
        /// </summary>
        int _mScoreOnes;
        int _mScoreFives;
        int _mScoreTens;
        int _mScoreTwenties;
        int _mScoreFifties;
        int _mScoreHundreds;

        /// <summary>
        /// Intro state machine: state 0 fills the bar, and state 1 counts 60 frames, showing white
        /// cells during the first six.
        /// </summary>
        bool _mIsBossBarWhiteIntro = false;
        bool _mIsOnIntro = false;
        int _mIntroState = 0;
        int _mIntroCounter = 0;

        /// <summary>
        /// Health in damage units. TakeDamageHelper lowers it, and the boss bar scales it to 200
        /// pixels against mMaxHealth.
        /// </summary>
        public int mCurrentHealth;
        public int mMaxHealth;

        /// <summary>
        /// Collision bit from the most recent contact of either kind, solid or not. It is read
        /// through GetLastCollisionBitTouched.
        /// </summary>
        int _mLastCollisionBitTouched;

        public AlreNo.Thing.OeThing mLastThingTouched;

        /// <summary>
        /// Holds the other body's X direction from the frame a bullet lands. UpdateBasicEnemyKit
        /// resets it to 0, so it is nonzero only during the frame of the hit.
        /// </summary>
        public int mDirectionHit;

        /// <summary>
        /// Boss bar bookkeeping. -1 in _mBossLastHealth means no health has been sampled yet. The
        /// pixel fields are the red and yellow segment lengths.
        /// </summary>
        int _mBossLastHealth;
        int _mBossLastPointOfDamage = 0;
        int _mBossDrainingFrames = 0;
        int _mBossHealthPixels = 0;
        int _mBossDamagePixels = 0;
        bool _mBossDamaged = false;
        bool _mBossIsDraining = false;

        /// <summary>
        /// When true, Draw covers the whole camera view with an opaque white rectangle.
        /// </summary>
        bool _mShowWhiteHitFlash;

        /// <summary>
        /// Set once health reaches zero. After that TakeDamageHelper ignores all damage and
        /// DeathLoop takes over.
        /// </summary>
        public bool mIsDead;

        /// <summary>
        /// Only applied in Reset, where it sets the body to ignore gravity. A false value leaves
        /// the body's setting untouched.
        /// </summary>
        public bool mPermIsIgnoringGravity;
        public bool mPermIsPushingDisabled = false;

        /// <summary>
        /// Set by CollisionHelper for solid contacts and cleared at the end of UpdateBasicEnemyKit,
        /// so each flag reflects only the current frame.
        /// </summary>
        public bool mWasTouchedUp;
        public bool mWasTouchedDown;
        public bool mWasTouchedRight;
        public bool mWasTouchedLeft;

        /// <summary>
        /// mWasHit is set by every TakeDamage call, even when invincible or for zero damage.
        /// mWasHurt is set only when health was actually reduced.
        /// </summary>
        public bool mWasHurt;
        public bool mWasHit;

        /// <summary>
        /// Blocks health loss but still lets TakeDamage set mWasHit.
        /// </summary>
        public bool mIsInvincible = false;

        /// <summary>
        /// Deferral flags set during collision handling and consumed by PostPhysicsUpdate.
        /// </summary>
        public bool mRunCallbackOnHit = false;
        public bool mRunCallbackOnDeath = false;

        /// <summary>
        /// The offset is added to the thing's position for death summons and score spawns. The
        /// percentage sizes the death-particle box as a fraction of the body rectangle.
        /// </summary>
        public AlreNo.Utils.OePoint mPermDeathStuffOffset;
        public AlreNo.Utils.OeVector2 mPermDeathBoxPercentage;

        public AlreNo.ThingKit.OeThingKitGravity mGravityKit;
        public AlreNo.ThingKit.OeThingKitHitFlash mHitFlashKit;

        public AlreNo.ThingKit.OeThingKitBase.Callback mCallbackOnDeath = null;
        public AlreNo.ThingKit.OeThingKitBase.Callback mCallbackOnHit = null;

        /// <summary>
        /// Tags of bullets that have already dealt damage, so a bullet overlapping for several
        /// frames hurts only once. Reset clears it.
        /// </summary>
        AlreNo.Collections.OeListInt _mLastShots;

        /// <summary>
        /// The spark timer is given a 30-frame limit and the throttle timer a SLASH_LENGTH limit in
        /// Reset.
        /// </summary>
        AlreNo.Utils.OeFrameTimer _mTimerSpark;
        AlreNo.Utils.OeFrameTimer _mTimerThrottle;

        /// <summary>
        /// Plays without looping while the boss bar is empty.
        /// </summary>
        AlreNo.Utils.OeAnimation _mAnimExtinguished;
        /// <summary>
        /// The damaged timer is the 60-frame wait before the yellow damage segment drains. The
        /// cleanup timer runs 120 frames while the bar is empty.
        /// </summary>
        AlreNo.Utils.OeFrameTimer _mTimerBossDamaged;
        AlreNo.Utils.OeFrameTimer _mTimerBossBarCleanup;

        /// <summary>
        /// Optional partner kit that receives a mirrored copy of every damage hit.
        /// </summary>
        private FdThingKitBasicEnemy _mCloneKit;

        /// <summary>
        /// Only builds the sub-kits, timers and animation. Health, score counts and the collision
        /// delegates stay unset until Reset runs.
        /// </summary>
        public FdThingKitBasicEnemy(AlreNo.Thing.OeThing thing) : base(thing)
        {
            this.mPermDeathStuffOffset = new AlreNo.Utils.OePoint();
            this.mPermDeathBoxPercentage = new AlreNo.Utils.OeVector2();

            _mLastShots = new AlreNo.Collections.OeListInt(8);

            this.mCallbackOnHit = null;

            this.mGravityKit = new AlreNo.ThingKit.OeThingKitGravity(thing, 7f, FdThingKitBasicEnemy.Y_DECELERATION);
            _mTimerThrottle = new AlreNo.Utils.OeFrameTimer();
            _mTimerSpark = new AlreNo.Utils.OeFrameTimer();

            this.mHitFlashKit = new AlreNo.ThingKit.OeThingKitHitFlash(thing);
            this.mHitFlashKit.SetupKit(4);

            _mTimerBossDamaged = new AlreNo.Utils.OeFrameTimer();
            _mTimerBossBarCleanup = new AlreNo.Utils.OeFrameTimer();
            _mAnimExtinguished = new AlreNo.Utils.OeAnimation("bossBarExtinguished_0", 1);
        }

        /// <summary>
        /// Runs callbacks that were deferred while inside a collision delegate, after the physics
        /// step has finished. Each flag is cleared so its callback fires once per trigger.
        /// </summary>
        public void PostPhysicsUpdate()
        {
            if (mRunCallbackOnHit)
            {
                this.RunHitCallback();
                this.mRunCallbackOnHit = false;
            }
            if (mRunCallbackOnDeath)
            {
                this.RunDeathCallback();
                this.mRunCallbackOnDeath = false;
            }
        }

        /// <summary>
        /// Primes the boss intro. It holds the intro image by disabling drawer updates, and outside
        /// the credits it locks player input until IntroLoop finishes state 1.
        /// </summary>
        public void SetupIntro()
        {
            this._mIsOnIntro = true;
            this._mIsBossBarWhiteIntro = false;
            this._mIntroState = 0;
            this._mIntroCounter = 0;

            _mThing.Do_SetImage(0, 139);

            _mThing.Do_SetDrawerUpdateDisabled(true);
            if (!IsCreditsSequence())
            {
                GetFdThing().Get_FdPlayer().mIsInputLocked = true;
            }
        }
        public bool IsCreditsSequence() { return (this.GetFdThing().Is_CreditsSequence()); }
        /// <summary>
        /// Returns true while the intro should own the thing's update, and false when there is no
        /// intro, when it has just finished, or when the enemy was hit during the credits. In the
        /// credits an off-screen thing returns true without advancing, so the intro waits until it
        /// is visible.
        /// </summary>
        public bool IntroLoop()
        {
            if (IsCreditsSequence() && !GetThing().Is_OnScreen(1f))
            {
                return true;
            }

            if (_mIsOnIntro == false)
            {
                return false;
            }

            bool isHit = false;
            // In the credits a hit skips waiting for the bar fill and jumps straight to state 1.
            if (IsCreditsSequence() && this.mWasHit)
            {
                isHit = true;
            }

            switch (_mIntroState)
            {
                // UpdateBossBar during the intro adds 4 pixels per call once the slide-in offset
                // is 0, and returns true when the bar passes 200. From a Reset, the 36th call
                // zeroes the offset and adds the first 4 pixels, and the 86th call reaches 204,
                // which is capped to 200.
                case 0:
                    {
                        _mThing.Do_SetDrawerUpdateDisabled(false);

                        // Re-enables drawer updates so the thing animates again while the bar
                        // fills.
                        if (UpdateBossBar() || isHit)
                        {
                            _mThing.Do_SetImage(0, 140);

                            _mIsBossBarWhiteIntro = false;
                            _mIntroState = 1;

                            if (!IsCreditsSequence())
                            {
                                _mThing.Do_PlaySound("bossIntroShing");
                                // The cast assumes any thing named BOSS_LEADER is an
                                // FdThingBossLeader, and uses its gun head offset to place the
                                // zap.
                                if (_mThing.Get_Name().Equals("BOSS_LEADER"))
                                {
                                    FdThingBossLeader bossLeaderThing = (FdThingBossLeader)_mThing;
                                    bossLeaderThing.Do_AddParticle("BOSSLEADERZAP", bossLeaderThing.Get_X() + bossLeaderThing.mGunProfileHead.x, bossLeaderThing.Get_Y() + bossLeaderThing.mGunProfileHead.y);
                                    bossLeaderThing.Do_AddCameraShake(30, 2, 2, 2, 2);

                                    bossLeaderThing.Do_PlaySound("playerMaxPower");
                                    bossLeaderThing.Do_AddParticle("NOTIFICATIONPOWERMAX", bossLeaderThing.Get_PlayerX(), bossLeaderThing.Get_PlayerY() - 12f);
                                }
                            }
                        }
                    }
                    break;
                case 1:
                    {
                        // Counter values 0 through 5 give six frames of white cells before the bar
                        // turns red.
                        if (_mIntroCounter <= 5)
                        {
                            _mIsBossBarWhiteIntro = true;
                        }
                        else
                        {
                            _mIsBossBarWhiteIntro = false;
                        }

                        // After 60 counted frames the intro resets to its initial state and input
                        // is unlocked. The unlock also runs in the credits, where input was never
                        // locked.
                        if (_mIntroCounter >= 60)
                        {
                            this._mIsOnIntro = false;
                            _mIntroState = 0;
                            _mIntroCounter = 0;
                            GetFdThing().Get_FdPlayer().mIsInputLocked = false;
                            return false;
                        }
                        ++_mIntroCounter;
                    }
                    break;
            }
            // Returning false on a credits hit lets the owner run its normal update on that same
            // frame.
            if (isHit)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only draws the full-screen white flash, placed at the camera's top-left corner and sized
        /// to the engine's internal resolution.
        /// </summary>
        public void Draw(AlreNo.Utils.OeSpriteBatch spriteBatch, double delta)
        {
            AlreNo.Core.OeCamera cam = _mThing.Get_Camera();
            if (_mShowWhiteHitFlash)
            {
                AlreNo.Globals.OeDrawTool.DrawRectangle(spriteBatch, AlreNo.Utils.OeColor.WHITE, 1.0f, cam.GetLeft(), cam.GetTop(), AlreNo.Utils.OeConfigFile.ENGINE_INTERNAL_WIDTH, AlreNo.Utils.OeConfigFile.ENGINE_INTERNAL_HEIGHT, 0, false);
            }
        }

        public void DrawHud(AlreNo.Utils.OeSpriteBatch spriteBatch)
        {

        }

        /// <summary>
        /// Links a partner kit so that damage taken here is also applied to it.
        /// </summary>
        public void SetCloneKit(FdThingKitBasicEnemy kit)
        {
            _mCloneKit = kit;
        }
        /// <summary>
        /// Float division, so 1 at full health, 0.5 at half, and 0 or below once dead.
        /// </summary>
        public float GetHealthPercentage()
        {
            return (float)this.mCurrentHealth / (float)this.mMaxHealth;
        }

        /// <summary>
        /// Wall or tile contact. With force false, only solid bits set the touch flags. It always
        /// returns true.
        /// </summary>
        public bool CollidedWithCollision(int x, int y, int width, int height, int directionX, int directionY, int collisionBit, bool isVertical)
        {
            CollisionHelper(directionX, directionY, collisionBit, false);
            return true;
        }

        /// <summary>
        /// Body contact. The other body's type is passed as the collision bit, and a pushing body
        /// forces the touch flags. A bullet of type -125 whose tag has not been seen yet deals
        /// damage once.
        /// </summary>
        public void CollidedWithBody(AlreNo.Collision.OeBody myBody, AlreNo.Collision.OeBody otherBody, int myDirectionX, int myDirectionY, int otherDirectionX, int otherDirectionY, bool isVertical)
        {
            mLastThingTouched = otherBody.GetThing();

            CollisionHelper(myDirectionX, myDirectionY, otherBody.mType, otherBody.mPushes);
            
            if (otherBody.mIsBullet && otherBody.mType == -125 && !_mLastShots.Contains(otherBody.mIntTag))
            {
                // Deferred to PostPhysicsUpdate instead of calling RunHitCallback inside the
                // collision delegate.
                mRunCallbackOnHit = true;

                if (!this.mPermIsPushingDisabled)
                {
                    float mul = ENEMY_KIT_PUSHBACK_MUL;
                    // Pushback follows the bullet's own velocity. For example, a velocity of (4,
                    // 0) with a multiplier of 0.5 queues a move of (2, 0).
                    myBody.QueueMove(otherBody.GetVelocityX() * mul, otherBody.GetVelocityY() * mul);
                }

                this.mDirectionHit = otherDirectionX;
                // isDuringCollision is true, so a kill here defers the death callback to
                // PostPhysicsUpdate as well.
                this.TakeDamage(otherBody.mDamage, otherBody.mType, true);
                // Recorded after the damage so the same bullet is ignored on later overlaps.
                this._mLastShots.Add(otherBody.mIntTag);
            }
        }

        /// <summary>
        /// Records the bit even for non-solid contacts. The direction flags and the ground flag are
        /// only set when the bit is solid or force is true.
        /// </summary>
        private void CollisionHelper(int myDirectionX, int myDirectionY, int collisionBit, bool force)
        {
            _mLastCollisionBitTouched = collisionBit;

            if (IsBitSolid(collisionBit) || force)
            {
                // Only a downward contact counts as standing on the ground for the gravity kit.
                if (myDirectionY == 1)
                {
                    this.mGravityKit.mIsOnGround = true;
                }

                if (myDirectionY == 1)
                {
                    mWasTouchedDown = true;
                }
                if (myDirectionY == -1)
                {
                    mWasTouchedUp = true;
                }
                if (myDirectionX == 1)
                {
                    mWasTouchedRight = true;
                }
                if (myDirectionX == -1)
                {
                    mWasTouchedLeft = true;
                }               
            }
        }

        /// <summary>
        /// Bits 1 through 5 are treated as solid, and every other value, including 0 and negative
        /// bits, is not.
        /// </summary>
        private bool IsBitSolid(int bit)
        {
            if (bit == 1 || bit == 2 || 
                bit == 3 || bit == 4 || 
                bit == 5)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// mWasHit is set before the checks, so invincible or zero-damage hits still register as
        /// hits. The partner kit is damaged first with its hit flash disabled, so only this kit
        /// flashes. The partner's own partner is never consulted, so two kits linked to each other
        /// do not recurse.
        /// </summary>
        public void TakeDamage(int value, int type, bool isDuringCollision)
        {
            this.mWasHit = true;
            if (!this.mIsInvincible && value > 0)
            {
                if (_mCloneKit != null)
                {
                    _mCloneKit.TakeDamageHelper(value, type, isDuringCollision, true);
                }
                TakeDamageHelper(value, type, isDuringCollision, false);
            }
        }

        FdThing GetFdThing() { return (FdThing)_mThing; }
        FdMapExtension GetFdExtension() { return (FdMapExtension)_mThing.Get_Map().GetExtension(); }
        /// <summary>
        /// Health is lowered with no lower clamp, so it can go negative. Example: health 3 with
        /// damage 2 leaves 1 and flashes, then another 2 leaves -1 and the enemy dies.
        /// </summary>
        private void TakeDamageHelper(int value, int type, bool isDuringCollision, bool disableHitFlash)
        {
            if (mIsDead)
            {
                return;
            }
            bool isMenu = GetFdExtension().IsMenu();
            // Outside menus, damage is ignored once the player is dead.
            if (!isMenu && GetFdThing().Get_FdPlayer().mIsDead)
            {
                return;
            }
            mCurrentHealth -= value;
            
            string snd = "genEnemyHurt";
            int buffer = 2;
            // Player types 4 and 5 use a playback buffer of 4 for the hurt sound instead of 2.
            if (FdGameStatus.CURRENT_PLAYER_TYPE == 4 || 
                FdGameStatus.CURRENT_PLAYER_TYPE == 5)
            {
                buffer = 4;
            }
            _mThing.Get_AudioManager().GetSound(snd).SetPlaybackTimeBuffer(buffer);
            _mThing.Do_PlaySoundWhileOnScreen(snd);

            this.mWasHurt = true;
            if (mCurrentHealth <= 0)
            {
                _mThing.Scale = 1f;
                mIsDead = true;
                GetFdThing().Do_SetAsNotTrackable();
                // Normal enemies finish at once here, with score, callback, particle and sound.
                // Other types keep the thing alive for DeathLoop to animate.
                if (this.mPermEnemyType == FdThingKitBasicEnemy.TYPE_NORMAL)
                {
                    // In menus a normal enemy is completed without any score or death callback.
                    if (!isMenu)
                    {
                        this.RunScoreStuff(false, 0);
                        // Inside a collision the callback is deferred to PostPhysicsUpdate.
                        // Otherwise it runs immediately.
                        if (isDuringCollision)
                        {
                            this.mRunCallbackOnDeath = true;
                        }
                        else
                        {
                            this.RunDeathCallback();
                        }
                    }
                    _mThing.Do_SetComplete();
                    _mThing.Do_AddParticle("ENEMY_DEATH", _mThing.Get_X(), _mThing.Get_Y());
                    _mThing.Do_PlaySoundWhileOnScreen("genEnemyDeath");
                }
                else
                {
                    // Ignoring all collision stops further bullets and contacts while the longer
                    // death sequence plays.
                    _mThing.Get_Body().mIgnoreAllCollision = true;

                    if (this.mPermEnemyType == TYPE_MINI_BOSS || this.mPermEnemyType == TYPE_BOSS)
                    {
                        _mThing.Do_DestroySummons(_mThing, "BOSS_DEFENSE");
                        
                        ((FdThingPlayer)_mThing.Get_Player()).mHasKilledBoss = true;

                        // The level's last-room scoring only runs when Do_SummonCore(false)
                        // reports true.
                        if (GetFdThing().Do_SummonCore(false))
                        {
                            this.GetFdExtension().LastRoomScoreStuff();
                        }
                    }
                }
            }
            else if (mCurrentHealth > 0 && !disableHitFlash)
            {
                mHitFlashKit.Activate();
            }
        }

        /// <summary>
        /// Credits skip all scoring. A thing that is not a summon always scores, except a
        /// non-summon BOSS_DEFENSE. Summons score only when named ENEMY_SPACE_WHITE_CELL_MINI or
        /// ENEMY_WALKER_SIN, or when they are a summoned BOSS_DEFENSE. Each scoring death spawns
        /// the pickups and adds 1 through AddScore.
        /// </summary>
        public void RunScoreStuff(bool usesBulletCollision, int touchDelay)
        {
            if (this.GetFdExtension().IsCreditsSequence())
                return;

            bool specialEnemy = false;
            
            bool whiteCellMini = false;
            bool impWalker = false;

            string thingName = _mThing.Get_Name();
            bool isSummon = _mThing.Is_Summon();

            if (thingName.Equals("ENEMY_SPACE_WHITE_CELL_MINI"))
            {
                whiteCellMini = true;
            }
            else if (thingName.Equals("ENEMY_WALKER_SIN"))
            {
                impWalker = true;
            }
            else if (thingName.Equals("BOSS_DEFENSE"))
            {
                if (isSummon)
                {
                    whiteCellMini = true;
                }
                else
                {
                    specialEnemy = true;
                }
            }


            if (!specialEnemy)
            {
                if (!isSummon || whiteCellMini || impWalker)
                {
                    GetFdThing().SpawnScore(usesBulletCollision, touchDelay, mPermDeathStuffOffset.x, mPermDeathStuffOffset.y, _mScoreOnes, _mScoreFives, _mScoreTens, _mScoreTwenties, _mScoreFifties, _mScoreHundreds);
                    FdGameStatus.Current().AddScore(1, true, false);
                }
            }
        }

        /// <summary>
        /// Suppressed during the credits and when no callback is assigned.
        /// </summary>
        public void RunDeathCallback()
        {
            if (!IsCreditsSequence() && this.mCallbackOnDeath != null)
            {
                this.mCallbackOnDeath(this);
            }
        }
        /// <summary>
        /// Same guard as the death callback. It runs directly or through the deferred flag in
        /// PostPhysicsUpdate.
        /// </summary>
        public void RunHitCallback()
        {
            if (!IsCreditsSequence() && this.mCallbackOnHit != null)
            {
                this.mCallbackOnHit(this);
            }
        }

        public bool WasHurt()
        {
            return this.mWasHurt;
        }

        /// <summary>
        /// Sets health directly with no clamp, and does not touch mIsDead or the hit flash.
        /// </summary>
        public void SetCurrentHealth(int value)
        {
            this.mCurrentHealth = value;
        }

        public int GetLastCollisionBitTouched()
        {
            return _mLastCollisionBitTouched;
        }

        /// <summary>
        /// Does not revive the enemy: mIsDead is left as it is.
        /// </summary>
        public void RestoreHealthToMax()
        {
            mCurrentHealth = mMaxHealth;
        }

        /// <summary>
        /// Reloads the score counts and health from tuning by thing name and clears every flag,
        /// timer and boss bar field. It then resets the sub-kits and sets the body's damage to 2
        /// and type to 70. Finally it installs this kit's collision handlers on the body, replacing
        /// any delegates set before.
        /// </summary>
        public override void Reset()
        {
            this.mIsBossBarBlue = false;
            // Starts the boss bar 36 pixels below its resting place, so UpdateBossBar slides it up
            // over 36 calls.
            _mBossBarDeplacement = 36;
            mDeathCounter = 0;

            string name = _mThing.Get_Name();
            _mScoreOnes = AlreNo.Resources.OeTuningManager.GetScoreOnes(name);
            _mScoreFives = AlreNo.Resources.OeTuningManager.GetScoreFives(name);
            _mScoreTens = AlreNo.Resources.OeTuningManager.GetScoreTens(name);
            _mScoreTwenties = AlreNo.Resources.OeTuningManager.GetScoreTwenties(name);
            _mScoreFifties = AlreNo.Resources.OeTuningManager.GetScoreFifties(name);
            _mScoreHundreds = AlreNo.Resources.OeTuningManager.GetScoreHundreds(name);

            mMaxHealth = AlreNo.Resources.OeTuningManager.GetHealth(name);
            mCurrentHealth = mMaxHealth;

            _mLastCollisionBitTouched = 0;
            mDirectionHit = 0;

            // -1 makes UpdateBossBar take a fresh health sample on its next non-intro call.
            _mBossLastHealth = -1;
            _mBossLastPointOfDamage = 0;
            _mBossDrainingFrames = 0;
            _mBossHealthPixels = 0;
            _mBossDamagePixels = 0;
            _mBossDamaged = false;
            _mBossIsDraining = false;

            _mShowWhiteHitFlash = false;

            mIsDead = false;

            this.mWasTouchedRight = false;
            this.mWasTouchedLeft = false;
            this.mWasTouchedDown = false;
            this.mWasTouchedUp = false;

            this.mWasHurt = false;
            this.mWasHit = false;

            this.mIsInvincible = false;

            this.mRunCallbackOnHit = false;
            this.mRunCallbackOnDeath = false;

            this.mGravityKit.Reset();
            this.mHitFlashKit.Reset();

            _mLastShots.Clear();
            _mTimerSpark.Reset();
            _mTimerSpark.mFrameLimit = 30;
            // The spark timer starts with its current frame already at its limit rather than at
            // zero.
            _mTimerSpark.mCurrentFrame = _mTimerSpark.mFrameLimit;

            _mTimerThrottle.Reset();
            _mTimerThrottle.mFrameLimit = SLASH_LENGTH;
            
            _mAnimExtinguished.ResetAnimation();
            _mAnimExtinguished.SetIsLoopingDisabled(true);

            _mTimerBossDamaged.Reset();
            _mTimerBossDamaged.mFrameLimit = 60;
            _mTimerBossBarCleanup.Reset();
            _mTimerBossBarCleanup.mFrameLimit = 120;

            mLastThingTouched = null;

            // Only sets ignoring gravity to true and never clears it.
            if (mPermIsIgnoringGravity)
            {
                _mThing.Get_Body().mIgnoreGravityY = true;
            }

            _mThing.Get_Body().mDamage = 2;
            _mThing.Get_Body().mType = 70;
            _mThing.Get_Body().mCollideWithBody = new OeBody.ColliderBody(CollidedWithBody);
            _mThing.Get_Body().mCollideWithCollision = new OeBody.ColliderCollision(CollidedWithCollision);
        }

        /// <summary>
        /// Like the other touch queries, it reflects only contacts since the last
        /// UpdateBasicEnemyKit.
        /// </summary>
        public bool HasTouchedCollisionX()
        {
            return (this.mWasTouchedRight || this.mWasTouchedLeft);
        }

        public bool HasTouchedCollision()
        {
            return (this.mWasTouchedRight || this.mWasTouchedLeft || this.mWasTouchedUp || this.mWasTouchedDown);
        }
        public bool HasTouchedCollisionY()
        {
            return (this.mWasTouchedUp || this.mWasTouchedDown);
        }

        /// <summary>
        /// Returns false while alive so the owner runs its normal logic. Once dead it returns true
        /// every frame and advances mDeathCounter. A big enemy uses BigEnemyDeath. A mini boss, or
        /// a boss in any boss rush mode or the credits, uses MiniBossDeath. Any other boss uses
        /// BossDeath. Normal enemies never get isDone, because TakeDamageHelper already completed
        /// them.
        /// </summary>
        public bool DeathLoop()
        {
            if (!mIsDead)
            {
                return false;
            }

            bool isDone = false;
            if (mPermEnemyType == TYPE_BIG_ENEMY)
            {
                isDone = BigEnemyDeath();
            }
            else if (mPermEnemyType == TYPE_MINI_BOSS || ((mPermEnemyType == TYPE_BOSS && FdGameStatus.IsAnyBossRushMode()) || (mPermEnemyType == TYPE_BOSS && IsCreditsSequence())))
            {
                isDone = MiniBossDeath();
            }
            else if (mPermEnemyType == TYPE_BOSS) 
            {
                isDone = BossDeath();
            }
            if (isDone)
            {
                // Boss and mini boss scores use a 45-frame touch delay. Only bosses other than
                // BOSS_DEFENSE and BOSS_MEMORY use bullet collision for their score. Big enemies
                // use a 10-frame delay.
                if (mPermEnemyType == TYPE_MINI_BOSS || mPermEnemyType == TYPE_BOSS)
                {
                    if (!IsCreditsSequence())
                    {
                        if (_mThing.Get_Name().Equals("BOSS_MEMORY") || _mThing.Get_Name().Equals("BOSS_DEFENSE"))
                        {
                            // For these two bosses the hallway theme plays only when no core is
                            // summoned and no boss rush mode is active.
                            if (!GetFdThing().Do_SummonCore(false) && !FdGameStatus.IsAnyBossRushMode())
                            {
                                _mThing.Do_PlayMusic("miscThemeFinalHallway");
                            }
                        }
                    }
                    bool normalBoss = false;
                    if (this.mPermEnemyType == TYPE_BOSS && (!_mThing.Get_Name().Equals("BOSS_DEFENSE")) && (!_mThing.Get_Name().Equals("BOSS_MEMORY")))
                    {
                        normalBoss = true;
                    }
                    this.RunScoreStuff(normalBoss, 45);
                }
                else
                {
                    this.RunScoreStuff(false, 10);
                }
                // Completion follows the callback, so the callback still sees the thing
                // uncompleted.
                this.RunDeathCallback();
                _mThing.Do_SetComplete();
                HandleAchievementStuff();
            }
            // Also runs on the finishing frame, after the thing was completed.
            this.mDeathCounter++;
            return true;
        }

        /// <summary>
        /// Only boss kills in arcade mode count. BOSS_LEADER also grants achievements for active
        /// modifiers. The per-character achievement depends on the current player type, and only
        /// type 0 has one for each boss.
        /// </summary>
        private void HandleAchievementStuff()
        {

            if (mPermEnemyType != TYPE_BOSS) { return; }
            if (!FdGameStatus.IsArcadeMode()) { return; }
            FdGameSaveData data = GetFdThing().Get_FdExtension().GetFdSaveData();
            string name = _mThing.Get_Name();

            if (name.Equals("BOSS_LEADER"))
            {
                if (FdGameStatus.IS_MOD_NO_HEALING_ON)
                {
                    data.SetAchievement(53);
                }
                if (FdGameStatus.IS_MOD_NO_POWER_UP_ON)
                {
                    data.SetAchievement(51);
                }
            }

            switch (FdGameStatus.CURRENT_PLAYER_TYPE)
            {
                case 0:
                    {
                        if (name.Equals("BOSS_CRAB"))
                        {
                            data.SetAchievement(0);
                        }
                        else if (name.Equals("BOSS_BEETLE"))
                        {
                            data.SetAchievement(1);
                        }
                        else if (name.Equals("BOSS_SKULL"))
                        {
                            data.SetAchievement(2);
                        }
                        else if (name.Equals("BOSS_CHAMPION"))
                        {
                            data.SetAchievement(3);
                        }
                        else if (name.Equals("BOSS_MEMORY"))
                        {
                            data.SetAchievement(4);
                        }
                        else if (name.Equals("BOSS_DEFENSE"))
                        {
                            data.SetAchievement(5);
                        }
                        else if (name.Equals("BOSS_HEART"))
                        {
                            data.SetAchievement(6);
                        }
                        else if (name.Equals("BOSS_LEADER"))
                        {
                            data.SetAchievement(7);
                        }
                    }
                    break;
                case 2:
                    {
                        if (name.Equals("BOSS_LEADER"))
                        {
                            data.SetAchievement(61);
                        }
                        break;
                    }
                case 4:
                    {
                        if (name.Equals("BOSS_LEADER"))
                        {
                            data.SetAchievement(64);
                        }
                        break;
                    }
                case 3:
                    {
                        if (name.Equals("BOSS_LEADER"))
                        {
                            data.SetAchievement(67);
                        }
                        break;
                    }
                case 5:
                    {
                        if (name.Equals("BOSS_LEADER"))
                        {
                            data.SetAchievement(70);
                        }
                        break;
                    }
                case 1:
                    {
                        if (name.Equals("BOSS_LEADER"))
                        {
                            data.SetAchievement(73);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// A 75-frame sequence. Frame 0 sets the image and sound. Frames 0 to 74 flicker and spawn
        /// a particle every second frame. Frames 0, 15, 30, 45 and 60 each move the thing down 1
        /// pixel, for 5 pixels in total, except for the three named things. Frame 75 adds the final
        /// explosion and shake and returns true.
        /// </summary>
        public bool BigEnemyDeath()
        {
            if (mDeathCounter == 0)
            {
                _mThing.Do_SetImage(0, 27);
                _mThing.Do_SetDrawDisabled(false);

                _mThing.Do_PlaySound("genEnemyExplosionMinor");
            }

            if (mDeathCounter < 75)
            {
                _mThing.Do_SetHitFlashByModuloOverHalf(8);

                if (mDeathCounter % 2 == 0)
                {
                    SpawnDeathParticle("GENMEDEXPLOSION");
                }

                if (mDeathCounter % FdThingKitBasicEnemy.SLASH_LENGTH == 0)
                {
                    if (!_mThing.Get_Name().Equals("ENEMY_STONE_GIANT_ALT") && !_mThing.Get_Name().Equals("ENEMY_BEE_HIVE") && !_mThing.Get_Name().Equals("ENEMY_SPACE_WALKER_SPAWNER"))
                    {
                        _mThing.Do_Move(0, 1);
                    }
                }
            }

            if (mDeathCounter == 75)
            {
                _mThing.Do_AddParticle("GENMAJOREXPLOSIONCIRCULAR", _mThing.Get_X(), _mThing.Get_Y());
                CameraShake(30, 1, 1, 1, 1);

                _mThing.Do_PlaySound("genEnemyExplosionDeath");

                return true;
            }
            return false;
        }

        /// <summary>
        /// Frame 0 stops the music and spawns the boss stuff summon at the death point. White
        /// flashes run over frames 20 to 29, 80 to 89 and 140 to 149. Light rays appear at frames
        /// 128, 300 and 400. Flicker starts after frame 172, and fire particles spawn on even
        /// frames after 416. Frame 454 removes the rays and returns true.
        /// </summary>
        public bool BossDeath()
        {


            if (this.mDeathCounter == 0)
            {
                AlreNo.Resources.OeAudioManager.Instance().StopMusic();

                AlreNo.Thing.OeThing stuff = _mThing.Do_BuildSummon(GetDeathX(), GetDeathY(), true, null, "OBJECT_RECTANGLE_STUFF_BOSS");
                _mThing.Do_AddSummon(stuff);

                _mThing.Do_PlaySoundWhileOnScreen("bossDeathExplosion");
                _mThing.Do_SetDrawDisabled(false);
                _mThing.Do_SetImage(0, 27);

                CameraShake(60, 1, 1, 1, 1);
            }

            if (mDeathCounter < 540)
            {
                if (mDeathCounter == 20)
                {
                    _mThing.Do_SetShaderAsWhiteFlash();
                }
                if (mDeathCounter == 30)
                {
                    _mThing.Do_SetShader(null);
                }

                if (mDeathCounter == 80)
                {
                    _mThing.Do_SetShaderAsWhiteFlash();
                }
                if (mDeathCounter == 90)
                {
                    _mThing.Do_SetShader(null);
                }

                if (mDeathCounter == 128)
                {
                    _mThing.Do_PlaySound("genShatter");
                    _mThing.Do_AddParticle("BOSSLIGHTRAYUPLEFT", _mThing.Get_X(), _mThing.Get_Y());
                }
                if (mDeathCounter == 300)
                {
                    _mThing.Do_PlaySound("genShatter");
                    _mThing.Do_AddParticle("BOSSLIGHTRAYUPRIGHT", _mThing.Get_X(), _mThing.Get_Y());
                }
                if (mDeathCounter == 400)
                {
                    _mThing.Do_PlaySound("genShatter");
                    _mThing.Do_AddParticle("BOSSLIGHTRAYDOWNLEFT", _mThing.Get_X(), _mThing.Get_Y());
                }

                if (mDeathCounter == 140)
                {
                    _mThing.Do_SetShaderAsWhiteFlash();
                }
                if (mDeathCounter == 150)
                {
                    _mThing.Do_SetShader(null);
                }

                if (mDeathCounter > 172 && mDeathCounter < 332)
                {
                    _mThing.Do_SetHitFlashByModuloOverHalf(10);
                }

                // Frames 327 to 331 also fall in the previous range, so both flicker calls run
                // there, with the period of 4 applied last.
                if (mDeathCounter > 326)
                {
                    _mThing.Do_SetHitFlashByModuloOverHalf(4);
                }

                if (mDeathCounter > 416 && mDeathCounter % 2 == 0)
                {
                    SpawnDeathParticle("MEDFIREEXPLOSION");

                    // Bosses other than BOSS_CHAMPION and BOSS_MEMORY spawn three particles per
                    // even frame instead of one.
                    if (!_mThing.Get_Name().Equals("BOSS_CHAMPION") && !_mThing.Get_Name().Equals("BOSS_MEMORY"))
                    {
                        SpawnDeathParticle("MEDFIREEXPLOSION");
                        SpawnDeathParticle("MEDFIREEXPLOSION");
                    }
                }
                
            }
            if (mDeathCounter == 454)
            {
                // Also destroys BOSSLIGHTRAYDOWNRIGHT, which this sequence never spawns.
                _mThing.Do_DestroyParticlesByName("BOSSLIGHTRAYUPLEFT");
                _mThing.Do_DestroyParticlesByName("BOSSLIGHTRAYUPRIGHT");
                _mThing.Do_DestroyParticlesByName("BOSSLIGHTRAYDOWNLEFT");
                _mThing.Do_DestroyParticlesByName("BOSSLIGHTRAYDOWNRIGHT");
                return true;
            }
            return false;
        }

        /// <summary>
        /// The position is truncated to int before the offset is added, for example X 10.7 with an
        /// offset of 3 gives 13.
        /// </summary>
        public int GetDeathX()
        {
            return (int)_mThing.Get_X() + this.mPermDeathStuffOffset.x;
        }

        public int GetDeathY()
        {
            return (int)_mThing.Get_Y() + this.mPermDeathStuffOffset.y;
        }

        /// <summary>
        /// Camera shakes are skipped during the credits.
        /// </summary>
        public void CameraShake(int timerLimit, int minX, int maxX, int minY, int maxY)
        {
            if (!IsCreditsSequence())
                _mThing.Do_AddCameraShake(timerLimit, minX, maxX, minY, maxY);
        }

        /// <summary>
        /// A 120-frame sequence. In any boss rush mode, Do_SummonCore(false) is called on every
        /// tick. When it reports true, the music is stopped at frame 0 and not resumed at frame
        /// 120. Frames 0 to 59 flicker with period 6, frame 60 shakes harder, and frames 61 to 119
        /// flicker with period 4. Outside the credits, frame 100 spawns the stuff summon and frame
        /// 120 restores the map's music track. Frame 120 returns true.
        /// </summary>
        public bool MiniBossDeath()
        {
            bool miniBossHasSummon = false;
            if (FdGameStatus.IsAnyBossRushMode() && this.GetFdThing().Do_SummonCore(false))
            {
                miniBossHasSummon = true;
            }

            if (mDeathCounter == 0)
            {
                if (miniBossHasSummon)
                {
                    AlreNo.Resources.OeAudioManager.Instance().StopMusic();
                }
                _mThing.Do_SetDrawDisabled(false);
                _mThing.Do_SetImage(0, 27);
                _mThing.Do_SetDrawDisabled(false);

                _mThing.Do_PlaySound("genMiniExplosionDeath");

                CameraShake(60, 1, 1, 1, 1);
            }

            if (mDeathCounter < 120)
            {
                if (mDeathCounter < 60)
                {
                    _mThing.Do_SetHitFlashByModuloOverHalf(6);
                }
                if (mDeathCounter == 60)
                {
                    CameraShake(60, 2, 2, 2, 2);
                }
                if (mDeathCounter > 60)
                {
                    _mThing.Do_SetHitFlashByModuloOverHalf(4);
                }

                if (mDeathCounter % 2 == 0)
                {
                    SpawnDeathParticle("MEDFIREEXPLOSION");

                    // MINI_SNAKE and MINI_DEMON spawn three particles per even frame instead of
                    // one.
                    if (_mThing.Get_Name().Equals("MINI_SNAKE") || _mThing.Get_Name().Equals("MINI_DEMON"))
                    {
                        SpawnDeathParticle("MEDFIREEXPLOSION");
                        SpawnDeathParticle("MEDFIREEXPLOSION");
                    }
                }
            }

            if (mDeathCounter == 100)
            {
                if (!IsCreditsSequence())
                {
                    AlreNo.Thing.OeThing stuff = _mThing.Do_BuildSummon(GetDeathX(), GetDeathY(), true, null, "OBJECT_RECTANGLE_STUFF");
                    _mThing.Do_AddSummon(stuff);
                }
            }

            if (mDeathCounter == 120)
            {
                if (!IsCreditsSequence())
                {
                    if (!miniBossHasSummon)
                    {
                        _mThing.Do_PlayMusic(((FdThing)_mThing).Get_FdExtension().GetCustomDataMusicTrack());
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Picks a seeded random point in a box centred on the body rectangle and sized as a
        /// fraction of it. Example: a 40 by 20 body with a percentage of (0.5, 1) gives a 20 by 20
        /// box, so X falls within 10 pixels of the centre.
        /// </summary>
        public void SpawnDeathParticle(string particle)
        {
            AlreNo.Utils.OeRectangle rectangle = _mThing.Get_Body().GetRect();
            float lengthX = rectangle.width * this.mPermDeathBoxPercentage.x;
            float lengthY = rectangle.height * this.mPermDeathBoxPercentage.y;

            float width = rectangle.GetCenterX();
            float height = rectangle.GetCenterY();

            float leftCenterX = width - lengthX / 2;
            float topCenterY = height - lengthY / 2;

            float x = leftCenterX + _mThing.Get_SeededRandom().NextFloat() * lengthX;
            float y = topCenterY + _mThing.Get_SeededRandom().NextFloat() * lengthY;

            _mThing.Do_AddParticle(particle, x, y);
        }

        public void UpdateBasicEnemyKit()
        {
            UpdateBasicEnemyKit(MAX_Y_DECELRATION);
        }

        /// <summary>
        /// Order matters: the boss bar and sub-kits update first, then the touch, hurt and hit
        /// flags are cleared. Anything set by collisions must be read before this call.
        /// </summary>
        public void UpdateBasicEnemyKit(float maxDecel)
        {
            if (mPermEnemyType == TYPE_BOSS || mPermEnemyType == TYPE_MINI_BOSS)
            {
                this.UpdateBossBar();
            }

            this.mDirectionHit = 0;
            this.mGravityKit.UpdateGravityKit(maxDecel);
            this.mHitFlashKit.UpdateHitFlashKit();

            this.mWasTouchedUp = false;
            this.mWasTouchedDown = false;
            this.mWasTouchedRight = false;
            this.mWasTouchedLeft = false;

            this.mWasHurt = false;
            this.mWasHit = false;
        }


        /// <summary>
        /// Below 3 health, draws a bracket 8 pixels outside each side of the body. Each bracket is
        /// a full-height vertical line with 4-pixel ticks at the top and bottom that point inward
        /// toward the body.
        /// </summary>
        public void DrawEnemyHealthWarning(AlreNo.Utils.OeSpriteBatch spriteBatch)
        {
            if (mCurrentHealth < 3)
            {
                AlreNo.Utils.OeRectangle r = _mThing.Get_Body().GetRect();
                int off = 8;
                int depth = 4;
                int offDiff = (off - depth);
                AlreNo.Utils.OeColor col = AlreNo.Utils.OeColor.NES_C4_R2;

                AlreNo.Globals.OeDrawTool.DrawRectangle(spriteBatch, col, 1.0f, r.GetLeft() - off, r.GetTop(), 1, r.height, 0, false);
                AlreNo.Globals.OeDrawTool.DrawRectangle(spriteBatch, col, 1.0f, r.GetLeft() - off, r.GetTop(), depth, 1, 0, false);
                AlreNo.Globals.OeDrawTool.DrawRectangle(spriteBatch, col, 1.0f, r.GetLeft() - off, r.GetBottom(), depth, 1, 0, false);

                AlreNo.Globals.OeDrawTool.DrawRectangle(spriteBatch, col, 1.0f, r.GetRight() + off, r.GetTop(), 1, r.height, 0, false);
                // The right ticks start at right + 4 and span 4 pixels, so they end at the
                // vertical line and point toward the body.
                AlreNo.Globals.OeDrawTool.DrawRectangle(spriteBatch, col, 1.0f, r.GetRight() + offDiff, r.GetTop(), depth, 1, 0, false);
                AlreNo.Globals.OeDrawTool.DrawRectangle(spriteBatch, col, 1.0f, r.GetRight() + offDiff, r.GetBottom(), depth, 1, 0, false);
            }
        }

        /// <summary>
        /// Outside the intro, the red length is ceil(health * 200 / max). Each drop in that length
        /// is added to the yellow damage length. A health change restarts the 60-frame damaged
        /// timer while no drain is running. When the timer fires, the yellow drains by 2 per call.
        /// Example: max 100, health from 100 to 90 gives red 180 and yellow 20, which drains over
        /// 10 calls after 60 quiet frames. This path always returns false.
        /// </summary>
        private bool UpdateBossBar()
        {
            if (_mBossBarDeplacement > 0)
            {
                _mBossBarDeplacement--;
            }
            
            if (_mIsOnIntro)
            {
                if (_mBossBarDeplacement == 0)
                {
                    _mBossHealthPixels += 4;
                    if (_mBossHealthPixels > 200)
                    {
                        _mBossHealthPixels = 200;
                        return true;
                    }
                }
                return false;
            }

            int currentHealth = mCurrentHealth;
            int maxHealth = mMaxHealth;

            if (_mBossLastHealth == -1)
            {
                _mBossLastPointOfDamage = currentHealth;
                _mBossLastHealth = currentHealth;
            }

            // Repeated hits before draining begins keep restarting the 60-frame wait. Hits during
            // a drain add yellow without pausing it.
            if (_mBossLastHealth != currentHealth && (!_mBossIsDraining))
            {
                if (_mBossDamaged == false)
                {
                    _mBossLastPointOfDamage = _mBossLastHealth;
                }
                _mBossDamaged = true;
                _mTimerBossDamaged.Reset();
            }
            if (_mBossDamaged)
            {
                if (_mTimerBossDamaged.Update())
                {
                    _mBossDamaged = false;
                    _mBossIsDraining = true;
                }
            }

            float healthMul = 200f / (float)maxHealth;

            float healthPixels = currentHealth * healthMul;
            int oldHealthPixels = _mBossHealthPixels;
            _mBossHealthPixels = (int)AlreNo.Utils.OeMath.Ceil(healthPixels);

            if (_mBossIsDraining)
            {
                _mBossDrainingFrames += 2;
                _mBossDamagePixels -= 2;
                if (_mBossDamagePixels <= 0)
                {
                    _mBossDamagePixels = 0;
                    _mBossIsDraining = false;
                    _mBossDrainingFrames = 0;
                    _mBossLastPointOfDamage = currentHealth;
                }
            }

            // Only drops in health add yellow. A health increase just lengthens the red segment.
            if (oldHealthPixels > _mBossHealthPixels)
            {
                _mBossDamagePixels += (oldHealthPixels - _mBossHealthPixels);
            }

            // While the bar is empty, the extinguished animation and the cleanup timer advance.
            if (_mBossHealthPixels <= 0)
            {
                _mAnimExtinguished.Update();
                if (_mTimerBossBarCleanup.Update())
                {
                    _mBossLastHealth = -1;
                }
            }

            _mBossLastHealth = currentHealth;
            return false;
        }

        /// <summary>
        /// Draws nothing in the credits or after death. The container sits at (124, render height -
        /// 20 + slide offset) for mini bosses, and 29 pixels left and 10 up for full bosses. The
        /// cell origin is computed before that shift, so cells always start at x = 143, 2 pixels
        /// below the unshifted container y. The yellow damage segment is drawn directly after the
        /// red.
        /// </summary>
        public void DrawBossBar(AlreNo.Utils.OeSpriteBatch spriteBatch, string bossName)
        {

            if (this.IsCreditsSequence()) { return; }

            if (mIsDead)
            {
                return;
            }

            float alpha = 1f;

            int width = 124;
            int height = AlreNo.Utils.OeConfigFile.ENGINE_INTERNAL_RENDER_HEIGHT - 20 + _mBossBarDeplacement;
            int x = width + 19;
            int y = height + 2;

            AlreNo.Utils.OeSheet barSheet;
            if (this.mPermEnemyType == TYPE_MINI_BOSS)
            {
                barSheet = AlreNo.Resources.OeSheetManager.Instance().GetSheet("bossBarContainerMini");
            }
            else
            {
                width -= 29;
                height -= 10;
                barSheet = AlreNo.Resources.OeSheetManager.Instance().GetSheet("bossBarContainer");
            }

            AlreNo.Utils.OeSheet cellSheet;
            if (this.mIsBossBarBlue)
            {
                // Zeroing the damage pixels here also clears the pending yellow in UpdateBossBar's
                // state.
                _mBossDamagePixels = 0;
                cellSheet = AlreNo.Resources.OeSheetManager.Instance().GetSheet("bossBarCellBlue");
            }
            else if (_mIsBossBarWhiteIntro)
            {
                cellSheet = AlreNo.Resources.OeSheetManager.Instance().GetSheet("bossBarCellWhite");
            }
            else
            {
                cellSheet = AlreNo.Resources.OeSheetManager.Instance().GetSheet("bossBarCellRed");
            }

            AlreNo.Utils.OeSheet cellSheetLast = AlreNo.Resources.OeSheetManager.Instance().GetSheet("bossBarCellYellow");

            // The yellow segment reuses the height of the chosen cell sheet.
            int cellHeight = cellSheet.GetRectangle().height;

            barSheet.Draw(spriteBatch, AlreNo.Utils.OeColor.WHITE, alpha, false, false, null, width, height, 1.0f, 1.0f, 0.0f, false, false);

            cellSheet.DrawDestinationRect(spriteBatch, AlreNo.Utils.OeColor.WHITE, alpha, false, null, x, y, _mBossHealthPixels, cellHeight, 1.0f, 1.0f, 0.0f, false, false, _mBossHealthPixels / 2f, 5);
            cellSheetLast.DrawDestinationRect(spriteBatch, AlreNo.Utils.OeColor.WHITE, alpha, false, null, x + _mBossHealthPixels, y, _mBossDamagePixels, cellHeight, 1.0f, 1.0f, 0.0f, false, false, _mBossDamagePixels / 2f, 5);
        }
    }
}
