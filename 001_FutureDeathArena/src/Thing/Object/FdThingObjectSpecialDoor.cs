/*
 * A door holds a passage closed with imprinted tiles and slides down once it breaks. It breaks
 * when no enemies remain, when the debug door cheat is on, or on a type 27 broadcast. That
 * broadcast must aim at the door's starting tile or carry -1 in all three packets. Break only
 * takes effect if the global difficulty is at least the INT_DIFFICULTY setting. The break frame is
 * recorded, so opening begins on a later frame: the tiles are cleared, the body is enabled and it
 * slides for 192 frames under periodic camera shake.
 */
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;
using AlreNo.Collision;
using AlreNo.Globals;
using AlreNo.Resources;
using FutureDeathArena.Thing.Sys;

namespace FutureDeathArena.Thing.Object
{
	internal class FdThingObjectSpecialDoor : FdThing
	{
		private const string SETTINGS_INT_DIFFICULTY = "INT_DIFFICULTY";

		public int mMoveCounter;
		public int mDifficulty;
		public int mFrameDestroyed;
		public bool mIsFirstFrame;
		public bool mIsBreaking;

		public FdThingObjectSpecialDoor()
		{
			this.Do_InitKit();
			this.Get_Kit().mPermIsIgnoringGravity = true;
			this.Get_Kit().mPermIsPushingDisabled = true;
			this.Do_InitSetting(SETTINGS_INT_DIFFICULTY, "0");
		}

		public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3)
		{
			base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);
			if (!this.mIsBreaking && type == 27 && ((packet1 == this.Get_InitialX() && packet2 == this.Get_InitialY()) || (packet1 == -1 && packet2 == -1 && packet3 == -1)))
			{
				this.Break();
			}
		}

		public void Break()
		{
			// Only Do_JustStarted clears mIsBreaking, so a break registers once per start.
			if (!this.mIsBreaking && OeTuningManager.DIFFICULTY >= this.mDifficulty)
			{
				this.mFrameDestroyed = this.Get_LevelFrameCount();
				this.mIsBreaking = true;
			}
		}

		public void Imprint(int type)
		{
			this.Do_ImprintTile(type);
		}

		public override void Do_JustReset()
		{
			base.Do_JustReset();
			// Imprints tile value 1 over a block offset from the door. Do_Action later imprints
			// the same block with 0 to open the passage.
			this.Do_ImprintTiles(1, 2, 6, -16, -48);
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			this.mMoveCounter = 0;
			this.mDifficulty = this.Get_SettingToInt(SETTINGS_INT_DIFFICULTY);
			this.mFrameDestroyed = -1;
			this.mIsFirstFrame = true;
			this.mIsBreaking = false;
			// The body starts disabled while the imprinted tiles do the blocking. It is enabled
			// only when the slide begins.
			this.Get_Body().mIsDisabled = true;
			this.Get_Body().mPushes = true;
			this.Get_Body().mType = 1;
			this.Get_Body().mIgnoreBakedCollision = true;
			this.Get_Body().mCannotBePushed = true;
			this.Get_Kit().mIsInvincible = true;
			this.Do_SetIgnoringTransitionsJustDraw(true);
		}

		public override void Do_Action()
		{
			base.Do_Action();
			if (this.mIsFirstFrame)
			{
				this.Do_PlaySound("genDoorClose");
				this.mIsFirstFrame = false;
			}
			if (FdThingPlayer.DEBUG_CHEAT_DISABLE_DOORS || !this.Get_FdExtension().IsThereAnyEnemies())
			{
				this.Break();
			}
			// Skipping the frame on which Break ran delays the opening by at least one frame.
			if (this.mIsBreaking && this.mFrameDestroyed != this.Get_LevelFrameCount())
			{
				if (this.mMoveCounter == 0)
				{
					this.Do_ImprintTiles(0, 2, 6, -16, -48);
					this.Get_Body().mIsDisabled = false;
				}
				// At 0.5 per frame, 192 frames move the door 96 units. Shake restarts at counter
				// values 0, 30, and so on up to 180.
				if (this.mMoveCounter < 192)
				{
					if (this.mMoveCounter % 30 == 0)
					{
						this.Do_AddCameraShake(30, 0, 1, 0, 1);
					}
					this.Get_Body().Move(0.0f, 0.5f);
				}
				else
				{
					// mMoveCounter keeps growing after the slide, so the shake is cleared on every
					// later frame.
					this.Do_ClearShake();
				}
				this.mMoveCounter++;
			}
			this.Do_UpdateKit();
		}
	}
}
