/*
 * Drives a boss enemy as a per-frame state machine: Do_Action handles the intro, death and credits
 * cases, advances any running boulder waves, then dispatches on mMove to one move method, and each
 * of those walks mStep through its own phases using frame timers and tuning values. MoveChoose
 * waits out a timer and then alternates between the slam and a move drawn from mMoveGetter, so
 * play runs slam, drawn move, slam, drawn move. Do_JustStarted must run before the fight to reset
 * every counter and load each timer's frame limit from tuning. Boulder waves, started by the slam
 * and the bounce pound, spread across the level's nodes one node per timer tick on each side,
 * independently of the current move.
 */
using System;
using AlreNo.Collections;
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Boss
{
	class FdThingBossBeetle : FdThing
	{
		/// <summary>
		/// Move ids stored in mMove; Do_Action switches on the same literal values, so changing a
		/// constant here also means changing the case labels there.
		/// </summary>
		public const int MOVE_CHOOSE = -1;
		public const int MOVE_SLAM = 999;
		public const int MOVE_BUSTER = 0;
		public const int MOVE_SPINNER = 1;
		public const int MOVE_BOUNCE = 2;
		public const int MOVE_BOMB = 3;
		/// <summary>
		/// Step ids are per move and reused across moves: each move method reads mStep against its
		/// own set, and MoveChoose sets mStep to 0 whenever a new move starts.
		/// </summary>
		public const int SLAM_STEP_STARTUP = 0;
		public const int SLAM_STEP_SLAMMIN = 1;
		public const int SLAM_STEP_COOLDOWN = 2;
		public const int BUSTER_STEP_TELEGRAPH = 0;
		public const int BUSTER_STEP_STARTUP = 1;
		public const int BUSTER_STEP_PICK_SPOT = 2;
		public const int BUSTER_STEP_MOVE_TO_SPOT = 3;
		public const int BUSTER_STEP_SHOOT_STARTUP = 4;
		public const int BUSTER_STEP_SHOOT = 5;
		public const int BUSTER_STEP_SHOOT_COOLDOWN = 6;
		public const int SPINNER_STEP_STARTUP = 0;
		public const int SPINNER_STEP_SPIN_TO_WIN = 1;
		public const int SPINNER_STEP_COOLDOWN = 2;
		public const int BOUNCE_STEP_STARTUP = 0;
		public const int BOUNCE_STEP_BOUNCE_AROUND = 1;
		public const int BOUNCE_STEP_POUND_STARTUP = 2;
		public const int BOUNCE_STEP_POUND = 3;
		public const int BOUNCE_STEP_POUND_COOLDOWN = 4;
		public const int BOUNCE_STEP_BOUNCE_AROUND_COOLDOWN = 5;
		public const int BOMB_STEP_STARTUP = 0;
		public const int BOMB_STEP_MOVE_TO_INITIAL_SPOT = 1;
		public const int BOMB_STEP_PICK_SPOT = 2;
		public const int BOMB_STEP_MOVE_VERTICAL = 3;
		public const int BOMB_STEP_MOVE_HORIZONTAL = 4;
		public const int BOMB_STEP_MOVE_COOLDOWN = 5;
		/// <summary>
		/// Current move id (one of the MOVE_* values); MOVE_CHOOSE (-1) sends Do_Action to
		/// MoveChoose.
		/// </summary>
		public int mMove;
		public int mStep;
		/// <summary>
		/// Toggled by MoveChoose so that every drawn move is followed by a slam and every slam by a
		/// drawn move.
		/// </summary>
		public bool mIsSlamTime;
		public OeMoveGetter mMoveGetter;
		/// <summary>
		/// Each boulder wave side keeps its own flag and the node index of the next boulder; the
		/// flags are set in SetupBoulderWave and cleared by the matching handler once it runs past
		/// the end of the node list.
		/// </summary>
		public bool mIsBoulderWaveRightHappening;
		public int mBoulderWaveRightSpot;
		public bool mIsBoulderWaveLeftHappening;
		public int mBoulderWaveLeftSpot;
		/// <summary>
		/// Counts frames spent moving in buster step 3; a bullet is fired whenever it is a multiple
		/// of MOVE_BUSTER_BULLET_FREQUENCY.
		/// </summary>
		public int mMoveBusterBulletCounter;
		/// <summary>
		/// Counts completed buster repeats; once it reaches MOVE_BUSTER_BUSTING_LIMIT the move
		/// ends.
		/// </summary>
		public int mMoveBusterCounter;
		/// <summary>
		/// Row index 0–3 used by GetBusterY; step 1 sets it from the current height and step 2
		/// replaces it with a row at least two rows away.
		/// </summary>
		public int mMoveBusterSpot;
		public int mMoveBusterDirectionX;
		public float mMoveSlamAccel;
		public int mMoveSlamDirectionX;
		/// <summary>
		/// Unit direction of the bounce move on each axis, each component set to a binary direction
		/// and negated when the boss touches a wall on that axis.
		/// </summary>
		public OePoint mMoveBounceDirection;
		public int mMoveBouncePoundWaitCounter;
		public int mMoveBouncePoundDirectionY;
		public float mMoveBouncePoundAccel;
		/// <summary>
		/// Row index 0–3 for the bomb move; the vertical target is top + row * 48.
		/// </summary>
		public int mMoveBombPosition;
		public int mMoveBombInitialPosition;
		/// <summary>
		/// Horizontal direction of the bomb run: 1 moves rightward from the left side, -1 leftward
		/// from the right side.
		/// </summary>
		public int mMoveBombPrimaryDirection;
		/// <summary>
		/// Number of bombs laid in the current run; each one shifts the next horizontal target 48
		/// units further along mMoveBombPrimaryDirection.
		/// </summary>
		public int mMoveBombHorizontalCounter;
		/// <summary>
		/// Makes the death card particles spawn only once, even though the death loop runs every
		/// frame.
		/// </summary>
		public bool mShowedCards;
		public OeFrameTimer mTimerChooseMove;
		public OeFrameTimer mTimerBoulderWaveRight;
		public OeFrameTimer mTimerBoulderWaveLeft;
		public OeFrameTimer mTimerMoveSlamStartup;
		public OeFrameTimer mTimerMoveSlamCooldown;
		public OeFrameTimer mTimerMoveBusterTelegraph;
		public OeFrameTimer mTimerMoveBusterStartup;
		public OeFrameTimer mTimerMoveBusterShootStartup;
		public OeFrameTimer mTimerMoveBusterPickSpot;
		public OeFrameTimer mTimerMoveBusterShoot;
		public OeFrameTimer mTimerMoveBusterShootCooldown;
		public OeFrameTimer mTimerMoveSpinnerStartup;
		public OeFrameTimer mTimerMoveSpinnerSpinning;
		public OeFrameTimer mTimerMoveSpinnerCooldown;
		public OeFrameTimer mTimerMoveBounceStartup;
		public OeFrameTimer mTimerMoveBounceBounceAround;
		public OeFrameTimer mTimerMoveBouncePoundStartup;
		public OeFrameTimer mTimerMoveBouncePoundCooldown;
		public OeFrameTimer mTimerMoveBounceBounceAroundCooldown;
		public OeFrameTimer mTimerMoveBombStartup;
		public OeFrameTimer mTimerMoveBombCooldown;
		public OeList<OePoint> mTempBoulderPointsTemp;
		public FdThingBossBeetle()
		{
			mTempBoulderPointsTemp = new OeList<OePoint>();
			// The four moves are added in the order of MOVE_BUSTER through MOVE_BOMB (0–3), and
			// MoveChoose stores the result of GetMove straight into mMove.
			mMoveGetter = new OeMoveGetter("Beetle", 4);
			mMoveGetter.AddMove("Buster");
			mMoveGetter.AddMove("Spinner");
			mMoveGetter.AddMove("Bounce");
			mMoveGetter.AddMove("Bomb");
			Do_InitKit();
			Get_Kit().mPermEnemyType = 3;
			Get_Kit().mPermIsIgnoringGravity = true;
			// Registers Callback as the kit's death handler.
			Get_Kit().mCallbackOnDeath = new OeThingKitBase.Callback(Callback);
			Get_Kit().mPermDeathBoxPercentage.x = 1.5f;
			Get_Kit().mPermDeathBoxPercentage.y = 1f;
			mMoveBounceDirection = new OePoint();
			mTimerChooseMove = new OeFrameTimer();
			mTimerBoulderWaveRight = new OeFrameTimer();
			mTimerBoulderWaveLeft = new OeFrameTimer();
			mTimerMoveSlamStartup = new OeFrameTimer();
			mTimerMoveSlamCooldown = new OeFrameTimer();
			mTimerMoveBusterTelegraph = new OeFrameTimer();
			mTimerMoveBusterStartup = new OeFrameTimer();
			mTimerMoveBusterShootStartup = new OeFrameTimer();
			mTimerMoveBusterPickSpot = new OeFrameTimer();
			mTimerMoveBusterShoot = new OeFrameTimer();
			mTimerMoveBusterShootCooldown = new OeFrameTimer();
			mTimerMoveSpinnerStartup = new OeFrameTimer();
			mTimerMoveSpinnerSpinning = new OeFrameTimer();
			mTimerMoveSpinnerCooldown = new OeFrameTimer();
			mTimerMoveBounceStartup = new OeFrameTimer();
			mTimerMoveBounceBounceAround = new OeFrameTimer();
			mTimerMoveBouncePoundStartup = new OeFrameTimer();
			mTimerMoveBouncePoundCooldown = new OeFrameTimer();
			mTimerMoveBounceBounceAroundCooldown = new OeFrameTimer();
			mTimerMoveBombStartup = new OeFrameTimer();
			mTimerMoveBombCooldown = new OeFrameTimer();
		}
		/// <summary>
		/// Death handler: plays the shatter sound, spawns the break particle and summons the core.
		/// </summary>
		public void Callback(object o)
		{
			Do_PlaySound("genShatter");
			Do_AddParticle("ENEMYWALKERRETALIATORSHIELDBREAK");
			Do_SummonCore();
		}
		public override void Do_JustReset()
		{
			base.Do_JustReset();
			Do_SetImage(0, int.MinValue);
			Get_Kit().SetupIntro();
		}
		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			// Seeds the boss random source before any move is drawn, so the later Get_SeededRandom
			// calls in this run draw from that seed.
			Do_SetBossSeed();
			// The fight always opens with the slam; because mIsSlamTime starts false, the next
			// MoveChoose then draws a move from mMoveGetter.
			mMove = MOVE_SLAM;
			mStep = 0;
			mIsSlamTime = false;
			mMoveGetter.Reset();
			mIsBoulderWaveRightHappening = false;
			mBoulderWaveRightSpot = 0;
			mIsBoulderWaveLeftHappening = false;
			mBoulderWaveLeftSpot = 0;
			mMoveBusterBulletCounter = 0;
			mMoveBusterCounter = 0;
			mMoveBusterSpot = 0;
			mMoveBusterDirectionX = 0;
			mMoveSlamAccel = 0;
			mMoveSlamDirectionX = 0;
			mMoveBounceDirection.Reset();
			mMoveBouncePoundWaitCounter = 0;
			mMoveBouncePoundDirectionY = 0;
			mMoveBouncePoundAccel = 0;
			mMoveBombPosition = 0;
			mMoveBombInitialPosition = 0;
			mMoveBombPrimaryDirection = 0;
			mMoveBombHorizontalCounter = 0;
			mShowedCards = false;
			Do_ResetFrameTimer(mTimerChooseMove, Get_TuningAsInt("MOVE_CHOOSE_FRAMES_MOVE"));
			Do_ResetFrameTimer(mTimerBoulderWaveRight, Get_TuningAsInt("FRAMES_BOULDER_WAVE_BOULDER_TIME"));
			// The left wave reuses the right wave's frame limit, so both sides place boulders at
			// the same pace.
			Do_ResetFrameTimer(mTimerBoulderWaveLeft, mTimerBoulderWaveRight.mFrameLimit);
			Do_ResetFrameTimer(mTimerMoveSlamStartup, Get_TuningAsInt("MOVE_SLAM_FRAMES_STARTUP"));
			Do_ResetFrameTimer(mTimerMoveSlamCooldown, Get_TuningAsInt("MOVE_SLAM_FRAMES_COOLDOWN"));
			Do_ResetFrameTimer(mTimerMoveBusterTelegraph, Get_TuningAsInt("MOVE_BUSTER_FRAMES_TELEGRAPH"));
			Do_ResetFrameTimer(mTimerMoveBusterStartup, Get_TuningAsInt("MOVE_BUSTER_FRAMES_STARTUP"));
			Do_ResetFrameTimer(mTimerMoveBusterShootStartup, Get_TuningAsInt("MOVE_BUSTER_FRAMES_SHOOT_STARTUP"));
			Do_ResetFrameTimer(mTimerMoveBusterPickSpot, Get_TuningAsInt("MOVE_BUSTER_FRAMES_PICK_SPOT"));
			Do_ResetFrameTimer(mTimerMoveBusterShoot, Get_TuningAsInt("MOVE_BUSTER_FRAMES_SHOOT"));
			Do_ResetFrameTimer(mTimerMoveBusterShootCooldown, Get_TuningAsInt("MOVE_BUSTER_FRAMES_SHOOT_COOLDOWN"));
			Do_ResetFrameTimer(mTimerMoveSpinnerStartup, Get_TuningAsInt("MOVE_SPINNER_FRAMES_STARTUP"));
			Do_ResetFrameTimer(mTimerMoveSpinnerSpinning, Get_TuningAsInt("MOVE_SPINNER_FRAMES_SPINNING"));
			Do_ResetFrameTimer(mTimerMoveSpinnerCooldown, Get_TuningAsInt("MOVE_SPINNER_FRAMES_COOLDOWN"));
			Do_ResetFrameTimer(mTimerMoveBounceStartup, Get_TuningAsInt("MOVE_BOUNCE_FRAMES_STARTUP"));
			Do_ResetFrameTimer(mTimerMoveBounceBounceAround, Get_TuningAsInt("MOVE_BOUNCE_FRAMES_BOUNCE_AROUND"));
			Do_ResetFrameTimer(mTimerMoveBounceBounceAroundCooldown, Get_TuningAsInt("MOVE_BOUNCE_FRAMES_BOUNCE_AROUND_COOLDOWN"));
			Do_ResetFrameTimer(mTimerMoveBouncePoundStartup, Get_TuningAsInt("MOVE_BOUNCE_FRAMES_POUND_STARTUP"));
			Do_ResetFrameTimer(mTimerMoveBouncePoundCooldown, Get_TuningAsInt("MOVE_BOUNCE_FRAMES_POUND_COOLDOWN"));
			Do_ResetFrameTimer(mTimerMoveBombStartup, Get_TuningAsInt("MOVE_BOMB_FRAMES_STARTUP"));
			Do_ResetFrameTimer(mTimerMoveBombCooldown, Get_TuningAsInt("MOVE_BOMB_FRAMES_COOLDOWN"));
			mTempBoulderPointsTemp.Clear();
			Do_SetAsEnemy();
			Do_FacePlayer();
			Do_PlayBossMusic("miscThemeBossFloral");
			// When OeMoveGetter.FORCED_MOVE is set to anything but -1, it replaces the opening
			// slam as the first move.
			if (OeMoveGetter.FORCED_MOVE != -1)
			{
				mMove = OeMoveGetter.FORCED_MOVE;
			}
			Do_SetAsUsingBulletCollisionEngine();
		}
		public override void Do_DrawHud(OeSpriteBatch spriteBatch)
		{
			base.Do_DrawHud(spriteBatch);
			Get_Kit().DrawBossBar(spriteBatch, "");
		}
		/// <summary>
		/// Summons one boulder at a start node, then arms the left wave to walk down from index - 1
		/// and the right wave to walk up from index + 1. For the slam the start node is the far end
		/// on the side the boss is on, so the wave runs back across the room; otherwise it is the
		/// node closest to the boss. Example with 6 nodes and index 2: left wave covers 1 and 0,
		/// right wave covers 3, 4 and 5. The right wave only starts when index + 1 is below Count -
		/// 1, so with index 4 of 6 no right wave starts.
		/// </summary>
		public void SetupBoulderWave(bool isSlam)
		{
			OeList<OePoint> nodes = Get_Nodes();
			int index = Get_IndexOfClosestNodeToThing(this);
			if (isSlam)
			{
				if (Is_OnRightSideOfScreen())
				{
					index = nodes.Count - 1;
				}
				else
				{
					index = 0;
				}
			}
			OePoint node = nodes[index];
			// When the level file name is not "1", the boulder object name
			// OBJECT_BOULDER_ALT_BOSS_RUSH is summoned instead of OBJECT_BOULDER_ALT; the two wave
			// handlers make the same choice.
			if (!Get_Map().GetLevelData().GetFileName().Equals("1"))
			{
				Do_AddSummon(Do_BuildSummon((float)node.x, (float)node.y, true, null, "OBJECT_BOULDER_ALT_BOSS_RUSH"));
			}
			else
			{
				Do_AddSummon(Do_BuildSummon((float)node.x, (float)node.y, true, null, "OBJECT_BOULDER_ALT"));
			}
			int leftIndex = index - 1;
			if (leftIndex >= 0)
			{
				mIsBoulderWaveLeftHappening = true;
				mBoulderWaveLeftSpot = leftIndex;
			}
			int rightIndex = index + 1;
			if (rightIndex < nodes.Count - 1)
			{
				mIsBoulderWaveRightHappening = true;
				mBoulderWaveRightSpot = rightIndex;
			}
		}
		/// <summary>
		/// Called each frame while the right wave runs: on each timer completion it summons a
		/// boulder at the current node and steps one node right, and ends the wave once the index
		/// passes the last node; an empty node list ends it at once.
		/// </summary>
		public void HandleBoulderWaveRight()
		{
			OeList<OePoint> nodes = Get_Nodes();
			bool isDone = false;
			if (nodes.Count > 0)
			{
				if (mTimerBoulderWaveRight.Update())
				{
					OePoint node = nodes[mBoulderWaveRightSpot];
					if (!Get_Map().GetLevelData().GetFileName().Equals("1"))
					{
						Do_AddSummon(Do_BuildSummon((float)node.x, (float)node.y, true, null, "OBJECT_BOULDER_ALT_BOSS_RUSH"));
					}
					else
					{
						Do_AddSummon(Do_BuildSummon((float)node.x, (float)node.y, true, null, "OBJECT_BOULDER_ALT"));
					}
					mBoulderWaveRightSpot++;
					if (mBoulderWaveRightSpot > nodes.Count - 1)
					{
						isDone = true;
					}
				}
			}
			else
			{
				isDone = true;
			}
			if (isDone)
			{
				mBoulderWaveRightSpot = 0;
				mIsBoulderWaveRightHappening = false;
			}
		}
		/// <summary>
		/// Mirror of HandleBoulderWaveRight, stepping toward index 0 and ending once the index
		/// drops below 0.
		/// </summary>
		public void HandleBoulderWaveLeft()
		{
			OeList<OePoint> nodes = Get_Nodes();
			bool isDone = false;
			if (nodes.Count > 0)
			{
				if (mTimerBoulderWaveLeft.Update())
				{
					OePoint node = nodes[mBoulderWaveLeftSpot];
					if (!Get_Map().GetLevelData().GetFileName().Equals("1"))
					{
						Do_AddSummon(Do_BuildSummon((float)node.x, (float)node.y, true, null, "OBJECT_BOULDER_ALT_BOSS_RUSH"));
					}
					else
					{
						Do_AddSummon(Do_BuildSummon((float)node.x, (float)node.y, true, null, "OBJECT_BOULDER_ALT"));
					}
					mBoulderWaveLeftSpot--;
					if (mBoulderWaveLeftSpot < 0)
					{
						isDone = true;
					}
				}
			}
			else
			{
				isDone = true;
			}
			if (isDone)
			{
				mBoulderWaveLeftSpot = 0;
				mIsBoulderWaveLeftHappening = false;
			}
		}
		public override void Do_Action()
		{
			base.Do_Action();
			// While the intro or death sequence is active the kit handles the frame and no move
			// logic runs.
			if (Get_Kit().IntroLoop())
			{
				return;
			}
			if (Get_Kit().DeathLoop())
			{
				Do_SetImage(8, int.MinValue);
				if (!mShowedCards)
				{
					// When HAS_CARDS is 1, the loop spawns five of each of the five card particles
					// (25 in all) at the boss, each pushed horizontally toward the player.
					if (Get_TuningAsInt("HAS_CARDS") == 1)
					{
						for (int i = 0; i < 5; i++)
						{
							Do_AddParticle("BOSSBEETLECARDSDIAGBLACK", Get_X(), Get_Y()).mInfluencedDirection.x = Get_DirectionToPlayerX();
							Do_AddParticle("BOSSBEETLECARDSDIAGRED", Get_X(), Get_Y()).mInfluencedDirection.x = Get_DirectionToPlayerX();
							Do_AddParticle("BOSSBEETLECARDSIDEBLACK", Get_X(), Get_Y()).mInfluencedDirection.x = Get_DirectionToPlayerX();
							Do_AddParticle("BOSSBEETLECARDSIDERED", Get_X(), Get_Y()).mInfluencedDirection.x = Get_DirectionToPlayerX();
							Do_AddParticle("BOSSBEETLECARDSTORTIONAL", Get_X(), Get_Y()).mInfluencedDirection.x = Get_DirectionToPlayerX();
						}
					}
					mShowedCards = true;
				}
				return;
			}
			if (Is_CreditsSequence())
			{
				Do_SetFlipX(true);
				Do_SetImage(0, 6);
				Do_SetAnimationTimeLimit(0, 6, 2);
				Do_SetImage(8, 0);
				return;
			}
			// Boulder waves advance before the move dispatch, so they keep running while a new
			// move starts.
			if (mIsBoulderWaveRightHappening)
			{
				HandleBoulderWaveRight();
			}
			if (mIsBoulderWaveLeftHappening)
			{
				HandleBoulderWaveLeft();
			}
			mMoveGetter.Update();
			switch (mMove)
			{
				case -1:
					{
						MoveChoose();
						break;
					}
				case 999:
					{
						MoveSlam();
						break;
					}
				case 0:
					{
						MoveBuster();
						break;
					}
				case 1:
					{
						MoveSpinner();
						break;
					}
				case 2:
					{
						MoveBounce();
						break;
					}
				case 3:
					{
						MoveBomb();
						break;
					}
			}
			// The kit update runs after the move logic, so it sees the movement and image changes
			// made this frame.
			Do_UpdateKit();
		}
		public void AnimationHandler(int state)
		{
			switch (state)
			{
				case 0:
					{
						Do_SetImage(0, 0);
						Do_SetImage(8, 0);
						break;
					}
				case 1:
					{
						Do_SetImage(0, 0);
						Do_SetImage(8, 0);
						break;
					}
				case 2:
					{
						Do_SetImage(0, 0);
						Do_SetImage(8, 0);
						break;
					}
				case 3:
					{
						Do_SetImage(0, 0);
						Do_SetImage(8, 0);
						break;
					}
				case 4:
					{
						Do_SetImage(0, 0);
						Do_SetImage(8, 0);
						break;
					}
				case 5:
					{
						Do_SetImage(0, 0);
						Do_SetImage(8, 0);
						break;
					}
				case 6:
					{
						Do_SetImage(0, 0);
						Do_SetImage(8, 0);
						break;
					}
				case 7:
					{
						Do_SetImage(0, 0);
						Do_SetImage(8, 0);
						break;
					}
				case 8:
					{
						Do_SetImage(0, 0);
						Do_SetImage(8, 0);
						break;
					}
				case 9:
					{
						Do_SetImage(0, 0);
						Do_SetImage(8, 0);
						break;
					}
				case 10:
					{
						Do_SetImage(0, 0);
						Do_SetImage(8, 0);
						break;
					}
				case 11:
					{
						Do_SetImage(0, 0);
						Do_SetImage(8, 0);
						break;
					}
				case 12:
					{
						Do_SetImage(0, 0);
						Do_SetImage(8, 0);
						break;
					}
				case 13:
					{
						Do_SetImage(0, 0);
						Do_SetImage(8, 0);
						break;
					}
				case 14:
					{
						Do_SetImage(0, 0);
						Do_SetImage(8, 0);
						break;
					}
				case 15:
					{
						Do_SetImage(0, 0);
						Do_SetImage(8, 0);
						break;
					}
			}
		}
		/// <summary>
		/// Bomb run: after startup it picks a side and direction, then loops pick row, move
		/// vertically to the row, lay a bomb, move horizontally 48 units further on, until 8 bombs
		/// are laid. Top, left and right are the room edges pulled in by 80 units of padding and
		/// pushed back out by 8.
		/// </summary>
		public void MoveBomb()
		{
			int offset = 8;
			int topPadding = 80;
			int sidePadding = 80;
			OeRectangle roomRectangle = Get_RoomRectangle();
			float top = roomRectangle.GetTop() + topPadding - offset;
			roomRectangle.GetBottom();
			float left = roomRectangle.GetLeft() + sidePadding - offset;
			float right = roomRectangle.GetRight() - sidePadding + offset;
			int step = mStep;
			if (step != 0)
			{
				if (step != 1)
				{
					if (step != 2)
					{
						if (step != 3)
						{
							if (step != 4)
							{
								if (step == 5)
								{
									// Step 5: waits out the cooldown, then returns to MoveChoose.
									if (mTimerMoveBombCooldown.Update())
									{
										mMove = -1;
									}
								}
							}
							else
							{
								// Step 4: the run starts from the side opposite its direction and
								// advances 48 per bomb laid. Example: direction 1 with 3 bombs
								// laid gives destX = left + 144. Arriving sends it back to step 2
								// for a new row.
								float destX = 0f;
								if (mMoveBombPrimaryDirection == -1)
								{
									destX = right;
								}
								else
								{
									destX = left;
								}
								if (Do_MoveSomewhere(destX + (float)(mMoveBombPrimaryDirection * mMoveBombHorizontalCounter * 48), Get_Y(), Get_TuningAsFloat("MOVE_BOMB_MOVE_SPEED_HORIZONTAL")))
								{
									mStep = 2;
								}
								// Checked after the move so that, once the eighth bomb is laid,
								// this overrides any step-2 transition set on the same frame and
								// ends the run.
								if (mMoveBombHorizontalCounter >= 8)
								{
									mMoveBombHorizontalCounter = 0;
									mStep = 5;
								}
							}
						}
						else
						{
							// Step 3: moves vertically at the current X to the chosen row; on
							// arrival it lays a bomb behind the facing direction, optionally fires
							// a 360-degree ring when MOVE_BOMB_BULLET_AMOUNT is non-zero, and
							// counts the bomb.
							if (Do_MoveSomewhere(Get_X(), top + (float)(mMoveBombPosition * 48), Get_TuningAsFloat("MOVE_BOMB_MOVE_SPEED_VERTICAL")))
							{
								Do_SetImageForced(8, 3);
								Do_PlaySound("bossBeetleLayEgg");
								OeThing bomb = Do_BuildSummon(Get_X() + Get_FacingDirection() * -16, Get_Y() + 16f, true, null, "OBJECT_BOSS_BEETLE_BOMB");
								int bulletAmount = Get_TuningAsInt("MOVE_BOMB_BULLET_AMOUNT");
								if (bulletAmount != 0)
								{
									float bulletSpeed = Get_TuningAsFloat("MOVE_BOMB_BULLET_SPEED");
									Do_Shoot360(bulletAmount, bulletSpeed, 0f);
								}
								Do_AddSummon(bomb);
								mStep = 4;
								mMoveBombHorizontalCounter++;
							}
						}
					}
					else
					{
						// Step 2: draws rows from 0–3 until one differs from the previous row, so
						// two bombs in a row never share a row.
						int previousPosition = mMoveBombPosition;
						while (mMoveBombPosition == previousPosition)
						{
							mMoveBombPosition = Get_SeededRandom().NextInt(4);
							mStep = 3;
						}
					}
				}
				else
				{
					// Step 1: combines the random initial position (0 or 1) with the half of the
					// room the boss is in (+2 on the right half), giving corners 0–3. The left
					// half runs rightward and the right half leftward. The row set here only rules
					// out that row for the first bomb, because step 2 always draws a different
					// one.
					bool isOnLeft = Get_X() < roomRectangle.GetCenterX();
					int corner = mMoveBombInitialPosition;
					if (!isOnLeft)
					{
						corner += 2;
					}
					switch (corner)
					{
						case 0:
							{
								mMoveBombPosition = 0;
								mMoveBombPrimaryDirection = 1;
								break;
							}
						case 1:
							{
								mMoveBombPosition = 3;
								mMoveBombPrimaryDirection = 1;
								break;
							}
						case 2:
							{
								mMoveBombPosition = 0;
								mMoveBombPrimaryDirection = -1;
								break;
							}
						case 3:
							{
								mMoveBombPosition = 3;
								mMoveBombPrimaryDirection = -1;
								break;
							}
					}
					mStep = 2;
				}
			}
			else
			{
				// Step 0: while the startup timer is still at frame 0 the boss sets its pose and
				// faces the room centre; the initial position is drawn only once startup
				// completes.
				if (mTimerMoveBombStartup.mCurrentFrame == 0)
				{
					Do_SetImage(0, 3);
					Do_FaceSomewhere(Get_RoomRectangle().GetCenterX());
				}
				if (mTimerMoveBombStartup.Update())
				{
					mStep = 1;
					mMoveBombInitialPosition = Get_SeededRandom().NextInt(2);
				}
			}
		}
		/// <summary>
		/// Bounce move: the boss moves diagonally, reflecting off walls and firing rings, and when
		/// it lines up horizontally with the player it pounds vertically, which starts a boulder
		/// wave before bouncing resumes. The bounce-around timer is only updated in step 1, so time
		/// spent pounding does not count toward the move's length.
		/// </summary>
		public void MoveBounce()
		{
			switch (mStep)
			{
				case 0:
					{
						if (mTimerMoveBounceStartup.Update())
						{
							mStep = 1;
							// Within 80 units of the left or right edge, the horizontal direction
							// points to the room centre so the boss does not start by driving into
							// the nearby wall; otherwise it is random.
							if (Get_X() < Get_RoomRectangle().GetLeft() + 80 || Get_X() > Get_RoomRectangle().GetRight() - 80)
							{
								mMoveBounceDirection.x = Get_DirectionToSomewhereX(Get_RoomRectangle().GetCenterX());
							}
							else
							{
								mMoveBounceDirection.x = Get_RandomBinaryDirection();
							}
							mMoveBounceDirection.y = Get_RandomBinaryDirection();
						}
						break;
					}
				case 1:
					{
						Do_SetImage(0, 1);
						Do_SetImage(8, 4);
						Do_SetFlipX(mMoveBounceDirection.x);
						// A pound starts when the player is within 10 units horizontally and the
						// post-pound wait counter has run out, which stops a repeat pound right
						// after landing.
						if (Get_DistanceToPlayerX() < 10f && mMoveBouncePoundWaitCounter <= 0)
						{
							mStep = 2;
						}
						else
						{
							if (mTimerMoveBounceBounceAround.Update())
							{
								mStep = 5;
							}
							else
							{
								if (Get_Kit().HasTouchedCollisionX() || Get_Kit().HasTouchedCollisionY())
								{
									Do_PlaySound("genThud");
									Do_AddCameraShakeWhileOnScreen(5, 1, 1, 1, 1, 1f);
									// Only one axis flips per frame: when both X and Y collisions
									// are reported, only the horizontal direction is reversed.
									if (Get_Kit().HasTouchedCollisionX())
									{
										mMoveBounceDirection.x = -mMoveBounceDirection.x;
									}
									else
									{
										mMoveBounceDirection.y = -mMoveBounceDirection.y;
									}
									int bulletAmount = Get_TuningAsInt("MOVE_BOUNCE_NUMBER_OF_BULLETS");
									float bulletSpeed = Get_TuningAsFloat("MOVE_BOUNCE_BULLET_SPEED");
									if (bulletAmount > 0)
									{
										// The ring's angle is the angle to the player in degrees
										// plus 90.
										float angle = OeMath.ToDegrees((float)Get_AngleToPlayer());
										Do_Shoot360(bulletAmount, bulletSpeed, angle + 90f);
									}
									Do_AddCameraShake(4, 1, 2, 1, 2);
								}
								Do_Move(mMoveBounceDirection.x, mMoveBounceDirection.y, Get_TuningAsFloat("MOVE_BOUNCE_MOVEMENT_SPEED"));
							}
							if (mMoveBouncePoundWaitCounter > 0)
							{
								mMoveBouncePoundWaitCounter--;
							}
						}
						break;
					}
				case 2:
					{
						// Step 2: after the pound windup, locks the vertical direction toward the
						// player; 1 gets one pose pair, anything else another.
						if (mTimerMoveBouncePoundStartup.Update())
						{
							mStep = 3;
							mMoveBouncePoundDirectionY = Get_DirectionToPlayerY();
							if (mMoveBouncePoundDirectionY == 1)
							{
								Do_SetImage(0, 5);
								Do_SetImage(8, 1);
							}
							else
							{
								Do_SetImage(0, 4);
							}
						}
						break;
					}
				case 3:
					{
						// Step 3: falls or rises with speed growing by MOVE_BOUNCE_POUND_ACCEL
						// each frame until a vertical collision, then resets the acceleration for
						// the next pound.
						if (Get_Kit().HasTouchedCollisionY())
						{
							if (mMoveBouncePoundDirectionY == -1)
							{
								Do_SetImage(0, 2);
							}
							mMoveBouncePoundAccel = 0;
							Do_PlaySound("genThudBig");
							Do_AddCameraShake(30, 2, 4, 2, 4);
							mStep = 4;
						}
						else
						{
							Do_Move(0f, mMoveBouncePoundDirectionY * mMoveBouncePoundAccel);
							mMoveBouncePoundAccel += Get_TuningAsFloat("MOVE_BOUNCE_POUND_ACCEL");
						}
						break;
					}
				case 4:
					{
						// Step 4: at frame MOVE_BOUNCE_POUND_COOLDOWN_TIME_TO_ROCKS of the
						// cooldown, a boulder wave starts from the node closest to the boss.
						if (mTimerMoveBouncePoundCooldown.mCurrentFrame == Get_TuningAsInt("MOVE_BOUNCE_POUND_COOLDOWN_TIME_TO_ROCKS"))
						{
							SetupBoulderWave(false);
						}
						if (mTimerMoveBouncePoundCooldown.Update())
						{
							mMoveBounceDirection.x = Get_RandomBinaryDirection();
							// After the pound the boss bounces back opposite to the pound
							// direction, with a random horizontal direction, and the wait counter
							// blocks another pound for MOVE_BOUNCE_POUND_WAIT_TIME frames of step
							// 1.
							mMoveBounceDirection.y = -mMoveBouncePoundDirectionY;
							mMoveBouncePoundWaitCounter = Get_TuningAsInt("MOVE_BOUNCE_POUND_WAIT_TIME");
							mStep = 1;
						}
						break;
					}
				case 5:
					{
						if (mTimerMoveBounceBounceAroundCooldown.Update())
						{
							mMove = -1;
						}
						break;
					}
			}
		}
		/// <summary>
		/// Spinner move: after a charging startup the boss chases the player for the spinning
		/// duration while firing bullets, then cools down and returns to MoveChoose.
		/// </summary>
		public void MoveSpinner()
		{
			int step = mStep;
			switch (step)
			{
				case 0:
					{
						if (mTimerMoveSpinnerStartup.mCurrentFrame == 0)
						{
							Do_PlaySound("bossBeetleSpinCharging");
							Do_FaceSomewhere(Get_RoomRectangle().GetCenterX());
						}
						Do_SetImage(0, 83);
						Do_SetImage(8, 4);
						if (mTimerMoveSpinnerStartup.Update())
						{
							mStep = 1;
						}
						break;
					}
				case 1:
					{
						// The frame is read before Update so the start sound and the bullet
						// frequencies use the same frame count for the whole step.
						int currentFrame = mTimerMoveSpinnerSpinning.mCurrentFrame;
						if (currentFrame == 0)
						{
							Do_PlaySound("bossBeetleSpinFire");
						}
						if (mTimerMoveSpinnerSpinning.Update())
						{
							mStep = 2;
						}
						else
						{
							Do_MoveToPlayer(Get_TuningAsFloat("MOVE_SPINNER_MOVEMENT_SPEED"));
							int fastFrequency = Get_TuningAsInt("MOVE_SPINNER_FAST_BULLET_FREQUENCY");
							// The fast ring is fired every MOVE_SPINNER_FAST_BULLET_FREQUENCY
							// frames, using the frame count as its angle, so each ring is rotated
							// relative to the previous one.
							if (currentFrame % fastFrequency == 0)
							{
								int amount = Get_TuningAsInt("MOVE_SPINNER_FAST_BULLET_AMOUNT");
								float speed = Get_TuningAsFloat("MOVE_SPINNER_FAST_BULLET_SPEED");
								Do_Shoot360(amount, speed, currentFrame, Get_FacingDirection() * 36, -22f);
							}
							int slowFrequency = Get_TuningAsInt("MOVE_SPINNER_SLOW_BULLET_FREQUENCY");
							// The slow oval bullet is only fired when its frequency is above 0; a
							// frequency of 0 switches it off.
							if (slowFrequency > 0 && currentFrame % slowFrequency == 0)
							{
								float directionSpeed = Get_TuningAsFloat("MOVE_SPINNER_SLOW_BULLET_SPEED");
								Do_ShootBullet("OBJECT_BULLET_OVAL", true, 0.0, directionSpeed, Get_FacingDirection() * 2, 6f);
							}
						}
						break;
					}
				case 2:
					{
						Do_SetImage(0, 3);
						if (mTimerMoveSpinnerCooldown.Update())
						{
							mMove = -1;
						}
						break;
					}
			}
		}
		/// <summary>
		/// Target X for the buster dash: 168 units to the side of the room centre in
		/// mMoveBusterDirectionX, which step 2 sets from the half of the room the boss is already
		/// on.
		/// </summary>
		public float GetBusterX()
		{
			return Get_RoomRectangle().GetCenterX() + mMoveBusterDirectionX * 168;
		}
		/// <summary>
		/// Target Y for a buster row: room top + 74 + row * 48; for example row 2 gives top + 170.
		/// </summary>
		public float GetBusterY()
		{
			return Get_RoomRectangle().GetTop() + 64 + 12 + mMoveBusterSpot * 48 - 2;
		}
		/// <summary>
		/// Buster move: after a telegraph and startup the boss repeatedly picks a row far from its
		/// current one and moves there along its side of the room, firing bullets toward the centre
		/// while moving, then runs a shoot phase; this repeats MOVE_BUSTER_BUSTING_LIMIT times.
		/// </summary>
		public void MoveBuster()
		{
			OeRectangle room = Get_RoomRectangle();
			int step = mStep;
			switch (step)
			{
				case 0:
					{
						if (mTimerMoveBusterTelegraph.mCurrentFrame == 0)
						{
							Do_SetImage(0, 9);
							Do_FaceSomewhere(Get_RoomRectangle().GetCenterX());
						}
						if (mTimerMoveBusterTelegraph.Update())
						{
							mStep = 1;
						}
						break;
					}
				case 1:
					{
						if (mTimerMoveBusterStartup.Update())
						{
							mStep = 2;
							// Maps the current height to a row: thresholds are top + 48, 96, 144
							// and 192 (16 * (3 + 3i)), and the first one the boss is above becomes
							// the row. Below all of them the previous row is kept.
							float top = room.GetTop() + 64;
							float y = Get_Y();
							for (int i = 0; i < 4; i++)
							{
								if (y < top + 16 * (3 + i * 3))
								{
									mMoveBusterSpot = i;
									break;
								}
							}
						}
						break;
					}
				case 2:
					{
						if (mTimerMoveBusterPickSpot.mCurrentFrame == 0)
						{
							int spot;
							// Redraws until the new row is at least two away from the current one;
							// every row 0–3 has such a partner (0 to 2 or 3, 1 to 3, 2 to 0, 3 to
							// 0 or 1), so the loop ends.
							do
							{
								spot = Get_SeededRandom().NextInt(4);
							}
							while (OeMath.Abs(spot - mMoveBusterSpot) < 2);
							mMoveBusterSpot = spot;
							if (Get_X() < room.GetCenterX())
							{
								mMoveBusterDirectionX = -1;
							}
							else
							{
								mMoveBusterDirectionX = 1;
							}
							// The pose depends on whether the target row is above or below; at
							// exactly the target height neither branch changes the image.
							if (Get_Y() > GetBusterY())
							{
								Do_SetImage(0, 7);
								Do_SetImage(8, 5);
							}
							if (Get_Y() < GetBusterY())
							{
								Do_SetImage(0, 8);
								Do_SetImage(8, 5);
							}
						}
						if (mTimerMoveBusterPickSpot.Update())
						{
							mStep = 3;
						}
							break;
					}
				case 3:
					{
						if (Do_MoveSomewhere(GetBusterX(), GetBusterY(), Get_TuningAsFloat("MOVE_BUSTER_MOVEMENT_SPEED")))
						{
							mStep = 4;
						}
						else
						{
							// The fire sound plays when the current vertical velocity's sign does
							// not match the body's last vertical direction: downward velocity with
							// a last direction of 0 or less, or otherwise a last direction of 0 or
							// more.
							int lastDirectionY = Get_Body().GetLastDirectionY();
							float velocityY = Get_Body().GetVelocityY();
							if (velocityY > 0f)
							{
								if (lastDirectionY <= 0)
								{
									Do_PlaySound("bossBeetleBusterFire");
								}
							}
							else
							{
								if (lastDirectionY >= 0)
								{
									Do_PlaySound("bossBeetleBusterFire");
								}
							}
							if (mMoveBusterBulletCounter % Get_TuningAsInt("MOVE_BUSTER_BULLET_FREQUENCY") == 0)
							{
								// Bullets fly in -mMoveBusterDirectionX, toward the room centre;
								// the spawn offset depends on whether the boss is moving down (22
								// forward, 18 down) or not (32 forward, 22 up).
								Do_ShootBullet("OBJECT_BULLET_OVAL", -mMoveBusterDirectionX, 0f, Get_TuningAsFloat("MOVE_BUSTER_BULLET_SPEED"), (velocityY > 0f) ? (-mMoveBusterDirectionX * 22) : (-mMoveBusterDirectionX * 32), (float)((velocityY > 0f) ? 18 : -22));
							}
							mMoveBusterBulletCounter++;
						}
						break;
					}
				case 4:
					{
						if (mTimerMoveBusterShootStartup.Update())
						{
							mStep = 5;
						}
						break;
					}
				case 5:
					{
						if (mTimerMoveBusterShoot.Update())
						{
							mStep = 6;
						}
						break;
					}
				case 6:
					{
						if (mTimerMoveBusterShootCooldown.Update())
						{
							mMoveBusterCounter++;
							// Below the limit the move goes back to step 2 and picks a new row; at
							// the limit the counter is cleared so the next buster starts from
							// zero.
							if (mMoveBusterCounter >= Get_TuningAsInt("MOVE_BUSTER_BUSTING_LIMIT"))
							{
								mMoveBusterCounter = 0;
								mMove = -1;
							}
							else
							{
								mStep = 2;
							}
						}
						break;
					}
			}
		}
		/// <summary>
		/// Sets the slam direction toward the opposite half of the room: 1 (right) when left of
		/// centre, otherwise -1, and flips the sprite to match.
		/// </summary>
		public void UpdateSlamDirection()
		{
			mMoveSlamDirectionX = Get_X() < Get_RoomRectangle().GetCenterX() ? 1 : - 1;
			Do_SetFlipX(mMoveSlamDirectionX);
		}
		public void MoveSlam()
		{
			int step = mStep;
			switch (step)
			{
				case 0:
					{
						if (mTimerMoveSlamStartup.mCurrentFrame == 0)
						{
							Do_AddParticle("TELEGRAPHBOSSBEETLEEYE", Get_X() + Get_FacingDirection(), Get_Y()).mFlipX = Is_FlipX();
						}
						Do_SetImage(0, 6);
						Do_SetAnimationTimeLimit(0, 6, 2);
						Do_SetImage(8, 0);
						// The direction is re-evaluated every startup frame, so it follows the
						// boss's position until the charge begins.
						UpdateSlamDirection();
						if (mTimerMoveSlamStartup.Update())
						{
							mStep = 1;
						}
						break;
					}
				case 1:
					{
						// Step 1: charges horizontally at MOVE_SLAM_INITIAL_SLAM_SPEED plus an
						// acceleration that grows by MOVE_SLAM_ACCEL each frame, until a
						// horizontal collision.
						if (Get_Kit().HasTouchedCollisionX())
						{
							Do_PlaySound("genThudBig");
							Do_AddCameraShakeWhileOnScreen(10, 1, 1, 1, 1, 1f);
							mMoveSlamAccel = 0;
							mStep = 2;
							Do_AddCameraShake(30, 0, 3, 0, 3);
							int bulletAmount = Get_TuningAsInt("MOVE_SLAM_BULLET_AMOUNT");
							for (int i = 0; i < bulletAmount; i++)
							{
								// The spread fans bullets from directionY -1 upward in steps of
								// 2/n, with speed 1 + 2i/n, fired back away from the wall. Example
								// with n = 4: (dy, speed) = (-1, 1), (-0.5, 1.5), (0, 2), (0.5,
								// 2.5), and each is also fired at half speed.
								float fraction = 1f / bulletAmount;
								float spread = 2f;
								float directionY = fraction * i * spread - spread / 2f;
								float speed = 1f + fraction * i * 2f;
								int offsetX = 22;
								Do_ShootBullet(-mMoveSlamDirectionX, directionY, speed, mMoveSlamDirectionX * offsetX, 0f);
								Do_ShootBullet(-mMoveSlamDirectionX, directionY, speed / 2f, mMoveSlamDirectionX * offsetX, 0f);
							}
						}
						else
						{
							float initialSpeed = Get_TuningAsFloat("MOVE_SLAM_INITIAL_SLAM_SPEED");
							Do_Move(mMoveSlamDirectionX * (mMoveSlamAccel + initialSpeed), 0f);
							mMoveSlamAccel += Get_TuningAsFloat("MOVE_SLAM_ACCEL");
						}
						break;
					}
				case 2:
					{
						Do_SetImage(0, 2);
						// Step 2: at frame MOVE_SLAM_FRAMES_TILL_BOULDER_WAVE of the cooldown, a
						// boulder wave starts from the end node on the side the boss hit.
						if (mTimerMoveSlamCooldown.mCurrentFrame == Get_TuningAsInt("MOVE_SLAM_FRAMES_TILL_BOULDER_WAVE"))
						{
							SetupBoulderWave(true);
						}
						if (mTimerMoveSlamCooldown.Update())
						{
							Do_SetImage(0, 0);
							Do_SetAnimationTimeLimit(0, 0, 6);
							mMove = -1;
						}
						break;
					}
			}
		}
		public void MoveChoose()
		{
			// While waiting, the boss tracks the next slam direction if a slam is due, otherwise
			// it faces the player.
			if (mIsSlamTime)
			{
				UpdateSlamDirection();
			}
			else
			{
				Do_FacePlayer(false);
			}
			Do_SetImage(0, 0);
			Do_SetImage(8, 0);
			if (mTimerChooseMove.Update())
			{
				if (mIsSlamTime)
				{
					mMove = 999;
					mIsSlamTime = false;
				}
				else
				{
					// Before the first move is drawn, 3 (the value of MOVE_BOMB) is passed to the
					// getter as a constraint.
					if (mMoveGetter.mTotalMovesCounter == 0)
					{
						mMoveGetter.AddConstraint(3);
					}
					mMove = mMoveGetter.GetMove(Get_SeededRandom());
					mIsSlamTime = true;
				}
				// Every new move starts at step 0, which each move method treats as its startup
				// phase.
				mStep = 0;
			}
		}
	}
}
