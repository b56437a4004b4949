/*
 * Drives a mini boss as a per-frame state machine, keyed by a move and a step within that move.
 * Do_JustStarted resets every counter, timer and area bound from tuning values. Each Do_Action
 * then runs MouthHandler and dispatches to the active move, whose steps advance when their frame
 * timers run out or the body reaches a target height. Every finished move returns to MoveChoose,
 * which alternates a sinking move with one of three attacks picked at random: lobbing projectiles
 * upward, sliding sideways low down and then bursting up to summon boulders, or a sweeping bullet
 * spray. Fields such as mGeneralVelocityY, mSpot and mMoveDisappearOffset are shared by several
 * moves, and each holds whatever the last move left in it.
 */
using AlreNo.Collections;
using AlreNo.Collision;
using AlreNo.LevelData;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Mini
{
	class FdThingMiniSnake : FdThing
	{
		// MOVES:
		public const int MOVE_CHOOSE = -1;
		public const int MOVE_DROPSHOT = 0;
		public const int MOVE_BASH = 1;
		public const int MOVE_SPRAY = 2;
		public const int MOVE_DISAPPEAR = 999;

		// DISAPPEAR_STEPS:
		public const int STEP_DISAPPEAR_STARTUP = 0;
		public const int STEP_DISAPPEAR_ACTION = 1;
		public const int STEP_DISAPPEAR_COOLDOWN = 2;

		// DROPSHOT_STEPS:
		public const int STEP_DROPSHOT_STARTUP = 0;
		public const int STEP_DROPSHOT_ACTION = 1;
		public const int STEP_DROPSHOT_TACKLE = 2;
		public const int STEP_DROPSHOT_COOLDOWN = 3;

		// BASH_STEPS:
		public const int STEP_BASH_STARTUP = 0;
		public const int STEP_BASH_HOVER = 1;
		public const int STEP_BASH_GO_UP = 2;
		public const int STEP_BASH_WAIT = 3;
		public const int STEP_BASH_GO_DOWN = 4;
		public const int STEP_BASH_COOLDOWN = 5;

		// SPRAY_STEPS:
		public const int STEP_SPRAY_STARTUP = 0;
		public const int STEP_SPRAY_ACTION = 1;
		public const int STEP_SPRAY_COOLDOWN = 2;

		// STUFF:
		public int mMove, mStep;
		/// <summary>
		/// Set by MoveChoose and cleared by the first step of dropshot, bash and spray after their
		/// one-time setup of position, image and target height; MoveDisappear never reads it.
		/// </summary>
		public bool mIsFirstFrameOfNewMove;
		/// <summary>
		/// Toggled on every choice, so choices alternate between MOVE_DISAPPEAR and a random
		/// attack; starting false makes the first move a disappear.
		/// </summary>
		public bool mIsFlip;

		/// <summary>
		/// Vertical speed reused by every move: startup steps move by its negation, so a positive
		/// value rises, while MoveDisappear moves by it directly; most steps set it back to 0 on
		/// reaching their target, and the hover exit seeds 0.1 for the multiplied climb.
		/// </summary>
		public float mGeneralVelocityY;
		/// <summary>
		/// Sign toward the player, captured at move start; it mirrors bullet offsets, spray angles
		/// and dropshot velocity.
		/// </summary>
		public int mGeneralDirectionX;

		/// <summary>
		/// Shots fired in the current dropshot action step; each shot's velocity scales with it,
		/// and it goes back to 0 when the step ends.
		/// </summary>
		public int mMoveDropshotCounter;

		/// <summary>
		/// How far above the camera bottom the body top must sink before MoveDisappear stops;
		/// dropshot sets 8 and bash and spray set 16, so each disappear uses the value left by the
		/// attack before it.
		/// </summary>
		public int mMoveDisappearOffset;

		/// <summary>
		/// Counts completed bash descents before the last; a descent that finds it at 2 ends the
		/// move, so each bash surfaces three times.
		/// </summary>
		public int mMoveBashCounter;
		/// <summary>
		/// Horizontal hover speed; only Do_JustStarted zeroes it, so its value carries from one
		/// hover round, and one bash move, into the next.
		/// </summary>
		public float mMoveBashVelocityX;

		/// <summary>
		/// Spray angle offset in degrees, converted with ToRadians; it grows by the rotation tuning
		/// per volley and returns to 0 when the spray action ends.
		/// </summary>
		public float mMoveAngleSpray;

		public OeMoveGetter mMoveGetter;

		/// <summary>
		/// Only mSpot.y is read, as the height a rising startup stops at; mMouthOffset is an
		/// absolute world position from which dropshots spawn.
		/// </summary>
		public OeVector2 mSpot, mMouthOffset;

		/// <summary>
		/// Nodes that already got a boulder in the current SpawnBoulders call, so random picks
		/// don't repeat.
		/// </summary>
		public OeList<OePoint> mTempNodes;

		/// <summary>
		/// Arena area derived from the room in Do_JustStarted; horizontal placement, hover limits
		/// and target heights all come from it.
		/// </summary>
		public OeRectangle mBounds;

		public OeFrameTimer mTimerMoveChoose;

		public OeFrameTimer mTimerMoveDisappearStartup, mTimerMoveDisappearAction, mTimerMoveDisappearCooldown;

		public OeFrameTimer mTimerMoveDropshotStartup, mTimerMoveDropshotAction, mTimerMoveDropshotTackle, mTimerMoveDropshotCooldown;

		public OeFrameTimer mTimerMoveBashStartup, mTimerMoveBashHover, mTimerMoveBashWait, mTimerMoveBashCooldown;

		public OeFrameTimer mTimerMoveSprayStartup, mTimerMoveSprayAction, mTimerMoveSprayCooldown;

		/// <summary>
		/// Reused by Get_TrackableRectangle, so every call hands back this same instance and
		/// overwrites it.
		/// </summary>
		public OeRectangle mTrackableRectangle;

		public FdThingMiniSnake()
		{
			mTrackableRectangle = new OeRectangle();
			mTempNodes = new OeList<OePoint>();
			mMoveGetter = new OeMoveGetter("Snake", 3);
			// MoveChoose casts the picked move straight to a move constant, so keep this order
			// matching MOVE_DROPSHOT, MOVE_BASH and MOVE_SPRAY (0, 1, 2).
			mMoveGetter.AddMove("Dropshot");
			mMoveGetter.AddMove("Bash");
			mMoveGetter.AddMove("Spray");

			mSpot = new OeVector2();
			mMouthOffset = new OeVector2();

			Do_InitKit();
			Get_Kit().mPermIsIgnoringGravity = true;
			Get_Kit().mPermEnemyType = 2;
			Get_Kit().mPermDeathBoxPercentage.x = 1.5f;
			Get_Kit().mPermDeathBoxPercentage.y = 1f;
			// On death the kit calls Callback, which summons the core.
			Get_Kit().mCallbackOnDeath = new OeThingKitBase.Callback(Callback);

			mTimerMoveChoose = new OeFrameTimer();

			mTimerMoveDisappearStartup = new OeFrameTimer();
			mTimerMoveDisappearAction = new OeFrameTimer();
			mTimerMoveDisappearCooldown = new OeFrameTimer();

			mTimerMoveDropshotStartup = new OeFrameTimer();
			mTimerMoveDropshotAction = new OeFrameTimer();
			mTimerMoveDropshotTackle = new OeFrameTimer();
			mTimerMoveDropshotCooldown = new OeFrameTimer();

			mTimerMoveBashStartup = new OeFrameTimer();
			mTimerMoveBashHover = new OeFrameTimer();
			mTimerMoveBashWait = new OeFrameTimer();
			mTimerMoveBashCooldown = new OeFrameTimer();

			mTimerMoveSprayStartup = new OeFrameTimer();
			mTimerMoveSprayAction = new OeFrameTimer();
			mTimerMoveSprayCooldown = new OeFrameTimer();

			mBounds = new OeRectangle();
		}

		public void Callback(object o)
		{
			Do_SummonCore();
		}

		public override OeRectangle Get_TrackableRectangle()
		{
			// Builds a 30-high strip across the body's width starting 15 below its top; a body top
			// at y=100 gives a strip from 115 to 145.
			OeRectangle r = Get_Body().GetRect();
			mTrackableRectangle.x = r.x;
			int height = 30;
			mTrackableRectangle.y = r.GetTop() + (height / 2);
			mTrackableRectangle.width = r.width;
			mTrackableRectangle.height = height;
			return mTrackableRectangle;
		}

		public override void Do_DrawHud(OeSpriteBatch spriteBatch)
		{
			base.Do_DrawHud(spriteBatch);
			Get_Kit().DrawBossBar(spriteBatch, "");
		}

		public override void Do_JustReset()
		{
			base.Do_JustReset();
			Get_Body().ForceMove(0, 136);
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			// Seeded before MoveChoose and GetRandomSpotX draw from Get_SeededRandom.
			Do_SetBossSeed();

			mMove = MOVE_CHOOSE;
			// Step 0 is the first step of every move, so this constant stands for any of them.
			mStep = STEP_DROPSHOT_STARTUP;
			mIsFirstFrameOfNewMove = true;
			mIsFlip = false;

			mGeneralVelocityY = 0;
			mGeneralDirectionX = 0;

			mMoveDropshotCounter = 0;

			mMoveDisappearOffset = 16;

			mMoveBashCounter = 0;
			mMoveBashVelocityX = 0;

			mMoveAngleSpray = 0f;

			mMoveGetter.Reset();

			mSpot.Reset();
			mMouthOffset.Reset();
			mTempNodes.Clear();

			mBounds.Reset();
			// With a tile size of 16 and a body 64 wide, the area starts 32 in from the room's
			// left and top and is 416 by 208; trueMargin is 32 + 16 + 8 = 56, so it ends 304 wide,
			// starting 88 in, shrunk only horizontally.
			OeRectangle r = Get_RoomRectangle();
			int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
			mBounds.x = r.GetLeft() + (tileSize * 2);
			mBounds.y = r.GetTop() + (tileSize * 2);
			mBounds.width = tileSize * 26;
			mBounds.height = tileSize * 13;
			int trueMargin = (Get_Width() / 2) + tileSize + (tileSize / 2);
			mBounds.x += trueMargin;
			mBounds.width -= trueMargin * 2;

			Do_ResetFrameTimer(mTimerMoveChoose, Get_TuningAsInt("FRAMES_MOVE_CHOOSE_TIME"));

			Do_ResetFrameTimer(mTimerMoveDisappearStartup, Get_TuningAsInt("FRAMES_MOVE_DISAPPEAR_STARTUP"));
			Do_ResetFrameTimer(mTimerMoveDisappearAction, Get_TuningAsInt("FRAMES_MOVE_DISAPPEAR_ACTION"));
			Do_ResetFrameTimer(mTimerMoveDisappearCooldown, Get_TuningAsInt("FRAMES_MOVE_DISAPPEAR_COOLDOWN"));

			Do_ResetFrameTimer(mTimerMoveDropshotStartup, Get_TuningAsInt("FRAMES_MOVE_DROPSHOT_STARTUP"));
			Do_ResetFrameTimer(mTimerMoveDropshotAction, Get_TuningAsInt("FRAMES_MOVE_DROPSHOT_ACTION"));
			Do_ResetFrameTimer(mTimerMoveDropshotTackle, Get_TuningAsInt("FRAMES_MOVE_DROPSHOT_TACKLE"));
			Do_ResetFrameTimer(mTimerMoveDropshotCooldown, Get_TuningAsInt("FRAMES_MOVE_DROPSHOT_COOLDOWN"));

			Do_ResetFrameTimer(mTimerMoveBashStartup, Get_TuningAsInt("FRAMES_MOVE_BASH_STARTUP"));
			Do_ResetFrameTimer(mTimerMoveBashHover, Get_TuningAsInt("FRAMES_MOVE_BASH_HOVER"));
			Do_ResetFrameTimer(mTimerMoveBashWait, Get_TuningAsInt("FRAMES_MOVE_BASH_WAIT"));
			Do_ResetFrameTimer(mTimerMoveBashCooldown, Get_TuningAsInt("FRAMES_MOVE_BASH_COOLDOWN"));

			Do_ResetFrameTimer(mTimerMoveSprayStartup, Get_TuningAsInt("FRAMES_MOVE_SPRAY_STARTUP"));
			Do_ResetFrameTimer(mTimerMoveSprayAction, Get_TuningAsInt("FRAMES_MOVE_SPRAY_ACTION"));
			Do_ResetFrameTimer(mTimerMoveSprayCooldown, Get_TuningAsInt("FRAMES_MOVE_SPRAY_COOLDOWN"));

			mTrackableRectangle.Reset();

			Do_SetAsEnemy();
			Do_SetDrawForced(true);
			Get_Body().mIgnoreBakedCollision = true;
			Get_Body().mCannotBePushed = true;

			Do_PlayMiniBossMusic();

			Do_SetFlipX(true);

			Do_SetAsUsingBulletCollisionEngine();
		}

		public override void Do_Action()
		{
			base.Do_Action();

			Do_SendCreditsBroadcast(3);

			// The death loop takes over the whole frame, skipping the moves and Do_UpdateKit.
			if (Get_Kit().DeathLoop())
			{
				Get_Kit().mPermDeathStuffOffset.x = Get_FacingDirection() * 2;
				Get_Kit().mPermDeathStuffOffset.y = -110;
				return;
			}

			if (Is_CreditsSequence())
			{
				Do_SetImage(0, 7);
				return;
			}

			mMoveGetter.Update();

			// Runs before the move code, so dropshots spawned this frame use the body position
			// from before this frame's movement.
			MouthHandler();

			switch (mMove)
			{
				case MOVE_CHOOSE:
					MoveChoose();
					break;
				case MOVE_DISAPPEAR:
					MoveDisappear();
					break;
				case MOVE_DROPSHOT:
					MoveDropshot();
					break;
				case MOVE_BASH:
					MoveBash();
					break;
				case MOVE_SPRAY:
					MoveSpray();
					break;
			}

			Do_UpdateKit();
		}

		public void MouthHandler()
		{
			// Only dropshot and spray update the spawn point; during other moves it keeps its last
			// value.
			if (mMove == MOVE_DROPSHOT)
			{
				mMouthOffset.x = Get_X() + (Get_FacingDirection() * 2);
				mMouthOffset.y = Get_Body().GetRect().GetTop() + 32;
				return;
			}

			if (mMove == MOVE_SPRAY)
			{
				mMouthOffset.x = Get_X() + (Get_FacingDirection() + 12);
				mMouthOffset.y = Get_Body().GetRect().GetTop() + 22;
				return;
			}
		}

		public float GetGeneralUpAcceleration()
		{
			return Get_TuningAsFloat("GENERAL_STARTUP_UP_ACCEL");
		}

		public void SpawnBoulders(int amount)
		{
			// An amount below 1 spawns nothing; otherwise the first boulder goes to the node
			// nearest the player's X when there is one, and only amount-1 further ones are random.
			if (amount < 1)
			{
				return;
			}
			mTempNodes.Clear();
			// A level data file named "1" uses one boulder object, and any other level uses the
			// boss-rush one; the same check picks the rock particles elsewhere.
			string boulderFile = Get_Map().GetLevelData().GetFileName().Equals("1") ? "OBJECT_BOULDER_ALT" : "OBJECT_BOULDER_ALT_BOSS_RUSH";
			OePoint p = Get_ClosestNodeToPlayerX(0, 0);
			if (p != null)
			{
				OeThing boulder = Do_BuildSummon(p.x, p.y, true, null, boulderFile);
				Do_AddSummon(boulder);
			}
			amount--;
			// With 5 nodes and amount 6, four random picks fit; then mTempNodes holds 4, 4 + 1 >=
			// 5 breaks, and the + 1 counts the node nearest the player.
			for (int a = 0; a < amount; a++)
			{
				// Once every node holds a boulder, the rest are not dropped.
				if (mTempNodes.Count + 1 >= Get_Nodes().Count)
				{
					break;
				}
				bool b = true;
				OePoint node = null;
				// This retries until a free node comes up.
				do
				{
					b = true;
					// The loop only ends once a node differing from p and from all of mTempNodes
					// comes up; the count guard above keeps such a node available.
					node = Get_RandomNode();
					if (node.IsEqualTo(p))
					{
						b = false;
					}
					for (int c = 0; c < mTempNodes.Count; c++)
					{
						if (node.IsEqualTo(mTempNodes[c]))
						{
							b = false;
						}
					}
				} while (!b);
				if (node != null)
				{
					OeThing boulder = Do_BuildSummon(node.x, node.y, true, null, boulderFile);
					Do_AddSummon(boulder);
					mTempNodes.Add(node);
				}
			}
		}

		public float GetHidingY()
		{
			// A fixed 260 below the bounds center; bash slides there and returns there after each
			// climb.
			return mBounds.GetCenterY() + 32 + 212 + 16;
		}

		public int MouthOffsetY()
		{
			return 36;
		}

		public int GetRandomSpotX()
		{
			int x = 0;
			do
			{
				x = mBounds.x + Get_SeededRandom().NextInt(mBounds.width);
			} while (OeMath.Abs(Get_PlayerX() - x) < 80);
			return x;
		}

		public int GetMinimumSnakePositionY()
		{
			// 140 above the bounds bottom; dropshot always stops here, and spray uses it as its
			// lowest stop.
			return mBounds.GetBottom() - 140;
		}

		public void MoveSpray()
		{
			switch (mStep)
			{
				case STEP_SPRAY_STARTUP:

					#region StepCode

					// ----- BUILDUP ROCKS PARTICLES -----
					int buildupStart = 0;
					int buildupEnd = 30;
					// Rock particles and rumble run on startup frames 1 to 29 and the rise begins
					// after frame 30, so frame 30 does neither; dropshot uses the same window.
					if (mTimerMoveSprayStartup.mCurrentFrame != buildupStart && mTimerMoveSprayStartup.mCurrentFrame < buildupEnd)
					{
						// ----- BUILDUP ROCKS PARTICLES -----
						if (Is_LevelFrameCountModulo(5, 0))
						{
							if (!Get_Map().GetLevelData().GetFileName().Equals("1"))
							{
								Do_AddParticles("MINISNAKEROCKSBOSSRUSH", 2, Get_X(), mBounds.GetBottom());
							}
							else
							{
								Do_AddParticles("MINISNAKEROCKS", 2, Get_X(), mBounds.GetBottom());
							}
						}

						if (Is_LevelFrameCountModulo(7, 0))
						{
							Do_PlaySound("miniSnakeUnderground");
						}
					}

					if (mIsFirstFrameOfNewMove)
					{
						mMoveDisappearOffset = 16;
						Do_SetImage(0, 6);
						Get_Body().ForcePositionX(GetRandomSpotX());
						// The random X only picks a side: the body snaps to the left or right edge
						// of mBounds on whichever side of the center the pick fell.
						if (Get_X() <= mBounds.GetCenterX())
						{
							Get_Body().ForcePositionX(mBounds.GetLeft());
						}
						else
						{
							Get_Body().ForcePositionX(mBounds.GetRight());
						}
						mGeneralDirectionX = Get_DirectionToPlayerX();

						// SPOT
						int minimumTop = GetMinimumSnakePositionY();
						int maximumTop = mBounds.GetTop() + 36;
						// A player between top+36 and bottom-140 sets the stop 22 above the
						// player, a higher player gives top+10, and a lower one bottom-140; for a
						// top of 100, a bottom of 400 and a player at 250 the stop is 228.
						if (Get_PlayerY() >= maximumTop && Get_PlayerY() <= minimumTop)
						{
							mSpot.y = Get_PlayerY() - 22;
						}
						else if (Get_PlayerY() < (mBounds.GetTop() + 36))
						{
							mSpot.y = mBounds.GetTop() + 10;
						}
						else
						{
							mSpot.y = minimumTop;
						}
						Do_FacePlayer();
						mIsFirstFrameOfNewMove = false;
					}

					// ----- MOVE DUDE -----
					if (mTimerMoveSprayStartup.mCurrentFrame > buildupEnd)
					{

						// Rises with growing upward speed until the body top passes above mSpot.y,
						// then fires.
						if (Get_Body().GetRect().GetTop() < mSpot.y)
						{
							mGeneralVelocityY = 0;
							mStep = STEP_SPRAY_ACTION;
							Do_PlaySound("miniSnakeSprayFire");
							Do_SetImage(0, 7);
						}
						else
						{
							Do_Move(0, -mGeneralVelocityY);
							mGeneralVelocityY += GetGeneralUpAcceleration();
						}
					}

					// Unlike dropshot, this timer keeps counting through the rise and is reset by
					// the action step instead.
					mTimerMoveSprayStartup.Increment();


					break;
				#endregion
				case STEP_SPRAY_ACTION:
					#region StepCode
					// Reset on every action frame so the next spray startup begins at frame 0.
					mTimerMoveSprayStartup.Reset();

					if (mTimerMoveSprayAction.mCurrentFrame % Get_TuningAsInt("MOVE_SPRAY_SLOW_BULLET_FREQUENCY") == 0)
					{
						float speedSlow = Get_TuningAsFloat("MOVE_SPRAY_SLOW_BULLET_SPEED");
					}

					// A volley comes on each frame count that is a multiple of the tuning, which
					// must be positive since it is a modulo divisor.
					if (mTimerMoveSprayAction.mCurrentFrame % Get_TuningAsInt("MOVE_SPRAY_BULLET_FREQUENCY") == 0)
					{
						float speed = Get_TuningAsFloat("MOVE_SPRAY_BULLET_SPEED");

						// AKA THE SHOOT_BULLET
						if (Get_TuningAsInt("MOVE_SPRAY_SHOOT_THE_CENTER_STREAM") == 1)
						{
							if (Get_TuningAsInt("MOVE_SPRAY_CENTER_AT_PLAYER") == 1)
							{
								Do_ShootBullet("OBJECT_BULLET_OVAL", true, 0, speed, (mGeneralDirectionX) * 12, -(Get_Body().GetHeight() / 2) + 22);
							}
							else
							{
								Do_ShootBullet(mGeneralDirectionX, 0, speed, (mGeneralDirectionX) * 12, -(Get_Body().GetHeight() / 2) + 22);
							}

						}

						// UP
						double u = Get_VectorToAngle(0, -1) + OeMath.ToRadians(mGeneralDirectionX * mMoveAngleSpray);
						Do_ShootBullet(false, u, speed, (mGeneralDirectionX) * 12, -(Get_Body().GetHeight() / 2) + 22);

						// DOWN
						double d = Get_VectorToAngle(0, 1) - OeMath.ToRadians(mGeneralDirectionX * mMoveAngleSpray);
						Do_ShootBullet(false, d, speed, (mGeneralDirectionX) * 12, -(Get_Body().GetHeight() / 2) + 22);

						mMoveAngleSpray += Get_TuningAsFloat("MOVE_SPRAY_ROTATION_SPEED");
					}

					// The sweep angle resets when the action timer finishes, so each spray starts
					// its streams straight up and down.
					if (mTimerMoveSprayAction.Update())
					{
						mMoveAngleSpray = 0f;
						mStep = STEP_SPRAY_COOLDOWN;
						Do_SetImage(0, 6);
					}
					#endregion
					break;
				case STEP_SPRAY_COOLDOWN:

					#region StepCode

					if (mTimerMoveSprayCooldown.Update())
					{
						mMove = MOVE_CHOOSE;
					}

					#endregion
					break;
			}
		}

		public void MoveBash()
		{
			switch (mStep)
			{
				case STEP_BASH_STARTUP:

					#region StepCode

					if (mIsFirstFrameOfNewMove)
					{
						mMoveDisappearOffset = 16;
						Do_SetImage(0, 1);
						mGeneralDirectionX = Get_DirectionToPlayerX();
						mSpot.y = mBounds.GetBottom() + 32;
						mIsFirstFrameOfNewMove = false;
					}

					// MOVE DUDE:
					if (Do_MoveSomewhere(Get_X(), GetHidingY(), 3f))
					{
						mGeneralVelocityY = 0f;
						mStep = STEP_BASH_HOVER;
					}
					else
					{
						Do_Move(0, -mGeneralVelocityY);
						mGeneralVelocityY += GetGeneralUpAcceleration();
					}

					#endregion
					break;
				case STEP_BASH_HOVER:
				#region StepCode
					Do_FacePlayer();

					if (Is_LevelFrameCountModulo(5, 0))
					{
						if (!Get_Map().GetLevelData().GetFileName().Equals("1"))
						{
							Do_AddParticles("MINISNAKEROCKSBOSSRUSH", 2, Get_X(), mBounds.GetBottom());
						}
						else
						{
							Do_AddParticles("MINISNAKEROCKS", 2, Get_X(), mBounds.GetBottom());
						}
						Do_AddCameraShake(3, 1, 1, 1, 1);
					}

					if (Is_LevelFrameCountModulo(7, 0))
					{
						Do_PlaySound("miniSnakeUnderground");
					}

					// SELECT DIRECTION:
					int d = Get_DirectionToPlayerX();
					bool b = true;
					int eighthTile = -22;
					if (Get_X() <= mBounds.GetLeft() + eighthTile)
					{
						d = 1;
						b = false;
					}
					if (Get_X() >= mBounds.GetRight() - eighthTile)
					{
						d = -1;
						b = false;
					}

					// SHOW DA SPEED:
					float speed_accel = Get_TuningAsFloat("MOVE_BASH_HOVER_SPEED_ACCEL");
					// Acceleration triples when the wanted direction differs from the velocity's
					// sign, zero speed included; an accel of 0.2 at velocity 1.0 with d=-1 gives
					// 1.0 - 0.6 = 0.4.
					if (d != OeMath.Signum(mMoveBashVelocityX))
					{
						speed_accel *= 3;
					}
					mMoveBashVelocityX += d * speed_accel;

					// BACK AND FORTH ON -X AND +X:
					Do_Move(mMoveBashVelocityX, 0);

					// UPDATE TIMER:
					mTimerMoveBashHover.Increment();
					// The timer uses Increment with a manual limit check rather than Update, so
					// the exit can also wait for b, and it is reset by hand on leaving.
					if (mTimerMoveBashHover.mCurrentFrame > mTimerMoveBashHover.mFrameLimit && b == true)
					{
						mTimerMoveBashHover.Reset();
						Do_ClearShake();
						Do_FacePlayer();
						// The climb speed is multiplied each frame, so it needs a nonzero seed: a
						// multiplier of 1.5 runs 0.1, 0.15, 0.225, and a seed of 0 would never
						// move.
						mGeneralVelocityY = 0.1f;
						mStep = STEP_BASH_GO_UP;
						Do_SetImage(0, 1);
					}
					#endregion
					break;
				case STEP_BASH_GO_UP:

					#region StepCode

					if (Do_MoveSomewhere(Get_X(), mBounds.GetCenterY() + 32, mGeneralVelocityY))
					{
						Do_SetImage(0, 2);
						mGeneralVelocityY = 0;
						Do_PlaySound("genThudBig");
						Do_AddCameraShake(30, 2, 4, 2, 4);
						// Reaching the top lands the hit: thud, heavy shake and the boulder spawn.
						SpawnBoulders(Get_TuningAsInt("MOVE_BASH_BOULDER_AMOUNT"));
						mStep = STEP_BASH_WAIT;
					}
					else
					{
						mGeneralVelocityY *= Get_TuningAsFloat("MOVE_BASH_UP_ACCELERATION");
					}

					#endregion
					break;
				case STEP_BASH_WAIT:

					#region StepCode
					if (mTimerMoveBashWait.Update())
					{
						mStep = STEP_BASH_GO_DOWN;
					}

					#endregion
					break;
				case STEP_BASH_GO_DOWN:

					#region StepCode

					if (Do_MoveSomewhere(Get_X(), GetHidingY(), mGeneralVelocityY))
					{
						mGeneralVelocityY = 0;
						// The counter goes 0 to 1 and 1 to 2 over the first two descents, and the
						// third descent finds 2, so cooldown follows the third climb.
						if (mMoveBashCounter >= 2)
						{
							mMoveBashCounter = 0;
							mStep = STEP_BASH_COOLDOWN;
						}
						else
						{
							mStep = STEP_BASH_HOVER;
							mMoveBashCounter++;
						}
					}
					else
					{
						mGeneralVelocityY += Get_TuningAsFloat("MOVE_BASH_DOWN_ACCELERATION");
						// The falling image takes over once the descent speed reaches 7.
						if (mGeneralVelocityY >= 7)
						{
							Do_SetImage(0, 3);
						}
					}
					#endregion
					break;
				case STEP_BASH_COOLDOWN:

					#region StepCode

					if (mTimerMoveBashCooldown.Update())
					{
						mMove = MOVE_CHOOSE;
					}

					#endregion
					break;
			}
		}

		public void MoveDisappear()
		{
			switch (mStep)
			{
				case STEP_DISAPPEAR_STARTUP:

					#region Step

					if (mTimerMoveDisappearStartup.Update())
					{
						mStep = STEP_DISAPPEAR_ACTION;
					}

					#endregion
					break;
				case STEP_DISAPPEAR_ACTION:

					#region Step

					// Ends once the body top is lower than the camera bottom minus the offset;
					// with 16 that is 16 above the camera bottom, and with 8 it is 8 above.
					if (Get_Body().GetRect().GetTop() > Get_Camera().GetBottom() - mMoveDisappearOffset)
					{
						mGeneralVelocityY = 0;
						mStep = STEP_DISAPPEAR_COOLDOWN;
					}
					else
					{
						// AMBIENT CAMERA SHAKE:
						if (Get_Body().GetRect().GetTop() < mBounds.GetBottom() - mMoveDisappearOffset)
						{
							if (Is_LevelFrameCountModulo(15, 0))
							{
								Do_AddCameraShake(15, 1, 1, 1, 1);
							}
						}
						Do_Move(0, mGeneralVelocityY);
						mGeneralVelocityY += Get_TuningAsFloat("MOVE_DISAPPEAR_ACCELERATION_DOWN_Y");
					}

					#endregion
					break;
				case STEP_DISAPPEAR_COOLDOWN:

					#region Step
					if (mTimerMoveDisappearCooldown.Update())
					{
						mMove = MOVE_CHOOSE;
					}
					#endregion
					break;
			}
		}

		public void MoveDropshot()
		{
			switch (mStep)
			{

				case STEP_DROPSHOT_STARTUP:
					#region StepCode
					// Re-aims every startup frame, so the shots use the direction from the last
					// frame before the action step.
					Do_FacePlayer();
					mGeneralDirectionX = Get_DirectionToPlayerX();
					
					// STARTUP
					int buildupStart = 0;
					int buildupEnd = 30;
					if (mTimerMoveDropshotStartup.mCurrentFrame != buildupStart && mTimerMoveDropshotStartup.mCurrentFrame < buildupEnd)
					{
						// ----- BUILDUP ROCKS PARTICLES -----
						if (Is_LevelFrameCountModulo(5, 0))
						{
							if (!Get_Map().GetLevelData().GetFileName().Equals("1"))
							{

								Do_AddParticles("MINISNAKEROCKSBOSSRUSH", 2, Get_X(), mBounds.GetBottom());
							}
							else
							{
								Do_AddParticles("MINISNAKEROCKS", 2, Get_X(), mBounds.GetBottom());
							}
						}

						if (Is_LevelFrameCountModulo(7, 0))
						{
							Do_PlaySound("miniSnakeUnderground");
						}
					}


					if (mIsFirstFrameOfNewMove)
					{
						mMoveDisappearOffset = 8;
						Do_SetImage(0, 4);
						Get_Body().ForcePositionX(GetRandomSpotX());
						mSpot.y = GetMinimumSnakePositionY();
						mIsFirstFrameOfNewMove = false;
					}

					// MOVE DUDE
					bool doEnd = false;
					if (mTimerMoveDropshotStartup.mCurrentFrame > buildupEnd)
					{
						if (Get_Body().GetRect().GetTop() < mSpot.y)
						{
							mGeneralVelocityY = 0;
							Do_PlaySound("miniSnakeDropshotFire");
							Do_SetImage(0, 5);
							// The reset, together with the return below that skips Increment,
							// starts the next dropshot startup at frame 0.
							mTimerMoveDropshotStartup.Reset();
							doEnd = true;
						}
						else
						{
							Do_Move(0, -mGeneralVelocityY);
							mGeneralVelocityY += GetGeneralUpAcceleration();
						}
					}

					if (doEnd)
					{
						mStep = STEP_DROPSHOT_ACTION;
						return;
					}

					mTimerMoveDropshotStartup.Increment();

					#endregion
					break;
				case STEP_DROPSHOT_ACTION:

					#region StepCode
					// Shots begin at action frame 18 and then come on each multiple of the
					// frequency tuning.
					if (mTimerMoveDropshotAction.mCurrentFrame >= 18)
					{
						if (mTimerMoveDropshotAction.mCurrentFrame % Get_TuningAsInt("MOVE_DROPSHOT_BULLET_FREQUENCY") == 0)
						{
							OeThing eye = Do_BuildSummon(mMouthOffset.x, mMouthOffset.y, true, null, "MINI_SNAKE_DROPSHOT");
							// The summon built from "MINI_SNAKE_DROPSHOT" must be an
							// FdThingMiniSnakeDropshot, or this cast throws InvalidCastException.
							FdThingMiniSnakeDropshot miniSnakeDrop = (FdThingMiniSnakeDropshot)eye;
							// MOVE "EYE":
							float speedGainPer = Get_TuningAsFloat("MOVE_DROPSHOT_X_GAIN_PER_SHOT");
							float speedGainPerY = Get_TuningAsFloat("MOVE_DROPSHOT_Y_GAIN_PER_SHOT");
							// speedInitialX holds the Y start speed tuning and is used only for
							// the vertical speed.
							float speedInitialX = Get_TuningAsFloat("MOVE_DROPSHOT_START_SPEED_Y");

							// Each later shot flies faster: with an X gain of 1.5, a Y gain of 0.5
							// and a start speed of 4, shots 0, 1 and 2 get (1.5, -4), (3, -4.5)
							// and (4.5, -5), with X times the direction.
							miniSnakeDrop.mVelocity.x = mGeneralDirectionX * ((mMoveDropshotCounter + 1) * (speedGainPer));
							miniSnakeDrop.mVelocity.y = -speedInitialX + (mMoveDropshotCounter * -speedGainPerY);

							Do_AddSummon(eye);

							mMoveDropshotCounter++;
						}
					}

					if (mTimerMoveDropshotAction.Update())
					{
						mMoveDropshotCounter = 0;
						mStep = STEP_DROPSHOT_COOLDOWN;
						Do_SetImage(0, 8);
					}

					#endregion
					break;
				case STEP_DROPSHOT_COOLDOWN:
					#region StepCode
					if (mTimerMoveDropshotCooldown.Update())
					{
						mMove = MOVE_CHOOSE;
					}
					#endregion
					break;
			}
		}

		public void MoveChoose()
		{
			Do_SetColor(OeColor.WHITE);
			if (mTimerMoveChoose.Update())
			{
				Do_FacePlayer();
				if (mIsFlip)
				{
					// The picker's result is used directly as mMove, so it must be 0, 1 or 2.
					mMove = (int)mMoveGetter.GetMove(Get_SeededRandom());
				}
				else
				{
					mMove = MOVE_DISAPPEAR;
				}
				mIsFlip = !mIsFlip;
				mIsFirstFrameOfNewMove = true;
				// Step 0 is the first step of every move, and mIsFirstFrameOfNewMove lets that
				// step run its setup.
				mStep = 0;
			}
		}
	}
}
