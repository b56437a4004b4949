/*
 * Drives an enemy that alternates between a resting step and a shouting step. While resting, it
 * holds every shouting-phase timer at its start. When the rest timer runs out, it roars and starts
 * shouting. From the 10 percent mark of the shout, it shakes the camera and summons boulders at
 * nodes. A decoy falls on a random node halfway through each boulder cycle, and one falls on the
 * node nearest the player at the cycle's end. After the shout animation ends, it fires eye shots
 * while it can see the player. mTimerBoulderPeriod then sends it back to rest.
 */
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using FutureDeathArena.Thing.Object;

namespace FutureDeathArena.Thing.Enemy
{
    class FdThingEnemyStoneGiantAlt : FdThing
    {
        /// <summary>
        /// Vertical offset of the eye. The line-of-sight check, the drawn sight line, the muzzle
        /// flash and the bullet origin all use it.
        /// </summary>
        private const int OFFSET_Y = -24;

        public const int STEP_RESTING = 0;
        public const int STEP_SHOUTING = 1;

        /// <summary>
        /// Current step, either STEP_RESTING or STEP_SHOUTING.
        /// </summary>
        public int mStep;

        public float mShotSpeed;

        /// <summary>
        /// Splits the shouting step in two. It is false while the shout animation and rumble play,
        /// and true once mTimerShouting has finished and eye shots are allowed.
        /// </summary>
        public bool mIsDoneShouting;

        public OeFrameTimer mTimerResting;
        public OeFrameTimer mTimerShouting;
        /// <summary>
        /// mTimerBoulder paces the drops within one shout. mTimerBoulderPeriod sets how long the
        /// whole shouting step lasts.
        /// </summary>
        public OeFrameTimer mTimerBoulder;
        public OeFrameTimer mTimerBoulderPeriod;

        public OeFrameTimer mTimerShoot;

        public FdThingEnemyStoneGiantAlt()
        {
            Do_InitKit();
            mTimerResting = new OeFrameTimer();
            mTimerShouting = new OeFrameTimer();
            mTimerBoulder = new OeFrameTimer();
            mTimerBoulderPeriod = new OeFrameTimer();
            mTimerShoot = new OeFrameTimer();

            Get_Kit().mPermEnemyType = 1;

            Get_Kit().mPermDeathBoxPercentage.x = 1.25f;
            Get_Kit().mPermDeathBoxPercentage.y = 1.25f;
        }

        public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
        {
            base.Do_Draw(spriteBatch, delta);

            // The sight line is only drawn in the step that can shoot.
            if (mStep == STEP_SHOUTING)
            {
                Do_DrawLineOfSight(spriteBatch, 0, OFFSET_Y);
            }
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();
            mStep = STEP_RESTING;
            this.mShotSpeed = Get_TuningAsFloat("BULLET_SPEED");
            this.mIsDoneShouting = false;
            Do_ResetFrameTimer(this.mTimerResting, Get_TuningAsInt("FRAMES_RESTING"));
            Do_ResetFrameTimer(this.mTimerShouting, Get_TuningAsInt("FRAMES_SHOUTING"));
            Do_ResetFrameTimer(this.mTimerBoulder, Get_TuningAsInt("FRAMES_BOULDER_SUMMON"));
            Do_ResetFrameTimer(this.mTimerBoulderPeriod, Get_TuningAsInt("FRAMES_BOULDER_PERIOD"));
            Do_ResetFrameTimer(this.mTimerShoot, Get_TuningAsInt("FRAMES_SHOOT_FREQUENCY"));

            Do_SetImage(0, 0);
            Do_SetAsEnemy();
        }

        /// <summary>
        /// Fires one oval bullet from the eye, 2 units forward in the facing direction and OFFSET_Y
        /// vertically, with a muzzle flash at the same point. The speed comes from mShotSpeed, read
        /// once in Do_JustStarted.
        /// </summary>
        public void EyeShoot()
        {
            int offsetX = 2;
            int offsetY = OFFSET_Y;

            Do_PlaySound("genEnemyShotWeak");
            Do_AddParticle("GENENEMYMGUNFLASH", Get_X() + offsetX * Get_FacingDirection(), Get_Y() + offsetY);
            Do_ClearShake(0);

            Do_ShootBullet("OBJECT_BULLET_OVAL", true, 0, this.mShotSpeed, offsetX * Get_FacingDirection(), offsetY);
        }

