/*
 * A teleporter pad moves the player to the centre of another camera area or to a node. Boss
 * progress lives in the static BOSSES_DONE array, which every instance shares and which persists
 * until ResetTeleporter is called. A fixed pad reads its boss, camera and visibility rules from
 * settings and deactivates when those rules fail. A random pad picks an unfinished boss from a
 * bracket set by how many bosses are done, and takes the camera from PLUS_CAMERAS. Touching an
 * active pad starts a 60-frame beam-out in Do_Action. Do_PostPhysicsUpdate then marks the boss
 * done, moves the player, loads the camera and spawns a buddy that restores the player.
 */
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.Globals;
using AlreNo.Collision;
using AlreNo.Collections;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Core;

namespace FutureDeathArena.Thing.Object
{
	internal class FdThingObjectTeleporter : FdThing
	{
		protected const string SETTINGS_INT_BOSS_NUMBER = "INT_BOSS_NUMBER";
		protected const string SETTINGS_INT_CAMERA_NUMBER = "INT_CAMERA_NUMBER";
		protected const string SETTINGS_INT_MINIMUM_TO_APPEAR = "INT_MINIMUM_TO_APPEAR";
		protected const string SETTINGS_BLN_FORCED_OFF = "BLN_FORCED_OFF";
		protected const string SETTINGS_BLN_IS_RANDOM = "BLN_IS_RANDOM";

		// Static:
		private static bool[] BOSSES_DONE = new bool[13];
		/// <summary>
		/// Holds a camera number for each boss index 0 to 12, the same indices as BOSSES_DONE. Only
		/// random pads read it.
		/// </summary>
		private static int[] PLUS_CAMERAS = new int[13];

		// Instance:
		public int mBossNumber;
		public int mCameraNumber;
		public bool mIsRandom;
		public bool mWarpNow;
		public bool mIsWarping;
		public bool mIsActive;
		public OeFrameTimer mTimerWarp;

		static FdThingObjectTeleporter()
		{
			FdThingObjectTeleporter.PLUS_CAMERAS[0] = 22;
			FdThingObjectTeleporter.PLUS_CAMERAS[1] = 24;
			FdThingObjectTeleporter.PLUS_CAMERAS[2] = 27;
			FdThingObjectTeleporter.PLUS_CAMERAS[3] = 28;
			FdThingObjectTeleporter.PLUS_CAMERAS[4] = 31;
			FdThingObjectTeleporter.PLUS_CAMERAS[5] = 1;
			FdThingObjectTeleporter.PLUS_CAMERAS[6] = 2;
			FdThingObjectTeleporter.PLUS_CAMERAS[7] = 11;
			FdThingObjectTeleporter.PLUS_CAMERAS[8] = 4;
			FdThingObjectTeleporter.PLUS_CAMERAS[9] = 5;
			FdThingObjectTeleporter.PLUS_CAMERAS[10] = 6;
			FdThingObjectTeleporter.PLUS_CAMERAS[11] = 7;
			FdThingObjectTeleporter.PLUS_CAMERAS[12] = 32;
			FdThingObjectTeleporter.ResetTeleporter();
		}

		public static void ResetTeleporter()
		{
			OeUtils.ResetBoolArray(FdThingObjectTeleporter.BOSSES_DONE);
		}

		// ------------------------------
		// INSTANCE
		// ------------------------------
		public FdThingObjectTeleporter()
		{
			mTimerWarp = new OeFrameTimer();
			Do_InitSetting(SETTINGS_INT_BOSS_NUMBER, "-1");
			Do_InitSetting(SETTINGS_INT_CAMERA_NUMBER, "0");
			Do_InitSetting(SETTINGS_INT_MINIMUM_TO_APPEAR, "-1");
			Do_InitSetting(SETTINGS_BLN_FORCED_OFF, "F");
			Do_InitSetting(SETTINGS_BLN_IS_RANDOM, "F");
		}

		public void CollidedWithBody(OeBody body1, OeBody body2, int directionX, int directionY, int otherDirectionX, int otherDirectionY, bool isVertical)
		{
			// Only the player's body triggers the warp. mIsWarping blocks retriggers until the
			// warp timer ends.
			if (!this.mIsWarping && this.mIsActive && body2 == this.Get_Player().Get_Body())
			{
				this.Do_SendBroadcast(33);
				this.Do_SetImage(0, 1);
				this.mIsWarping = true;
			}
		}

