/*
 * Runs a walking enemy that idles until an idle routine alerts it, shows a surprised pose, then
 * chases the player. The chase alternates between two modes. In one it walks at the angle last
 * measured to the player; in the other, used when the player is out of sight, it walks to a path
 * node from the collision engine. UpdateStep measures the angle again, rolls a new segment length
 * and picks the next mode. The first charge after start ramps speed and animation through a
 * windup. Menu and escape sequences instead walk left, and escape ends the walker once it is off
 * the camera's left edge.
 */
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using System;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyWalker : FdThing
    {
        public const int STEP_IDLE = 0;
        public const int STEP_DIRECT_ATTACK = 1;
        public const int STEP_PATH_FIND = 2;
        public const int STEP_SURPRISED = 3;

        public int mStep;

        public float mWalkerSpeed;

        /// <summary>
        /// Radian angle to the player, set in UpdateStep and held fixed during a direct charge
        /// until mTimer ends.
        /// </summary>
        public double mCurrentAngle;

        /// <summary>
        /// mAnimFullSpeed is set when the windup completes and is only cleared on start, so the
        /// ramp plays once per start.
        /// </summary>
        public bool mAnimFullSpeed;
        public bool mHasBeenActivated;

        /// <summary>
        /// Path node target. IsNegativeOne marks that no node is set and UpdateNode must be asked
        /// again.
        /// </summary>
        public OeVector2 mDestination;

        /// <summary>
        /// mTimer is the length of one chase segment. Its limit is only set by UpdateStep.
        /// </summary>
        public OeFrameTimer mTimer;
        public OeFrameTimer mTimerWalkerAnimWindup;
        public OeFrameTimer mTimerSurprised;

        public FdThingEnemyWalker()
        {
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;
            mDestination = new OeVector2();
            mTimer = new OeFrameTimer();
            mTimerWalkerAnimWindup = new OeFrameTimer();
            mTimerSurprised = new OeFrameTimer();
        }

        /// <summary>
        /// Fires one bullet at BULLET_SPEED. The object argument is not used.
        /// </summary>
        public void CallbackHit(object o)
        {
            Do_ShootBullet(true, 0, Get_TuningAsFloat("BULLET_SPEED"));
        }

        public void CallbackDeath(object o)
        {
            Do_EightWayShot(Get_TuningAsFloat("BULLET_SPEED_EXPLODE"));
        }

        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {	
            base.Do_Draw(spriteBatch, delta);
			// The sight line is drawn only while idle and outside menus.
			if (!Get_FdExtension().IsMenu() && mStep == STEP_IDLE)
            {
                Do_DrawLineOfSight(spriteBatch, 0, 0, false);
            }
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            mStep = STEP_IDLE;
            mWalkerSpeed = Get_TuningAsFloat("SPEED");
            mCurrentAngle = 0;
            mAnimFullSpeed = false;
            mHasBeenActivated = false;
            mDestination.Reset();
            Do_ResetFrameTimer(mTimer, 0);
            // An 80-frame windup puts the 30 and 60 percent thresholds used in Do_Action near
            // frames 24 and 48.
            Do_ResetFrameTimer(mTimerWalkerAnimWindup, 40 * 2);
            Do_ResetFrameTimer(mTimerSurprised, Get_TuningAsInt("FRAMES_SURPRISED"));
            Do_SetAsEnemy();

            // In the escape sequence the walker skips idling and starts in direct attack, flipped
            // and with 1 health.
            if (Get_FdExtension().IsEscapeSequence())
            {
                Do_SetFlipX(true);
                this.Get_Kit().mCurrentHealth = 1;
                mStep = STEP_DIRECT_ATTACK;
            }
        }

        public void UpdateStep()
        {
            mCurrentAngle = Get_AngleToPlayer();

            // Example: a base of 60 and a body of 30 give 60 plus the seeded generator's
            // NextInt(30).
            this.mTimer.mFrameLimit = Get_TuningAsInt("FRAMES_BASE_LENGTH_OF_SEARCH") + Get_SeededRandom().NextInt(Get_TuningAsInt("FRAMES_BODY_LENGTH_OF_SEARCH"));

            // The node is refreshed even when direct attack is chosen, so a later switch to path
            // finding has a current target.
            UpdateNode();
            if (Is_InLineOfSightWithPlayer())
            {
                mStep = STEP_DIRECT_ATTACK;
            }
            else
            {
                mStep = STEP_PATH_FIND;
            }
        }

        public override void Do_Action()
        {
            base.Do_Action();
            Do_SendCreditsBroadcast(0);

            if (Is_CreditsSequence())
            {
                Do_SetFlipX(true);
                Do_SetImage(0, 1);
                Get_Animation(0, 1).SetTimeLimit(6);
                return;
            }

            if (Get_FdExtension().IsMenu())
            {
                Do_UpdateKit();
                Do_Move(-1, 0);
            }
            else if (Get_FdExtension().IsEscapeSequence())
            {
                Do_Move(-1, 0);
                Do_SetImage(0, 1);
                Get_Animation(0, 1).SetTimeLimit(3);
                mWalkerSpeed = 1.7f;

                // Completes once it is more than one tier size left of the camera's left edge.
                if (Get_X() < Get_Camera().GetLeft() - FdGeneralKit.TIER_SIZE)
                {
                    Do_SetComplete();
                }
            }
            else
            {
                switch (mStep)
                {
                    case STEP_IDLE:
                        Do_IdleCircle(0.1f, false);
                        // Any non-idle step returned here plays the alert particle and sound on
                        // that same frame.
                        mStep = Do_DefaultIdleRoutine(mStep, STEP_SURPRISED, Get_Kit());
                        if (mStep != STEP_IDLE)
                        {
                            // The alert mark sits a quarter tile forward and up from centre,
                            // mirrored with the sprite.
                            int offsetAmountForClosestToCenter = FdGeneralKit.HALF_TILE_SIZE / 2;
                            Do_AddParticle(FdEffectKit.ALERTBANG8, Get_X() + Get_FacingDirection() * offsetAmountForClosestToCenter, Get_Y() - offsetAmountForClosestToCenter).mFlipX = Is_FlipX();
                            Do_PlaySound(FdSoundKit.ENEMYBEETLEAGGRO);
                        }
                    break;
                    case STEP_DIRECT_ATTACK:
                        Do_SetImage(0, 1);
                        if (!mAnimFullSpeed)
                        {
                            // Windup ramp: below 30 percent it uses speed 1.5 and frame time 4,
                            // from 30 to 60 percent 1.3 and 5, then tuned SPEED and 6. The
                            // completion branch fixes the last values in place.
                            if (mTimerWalkerAnimWindup.GetPercentage() < 0.3f)
                            {
                                Get_Animation(0, 1).SetTimeLimit(4);
                                mWalkerSpeed = 1.5f;
                            }

                            if (mTimerWalkerAnimWindup.GetPercentage() >= 0.3f && mTimerWalkerAnimWindup.GetPercentage() < 0.6f)
                            {
                                Get_Animation(0, 1).SetTimeLimit(5);
                                mWalkerSpeed = 1.3f;
                            }

                            if (mTimerWalkerAnimWindup.GetPercentage() >= 0.6f)
                            {
                                Get_Animation(0, 1).SetTimeLimit(6);
                                mWalkerSpeed = Get_TuningAsFloat("SPEED");
                            }

                            if (mTimerWalkerAnimWindup.Update())
                            {
                                Get_Animation(0, 1).SetTimeLimit(6);
                                mAnimFullSpeed = true;
                                mWalkerSpeed = Get_TuningAsFloat("SPEED");
                            }
                        }
                        Do_SetFlipX(Get_DirectionToPlayerX() != 1);
                        // Moves along the stored angle, so the walker does not track the player
                        // between UpdateStep calls.
                        Do_MoveAtRadianAngle(mCurrentAngle, mWalkerSpeed);
                        if (mTimer.Update())
                        {
                            UpdateStep();
                        }
                    break;
                    case STEP_PATH_FIND:
                        Do_SetFlipX(Get_DirectionToPlayerX() != 1);
                        // No node yet: it asks again and does not move this frame.
                        if (mDestination.IsNegativeOne())
                        {
                            UpdateNode();
                        }
                        else
                        {
                            // Half a tile is added to the node's x and y to target its centre.
                            // When Do_MoveSomewhere returns true, UpdateStep picks the next mode.
                            if (Do_MoveSomewhere(mDestination.x + FdGeneralKit.HALF_TILE_SIZE, mDestination.y + FdGeneralKit.HALF_TILE_SIZE, mWalkerSpeed))
                            {
                                UpdateStep();
                            }
                        }
                    break;
                    case STEP_SURPRISED:
                        Do_SetImage(0, 2);
                        Do_SetFlipX(Get_DirectionToPlayerX() != 1);
                        // After the surprised pause, the chase begins in direct attack without a
                        // new UpdateStep, so the first segment uses the angle and mTimer set at
                        // start.
                        if (mTimerSurprised.Update())
                        {
                            mStep = STEP_DIRECT_ATTACK;
                        }
                    break;
                }
            }
            Do_UpdateKit();
        }

        public void UpdateNode()
        {
            // mDestination is passed for the engine to fill. The IsNegativeOne check in Do_Action
            // is how the walker detects that no node was set.
            Get_CollisionEngine().GetBestPathNodePosition(mDestination, true, Get_X(), Get_Y(), Get_PlayerX(), Get_PlayerY(), 100);
        }
    }
}