        public override void Do_Action()
        {
            base.Do_Action();

            // While the death loop runs, the frame ends here, and Do_UpdateKit at the end is
            // skipped as well.
            if (Get_Kit().DeathLoop())
            {
                return;
            }

            if (Is_CreditsSequence())
            {
                Do_SetFlipX(true);
                Do_SetImage(0, 0);
                return;
            }

            switch (mStep)
            {
                case STEP_RESTING:
                    // Resetting these timers on every resting frame means each shout starts them
                    // all from zero.
                    this.mTimerShouting.Reset();
                    this.mTimerBoulder.Reset();
                    this.mTimerBoulderPeriod.Reset();
                    Do_SetImage(0, 0);
                    if (mTimerResting.Update())
                    {
                        Do_SetImage(0, 1);
                        Do_PlaySound("enemyStoneGiantAltRoar");
                        this.mStep = STEP_SHOUTING;
                    }
                    break;
                case STEP_SHOUTING:
                    // 10 percent into the shout, the rumble sound plays. From that point the
                    // camera shake and boulder block below are active.
                    float rumblePercentage = 0.1f;
                    if (!mIsDoneShouting)
                    {
                        if (mTimerShouting.IsAtPercentage(rumblePercentage))
                        {
                            Do_PlaySound("enemyStoneGiantAltRumble");
                        }

                        // When the shout timer finishes, the roar image is dropped and the step
                        // moves to its shooting half. mTimerShouting is not advanced again until
                        // resting resets it.
                        if (mTimerShouting.Update())
                        {
                            Do_SetImage(0, 0);
                            this.mIsDoneShouting = true;
                        }
                    }
                    else
                    {
                        if (Is_InLineOfSightWithPlayer(0, OFFSET_Y))
                        {
                            // mTimerShoot only advances while the player is in sight, so losing
                            // sight pauses the shooting rhythm instead of restarting it.
                            if (mTimerShoot.Update())
                            {
                                EyeShoot();
                            }
                        }
                    }
                    
                    // mIsDoneShouting keeps this block running after the shout timer has finished,
                    // whatever its percentage then reports.
                    if (mTimerShouting.GetPercentage() >= rumblePercentage || this.mIsDoneShouting)
                    {
                        Get_Camera().ShakeCamera(1, 1, 1, 1);
                        // Without a node near the player, no boulders fall this frame, but
                        // mTimerBoulderPeriod below still advances.
                        OePoint playerNode = Get_ClosestNodeToPlayerX(0, 16);
                        if (playerNode != null)
                        {
                            if (mTimerBoulder.IsAtPercentage(0.5f))
                            {
                                OePoint chosenNode = null;
                                bool isFound = false;
                                // continue in a do-while jumps to the while test, so isFound alone
                                // decides whether to draw again. Example: with nodes A and B and
                                // the player at A, drawing A draws again, and drawing B places the
                                // decoy at B.
                                do
                                {
                                    chosenNode = Get_RandomNode();
                                    if (chosenNode == null)
                                    {
                                        // We failed to find a valid node
                                        isFound = true;
                                        continue;
                                    }

                                    if (chosenNode.IsEqualTo(playerNode))
                                    {
                                        // With no other node to draw, the search ends with no
                                        // decoy.
                                        isFound = Get_Nodes().Count < 2;
                                        continue;
                                    }

                                    // We found a valid node
                                    OeThing boulder = Do_BuildSummon(chosenNode.x, chosenNode.y, true, null, "OBJECT_BOULDER_ALT");
                                    Do_AddSummon(boulder);
                                    isFound = true;
                                } while (!isFound);
                            }

                            // At the end of each boulder cycle, a boulder lands on the node
                            // nearest the player.
                            if (mTimerBoulder.Update())
                            {
                                OeThing boulder = Do_BuildSummon(playerNode.x, playerNode.y, true, null, "OBJECT_BOULDER_ALT");
                                Do_AddSummon(boulder);
                            }
                        }

                        // Clearing the shot timer and shout flag here makes the next shout start
                        // with a full shot delay and the animation half first.
                        if (mTimerBoulderPeriod.Update())
                        {
                            // We're done
                            this.mTimerShoot.Reset();
                            this.mIsDoneShouting = false;
                            this.mStep = STEP_RESTING;
                        }
                    }

                    break;
            }

            Do_UpdateKit();
        }
    }
}
