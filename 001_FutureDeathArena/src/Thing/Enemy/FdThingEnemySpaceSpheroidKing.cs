/*
 * Runs an enemy that keeps a ring of summoned, invincible spheroids orbiting it while it moves
 * toward the player and periodically fires a big bullet. Each summon is tagged with its ring index
 * and moved each frame to mDegree plus its index times GetDiff around the king. The ring's radius
 * swings between SPHEROIDS_RADIUS and SPHEROIDS_RADIUS_MAX once the idle step is over.
 * RestoreMagics rebuilds missing summons after a per-index restore timer, and death completes
 * every tagged summon. Do_JustReset must run before Do_JustStarted, since only it allocates the
 * mRestoreTimers array that RestoreMagics indexes.
 */
namespace FutureDeathArena.Thing.Enemy
{
    using AlreNo.LevelData;
    using AlreNo.Thing;
    using AlreNo.ThingKit;
    using AlreNo.Utils;

    internal class FdThingEnemySpaceSpheroidKing : FdThing
    {
        public const int STEP_IDLE = 0;
        public const int STEP_ATTACK = 1;

        public int mStep;
        /// <summary>
        /// Recoil direction, set to the opposite of the player's side when the shot angle is
        /// locked.
        /// </summary>
        public int mReboundDirection;
        public float mDegree;
        /// <summary>
        /// Extra radius above SPHEROIDS_RADIUS. While active it is kept between 0 and
        /// SPHEROIDS_RADIUS_MAX minus SPHEROIDS_RADIUS.
        /// </summary>
        public float mRadiusCounter;
        public float mReboundAccel;
        public double mAngleToPlayer;
        public bool mRebound;
        public bool mIsGoingUp;
        /// <summary>
        /// Stays true until the idle routine hands over to STEP_ATTACK. While it is set, the radius
        /// does not swing.
        /// </summary>
        public bool mIsIdle;
        /// <summary>
        /// Set from the aim-lock cue until the shoot timer completes. While set, the king stops
        /// turning to face the player.
        /// </summary>
        public bool mAngleIsLocked;
        /// <summary>
        /// One restore timer per ring index. Its mBool marks a slot whose summon must be rebuilt.
        /// </summary>
        public OeFrameTimer[] mRestoreTimers;
        public OeFrameTimer mTimerShoot;

        public int GetDiff()
        {
            // Integer division: 6 summons sit 60 degrees apart, but 7 sit 51 apart, leaving a
            // 54-degree gap between the last slot and the first.
            return 360 / GetMagicAmount();
        }

        public float GetCurrentRadius()
        {
            return GetRadius() + mRadiusCounter;
        }

        public float GetRadius()
        {
            return Get_TuningAsFloat("SPHEROIDS_RADIUS");
        }

        public float GetRadiusMax()
        {
            return Get_TuningAsFloat("SPHEROIDS_RADIUS_MAX");
        }

        public int GetMagicAmount()
        {
            return Get_TuningAsInt("SPHEROIDS_AMOUNT");
        }

        public FdThingEnemySpaceSpheroidKing()
        {
            mTimerShoot = new OeFrameTimer();
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
            // The death callback completes every summon, the same cleanup Do_Action does on the
            // first death-loop frame.
            Get_Kit().mCallbackOnDeath = Callback;
            Get_Kit().mPermEnemyType = 1;
            Get_Kit().mPermDeathBoxPercentage.x = 1.25f;
            Get_Kit().mPermDeathBoxPercentage.y = 1.25f;
        }

        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {
            base.Do_Draw(spriteBatch, delta);

            if (mStep == 0)
            {
                Do_DrawLineOfSight(spriteBatch, 0, 0, false, 0);
            }
        }

        public void Callback(object caller)
        {
            for (int i = 0; i < GetMagicAmount(); i++)
            {
                Destroy(i);
            }
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            mStep = 0;
            mReboundDirection = 0;
            mDegree = 0;
            mRadiusCounter = 15;
            mReboundAccel = 0;
            mAngleToPlayer = 0;
            mRebound = false;
            mIsGoingUp = true;
            mIsIdle = true;
            mAngleIsLocked = false;
            Do_ResetFrameTimer(mTimerShoot, Get_TuningAsInt("FRAMES_TIMER_SHOOT"));
            mTimerShoot.SetToTwoFourths();
            Get_Body().mIgnoreBakedCollision = false;
            Get_Body().mCannotBePushed = true;
            // The forced restore builds every missing summon straight away on spawn, using the
            // timers allocated in Do_JustReset.
            RestoreMagics(true);
            Do_SetAsEnemy();
        }

