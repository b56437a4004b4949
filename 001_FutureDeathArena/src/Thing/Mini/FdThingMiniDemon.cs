/*
 * Runs a mini-boss that slides sideways between fixed positions, steers a wall through broadcasts
 * and cycles through three attacks, with a separate final sequence once its health is low.
 * Do_JustStarted resets all state, and Do_Action runs each frame. Each frame it handles the death
 * loop, checks the low-health trigger, moves the body toward mInitialX - mTarget with rising
 * velocity and dispatches on mMove. The normal loop goes MOVE_REORIENT, then MOVE_CHOOSE, then one
 * attack, and back. Reorient picks a position and a wall value and waits until the body arrives
 * and broadcast 21 reports the wall in place. Choose waits, then draws an attack, and each attack
 * runs STEP_STARTUP, STEP_ACTION and STEP_COOLDOWN on shared timers. When CAN_USE_FINAL_MOVE is 1
 * and health reaches 40%, the next choose begins MOVE_FINAL_REORIENT, MOVE_FINAL_ATTACK and
 * MOVE_FINAL_RETURN in turn.
 */
using System;
using System.Linq;
using AlreNo;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Utils;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Collision;

namespace FutureDeathArena.Thing.Mini
{
    class FdThingMiniDemon : FdThing
    {
        /// <summary>
        /// Move ids dispatched by Do_Action. Reorient and choose are negative and the final moves
        /// sit at 900 and above, which lets Do_Action test mMove &lt; MOVE_FINAL_REORIENT to know
        /// the final sequence has not begun.
        /// </summary>
        public const int MOVE_REORIENT = -2;
        public const int MOVE_CHOOSE = -1;
        public const int MOVE_TARGETED = 0;
        public const int MOVE_ORBY = 1;
        public const int MOVE_BOUNCER = 2;
        public const int MOVE_FINAL_REORIENT = 900;
        public const int MOVE_FINAL_ATTACK = 901;
        public const int MOVE_FINAL_RETURN = 902;

        /// <summary>
        /// Phases shared by the three attacks; MoveChoose sets STEP_STARTUP before each attack, and
        /// each attack advances through them on the shared mTimerMoveAll timers.
        /// </summary>
        public const int STEP_STARTUP = 0;
        public const int STEP_ACTION = 1;
        public const int STEP_COOLDOWN = 2;

        /// <summary>
        /// Set true on entering a new move; only the final moves read it, to run their one-time
        /// setup and then clear it.
        /// </summary>
        public bool mIsFirstFrameOfNewMove;
        public int mMove;
        public int mStep;

        public OeMoveGetter mMoveGetter;
        public OeMoveGetter mMoveGetterOrientation;

        /// <summary>
        /// Frame counter for the final moves: MoveFinalAttack times volleys and steps from it, and
        /// MoveFinalReturn uses it so its last wall broadcast is sent only on the first frame at
        /// the target.
        /// </summary>
        public int mFinalMoveCounter;
        /// <summary>
        /// Latched once the low-health check in Do_Action fires; MoveChoose then replaces whatever
        /// attack it drew with MOVE_FINAL_REORIENT.
        /// </summary>
        public bool mIsFinalMove;

        public double mMoveOrbyBulletAngle;

        /// <summary>
        /// Counts reorient frames up to MOVE_REORIENT_MINIMUM_TIME. It is only zeroed in
        /// Do_JustStarted, so once the limit is reached later reorients no longer wait.
        /// </summary>
        public int mReorientCounter;
        /// <summary>
        /// Set by broadcast 21 and cleared whenever a reorient sends a new wall target; reorient
        /// and the final moves wait on it.
        /// </summary>
        public bool mDemonWallAtTarget;

        /// <summary>
        /// Latch so a reorient picks its position only once; cleared again when body and wall have
        /// both arrived.
        /// </summary>
        public bool mGotOrientation;
        public OePoint[] mOrientations;

        public float mInitialX;
        /// <summary>
        /// Speed handed to Do_MoveSomewhere; grows each frame the body is away from its target and
        /// drops to 0 on arrival.
        /// </summary>
        public float mVelocity;
        /// <summary>
        /// Distance in pixels left of mInitialX; Do_Action moves toward mInitialX - mTarget, so
        /// mTarget = 160 sends the body 160 px left of mInitialX.
        /// </summary>
        public int mTarget;

        /// <summary>
        /// Speed of MoveTargeted's fast bullets, ramped during the action step and set back to 0.5
        /// in cooldown.
        /// </summary>
        public float mMoveTargetedCurrentVel;

        /// <summary>
        /// Value sent with broadcast 20; reorients set it absolutely from mOrientations, while
        /// attacks add 16 at a time.
        /// </summary>
        public int mDemonWallTarget;

        public bool[,] mBombs;

        /// <summary>
        /// Flipped by every Spread_Shot call, so the spreads alternate between 8 and 2 degree
        /// spacing.
        /// </summary>
        public bool mMoveFinalReturnBig;

        /// <summary>
        /// Becomes true when mTimerMoveFinalReorientDelay finishes; until then MoveFinalReturn only
        /// shakes.
        /// </summary>
        public bool mIsDoneWaiting;
        /// <summary>
        /// Bouncers spawned in the current MoveBouncer action, capped by
        /// MOVE_BOUNCER_NUMBER_OF_BOUNCERS and reset in its cooldown.
        /// </summary>
        public int mBouncerCount;

        public OeFrameTimer mTimerMoveChoose;

        /// <summary>
        /// One set of timers serves the startup, action and cooldown steps of all three attacks.
        /// </summary>
        public OeFrameTimer mTimerMoveAllStartup;
        public OeFrameTimer mTimerMoveAllAction;
        public OeFrameTimer mTimerMoveAllCooldown;