		public override void Do_JustReset()
		{
			base.Do_JustReset();
			this.mBossNumber = -1;
			this.mCameraNumber = 0;
			this.mIsRandom = this.Get_SettingToBooleanByChar(SETTINGS_BLN_IS_RANDOM);
			this.mWarpNow = false;
			this.mIsWarping = false;
			this.mIsActive = true;
			this.Do_ResetFrameTimer(this.mTimerWarp, 60);
			// Random and summoned pads skip all the settings. They keep boss -1 and camera 0,
			// except that Do_JustStarted assigns a boss to random pads.
			if (!this.mIsRandom && !this.Is_Summon())
			{
				if (this.Get_SettingToBooleanByChar(SETTINGS_BLN_FORCED_OFF))
				{
					this.SetNotActive();
				}
				this.mBossNumber = this.Get_SettingToInt(SETTINGS_INT_BOSS_NUMBER);
				// A pad whose boss is done is shut off unless god mode is on. Only boss numbers 0
				// to 11 pass this range test.
				if (this.mBossNumber >= 0 && this.mBossNumber < FdThingObjectTeleporter.BOSSES_DONE.Length - 1 && FdThingObjectTeleporter.BOSSES_DONE[this.mBossNumber] && !OeGlobals.DEBUG_IS_GOD_MODE)
				{
					this.SetNotActive();
				}
				this.mCameraNumber = this.Get_SettingToInt(SETTINGS_INT_CAMERA_NUMBER);
				// Example: INT_MINIMUM_TO_APPEAR 3 with two bosses done keeps the pad off. The
				// default of -1 never does.
				if (this.Get_SettingToInt(SETTINGS_INT_MINIMUM_TO_APPEAR) > this.AmountOfBossesComplete() && !OeGlobals.DEBUG_IS_GOD_MODE)
				{
					this.SetNotActive();
				}
				// In game mode 3, difficulty 0 shuts pads for boss numbers above 4. Difficulty 1
				// shuts pad 5 until boss 4 is done.
				if (FdGameStatus.CURRENT_GAME_MODE == 3)
				{
					if (OeTuningManager.DIFFICULTY == 0 && this.mBossNumber > 4)
					{
						this.SetNotActive();
					}
					if (OeTuningManager.DIFFICULTY == 1 && this.mBossNumber == 5 && !BOSSES_DONE[4])
					{
						this.SetNotActive();
					}
				}
			}
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			if (this.mIsRandom)
			{
				this.Do_SetBossSeed();
				int bossesCompleted = this.AmountOfBossesComplete();
				int random = 0;
				// The finished-boss count picks the bracket. Even counts up to 8 draw NextInt(5),
				// odd counts up to 7 draw 5 + NextInt(4), and 9 or 10 draw 9 + NextInt(2); each
				// draw repeats while it lands on a finished boss. Eleven finished bosses give boss
				// 11, and any higher count gives 12.
				switch (bossesCompleted)
				{
					case 0:
					case 2:
					case 4:
					case 6:
					case 8:
						do
						{
							random = this.Get_SeededRandom().NextInt(5);
						} while (BOSSES_DONE[random]);
						break;
					case 1:
					case 3:
					case 5:
					case 7:
						do
						{
							random = 5 + this.Get_SeededRandom().NextInt(4);
						} while (BOSSES_DONE[random]);
						break;
					case 9:
					case 10:
						do
						{
							random = 9 + this.Get_SeededRandom().NextInt(2);
						} while (BOSSES_DONE[random]);
						break;
					case 11:
						random = 11;
						break;
					default:
						random = 12;
						break;
				}
				this.mBossNumber = random;
				this.mCameraNumber = PLUS_CAMERAS[random];
			}
			this.Get_Body().mIgnoreEverythingExceptPlayer = true;
			this.Get_Body().mCannotBePushed = true;
			this.Get_Body().mIgnoreBullets = true;
			this.Get_Body().mIsBullet = true;
			this.Get_Body().mCollideWithBody = this.CollidedWithBody;
			this.Do_SetIgnoringTransitionsJustDraw(true);
		}