        public override void Do_JustReset()
        {
            base.Do_JustReset();

            if( mRestoreTimers == null )
            {
                // Allocated only once, sized by SPHEROIDS_AMOUNT at that moment, with each timer
                // set to FRAMES_RESTORE_TIMER_TIME. Later resets reuse the same timers.
                mRestoreTimers = new OeFrameTimer[GetMagicAmount()];

                for( int i = 0; i < mRestoreTimers.Length; i++ )
                {
                    mRestoreTimers[i] = new OeFrameTimer(Get_TuningAsInt("FRAMES_RESTORE_TIMER_TIME"));
                }
            }

            Get_Body().ForceMoveY(0);
        }

        public override void Do_Action()
        {
            base.Do_Action();

            if (Get_Kit().DeathLoop())
            {
                // Cleanup runs on the first death-loop frame, and all later behaviour is skipped
                // while dying.
                if (Get_Kit().mDeathCounter == 1)
                {
                    for (int i = 0; i < GetMagicAmount(); i++)
                    {
                        Destroy(i);
                    }
                }

                return;
            }

            if (Is_CreditsSequence())
            {
                Do_SetFlipX(true);
                Do_SetImage(0, 0);
                return;
            }

            if (!mIsIdle)
            {
                if (mIsGoingUp)
                {
                    mRadiusCounter += Get_TuningAsFloat("RADIUS_SPEED");

                    // The radius swings back and forth. With SPHEROIDS_RADIUS 20,
                    // SPHEROIDS_RADIUS_MAX 40 and RADIUS_SPEED 0.5, the counter climbs from 0 to
                    // 20 in 40 frames and falls back in another 40.
                    if (mRadiusCounter > GetRadiusMax() - GetRadius())
                    {
                        mRadiusCounter = GetRadiusMax() - GetRadius();
                        mIsGoingUp = false;
                    }
                }
                else
                {
                    mRadiusCounter -= Get_TuningAsFloat("RADIUS_SPEED");

                    if (mRadiusCounter < 0)
                    {
                        mRadiusCounter = 0;
                        mIsGoingUp = true;
                    }
                }
            }

            switch (mStep)
            {
                case STEP_IDLE:
                    Do_IdleCircle(0.1f, false, true, 2);
                    mStep = Do_DefaultIdleRoutine(mStep, STEP_ATTACK, Get_Kit());

                    if( mStep != STEP_IDLE )
                    {
                        mIsIdle = false;
                    }

                    break;
                case STEP_ATTACK:
                    {
                        Do_MoveToPlayer(Get_TuningAsFloat("MOVE_SPEED"));
                        // Rotation speed scales with how far out the ring is. At radius 30 of a 40
                        // maximum, the ring turns at 0.75 of MAX_ROTATION_SPEED.
                        float currentLocationDegree = GetCurrentRadius() / GetRadiusMax();
                        mDegree += Get_TuningAsFloat("MAX_ROTATION_SPEED") * currentLocationDegree;

                        if (mRebound)
                        {
                            // Recoil from the big shot pushes the king away from the player. It
                            // starts at 2 and loses 0.1 per frame, so it lasts about 21 frames.
                            Do_Move(mReboundDirection * mReboundAccel, 0);
                            mReboundAccel -= 0.1f;

                            if (mReboundAccel < 0)
                            {
                                mRebound = false;
                            }
                        }

                        // The stray shot fires once per timer cycle, when the counter equals 30,
                        // and only if SHOOTS_STRAY_BULLETS is 1.
                        if (mTimerShoot.mCurrentFrame == 30 && Get_TuningAsInt("SHOOTS_STRAY_BULLETS") == 1)
                        {
                            int helpOffsetX = 16;
                            int helpOffsetY = 4;
                            Do_PlaySound("genEnemyShotWeak");
                            Do_AddParticle("GENENEMYMGUNFLASH", Get_X() + Get_FacingDirection() * helpOffsetX, Get_Y() + helpOffsetY);
                            Do_ShootBullet(true, 0, Get_TuningAsFloat("STRAY_BULLET_SPEED"), Get_FacingDirection() * helpOffsetX, helpOffsetY);
                        }

                        // The big shot is staged against the end of the timer. Charge sound and
                        // image come 60 frames before, the aim and recoil direction are locked 40
                        // before, the bullet fires 30 before, and the lock clears when the timer
                        // completes.
                        if (mTimerShoot.mCurrentFrame == mTimerShoot.mFrameLimit - 60)
                        {
                            Do_PlaySound("enemySpheroidKingCharging");
                            Do_SetImage(0, 1);
                        }

                        if (mTimerShoot.mCurrentFrame == mTimerShoot.mFrameLimit - 40)
                        {
                            mAngleIsLocked = true;
                            mAngleToPlayer = Get_AngleToPlayer();
                            mReboundDirection = -Get_DirectionToPlayerX();
                        }

                        if ( mTimerShoot.mCurrentFrame == mTimerShoot.mFrameLimit - 30 )
                        {
                            Do_SetImage(0, 2);
                            Do_PlaySound("genEnemyShotGreater");
                            mReboundAccel = 2;
                            mRebound = true;

                            int helpOffsetX = 12;
                            int helpOffsetY = -2;

                            Do_AddParticle("GENENEMYMGUNFLASH", Get_X() + Get_FacingDirection() * helpOffsetX, Get_Y() + helpOffsetY);
                            // Fired at the angle stored 10 frames earlier rather than re-aimed,
                            // and the bullet ignores baked collision.
                            OeThing thisOne = Do_ShootBullet("OBJECT_BULLET_BIG", false, mAngleToPlayer, Get_TuningAsFloat("SPEED_BULLET"), Get_FacingDirection() * helpOffsetX, helpOffsetY);
                            thisOne.Get_Body().mIgnoreBakedCollision = true;
                        }

                        if( mTimerShoot.Update() )
                        {
                            Do_SetImage(0, 0);
                            mAngleIsLocked = false;
                        }

                        // Checked every attack frame, so a lost summon starts its restore
                        // countdown at once.
                        RestoreMagics(false);

                        for (int i = 0; i < GetMagicAmount(); i++)
                        {
                            OeThing thisOne = Get_SummonByTag(i);

                            if (thisOne != null)
                            {
                                // Each summon is moved by its offset to its ring slot, so the ring
                                // follows the king's movement and rotation.
                                thisOne.Get_Body().Move(GetTargetX(i) - thisOne.Get_X(), GetTargetY(i) - thisOne.Get_Y());
                            }
                        }

                        break;
                    }
            }

            Do_UpdateKit();
            UpdateImageState();
        }