        public OeFrameTimer mTimerMoveBombardStartup;

        public OeFrameTimer mTimerMoveFinalReorientDelay;

        /// <summary>
        /// Reused by Get_TrackableRectangle, which overwrites and returns this same instance on
        /// every call.
        /// </summary>
        public OeRectangle mTrackableRectangle;

        public FdThingMiniDemon()
            : base()
        {
            mTrackableRectangle = new OeRectangle();

            mIsDoneWaiting = false;

            mBombs = new bool[13, 13];

            // wall bodies
            for (int i = 0; i < 6; i++)
            {
                // The six 12 by 32 wall bodies take extra-body indices 0 to 5. HandleExtraBodies
                // relies on this order, putting 0 to 2 above the main body and 3 to 5 below it.
                var body = Do_ExtraBodyAdd(12, 32);
                body.mType = 70;
                body.mIgnoreBullets = true;
                body.mCannotBePushed = true;
                body.mIgnoreBakedCollision = true;
            }

            // turret bodies
            for (int i = 0; i < 2; i++)
            {
                // The two 112 wide turret bodies become indices 6 and 7; unlike the wall pieces
                // they do not ignore bullets and show hit feedback.
                OeBody body = Do_ExtraBodyAdd(14 * 8, 32);
                body.mType = 70;
                body.mCannotBePushed = true;
                body.mIgnoreBakedCollision = true;
                body.mIsDisplayingHitSuccess = true;
            }

            int orientationCount = 9;
            mOrientations = new OePoint[orientationCount];
            for (int i = 0; i < mOrientations.Length; i++)
            {
                mOrientations[i] = new OePoint();
            }

            // Builds a diagonal of positions, each 16 px further in and 16 px lower than the last.
            // With orientationCount = 9 the x values run 160, 144, ..., 32 while y runs 16, 32,
            // ..., 144, so index 0 is furthest out with the highest wall value.
            int x = 16 * (1 + orientationCount);
            int y = 16;
            for (int i = 0; i < mOrientations.Length; i++)
            {
                mOrientations[i].x = x;
                mOrientations[i].y = y;

                x -= 16;
                y += 16;
            }

            // Each orientation is registered under its point's text, and MoveReorient uses the
            // returned move as an index into mOrientations, so the nine entries must stay in step
            // with the array.
            mMoveGetterOrientation = new OeMoveGetter("Demon Orientation", 6);
            mMoveGetterOrientation.mFirstWindowPosition.x = 200;
            for (int i = 0; i < mOrientations.Length; i++)
            {
                mMoveGetterOrientation.AddMove(mOrientations[i].ToString());
            }

            // MoveChoose stores GetMove's result straight into mMove, so this add order has to
            // match MOVE_TARGETED, MOVE_ORBY and MOVE_BOUNCER.
            int numMoves = 3;
            mMoveGetter = new OeMoveGetter("Demon", numMoves);
            mMoveGetter.AddMove("Targeted");
            mMoveGetter.AddMove("Orby");
            mMoveGetter.AddMove("Bouncer");

            // kit
            Do_InitKit();
            Get_Kit().mHitFlashKit.mState = 8;
            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mPermEnemyType = 2;
            Get_Kit().mPermDeathBoxPercentage.x = 1f;
            Get_Kit().mPermDeathBoxPercentage.y = 1f;

            Get_Kit().mCallbackOnDeath = Callback;

            // timers
            mTimerMoveChoose = new OeFrameTimer();

            mTimerMoveAllStartup = new OeFrameTimer();
            mTimerMoveAllAction = new OeFrameTimer();
            mTimerMoveAllCooldown = new OeFrameTimer();

            mTimerMoveBombardStartup = new OeFrameTimer();

            mTimerMoveFinalReorientDelay = new OeFrameTimer();
        }

        /// <summary>
        /// Death hook set on the kit: clears all four summon kinds this boss creates, then spawns
        /// the core.
        /// </summary>
        public void Callback(object o)
        {
            DestroyMySummons(/* bigBullet */  true, /* bullet */ true, /* bouncer */ true, /* orby */ true);
            Do_SummonCore();
        }

        public override void Do_JustReset()
        {
            base.Do_JustReset();

            // The body starts 216 px right of its placed X and mInitialX records that shifted X;
            // the death branch in Do_Action offsets death effects by -216 to match.
            float xOffset = 216;
            Get_Body().ForceMove(xOffset, 88);

            mInitialX = Get_InitialX() + xOffset;
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            Do_SetBossSeed();

            mIsFirstFrameOfNewMove = true;
            // A fight starts by picking a position, so the first attack comes only after a
            // reorient and a choose.
            mMove = MOVE_REORIENT;
            mStep = STEP_STARTUP;

            mMoveGetter.Reset();
            mMoveGetterOrientation.Reset();

            mFinalMoveCounter = 0;
            mIsFinalMove = false;

            mMoveOrbyBulletAngle = 0;

            mReorientCounter = 0;
            mDemonWallAtTarget = false;

            // orientations
            mGotOrientation = false;

            // movement
            mVelocity = 0;
            mTarget = 0;

            // Starting speed for MoveTargeted's fast bullets; its cooldown restores the same 0.5.
            mMoveTargetedCurrentVel = 0.5f;

            mDemonWallTarget = 0;

            OeUtils.ResetBoolArray(mBombs);

            // The first Spread_Shot of a fight uses the wide 8 degree spacing.
            mMoveFinalReturnBig = true;

            mIsDoneWaiting = false;
            mBouncerCount = 0;

            Do_ResetFrameTimer(mTimerMoveChoose, Get_TuningAsInt("FRAMES_MOVE_CHOOSE_TIME"));

            Do_ResetFrameTimer(mTimerMoveAllStartup, Get_TuningAsInt("FRAMES_MOVE_ALL_STARTUP"));
            Do_ResetFrameTimer(mTimerMoveAllAction, Get_TuningAsInt("FRAMES_MOVE_ALL_ACTION"));
            Do_ResetFrameTimer(mTimerMoveAllCooldown, Get_TuningAsInt("FRAMES_MOVE_ALL_COOLDOWN"));

            // Fixed 30 frame wait at the start of MoveFinalReturn, during which the boss only
            // shakes.
            Do_ResetFrameTimer(mTimerMoveFinalReorientDelay, 30);

            mTrackableRectangle.Reset();

            Do_SetAsEnemy();

            Do_SetDrawForced(true);

            Get_Body().mIgnoreBakedCollision = true;
            Get_Body().mCannotBePushed = true;
            // mPushes stays on until MoveFinalReorient turns it off.
            Get_Body().mPushes = true;

            Do_PlayMiniBossMusic();

            // Layer 8 is the one the moves drive through phases 0 to 5 to show each state.
            Do_SetImage(0, 0);
            Do_SetImage(8, 0);
        }