		public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3)
		{
			base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);
			// Broadcast type 30 reactivates the pad and restores its idle image, undoing
			// SetNotActive.
			if (type == 30)
			{
				this.mIsActive = true;
				this.Do_SetImage(0, 0);
			}
		}

		public override void Do_PostPhysicsUpdate()
		{
			base.Do_PostPhysicsUpdate();
			if (this.mWarpNow)
			{
				if (this.mBossNumber != -1)
				{
					// The boss counts as done as soon as the warp happens, which changes
					// AmountOfBossesComplete for every pad.
					BOSSES_DONE[this.mBossNumber] = true;
				}
				// The landing spot defaults to the centre of the target camera's trigger volume. A
				// node overrides it: node 0 for fixed pads, or the node at the boss index for
				// random pads when that many nodes exist.
				OeRectangle rectangle = this.Get_Map().GetCameraNumber(this.mCameraNumber).mVolumeTrigger.GetRectangle();
				float x = rectangle.GetCenterX();
				float y = rectangle.GetCenterY();
				OeList<OePoint> points = this.Get_Nodes();
				if (points.Count > 0)
				{
					OePoint pointTile = null;
					if (this.mIsRandom)
					{
						if (points.Count > this.mBossNumber)
						{
							pointTile = points[this.mBossNumber];
						}
					}
					else
					{
						pointTile = points[0];
					}
					if (pointTile != null)
					{
						x = pointTile.x;
						y = pointTile.y;
					}
				}
				y += 8.0f;
				OeThing player = this.Get_Player();
				player.Get_Body().ForcePosition(x, y);
				OeMap map = this.Get_Map();
				map.LoadCameraNumber(true, true, this.mCameraNumber);
				this.mWarpNow = false;
				// The buddy is built at the landing spot with this pad passed in. It later
				// re-enables the player's drawing and actions.
				map.AddSummonedThing(map.BuildThing(x, y, true, null, "OBJECT_TELEPORTER_BUDDY", this));
				map.RemoveThingsByName("OBJECT_RECTANGLE_STUFF_BOSS");
				map.RemoveThingsByName("OBJECT_RECTANGLE_STUFF");
				FdMapExtension mapExtension = (FdMapExtension)(map.GetExtension());
				mapExtension.TransitionStarted();
				// Both transition calls run back to back within this one step.
				mapExtension.TransitionOver();
				// Drawing stays off here until FdThingObjectTeleporterBuddy turns it back on.
				player.Do_SetDrawDisabled(true);
			}
		}

		public override void Do_Action()
		{
			if (this.mIsWarping)
			{
				// On timer frame 0 the player is frozen and the beam-out begins. At frame 10 gems
				// are destroyed and the player is hidden.
				if (this.mTimerWarp.mCurrentFrame == 0)
				{
					this.Get_Player().Do_SetActionDisabled(true);
					this.Do_PlaySound("genBeamed");
					this.Do_AddParticle("HUMANBEAMEDUP", this.Get_PlayerX(), this.Get_PlayerY());
				}
				if (this.mTimerWarp.mCurrentFrame == 10)
				{
					this.Do_DestroyGems();
					this.Get_Player().Do_SetDrawDisabled(true);
					this.Get_FdPlayer().mDoNotDrawStuff = 2;
				}
				if (this.Is_AnimationComplete(0, 1))
				{
					this.Do_SetImage(0, 2);
				}
				// When the timer expires, the warp is handed to Do_PostPhysicsUpdate through
				// mWarpNow.
				if (this.mTimerWarp.Update())
				{
					this.mIsWarping = false;
					this.mWarpNow = true;
				}
			}
		}

		/// <summary>
		/// An inactive pad ignores the player until a type 30 broadcast arrives.
		/// </summary>
		private void SetNotActive()
		{
			this.mIsActive = false;
			this.Do_SetImage(0, 2);
		}

		/// <summary>
		/// Counts the true slots among all 13 entries, so the result ranges from 0 to 13.
		/// </summary>
		public int AmountOfBossesComplete()
		{
			int count = 0;
			for (int i = 0; i < FdThingObjectTeleporter.BOSSES_DONE.Length; i++)
			{
				if (FdThingObjectTeleporter.BOSSES_DONE[i])
				{
					count++;
				}
			}
			return count;
		}
	}
}
