/*
 * Runs a boss whose ring of invincible spheroid summons orbits its centre and widens for about 600
 * frames before the boss completes itself. Do_JustReset allocates one restore timer per ring slot,
 * and Do_JustStarted spawns every slot at once. Each Do_Action then grows the radius geometrically
 * and raises the spin rate with it. Any spheroid that has vanished is rebuilt once its slot's
 * timer expires, and every live one is moved onto its slot. Summons are found by tag, which equals
 * their slot index, so tag, timer index and slot angle always agree.
 */
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Boss
{
    class FdThingBossMemorySpinner : FdThing
    {
        /// <summary>
        /// Frames survived. Once it exceeds 600 the boss removes its summons and finishes.
        /// </summary>
        public int mDeathCounter;
        public int mStep;
        public const int STEP_IDLE = 0;
        public const int STEP_ATTACK = 1;
        public float mDegree;
        /// <summary>
        /// Radius added on top of the tuned base radius. It grows by mRadiusInitial each frame.
        /// </summary>
        public float mRadiusCounter;
        /// <summary>
        /// Per-frame radius growth. It is multiplied by RADIUS_SPEED every frame, so the growth
        /// compounds.
        /// </summary>
        public float mRadiusInitial;

        public OeFrameTimer[] mRestoreTimers;

        public int GetDiff()
        {
            // Integer division, so the angular gap between slots is rounded down. With 8 spheroids
            // it is 45 degrees. With 7 it is 51, which leaves a 54-degree gap between the last
            // slot and the first.
            return 360 / GetMagicAmount();
        }

        public float GetCurrentRadius()
        {
            return GetRadius() + mRadiusCounter;
        }

        public float GetRadius()
        {
            return Get_TuningAsFloat("SPINNER_RADIUS");
        }

        public float GetRadiusMax()
        {
            return Get_TuningAsFloat("SPINNER_RADIUS_MAX");
        }

        public int GetMagicAmount()
        {
            return Get_TuningAsInt("SPINNER_AMOUNT");
        }

        public FdThingBossMemorySpinner()
            : base()
        {
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
            // On death, every tagged spheroid still alive is marked complete, so none outlives the
            // boss.
            Get_Kit().mCallbackOnDeath = Callback;
        }

        public void Callback(object caller)
        {
            for (int i = 0; i < GetMagicAmount(); i++)
            {
                Destroy(i);
            }
        }

        public override void Do_JustReset()
        {
            base.Do_JustReset();
            // The timers are sized from SPINNER_AMOUNT only on the first reset. Later resets reuse
            // them.
            if (mRestoreTimers == null)
            {
                mRestoreTimers = new OeFrameTimer[GetMagicAmount()];
                for (int i = 0; i < mRestoreTimers.Length; i++)
                {
                    mRestoreTimers[i] = new OeFrameTimer(Get_TuningAsInt("FRAMES_RESTORE_TIMER_TIME"));
                }
            }
            Get_Body().ForceMoveY(0);
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            mDeathCounter = 0;
            mStep = 0;
            mDegree = 0;
            mRadiusCounter = 0;
            mRadiusInitial = 0.5f;
            // Forced restore spawns every missing slot immediately. It indexes mRestoreTimers, so
            // Do_JustReset must already have run.
            RestoreMagics(true);
            Get_Body().mIgnoreBakedCollision = false;
            Get_Body().mCannotBePushed = true;
            Get_Body().mIgnoreAllCollision = true;
            Do_SetImage(0, int.MinValue);
            Do_SetAsEnemy();
            Get_Kit().mIsInvincible = true;
            Do_SetAsUsingBulletCollisionEngine();
        }

        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {
            base.Do_Draw(spriteBatch, delta);
            if (mStep == STEP_IDLE)
            {
                Do_DrawLineOfSight(spriteBatch, 0, 0, false);
            }
        }

        public void CheckForWhite(float percent)
        {
            for (int i = 0; i < GetMagicAmount(); i++)
            {
                var t = Get_SummonByTag(i);
                if (t != null)
                {
                    // Spheroids flash white only while the ring is between 25% and 33% of its
                    // maximum radius, exclusive. Outside that band the shader is cleared every
                    // frame.
                    if (percent > 0.25f && percent < 0.33f)
                    {
                        t.Do_SetShaderAsWhiteFlash();
                    }
                    else
                    {
                        t.Do_SetShader(null);
                    }
                }
            }
        }

        public override void Do_Action()
        {
            base.Do_Action();
            if (mDeathCounter > 600)
            {
                Do_DestroySummons();
                Do_SetComplete();
                return;
            }
            mDeathCounter++;
            // The step is multiplied before it is added. With RADIUS_SPEED 1.01, the first frame
            // adds 0.505 and the second adds about 0.51.
            mRadiusInitial = mRadiusInitial * Get_TuningAsFloat("RADIUS_SPEED");
            mRadiusCounter += mRadiusInitial;
            // Fraction of the maximum radius reached. It drives the flash band, the fast-spin
            // switch and the rotation rate.
            float perc = GetCurrentRadius() / GetRadiusMax();
            CheckForWhite(perc);
            float dia = 1;
            if (perc > Get_TuningAsFloat("FAST_SPIN_BREAKPOINT"))
            {
                dia = 5;
            }
            // Rotation per frame is proportional to how far the ring has widened, and it is five
            // times faster past the breakpoint.
            mDegree += Get_TuningAsFloat("MAX_ROTATION_SPEED") * dia * perc;
            RestoreMagics(false);
            for (int i = 0; i < GetMagicAmount(); i++)
            {
                var t = Get_SummonByTag(i);
                if (t != null)
                {
                    // Each spheroid is moved by its offset to its slot, so it lands on the slot in
                    // one move.
                    t.Get_Body().Move(GetTargetX(i) - t.Get_X(), GetTargetY(i) - t.Get_Y());
                }
            }
            Do_UpdateKit();
        }

        public int GetLocation(int i)
        {
            return i % GetMagicAmount();
        }

        public float GetTargetX(int i)
        {
            // Converts the slot's polar position to X. With 4 spheroids, mDegree 10 and slot 1,
            // the angle is 10 + 90 = 100 degrees, scaled by the current radius around the boss.
            var tX = (float)OeMath.Cos(OeMath.ToRadians(mDegree + (GetLocation(i) * GetDiff()))) * GetCurrentRadius();
            return Get_X() + tX;
        }

        public float GetTargetY(int i)
        {
            var tY = (float)OeMath.Sin(OeMath.ToRadians(mDegree + (GetLocation(i) * GetDiff()))) * GetCurrentRadius();
            return Get_Y() + tY;
        }

        private void RestoreMagics(bool force)
        {
            var tMax = GetMagicAmount();
            for (int i = 0; i < tMax; i++)
            {
                // First pass: a slot whose tagged summon is gone is flagged for rebuilding.
                if (Get_SummonByTag(i) == null)
                {
                    mRestoreTimers[i].mBool = true;
                }
            }
            for (int i = 0; i < tMax; i++)
            {
                // The timer ticks only while its slot is flagged. The non-short-circuit | still
                // ticks it when force is set, and force spawns without waiting for expiry.
                if (mRestoreTimers[i].mBool && (mRestoreTimers[i].Update() | force))
                {
                    var t = Do_BuildSummon(GetTargetX(i), GetTargetY(i), true, null, "BOSS_MEMORY_SPHEROID");
                    // The tag ties the spheroid to slot i, which is how it is found again for
                    // moving, flashing and destroying.
                    t.Do_SetTag(i);
                    t.Get_Body().mIsBullet = true;
                    t.Get_Body().mUsesSmallerHurtbox = true;
                    t.Get_Body().mIgnoreBakedCollision = true;
                    t.Get_Body().mIgnoreEverythingExceptPlayer = true;
                    t.Get_Body().mCannotBePushed = true;
                    t.Get_Body().mIgnoreBullets = true;
                    t.Get_Body().mUsesBulletCollisionEngine = true;
                    ((Enemy.FdThingEnemySpheroid)t).Get_Kit().mIsInvincible = true;
                    Do_AddSummon(t);
                    // Clearing the flag stops the slot being rebuilt again until its spheroid goes
                    // missing.
                    mRestoreTimers[i].mBool = false;
                }
            }
        }
        private void Destroy(int i)
        {
            var t = Get_SummonByTag(i);
            if (t != null)
            {
                t.Do_SetComplete();
            }
        }
    }
}