        public int GetLocation(int i)
        {
            // For indices below the amount, this returns i unchanged.
            return i % GetMagicAmount();
        }

        public float GetTargetX(int i)
        {
            // Slot i sits at mDegree + i × GetDiff degrees. With 4 summons, mDegree 10 and radius
            // 30, slot 1 is at 100 degrees, about (-5.2, 29.5) from the king.
            float howFarAway = (float)OeMath.Cos(OeMath.ToRadians(mDegree + GetLocation(i) * GetDiff())) * GetCurrentRadius();
            return Get_X() + howFarAway;
        }

        public float GetTargetY(int i)
        {
            float howFarAway = (float)OeMath.Sin(OeMath.ToRadians(mDegree + GetLocation(i) * GetDiff())) * GetCurrentRadius();
            return Get_Y() + howFarAway;
        }

        private void RestoreMagics(bool force)
        {
            int amount = GetMagicAmount();

            for (int i = 0; i < amount; i++)
            {
                // The first pass marks every index whose tagged summon is gone as needing a
                // rebuild.
                if (Get_SummonByTag(i) == null)
                {
                    mRestoreTimers[i].mBool = true;
                }
            }

            for (int i = 0; i < amount; i++)
            {
                // The single bar binds tighter than &&, so this reads mBool && (Update() | force).
                // Only marked slots rebuild, force skips the wait, and Update still runs for them
                // because | does not short-circuit.
                if (mRestoreTimers[i].mBool && mRestoreTimers[i].Update() | force)
                {
                    // A rebuilt summon gets its ring index as tag, ignores baked collision and is
                    // invincible. The cast requires ENEMY_SPACE_SPHEROID to build an
                    // FdThingEnemySpheroid.
                    OeThing summon = Do_BuildSummon(GetTargetX(i), GetTargetY(i), true, null, "ENEMY_SPACE_SPHEROID");
                    summon.Do_SetTag(i);
                    summon.Get_Body().mIgnoreBakedCollision = true;
                    ((FdThingEnemySpheroid)summon).Get_Kit().mIsInvincible = true;
                    Do_AddSummon(summon);
                    // Clearing the mark stops this slot being rebuilt again until its summon goes
                    // missing.
                    mRestoreTimers[i].mBool = false;
                }
            }
        }

        private void Destroy(int i)
        {
            OeThing summon = Get_SummonByTag(i);

            if (summon != null)
            {
                summon.Do_SetComplete();
            }
        }

        private void UpdateImageState()
        {
            // While the shot angle is locked, the king keeps its current facing, so the
            // facing-based muzzle offsets match the direction of the shot.
            if( !mAngleIsLocked )
            {
                Do_FacePlayer();
            }
        }
    }
}