        public override OeRectangle Get_TrackableRectangle()
        {
            // Builds a 30 by 64 box near the body's left edge: x = left + 15 - 16 = left - 1, and
            // y = top + 32.
            OeRectangle bodyRect = Get_Body().GetRect();

            int xOffset = 30;
            int yOffset = 64;
            mTrackableRectangle.x = bodyRect.GetLeft() + xOffset / 2 - 16;
            mTrackableRectangle.y = bodyRect.GetTop() + yOffset / 2;
            mTrackableRectangle.width = xOffset;
            mTrackableRectangle.height = yOffset;

            return mTrackableRectangle;
        }

        /// <summary>
        /// Each flag removes one summon kind by name with its own despawn effect; callers choose
        /// which kinds survive a change of state.
        /// </summary>
        public void DestroyMySummons(bool bigBullet, bool bullet, bool bouncer, bool orby) {
            if (bigBullet) {
                Do_DestroySummonsByName("OBJECT_BULLET_BOSS_SKULL_BIG", "GENMEDEXPLOSIONSMOKE");
            }
            if (bullet) {
                Do_DestroySummonsByName(STR_DEFAULT_ENEMY_BULLET, "BULLETMGENEMYDESPAWNSPARK");
            }
            if (bouncer) {
                Do_DestroySummonsByName("MINI_DEMON_BOUNCER", "GENMEDEXPLOSIONSMOKE");
            }
            if (orby) {
                Do_DestroySummonsByName("MINI_DEMON_ORBY", "GENMEDEXPLOSIONSMOKE");
            }
        }

