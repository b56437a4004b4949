/*
 * An enemy that faces one of four directions and waits for the player to enter a narrow lane in
 * front of it. It then charges to a tile-aligned spot found by counting tiles in that direction.
 * During the charge it may turn once toward the player on the other axis, when it draws level with
 * the player after a minimum run time. mSpot holds the target that UpdateSpot computes, and
 * mDirection drives the target, the rotation, the sight checks and the drawn sight line. On
 * arrival it reverses direction, rests and waits again, so the next charge heads back the way it
 * came.
 */
using System;
using AlreNo.Utils;
using AlreNo;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Input;
using AlreNo.Collections;
using AlreNo.LevelData;
using FdParticle = AlreNo.LevelData.OeParticleInstance;

namespace FutureDeathArena.Thing.Enemy
{ 
    class FdThingEnemyDesertInsect : FdThing
    {
        /// <summary>
        /// States of the single turn allowed in a charge: not yet turned, pausing to turn, and
        /// turned.
        /// </summary>
        public const int NOT_SWITCHED = 0;
        public const int SWITCHING = 1;
        public const int SWITCHED = 2;

        /// <summary>
        /// Placed instances read their facing from this setting, while summoned ones always use 3.
        /// </summary>
        private const string SETTINGS_INT_DIRECTION = "INT_DIRECTION";

        public const int STEP_WAITING = 0;
        public const int STEP_WIND_UP = 1;
        public const int STEP_ATTACK = 2;
        public const int STEP_WIND_DOWN = 3;

        public int mStep;
        /// <summary>
        /// Reset to NOT_SWITCHED on arrival, so a charge has at most one turn.
        /// </summary>
        public int mSwitchState;
        /// <summary>
        /// Latches once the player is level with the charge path, and holds until the turn is taken
        /// or the charge ends.
        /// </summary>
        public bool mIsStopping;
        public OePoint mDirection;
        public OeVector2 mSpot;
        /// <summary>
        /// Counts charge frames through Increment. A turn is allowed only once mCurrentFrame
        /// reaches mFrameLimit.
        /// </summary>
        public OeFrameTimer mTimerMinimum;
        public OeFrameTimer mTimerWindUp;
        public OeFrameTimer mTimerWindDown;
        public OeFrameTimer mTimerSwitchDirection;

        public FdThingEnemyDesertInsect()
            : base()
        {
            Do_InitKit();
            Get_Kit().mPermIsIgnoringGravity = true;

            mDirection = new OePoint();
            mSpot = new OeVector2();
            mTimerWindUp = new OeFrameTimer();
            mTimerWindDown = new OeFrameTimer();
            mTimerSwitchDirection = new OeFrameTimer();
            mTimerMinimum = new OeFrameTimer();

            Do_InitSetting(SETTINGS_INT_DIRECTION, @"0");
        }

            public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
            {
                base.Do_Draw(spriteBatch, delta);

                if (mStep == STEP_WAITING)
                {
                    int engineTileSize = OeConfigFile.ENGINE_TILE_SIZE;
                    // The sight line starts one tile ahead in the facing direction, the same
                    // origin IsTriggered uses while waiting.
                    Do_DrawLineOfSight(spriteBatch, mDirection.x * engineTileSize, mDirection.y * engineTileSize, false);
                }
            }

            public override void Do_JustStarted()
		    {
			    base.Do_JustStarted();

                mStep = STEP_WAITING;
                mSwitchState = NOT_SWITCHED;
                mIsStopping = false;

                int dirInt = 3;
                if (Is_Summon() == false)
                {
                    dirInt = Get_SettingToInt(SETTINGS_INT_DIRECTION);
                }
                mDirection.Reset();
                mDirection.SetDirectionFromFourWayInt(dirInt);
                mSpot.Reset();
                Do_ResetFrameTimer(mTimerWindUp, Get_TuningAsInt("FRAMES_WIND_UP"));
                Do_ResetFrameTimer(mTimerWindDown, Get_TuningAsInt("FRAMES_WIND_DOWN"));
                Do_ResetFrameTimer(mTimerSwitchDirection, Get_TuningAsInt("FRAMES_SWITCH_DIRECTION"));
                Do_ResetFrameTimer(mTimerMinimum, Get_TuningAsInt("FRAMES_MINIMUM_TIME"));

                Get_Body().mCannotBePushed = true;
                Get_Body().mIgnoreBakedCollision = true;
                // All collision is off until the wind-up ends, when the attack step turns it back
                // on.
                Get_Body().mIgnoreAllCollision = true;
                Get_Body().mType = 70;

                Do_SetAsEnemy();

                // Rotation follows mDirection so the sprite points along the charge.
                UpdateRotation();
		    }

