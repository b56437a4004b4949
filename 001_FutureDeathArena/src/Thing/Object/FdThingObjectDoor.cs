/*
 * A level door that blocks its tile until it opens, either through its own condition or through a
 * signal from a neighbouring door. Master doors check a condition each frame: either no enemies
 * are left, or no keys of a given kind are left. When the condition holds, they call Break. Break
 * only marks the door as breaking. Do_Action then runs a tuned timer, clears the tile, sends
 * broadcast 27 to the four orthogonal neighbour tiles and completes. A neighbour door whose start
 * tile matches that broadcast starts breaking too, so a connected run of doors opens one timer
 * apart.
 */
using System;
using FutureDeathArena.Thing.Sys;
using AlreNo.Collision;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Object
{
	class FdThingObjectDoor : FdThing
	{
		private const string SETTINGS_INT_CONDITION = "INT_CONDITION";
		private const string SETTINGS_BLN_IS_MASTER = "BLN_IS_MASTER";

		/// <summary>
		/// Values read from INT_CONDITION. The two solid values never react to broadcasts, and the
		/// key values pick which key lookup a master door checks.
		/// </summary>
		public const int CONDITION_ALSO_SOLID = -1;
		public const int CONDITION_KILL_ALL = 0;
		public const int CONDITION_KEY = 1;
		public const int CONDITION_SOLID = 2;
		public const int CONDITION_KEY_RED = 3;
		public const int CONDITION_KEY_GREEN = 4;
		public const int CONDITION_KEY_BLUE = 5;

		public int mCondition;
		public int mFrameDestroyed;
		public bool mIsFirstFrame;
		/// <summary>
		/// Only a master door checks its condition. Other doors wait for a matching or wildcard
		/// broadcast.
		/// </summary>
		public bool mIsMaster;
		public bool mIsBreaking;

		public OeFrameTimer mTimerBreak;

		public FdThingObjectDoor()
			: base()
		{
			mTimerBreak = new OeFrameTimer();
			Do_InitKit();
			Get_Kit().mPermIsIgnoringGravity = true;
			Get_Kit().mPermIsPushingDisabled = true;
			Do_InitSetting(SETTINGS_INT_CONDITION, "0");
			Do_InitSetting(SETTINGS_BLN_IS_MASTER, "F");
		}

		public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3)
		{
			base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);
			if (mCondition != CONDITION_SOLID && mCondition != CONDITION_ALSO_SOLID)
			{
				if (mIsBreaking == false)
				{
					if (type == 27)
					{
						// Accepts a broadcast aimed at this door's start tile, or the all -1
						// packet, which opens every non-solid door at once.
						if ((packet1 == Get_InitialX() && packet2 == Get_InitialY()) || (packet1 == -1 && packet2 == -1 && packet3 == -1))
						{
							Break();
						}
					}
				}
			}
		}

		/// <summary>
		/// Only the first call has an effect. It records the current frame so that Do_Action holds
		/// the break timer until the next frame.
		/// </summary>
		public void Break()
		{
			if (mIsBreaking == false)
			{
				mFrameDestroyed = Get_LevelFrameCount();
				mIsBreaking = true;
			}
		}

		public void Imprint(int type)
		{
			Do_ImprintTile(type);
		}

		public override void Do_JustReset()
		{
			base.Do_JustReset();
			// Reset imprints type 1 on the tile, and the break path imprints type 0 when the door
			// opens.
			Imprint(1);
			mCondition = Get_SettingToInt(SETTINGS_INT_CONDITION);
			switch (mCondition)
			{
				case CONDITION_ALSO_SOLID:
					Do_SetImage(0, 0);
					break;
				case CONDITION_SOLID:
					Do_SetImage(0, 0);
					break;
				case CONDITION_KILL_ALL:
					Do_SetImage(0, 1);
					break;
				case CONDITION_KEY:
					Do_SetImage(0, 2);
					break;
				case CONDITION_KEY_RED:
					Do_SetImage(0, 3);
					break;
				case CONDITION_KEY_GREEN:
					Do_SetImage(0, 4);
					break;
				case CONDITION_KEY_BLUE:
					Do_SetImage(0, 5);
					break;
				default:
					break;
			}
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			mFrameDestroyed = -1;
			mIsFirstFrame = true;
			mIsMaster = Get_SettingToBooleanByChar(SETTINGS_BLN_IS_MASTER);
			mIsBreaking = false;
			Do_ResetFrameTimer(mTimerBreak, Get_TuningAsInt("FRAMES_BREAK_TIME"));
			Get_Body().mIsDisabled = true;
			Get_Kit().mIsInvincible = true;
		}

		public override void Do_Action()
		{
			int tileSize;

			base.Do_Action();
			if (mIsFirstFrame == true)
			{
				Do_PlaySound("genDoorClose");
				mIsFirstFrame = false;
			}
			if (FdThingPlayer.DEBUG_CHEAT_DISABLE_DOORS == true)
			{
				Break();
			}
			if (mIsBreaking == true)
			{
				// Skips the frame Break was called in, so the timer counts from the following
				// frame whether Break came from a broadcast or from Do_Action.
				if (mFrameDestroyed != Get_LevelFrameCount())
				{
					if (mTimerBreak.Update() == true)
					{
						tileSize = OeConfigFile.ENGINE_TILE_SIZE;
						// Example with tile size 16 and a door at (64, 32): broadcasts go to (80,
						// 32), (48, 32), (64, 48) and (64, 16). Neighbours match these against
						// their own start tiles.
						Do_SendBroadcast(27, (int)Get_InitialX() + tileSize, (int)Get_InitialY());
						Do_SendBroadcast(27, (int)Get_InitialX() - tileSize, (int)Get_InitialY());
						Do_SendBroadcast(27, (int)Get_InitialX(), (int)Get_InitialY() + tileSize);
						Do_SendBroadcast(27, (int)Get_InitialX(), (int)Get_InitialY() - tileSize);
						Imprint(0);
						Do_PlaySound("genDoorOpen");
						Do_AddParticle("ENEMY_DEATH", Get_X(), Get_Y());
						Do_SetComplete();
					}
				}
			}
			else if (mIsMaster == true)
			{
				switch (mCondition)
				{
					default:
						break;
					case CONDITION_KILL_ALL:
						if (Get_FdExtension().IsThereAnyEnemies() == false)
						{
							Do_SendBroadcast(22);
							Break();
						}
						break;
					case CONDITION_KEY:
						if (Get_FdExtension().IsThereAnyKeys() == false)
						{
							Do_SendBroadcast(23);
							Break();
						}
						break;
					case CONDITION_KEY_RED:
						if (Get_FdExtension().IsThereAnyRedKeys() == false)
						{
							Break();
						}
						break;
					case CONDITION_KEY_GREEN:
						if (Get_FdExtension().IsThereAnyGreenKeys() == false)
						{
							Break();
						}
						break;
					case CONDITION_KEY_BLUE:
						if (Get_FdExtension().IsThereAnyBlueKeys() == false)
						{
							Break();
						}
						break;
				}
			}
			Do_UpdateKit();
		}
	}
}