        public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3)
        {
            base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);
            // Broadcast 21 answers the wall target sent as broadcast 20.
            if (type == 21)
            {
                mDemonWallAtTarget = true;
            }
        }

        public override void Do_DrawHud(OeSpriteBatch spriteBatch)
        {
            base.Do_DrawHud(spriteBatch);
            Get_Kit().DrawBossBar(spriteBatch, "");
        }

        #region action

        public bool IsAtMovementTarget()
        {
            // Truncates the absolute offset to int and needs an exact match: with mTarget = 144,
            // an offset of 143.7 becomes 143 and still counts as away. Each call while away shakes
            // the camera, and Do_Action calls it once and the reorient and final moves call it
            // again in the same frame.
            int disFromInitial = (int)OeMath.Abs(Get_X() - mInitialX);
            if (mTarget != disFromInitial)
            {
                Do_ShakeCamera(0, 1, 0, 1);
                return false;
            }
            return true;
        }

        public void HandleExtraBodies()
        {
            // I hardcoded the amount of walls. Need to change manually if you want a different amount of walls.
            OeRectangle bodyRect = Get_Body().GetRect();
            // Wall pieces start 8 px in from the body's left edge and step 112 px right, landing
            // at left + 8, + 120 and + 232, each pair 16 px above the top and 16 px below the
            // bottom.
            float x = bodyRect.GetLeft() + 8;
            for (int i = 0; i < 3; i++)
            {
                Get_ExtraBody(i    ).ForcePosition(x, bodyRect.GetTop() - 16);
                Get_ExtraBody(i + 3).ForcePosition(x, bodyRect.GetBottom() + 16);

                x += 14 * 8;
            }

            // After the loop x is left + 344, so both turrets sit at x + 58 - 10 = left + 392, one
            // above and one below, and copy the main body's collision setting.
            int turretBodyOffset = 14 * 8 + 4;
            for (int i = 0; i < 2; i++)
            {
                OeBody turret = Get_ExtraBody(6);
                turret.ForcePosition(x + turretBodyOffset/2 - 10, bodyRect.GetTop() - 16);
                turret.mCollideWithBody = Get_Body().mCollideWithBody;

                OeBody turret2 = Get_ExtraBody(7);
                turret2.ForcePosition(x + turretBodyOffset/2 - 10, bodyRect.GetBottom() + 16);
                turret2.mCollideWithBody = Get_Body().mCollideWithBody;
            }
            // Applies the extra bodies' update once all eight have been placed.
            Do_ExtraBodiesUpdate();
        }

        public void Spread_Shot()
        {
            // With 8 degree spacing the 10 pairs fall at ±8 to ±80, and with 2 they fall at ±2 to
            // ±20. Counting the straight shot fired when i is 0, each call shoots 21 bullets, all
            // with the speed negated.
            int increment = 0;
            if (mMoveFinalReturnBig)
            {
                increment = 8;
                mMoveFinalReturnBig = false;
            }
            else
            {
                increment = 2;
                mMoveFinalReturnBig = true;
            }

            float spd = Get_TuningAsFloat("MOVE_FINAL_RETURN_SHOT_SPEED");
            Do_AddParticle("GENENEMYMGUNFLASH", GetMouthX(), GetMouthY());
            for (int i = 0; i < 10; i++)
            {
                if (i == 0)
                {
                    Do_ShootBulletAbsolute(GetMouthX(), GetMouthY(), "OBJECT_BULLET_OVAL", false, 0, -spd, 0, 0, 0);
                }

                Do_ShootBulletAbsolute(GetMouthX(), GetMouthY(), "OBJECT_BULLET_OVAL", false, OeMath.ToRadians(increment * (i + 1)), -spd, 0, 0, 0);
                Do_ShootBulletAbsolute(GetMouthX(), GetMouthY(), "OBJECT_BULLET_OVAL", false, OeMath.ToRadians(increment * -(i + 1)), -spd, 0, 0, 0); 
            }
        }

        public override void Do_Action()
        {
            base.Do_Action();

            // During the death loop the wall is sent to mOrientations[0].y (16) and death effects
            // shift by -216 to match Do_JustReset; no move logic or extra-body placement runs.
            if (Get_Kit().DeathLoop())
            {
                mDemonWallTarget = mOrientations[0].y;
                SendWallGoToTargetBroadcast();

                Get_Kit().mPermDeathStuffOffset.x = -216;
                Do_SetImage(8, int.MinValue);
                return;
            }

            if (Is_CreditsSequence())
            {
                return;
            }

            // Final trigger: at or below 40% health it fires once, then mIsFinalMove blocks it. It
            // cuts the current attack short by forcing MOVE_REORIENT and clearing summons, and
            // MoveChoose later swaps in MOVE_FINAL_REORIENT.
            if (Get_TuningAsInt("CAN_USE_FINAL_MOVE") == 1) {
                float finalMovePercentage = 0.4f;
                if (!mIsFinalMove && mMove < MOVE_FINAL_REORIENT && Get_Kit().GetHealthPercentage() <= finalMovePercentage) {
                    if (Get_CurrentImagePhase(8) != 0 && Get_CurrentImagePhase(8) != 3) {
                        Do_SetImage(8, 3);
                    }

                    if (Is_AnimationComplete(8, 3)) {
                        Do_SetImage(8, 0);
                    }

                    if (mMove != MOVE_REORIENT && mMove != MOVE_CHOOSE) {
                        mMove = MOVE_REORIENT;
                    }

                    DestroyMySummons(/* bigBullet */ true, /* bullet */ true, /* bouncer */ true, /* orby */ true);
                    mIsFinalMove = true;
                }
            }

            // MoveX
            if (!IsAtMovementTarget())
            {
                // Scrape sparks appear every second frame at the wall pieces' outer edges. The
                // three top pieces share one y, so reading body 0's top for each gives the same
                // height.
                if (Is_LevelFrameCountModulo(2, 0))
                {
                    Do_AddParticles("MINIDEMONSCRAPESPARKTOP", 2, Get_ExtraBody(0).GetRect().GetLeft(), Get_ExtraBody(0).GetRect().GetTop());
                    Do_AddParticles("MINIDEMONSCRAPESPARKTOP", 2, Get_ExtraBody(1).GetRect().GetLeft(), Get_ExtraBody(0).GetRect().GetTop());
                    Do_AddParticles("MINIDEMONSCRAPESPARKTOP", 2, Get_ExtraBody(2).GetRect().GetLeft(), Get_ExtraBody(0).GetRect().GetTop());

                    Do_AddParticles("MINIDEMONSCRAPESPARKBOTTOM", 2, Get_ExtraBody(3).GetRect().GetLeft(), Get_ExtraBody(3).GetRect().GetBottom());
                    Do_AddParticles("MINIDEMONSCRAPESPARKBOTTOM", 2, Get_ExtraBody(4).GetRect().GetLeft(), Get_ExtraBody(4).GetRect().GetBottom());
                    Do_AddParticles("MINIDEMONSCRAPESPARKBOTTOM", 2, Get_ExtraBody(5).GetRect().GetLeft(), Get_ExtraBody(5).GetRect().GetBottom());
                }

                // Velocity grows by MOVING_ACCEL each frame, at half rate in MOVE_FINAL_REORIENT
                // and a third in MOVE_FINAL_RETURN. Were MOVING_ACCEL 0.1, speed would reach 1.0
                // after 10 frames, or 0.5 at half rate.
                Do_MoveSomewhere(mInitialX - mTarget, Get_Y(), mVelocity);
                float accel = Get_TuningAsFloat("MOVING_ACCEL");
                if (mMove == MOVE_FINAL_REORIENT) {
                    accel /= 2;
                }

                if (mMove == MOVE_FINAL_RETURN) {
                    accel /= 3;
                }

                mVelocity += accel;
            }
            else
            {
                mVelocity = 0;
            }

            // Both getters are updated every frame, before any move draws from them.
            mMoveGetter.Update();
            mMoveGetterOrientation.Update();
            switch (mMove)
            {
                case MOVE_REORIENT:
                { 
                    MoveReorient();
                   break;
                }
                case MOVE_CHOOSE:
                {
                    MoveChoose();
                    break;
                }
                case MOVE_TARGETED:
                {
                    MoveTargeted();
                    break;
                }
                case MOVE_ORBY:
                {
                    MoveOrby();
                    break;
                }
                case MOVE_BOUNCER:
                {
                    MoveBouncer();
                    break;
                }
                case MOVE_FINAL_REORIENT:
                { 
                    MoveFinalReorient();
                    break;
                }
                case MOVE_FINAL_ATTACK:
                {
                    MoveFinalAttack();
                    break;
                }
                case MOVE_FINAL_RETURN:
                {
                    MoveFinalReturn();
                    break;
                }
            }

            Do_UpdateKit();
            // Runs last, so the extra bodies are placed from the body rectangle as it stands at
            // the end of the frame.
            HandleExtraBodies();
        }

        public float GetTurretX()
        {
            // Turrets fire from 112 px right of the body's X; GetTurretY gives 80 px below for
            // index 0 and 80 px above otherwise.
            return Get_X() + (112); 
        }

        public float GetTurretY(int i)
        {
            int additionalOffset = 5;
            if (i == 0)
            {
                return Get_Y() + (16 * additionalOffset); 
            }
            else
            {
                return Get_Y() - (16 * additionalOffset); 
            }
        }

        public void SendWallGoToTargetBroadcast()
        {
            // A reply of broadcast 21 sets mDemonWallAtTarget.
            Do_SendBroadcast(20, mDemonWallTarget);
        }

        public float GetMouthX()
        {
            return Get_Body().GetRect().GetLeft();
        }

        public float GetMouthY()
        {
            return Get_Body().GetRect().GetCenterY();
        }

        public bool IsPlayerTrackable()
        {
            // The player counts as trackable only at or left of the mouth, the body's left edge;
            // the targeted and orby attacks aim only then.
            if (Get_PlayerX() > GetMouthX())
            {
                return false;
            }
            return true;
        }

        /* ************ MOVES ************ */
        public void MoveFinalReturn()
        {
            // Skips the move's first frame, then fires a Spread_Shot whenever the level frame
            // count is a multiple of MOVE_FINAL_RETURN_SHOT_FREQUENCY, for the rest of the move.
            if (Get_TuningAsInt("MOVE_FINAL_RETURN_SHOOTS") == 1 && Is_LevelFrameCountModulo(Get_TuningAsInt("MOVE_FINAL_RETURN_SHOT_FREQUENCY"), 0) && !mIsFirstFrameOfNewMove)
            {
                Do_PlaySound("bossChampDashFire");
                Spread_Shot();
            }
            
            // One-time setup clears ordinary bullets and lifts the invincibility and blue bar that
            // MoveFinalAttack set on the way in.
            if (mIsFirstFrameOfNewMove)
            {
                Do_PlaySound("miniDemonTelegraphFinalReturn");
                Do_PlaySound("miniDemonTelegraphFinalReturnRoar");
                Do_DestroySummonsByName(STR_DEFAULT_ENEMY_BULLET, "BULLETMGENEMYDESPAWNSPARK");

                Do_SetImage(8, 5);

                Get_Kit().mIsInvincible = false;
                Get_Kit().mIsBossBarBlue = false;

                mIsFirstFrameOfNewMove = false;
            }

            if (!mIsDoneWaiting)
            {
                Do_RandomShake(1);
            }
            else
            {
                // Runs once, since mGotOrientation was cleared when the final reorient ended: the
                // target becomes 16 px left of mInitialX and the wall flag is set directly, so
                // only the body's arrival is awaited.
                if (!mGotOrientation)
                {
                    mMoveGetterOrientation.GetMove(Get_SeededRandom());
                    mTarget = 16;
                    mDemonWallAtTarget = true;
                    mGotOrientation = true;
                }

                if (IsAtMovementTarget() && mDemonWallAtTarget)
                {
                    // Only the first frame at the target sends the wall, to mOrientations[8].y
                    // (144) at difficulty 3 or more, else mOrientations[0].y (16); the counter
                    // keeps climbing, so the broadcast is not repeated.
                    if (mFinalMoveCounter == 0)
                    {
                        if (OeTuningManager.DIFFICULTY >= 3)
                        {
                            mDemonWallTarget = mOrientations[8].y;
                        }
                        else
                        {
                            mDemonWallTarget = mOrientations[0].y;
                        }

                        SendWallGoToTargetBroadcast();
                    }

                    mFinalMoveCounter++;
                }
                else
                {
                    Do_RandomShake(1);
                }
            }
            // Checked after the branches, so the end of the 30 frame delay takes effect on the
            // next frame.
            if (mTimerMoveFinalReorientDelay.Update())
            {
                mIsDoneWaiting = true;
            }
        }

        public void MoveFinalAttack()
        {
            // every 2 seconds...
            if (mFinalMoveCounter % (60 * 2) == 0)
            {
                // Each volley fires three bullets per turret, at GetTurretY - 8, + 0 and + 8, six
                // in all. The first comes on the move's first frame, because the counter enters at
                // 0.
                for (int j = 0; j < 2; j++)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        Do_ShootBulletAbsolute(GetTurretX(), GetTurretY(j) - 8 + (i * 8), STR_DEFAULT_ENEMY_BULLET, -1, 0, 1, 0, 0, 0);
                    }
                }
            }

            // A 720 frame cycle of six steps, 120 frames apart. At counter 0, 120 and 240 mTarget
            // drops by 20, shifting the body right, and at 360, 480 and 600 it rises by 20. From
            // 384 it goes 364, 344, 324, 344, 364 and back to 384, while the wall target mirrors
            // it from 0 up to 60 and back.
            int frameDelay    = 120;
            int finalFrameDelay = (frameDelay) * 6;
            int moveDistance = 20;
            int moveThisFrame = 0;

            if (mFinalMoveCounter % finalFrameDelay == 0)
                moveThisFrame = -moveDistance;
            if (mFinalMoveCounter % finalFrameDelay == frameDelay)
                moveThisFrame = -moveDistance;
            if (mFinalMoveCounter % finalFrameDelay == frameDelay * 2)
                moveThisFrame = -moveDistance;

            if (mFinalMoveCounter % finalFrameDelay == frameDelay * 3)
                moveThisFrame = moveDistance;
            if (mFinalMoveCounter % finalFrameDelay == frameDelay * 4)
                moveThisFrame = moveDistance;
            if (mFinalMoveCounter % finalFrameDelay == frameDelay * 5)
                moveThisFrame = moveDistance;

            if (moveThisFrame != 0)
            {
                mTarget += moveThisFrame;
                mDemonWallTarget -= moveThisFrame;
                SendWallGoToTargetBroadcast();
            }

            float percentage = 0.15f;

            // Below 15% health the attack ends. Counter and velocity are zeroed, and the boss
            // turns invincible with a blue bar until MoveFinalReturn's first frame clears both.
            if (Get_Kit().GetHealthPercentage() < percentage)
            {
                mFinalMoveCounter = 0;

                mVelocity = 0;

                Get_Kit().mIsInvincible = true;
                Get_Kit().mIsBossBarBlue = true;

                mIsFirstFrameOfNewMove = true;

                mMove = MOVE_FINAL_RETURN;

                return;
            }

            // Incremented last so the checks above see 0 on the move's first frame.
            mFinalMoveCounter++;
        }

        public void MoveFinalReorient()
        {
            if (mIsFirstFrameOfNewMove)
            {
                Do_PlaySound("miniDemonTelegraphFinalAttack");
                mIsFirstFrameOfNewMove = false;
            }

            // Phase 3, started by the low-health trigger, hands over to phase 4 once it completes.
            if (Is_AnimationComplete(8, 3))
            {
                Do_SetImage(8, 4);
            }

            Do_RandomShake(1);

            // Runs once on entry, since the last reorient cleared mGotOrientation. The body heads
            // 384 px (16 * 24) left of mInitialX, the wall goes to 0, and pushing stays off until
            // Do_JustStarted turns it on again.
            if (!mGotOrientation)
            {
                mMoveGetterOrientation.GetMove(Get_SeededRandom());
                mTarget = 16 * 24;
                mDemonWallTarget = 0;
                SendWallGoToTargetBroadcast();
                mDemonWallAtTarget = false;
                mGotOrientation = true;

                Get_Body().mPushes = false;
            }

            // Needs both the body's arrival and broadcast 21. mGotOrientation is then cleared for
            // MoveFinalReturn, and MoveFinalAttack begins with mFinalMoveCounter still at 0.
            if (IsAtMovementTarget() && mDemonWallAtTarget)
            {
                mGotOrientation = false;
                Do_PlaySound("bossDefensePunchSlam");

                Do_DestroyThingsByName("SPECIAL777_SHAKE_CAMERA");
                Do_AddCameraShake(120, 2, 2, 2, 2);

                mMove = MOVE_FINAL_ATTACK;

                Get_Kit().mIsInvincible = false;
                Get_Kit().mIsBossBarBlue = false;
            }
        }

        public void MoveReorient()
        {
            // Picks one of the nine diagonal orientations once per reorient: x becomes the
            // distance left of mInitialX and y the wall target. Index 2 sends the body to
            // mInitialX - 128 and the wall to 48.
            if (!mGotOrientation)
            {
                int move = mMoveGetterOrientation.GetMove(Get_SeededRandom());

                mTarget = mOrientations[move].x;

                mDemonWallTarget = mOrientations[move].y;
                SendWallGoToTargetBroadcast();
                mDemonWallAtTarget = false;
                mGotOrientation = true;
            }

            // After the minimum time the move waits for both arrival checks, and while the wall
            // has not reported, broadcast 25 goes out every frame.
            if (mReorientCounter >= Get_TuningAsInt("MOVE_REORIENT_MINIMUM_TIME"))
            {
                if (IsAtMovementTarget() && mDemonWallAtTarget)
                {
                    // Clearing the latch lets the next reorient pick afresh; MoveChoose resets
                    // mStep.
                    mGotOrientation = false;
                    mMove = MOVE_CHOOSE;
                }
                else if (!mDemonWallAtTarget)
                {
                    Do_SendBroadcast(25);
                }
            }
            else
            {
                mReorientCounter++;
            }
        }

        public void MoveBouncer()
        {
            switch (mStep)
            {
                case STEP_STARTUP:
                    {
                        // Each attack's startup shows phase 1 and switches to phase 2 when that
                        // animation completes, until mTimerMoveAllStartup reports done.
                        Do_SetImage(8, 1);

                        if (Is_AnimationComplete(8, 1)) 
                        {
                            Do_SetImage(8, 2);
                        }

                        if (mTimerMoveAllStartup.Update())
                        {
                            mStep = STEP_ACTION;
                        }
                        break;
                    }

                case STEP_ACTION:
                    {
                        if (Is_AnimationComplete(8, 1)) 
                        {
                            Do_SetImage(8, 2);
                        }

                        // Bouncers spawn at action frames 0, 60, 90 and 150 until the tuned count
                        // is reached, so a count of 2 spawns only at 0 and 60. All get direction x
                        // -1, and the first gets y -1 while the rest get y +1.
                        if (mBouncerCount < Get_TuningAsInt("MOVE_BOUNCER_NUMBER_OF_BOUNCERS"))
                        {
                            if (mTimerMoveAllAction.mCurrentFrame == 0
                                || mTimerMoveAllAction.mCurrentFrame == 60
                                || mTimerMoveAllAction.mCurrentFrame == 90
                                || mTimerMoveAllAction.mCurrentFrame == 150
                                )
                            {
                                Do_PlaySound("miniDemonBouncerSpawn");
                                FdThingMiniDemonBouncer bouncer = (FdThingMiniDemonBouncer)Do_BuildSummon(GetMouthX(), GetMouthY(), true, null, "MINI_DEMON_BOUNCER");
                                bouncer.mDirection.x = -1;
                                
                                if (mTimerMoveAllAction.mCurrentFrame == 0)
                                {
                                    bouncer.mDirection.y = -1;
                                }
                                else
                                {
                                    bouncer.mDirection.y = 1;
                                }
                                Do_AddSummon(bouncer);
                                mBouncerCount++;
                            }
                        }

                        // Adds 16 to the wall target whenever the action frame is a multiple of
                        // 90, frame 0 included.
                        if (mTimerMoveAllAction.mCurrentFrame % 90 == 0)
                        {
                            mDemonWallTarget += 16;
                            SendWallGoToTargetBroadcast();
                        }
    
                        if (mTimerMoveAllAction.Update())
                        {
                            mStep = STEP_COOLDOWN;
                            Do_SetImage(8, 3);
                        }
                        break;
                    }

                case STEP_COOLDOWN:
                    {
                        // When cooldown ends the count resets for the next bouncer attack and
                        // leftover bouncers are removed before reorienting.
                        if (mTimerMoveAllCooldown.Update())
                        {
                            mBouncerCount = 0;
                            DestroyMySummons(/* bigBullet */ false, /* bullet */ false, /* bouncer */ true, /* orby */ false);
                            
                            if (Is_AnimationComplete(8, 3))
                            {
                                Do_SetImage(8, 0);
                            }

                            mMove = MOVE_REORIENT;
                        }

                        break;
                    }
            }
        }

        public void MoveOrby()
        {
            switch (mStep)
            {
                case STEP_STARTUP:
                    {
                        Do_SetImage(8, 1);

                        if (Is_AnimationComplete(8, 1))
                        {
                            Do_SetImage(8, 2);
                        }

                        if (mTimerMoveAllStartup.Update())
                        {
                            mStep = STEP_ACTION;
                            // The stream's aim starts at the player's angle when the action
                            // begins, and from then on it turns only gradually.
                            mMoveOrbyBulletAngle = Get_AngleToPlayer();
                        }
                        break;
                    }

                case STEP_ACTION:
                    {
                        if (Is_AnimationComplete(8, 1))
                        {
                            Do_SetImage(8, 2);
                        }

                        // Adds 16 to the wall target at 25% and 50% of the action timer.
                        if (mTimerMoveAllAction.IsAtPercentage(0.25f)
                            || mTimerMoveAllAction.IsAtPercentage(0.5f))
                        {
                            mDemonWallTarget += 16;
                            SendWallGoToTargetBroadcast();
                        }

                        int actionFrame = mTimerMoveAllAction.mCurrentFrame;

                        // Spawns an orby whenever the action frame is a multiple of
                        // MOVE_ORBY_ORB_FREQUENCY, frame 0 included, whether or not the player is
                        // trackable.
                        if (actionFrame % Get_TuningAsInt("MOVE_ORBY_ORB_FREQUENCY") == 0)
                        {
                            Do_PlaySound("miniDemonOrbySpawn");
                            Do_AddSummon(Do_BuildSummon(GetMouthX(), GetMouthY(), true, null, "MINI_DEMON_ORBY"));
                        }

                        if (IsPlayerTrackable())
                        {
                            // Every MOVE_ORBY_TRACKING_FREQUENCY frames the aim turns toward the
                            // player, limited by MOVE_ORBY_TRACKING_SPEED per update.
                            if (actionFrame % Get_TuningAsInt("MOVE_ORBY_TRACKING_FREQUENCY") == 0)
                            {
                                double angle = OeThing.Get_Angle(GetMouthX(), GetMouthY(), Get_PlayerX(), Get_PlayerY());

                                mMoveOrbyBulletAngle = Get_LimitedAngle(angle, mMoveOrbyBulletAngle, Get_TuningAsFloat("MOVE_ORBY_TRACKING_SPEED"));
                            }

                            // Bullets start at MOVE_ORBY_SHOOTING_START_FRAME and repeat every
                            // MOVE_ORBY_BULLET_FREQUENCY frames. With 30 and 10 they fire at 30,
                            // 40, 50 and onward, skipping frames when the player is not trackable.
                            int firstBullet = Get_TuningAsInt("MOVE_ORBY_SHOOTING_START_FRAME");
                            if (actionFrame >= firstBullet && (actionFrame - firstBullet) % Get_TuningAsInt("MOVE_ORBY_BULLET_FREQUENCY") == 0) {
                                if (Get_TuningAsInt("MOVE_ORBY_SHOOTS_BULLETS") == 1) {
                                    Do_ShootBulletAbsolute(GetMouthX(), GetMouthY(), "OBJECT_BULLET_OVAL", false, mMoveOrbyBulletAngle, Get_TuningAsFloat("MOVE_ORBY_BULLET_SPEED"), 0, 0, 0);
                                }
                            }
                        }

                        if (mTimerMoveAllAction.Update())
                        {
                            Do_SetImage(8, 3);

                            mStep = STEP_COOLDOWN;
                        }
                        break;
                    }

                case STEP_COOLDOWN:
                    {
                        if (Is_AnimationComplete(8, 3)) 
                        {
                            Do_SetImage(8, 0);
                        }

                        if (mTimerMoveAllCooldown.Update())
                        {
                            // Orbies last through the cooldown and are cleared only when it ends.
                            DestroyMySummons(/* bigBullet */ false, /* bullet */ false, /* bouncer */ false, /* orby */ true);

                            mMove = MOVE_REORIENT;
                        }

                        break;
                    }
            }
        }

        public void MoveTargeted()
        {
            switch (mStep)
            {
                case STEP_STARTUP:
                    {
                        Do_SetImage(8, 1);

                        if (Is_AnimationComplete(8, 1)) 
                        {
                            Do_SetImage(8, 2);
                        }

                        if (mTimerMoveAllStartup.Update())
                        {
                            mStep = STEP_ACTION;
                        }
                        break;
                    }

                case STEP_ACTION:
                    {
                        if (Is_AnimationComplete(8, 1)) 
                        {
                            Do_SetImage(8, 2);
                        }

                        // 34 degrees is the gap both between the three slow skulls and between the
                        // five fast bullets.
                        int increment = 34;
                        float max = Get_TuningAsFloat("MOVE_TARGETED_FAST_BULLET_MAX_SPEED");
                        // Fast bullet speed climbs 0.075 per action frame up to the tuned maximum;
                        // from 0.5 it reaches 1.25 after 10 frames.
                        mMoveTargetedCurrentVel = OeMath.Min(mMoveTargetedCurrentVel + 0.075f, max);

                        // slow bullet
                        if (mTimerMoveAllAction.mCurrentFrame % Get_TuningAsInt("MOVE_TARGETED_SLOW_BULLET_FREQUENCY") == 0 && IsPlayerTrackable())
                        {
                            // A big skull fires at angle 0 and speed 0.6, plus two more at ±34
                            // degrees when MOVE_TARGETED_SHOOT_THREE_SLOW_BULLET is 1.
                            Do_PlaySound("miniDemonBigShotFiring");
                            Do_ShootBulletAbsolute(GetMouthX(), GetMouthY(), "OBJECT_BULLET_BOSS_SKULL_BIG", true, 0, 0.6f, 0, 0, 0);

                            if (Get_TuningAsInt("MOVE_TARGETED_SHOOT_THREE_SLOW_BULLET") == 1) {
                                Do_ShootBulletAbsolute(GetMouthX(), GetMouthY(), "OBJECT_BULLET_BOSS_SKULL_BIG", true, OeMath.ToRadians(increment), 0.6f, 0, 0, 0);
                                Do_ShootBulletAbsolute(GetMouthX(), GetMouthY(), "OBJECT_BULLET_BOSS_SKULL_BIG", true, -OeMath.ToRadians(increment), 0.6f, 0, 0, 0);
                            }
                        }

                        // fast bullets
                        if (mTimerMoveAllAction.mCurrentFrame % Get_TuningAsInt("MOVE_TARGETED_FAST_BULLET_FREQUENCY") == 0)
                        {
                            // Five bullets fan around -180 degrees in 34 degree steps: -248, -214,
                            // -180, -146 and -112.
                            float spread = -180 - (2 * increment);
                            for (int i = 0; i < 5; i++)
                            {
                                float angle = spread + (increment * i);
                                Do_ShootBulletAbsolute(GetMouthX(), GetMouthY(), STR_DEFAULT_ENEMY_BULLET, false, OeMath.ToRadians(angle), mMoveTargetedCurrentVel, 0, 0, 0);
                            }
                        }

                        // Adds 16 to the wall target at 25%, 50% and 75% of the action timer.
                        if (mTimerMoveAllAction.IsAtPercentage(0.25f)
                            || mTimerMoveAllAction.IsAtPercentage(0.5f)
                            || mTimerMoveAllAction.IsAtPercentage(0.75f))
                        {
                            mDemonWallTarget += 16;
                            SendWallGoToTargetBroadcast();
                        }

                        if (mTimerMoveAllAction.Update())
                        {
                            mStep = STEP_COOLDOWN;

                            Do_SetImage(8, 3);
                        }
                        break;
                    }

                case STEP_COOLDOWN:
                    {
                        if (Is_AnimationComplete(8, 3)) 
                        {
                            Do_SetImage(8, 0);
                        }

                        // Set on every cooldown frame, so the next targeted attack ramps from 0.5
                        // again.
                        mMoveTargetedCurrentVel = 0.5f;

                        if (mTimerMoveAllCooldown.Update())
                        {
                            mMove = MOVE_REORIENT;
                        }

                        break;
                    }
            }
        }

        public void MoveChoose()
        {
            // If layer 8 is not on phase 0, it drops back to 0 only once a phase 3 animation has
            // completed; once it is on 0, it switches to phase 4.
            if (Get_CurrentImagePhase(8) != 0)
            {
                if (Is_AnimationComplete(8, 3)) 
                {
                    Do_SetImage(8, 0);
                }
            }

            if (Get_CurrentImagePhase(8) == 0)
            {
                Do_SetImage(8, 4);
            }

            Do_SetColor(OeColor.WHITE);

            if (mTimerMoveChoose.Update())
            {
                // Bouncers and orbies left from the previous attack are cleared as the next move
                // begins.
                DestroyMySummons(/* bigBullet */ false, /* bullet */ false, /* bouncer */ true, /* orby */ true);

                mMove = mMoveGetter.GetMove(Get_SeededRandom());

                mIsFirstFrameOfNewMove = true;
                mStep = STEP_STARTUP;

                // Once the final trigger has fired, the drawn attack is overridden and the final
                // sequence starts from here.
                if (mIsFinalMove) {
                    mMove = MOVE_FINAL_REORIENT;
                }
            }
        }
    }
    #endregion
}