           public void UpdateSpot()
           {
               int engineTileSize = OeConfigFile.ENGINE_TILE_SIZE;
               // Counts tiles starting one tile ahead along the facing, then adds one. With a tile
               // size of 16 and a count of 3, amount is 64. The target on the moving axis is then
               // the locked position 64 ahead plus 8, to land mid-tile. The other coordinate stays
               // where it is, so the charge runs straight.
               int count = Get_AmountOfTilesInDirection(Get_X() + (mDirection.x * engineTileSize), Get_Y() + (mDirection.y * engineTileSize), mDirection.GetFourWayInt(), 0, SOLID_TYPES) + 1;
               int amount = count * engineTileSize;
               if (mDirection.y != 0)
               {
                   mSpot.x = Get_X();
                   mSpot.y = Get_ValueLockedToTileSize(Get_Y() + (amount * mDirection.y)) + (engineTileSize / 2);
               }
               else
               {
                   mSpot.y = Get_Y();
                   mSpot.x = Get_ValueLockedToTileSize(Get_X() + (amount * mDirection.x)) + (engineTileSize / 2);
               }
           }

           public bool IsTriggered(bool isLosCenter, bool isFlipped, float tiles)
           {
               int engineTileSize = OeConfigFile.ENGINE_TILE_SIZE;
               // tiles is measured in tiles. With a tile size of 16, a value of 2 allows a
               // distance of 32 and 0.5 allows 8.
               float distToCheck = engineTileSize * tiles;

               bool isInLoS = false;
               // Line of sight is checked either from the centre or from one tile ahead in the
               // facing direction.
               if (isLosCenter == true)
               {
                   isInLoS = Is_InLineOfSightWithPlayer();
               }
               else
               {
                   isInLoS = Is_InLineOfSightWithPlayer(mDirection.x * engineTileSize, mDirection.y * engineTileSize);
               }

               if (isInLoS == true)
               {
                   // Unflipped, the distance is measured across the facing axis, so the player
                   // must be in a lane in front. Flipped, it is measured along the facing axis, so
                   // the body must have drawn level with the player.
                   if ((mDirection.y != 0 && isFlipped == false) || (mDirection.x != 0 && isFlipped == true))
                   {
                       if (Get_DistanceToPlayerX() <= distToCheck)
                       {
                           return true;
                       }
                   }
                   else
                   {
                       if (Get_DistanceToPlayerY() <= distToCheck)
                       {
                           return true;
                       }
                   }
               }

               return false;
           }

            public void UpdateRotation()
            {
                Rotation = mDirection.GetDegree();
            }

