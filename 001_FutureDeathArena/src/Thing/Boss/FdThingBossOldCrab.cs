/*
 * Drives a crab boss through a per-frame state machine. It first slides to the camera's horizontal
 * centre, then alternates between walking under or over the player, flipping vertically to the
 * opposite ceiling or floor, and timed attacks. An attack window opens every 180 frames outside an
 * attack but waits for any flip to land. The three attacks are a rotating bullet fan, a stream of
 * rockets, and a pair of homing claws. Attacks never repeat back to back. Lower health shortens
 * several timer limits.
 */
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Boss
{
    class FdThingBossOldCrab : FdThing
    {
        /// <summary>
        /// Previous attack, kept so the next pick differs. It starts at -1 so the first pick is
        /// accepted.
        /// </summary>
        public int mLastAttackState;
        public int mAttackState;
        public int mShotCounter;
        public int mState;
        public float mAccel;

        /// <summary>
        /// Latched when the wait-attack timer fires, so an attack that becomes due mid-flip starts
        /// once the flip ends.
        /// </summary>
        public bool mAttack;
        /// <summary>
        /// Flip direction, chosen from which half of the screen the crab is in when the flip
        /// starts.
        /// </summary>
        public bool mIsGoingUp;
        /// <summary>
        /// Makes the first attack of a fight always the claws.
        /// </summary>
        public bool mFirstClaw;

        public OeVector2 mMovement;

        public OeFrameTimer mTimerBegin;
        public OeFrameTimer mTimerSpin;
        public OeFrameTimer mTimerMove;
        public OeFrameTimer mTimerMoveWait;
        public OeFrameTimer mTimerWaitShoot;
        public OeFrameTimer mTimerWaitAttack;
        public OeFrameTimer mTimerAttack;

        public const int ATTACK_SHOOT = 0;
        public const int ATTACK_MISSILES = 1;
        public const int ATTACK_CLAW = 2;

        public const int STATE_BEGIN = 0;
        public const int STATE_MOVE_TO_PLAYER = 1;
        public const int STATE_FLIP = 2;
        public const int STATE_ATTACK = 3;

        public FdThingBossOldCrab()
            : base()
        {
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mPermEnemyType = 3;
            mMovement = new OeVector2();
            mTimerBegin = new OeFrameTimer();
            mTimerSpin = new OeFrameTimer();
            mTimerMove = new OeFrameTimer();
            mTimerMoveWait = new OeFrameTimer();
            mTimerWaitShoot = new OeFrameTimer();
            mTimerWaitAttack = new OeFrameTimer();
            mTimerAttack = new OeFrameTimer();
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            mLastAttackState = -1;
            mAttackState = -1;
            mShotCounter = 0;
            mState = STATE_BEGIN;
            mAccel = 0;

            mAttack = false;
            mIsGoingUp = false;
            mFirstClaw = false;
            mMovement.Reset();
            Do_ResetFrameTimer(mTimerBegin, 60);
            Do_ResetFrameTimer(mTimerSpin, 45);
            Do_ResetFrameTimer(mTimerMove, 60);
            Do_ResetFrameTimer(mTimerMoveWait, 30);
            Do_ResetFrameTimer(mTimerWaitShoot, 30);
            Do_ResetFrameTimer(mTimerWaitAttack, 180);
            Do_ResetFrameTimer(mTimerAttack, 90);
            // Invulnerable until the opening slide reaches the centre.
            Get_Kit().mIsInvincible = true;
            Do_SetAsEnemy();
        }

        public override void Do_DrawHud(OeSpriteBatch spriteBatch)
        {
            base.Do_DrawHud(spriteBatch);
            if (mState != STATE_BEGIN)
            {
                // The boss bar is hidden during the opening slide.
                Get_Kit().DrawBossBar(spriteBatch, "GRAV CRAB");
            }
        }

        public override void Do_Action()
        {
            base.Do_Action();
            UpdateTimers();

            switch (mState)
            {
                case STATE_BEGIN:
                    StateBegin();
                    break;

                case STATE_MOVE_TO_PLAYER:
                    StateMoveToPlayer();
                    break;

                case STATE_FLIP:
                    StateFlip();
                    break;

                case STATE_ATTACK:
                    StateAttack();
                    break;
            }

            if (mState != STATE_ATTACK)
            {
                // The attack countdown ticks only outside attacks, so attack time is not counted
                // toward the next attack.
                if (mTimerWaitAttack.Update())
                {
                    mAttack = true;
                }

                if (mState != STATE_FLIP && mAttack)
                {
                    mTimerWaitAttack.Reset();
                    mAttack = false;
                    mState = STATE_ATTACK;
                    GetNewAttack();
                }
            }

            Do_UpdateKit();
        }

        public void StateFlip()
        {
            // Sign of the vertical move: negative while going up.
            float t = mIsGoingUp ? -1 : 1;
            // Speed grows by 0.2 each frame, so after 10 frames the crab moves 2 units per frame.
            mAccel += 0.2f;
            Do_Move(0, mAccel * t);
            // The flip ends only on contact with the surface it is heading toward. That contact
            // shakes the camera and resets the acceleration.
            if ((Get_Kit().mWasTouchedUp && mIsGoingUp) || (Get_Kit().mWasTouchedDown && !mIsGoingUp))
            {
                Get_Camera().ShakeCamera(3, 6, 3, 6);
                mAccel = 0;
                mState = STATE_MOVE_TO_PLAYER;
            }
        }

        public void StateBegin()
        {
            // The crab stays at its own Y and slides at speed 3 until Do_MoveSomewhere reports
            // true.
            if (Do_MoveSomewhere((float)Get_Camera().GetCenterX(), Get_Y(), 3))
            {
                Get_Kit().mIsInvincible = false;
                GetNewAttack();
                mState = STATE_ATTACK;
            }
        }

        public void MoveToPlayer(float speed)
        {
            // Are we to the left or right?
            int tScalar = 1;
            // When X is exactly equal to the player's, the crab moves right.
            if (Get_X() > Get_PlayerX())
            {
                tScalar = -1;
            }
            Do_Move(tScalar * speed, 0);
        }

        public void StateAttack()
        {
            switch (mAttackState)
            {
                case ATTACK_SHOOT:
                    AttackShoot();
                    break;

                case ATTACK_MISSILES:
                    AttackMissiles();
                    break;

                case ATTACK_CLAW:
                    AttackClaw();
                    break;
            }

            // Attack handlers above read this timer's current frame before this frame's update.
            // After 90 frames the crab returns to chasing, and the bullet sweep restarts.
            if (mTimerAttack.Update())
            {
                mState = STATE_MOVE_TO_PLAYER;
                mShotCounter = 0;
            }
        }

        private void AttackClaw()
        {
            // Spawns once per attack: claw 0 at +30 X and claw 1 at -30 X. Their numbers give them
            // different homing strengths.
            if (mTimerAttack.mCurrentFrame == 15)
            {
                for (int i = 0; i < 2; i++)
                {
                    int tMagic = 1;
                    if (i == 1)
                    {
                        tMagic = -1;
                    }
                    var t = Do_BuildSummon(Get_X() + (30 * tMagic), Get_Y(), true, null, "BOSS_CRAB_CLAW");
                    ((FdThingBossOldCrabClaw)t).SetNumber(i);
                    Do_AddSummon(t);
                }
            }
        }

        private void GetNewAttack()
        {
            do
            {
                if (!mFirstClaw)
                {
                    mAttackState = ATTACK_CLAW;
                    mFirstClaw = true;
                }
                else
                {
                    // Random pick from the seeded generator. The loop retries until it differs
                    // from the last attack.
                    mAttackState = Get_SeededRandom().NextInt(3);
                }
            } while (mLastAttackState == mAttackState);
            mLastAttackState = mAttackState;
        }

        private void AttackMissiles()
        {
            // A rocket every 10th frame of the attack timer. It is placed 20 units toward the
            // camera's vertical centre.
            if (mTimerAttack.mCurrentFrame % 10 == 0)
            {
                int tL = -20;
                if (!IsUnderMiddle())
                {
                    tL = 20;
                }
                var t = Do_BuildSummon(Get_X(), Get_Y() + tL, true, null, "BOSS_CRAB_ROCKET");
                Do_AddSummon(t);
            }
        }

        private void AttackShoot()
        {
            // Waits out the first 10 frames, then fires a pair every second frame.
            if (mTimerAttack.mCurrentFrame > 10)
            {
                if (mTimerAttack.mCurrentFrame % 2 == 0)
                {
                    int tY = 0;
                    float tDis = 45;
                    float tSpd = 3;
                    if (IsUnderMiddle())
                    {
                        tY = -20;
                        // The two bullets sweep 22.5 degrees per pair, over 9 counter values.
                        // Below the middle, counter 0 gives -135 and 157.5 degrees, and counter 8
                        // gives 45 and 337.5.
                        Do_ShootBullet(false, OeMath.ToRadians(22.5f * mShotCounter - 135), tSpd, tDis, tY);
                        Do_ShootBullet(false, OeMath.ToRadians(22.5f * mShotCounter + 315 - 157.5f), tSpd, -tDis, tY);
                    }
                    else
                    {
                        tY = 20;
                        // Above the middle the sweep runs the other way. Counter 0 gives 135 and
                        // 225 degrees, and counter 8 gives -45 and 45.
                        Do_ShootBullet(false, OeMath.ToRadians((-22.5f * mShotCounter + 135) - 00), tSpd, tDis, tY);
                        Do_ShootBullet(false, OeMath.ToRadians(-22.5f * mShotCounter + 315 - 90), tSpd, -tDis, tY);
                    }
                    mShotCounter++;
                    // Wraps after value 8, restarting the 180-degree sweep.
                    if (mShotCounter > 8)
                    {
                        mShotCounter = 0;
                    }
                }
            }
        }

        private bool IsUnderMiddle()
        {
            // True when the crab's Y is greater than the camera centre's.
            return Get_Y() > Get_Camera().GetCenterY();
        }

        public void StateMoveToPlayer()
        {
            // Within 10 units of the player horizontally, the crab flips. From below the centre it
            // heads up, otherwise down.
            if (Get_DistanceToPlayerX() < 10)
            {
                mState = STATE_FLIP;
                mIsGoingUp = Get_Y() > Get_Camera().GetCenterY();
            }
            else
            {
                MoveToPlayer(3.0f);
            }
        }

        public void UpdateTimers()
        {
            // The half-health check comes first because it also satisfies the 75% test. With max
            // health 100 and health 60, the limits become 40, 20 and 15. Above 75% the limits set
            // in Do_JustStarted remain.
            if (Get_Kit().mCurrentHealth < Get_Kit().mMaxHealth * 0.50f)
            {
                mTimerSpin.mFrameLimit = 35;
                mTimerMoveWait.mFrameLimit = 10;
                mTimerWaitShoot.mFrameLimit = 5;
            }
            else if (Get_Kit().mCurrentHealth < Get_Kit().mMaxHealth * 0.75f)
            {
                mTimerSpin.mFrameLimit = 40;
                mTimerMoveWait.mFrameLimit = 20;
                mTimerWaitShoot.mFrameLimit = 15;
            }
        }
    }
}