		    public override void Do_Action()
		    {
			    base.Do_Action();

                if (Is_CreditsSequence())
                {
                    // Credits runs restore the collision that Do_JustStarted turned off.
                    Get_Body().mIgnoreAllCollision = false;
                    Do_SetFlipX(true);
                    Do_SetImage(0, 0);
                    return;
                }

                switch (mStep)
                {
                        case STEP_WAITING:
                        {
                            if (IsTriggered(false, false, 2))
                            {
                                // The alert appears 16 units out along the facing.
                                int offset = 2 * 8;

                                FdParticle alert = Do_AddParticle("ALERTBANG16", Get_X() + (mDirection.x * offset), Get_Y() + (mDirection.y * offset));
                                alert.mFlipX = Is_FlipX();
                                Do_PlaySound("enemyBeetleAggro");
                                mStep = STEP_WIND_UP;
                            }
                            break;
                        }
                        case STEP_WIND_UP:
                        {
                            Do_RandomShake(0, 1);
                            if (mTimerWindUp.Update() == true)
                            {
                                // The target is fixed from the tiles as they are at the end of the
                                // wind-up.
                                UpdateSpot();
                                Do_ClearShake(0);
                                mStep = STEP_ATTACK;
                                Get_Body().mIgnoreAllCollision = false;
                            }
                            break;
                        }
                        case STEP_ATTACK:
                        {
                            Do_SetAnimationTimeLimit(0, 0, 30);
                            float speed = Get_TuningAsFloat("SPEED");

                            if (mSwitchState == NOT_SWITCHED || mSwitchState == SWITCHED)
                            {
                                if (mSwitchState == NOT_SWITCHED)
                                {
                                    if (mIsStopping == false)
                                    {
                                        // Uses the centre sight check with the flipped test and
                                        // half a tile. This fires when the body draws level with
                                        // the player along its path.
                                        mIsStopping = IsTriggered(true, true, 0.5f);
                                    }

                                    // Once the body is level and past the minimum run, it turns to
                                    // the other axis toward the player and skips the move toward
                                    // mSpot this frame. Before the minimum run has passed, the
                                    // latch stays set and the charge goes on.
                                    if (mIsStopping == true && mTimerMinimum.mCurrentFrame >= mTimerMinimum.mFrameLimit)
                                    {
                                        if (mDirection.y != 0)
                                        {
                                            mDirection.x = Get_DirectionToPlayerX();
                                            mDirection.y = 0;
                                        }
                                        else
                                        {
                                            mDirection.x = 0;
                                            mDirection.y = Get_DirectionToPlayerY();
                                        }
                                        UpdateRotation();

                                        mSwitchState = SWITCHING;
                                    }
                                    else if (Do_MoveSomewhere(mSpot.x, mSpot.y, speed) == true)
                                    {
                                        // On arrival the timer restarts for the next charge, and
                                        // the facing reverses so the next wait looks back along
                                        // the path. The body then winds down.
                                        mTimerMinimum.Reset();
                                        mIsStopping = false;
                                        mTimerMinimum.Reset();
                                        mDirection.Reverse();
                                        UpdateRotation();
                                        mSwitchState = NOT_SWITCHED;
                                        mStep = STEP_WIND_DOWN;
                                    }
                                }
                                else if (Do_MoveSomewhere(mSpot.x, mSpot.y, speed) == true)
                                {
                                    mTimerMinimum.Reset();
                                    mIsStopping = false;
                                    mTimerMinimum.Reset();
                                    mDirection.Reverse();
                                    UpdateRotation();
                                    mSwitchState = NOT_SWITCHED;
                                    mStep = STEP_WIND_DOWN;
                                }

                                // The minimum-run timer counts only before a turn, so it measures
                                // the first leg of the charge.
                                if (mSwitchState == NOT_SWITCHED)
                                {
                                    mTimerMinimum.Increment();
                                }
                            }
                            else if (mSwitchState == SWITCHING)
                            {
                                // The body shakes for frames up to 10 of the turn pause. From
                                // frame 12 the shake stops and the animation speeds up, and frame
                                // 11 does neither.
                                if (mTimerSwitchDirection.mCurrentFrame <= 10)
                                {
                                    Do_RandomShake(0, 1);
                                }
                                if (mTimerSwitchDirection.mCurrentFrame > 11)
                                {
                                    Do_SetAnimationTimeLimit(0, 0, 4);
                                    Do_ClearShake(0);
                                }

                                if (mTimerSwitchDirection.Update() == true)
                                {
                                    // A new target is worked out along the new direction from the
                                    // current position, and the SWITCHED branch then moves toward
                                    // it.
                                    UpdateSpot();
                                    Do_SetAnimationTimeLimit(0, 0, 12);
                                    mSwitchState = SWITCHED;
                                }
                            }
                            break;
                        }
                        case STEP_WIND_DOWN:
                        {
                            if (mTimerWindDown.Update() == true)
                            {
                                // Back to waiting, using the facing that was reversed on arrival.
                                mStep = STEP_WAITING;
                            }
                            break;
                        }
                }

                Do_UpdateKit();
		    }


    }
}
