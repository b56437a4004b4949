/*
 * Runs one boss-room laser emitter as a four-state machine (off, warming up, firing, shutting
 * down) driven by broadcasts that carry its configured number. Do_ReceiveBroadcast only queues the
 * next state, and Do_Action applies it on a later level frame and then runs the timers, sound,
 * particle and shutdown broadcast. While firing, the beam hitbox is updated and Do_Draw paints the
 * beam, but only for devices above the room centre. The two beam animations are static and shared
 * by every instance.
 */
using AlreNo.Collision;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Boss
{
	internal class FdThingBossHeartLaserDevice : FdThing
	{
		private const int STEP_OFF = 0;
		private const int STEP_GOING_ON = 1;
		private const int STEP_ON = 2;
		private const int STEP_GOING_OFF = 3;
		public const int LASER_TILES_HIGH = 13;
		private const string SETTINGS_INT_NUMBER = "INT_NUMBER";
		/// <summary>
		/// Level frame on which the shared animations were last advanced, so that with several
		/// devices only the first Do_Action of a frame advances them.
		/// </summary>
		private static int FRAME_COUNT_CHECK = -1;
		/// <summary>
		/// Level frame on which a broadcast queued mTempStep; the queued step waits until the frame
		/// count has moved past it.
		/// </summary>
		private int _mFrameCheckHack;
		public int mNumber;
		public int mStep;
		public int mTempStep;
		public int mDirectionY;
		public bool mIsFake = false;
		public OeFrameTimer mTimerGoingOn;
		public OeFrameTimer mTimerGoingOff;
		private static OeAnimation _mAnimationBody;
		private static OeAnimation _mAnimationEnd;

		public FdThingBossHeartLaserDevice() : base()
		{
			// Extra body 0 is the beam hitbox; Do_JustStarted gives it its real size and position.
			OeBody body = Do_ExtraBodyAdd(1, 1);
            body.mType = 70;
            body.mCannotBePushed = true;
            body.mIgnoreBakedCollision = true;
            body.mIgnoreBullets = true;
      
			Do_InitSetting(SETTINGS_INT_NUMBER, "-1");
			 this.mTimerGoingOn = new OeFrameTimer();
            this.mTimerGoingOff = new OeFrameTimer();
		}
		public override void Do_JustReset()
		{
			base.Do_JustReset();
            this.Get_Body().ForceMove(8f, 0f);
		}
		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			if (_mAnimationBody == null)
			{
				_mAnimationBody = new OeAnimation("bossHeartLaserBody_0", 3);
				_mAnimationEnd = new OeAnimation("bossHeartLaserTerminates_0", 3);
			}
			this._mFrameCheckHack = -1;
			this.mNumber = this.Get_SettingToInt("INT_NUMBER");
			this.mStep = STEP_OFF;
			this.mTempStep = -1;
            // A device above the room centre gets +1 and one below gets -1; the sprite is flipped
            // by the opposite sign.
            this.mDirectionY = ((base.Get_Y() > base.Get_RoomRectangle().GetCenterY()) ? -1 : 1);
			this.Do_SetFlipY(-this.mDirectionY);
            // Devices below the centre still run every state, sound and broadcast, but never draw
            // the beam or update its hitbox.
            this.mIsFake = (base.Get_Y() > base.Get_RoomRectangle().GetCenterY());
			this.Do_ResetFrameTimer(this.mTimerGoingOn, base.Get_TuningAsInt("FRAMES_GOING_ON"));
			this.Do_ResetFrameTimer(this.mTimerGoingOff, base.Get_TuningAsInt("FRAMES_GOING_OFF"));
            base.Get_Body().mIgnoreBodies = true;
            base.Get_Body().mIgnoreBakedCollision = true;
            int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
            int laserHeight = tileSize * LASER_TILES_HIGH;
			// The hitbox is 1.5 tiles wide and 13 tall, with its top 8 units below the device;
			// with 16-unit tiles it is 24 by 208, centred at Y+8+104.
			base.Get_ExtraBody(0).SetWidth(tileSize + tileSize / 2);
			base.Get_ExtraBody(0).SetHeight(laserHeight);
			base.Get_ExtraBody(0).ForcePosition(base.Get_X(), base.Get_Y() + 8f + laserHeight / 2f);
			base.Do_SetIgnoringTransitionsJustDraw(true);
		}
		public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3)
		{
			base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);
			// Only broadcasts whose first packet matches this device's number count: type 7 queues
			// warm-up and type 6 queues shutdown.
			if (packet1 == this.mNumber)
			{
				if (type == 7)
				{
					this._mFrameCheckHack = base.Get_LevelFrameCount();
					this.mTempStep = STEP_GOING_ON;
					return;
				}
				if (type == 6)
				{
					this._mFrameCheckHack = base.Get_LevelFrameCount();
					this.mTempStep = STEP_GOING_OFF;
				}
			}
		}
		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{
			base.Do_Draw(spriteBatch, delta);
			if (this.mStep == STEP_ON && !this.mIsFake)
			{
				// The beam is thirteen pieces 16 units apart, starting 8 below the device and
				// shifted 16 left; the last piece uses the end-cap animation.
				for (int i = 0; i < 13; i++)
				{
					bool isEnd = false;
					if (i == 12)
					{
						isEnd = true;
					}
					this.DrawPiece(spriteBatch, base.Get_X() - 32 / 2, base.Get_Y() + 8f + 16 * i, isEnd);
				}
			}
		}
		public override void Do_Action()
		{
			base.Do_Action();
			if (FRAME_COUNT_CHECK != base.Get_LevelFrameCount())
			{
				_mAnimationBody.Update();
				_mAnimationEnd.Update();
				FRAME_COUNT_CHECK = base.Get_LevelFrameCount();
			}
			if (this.mTempStep != -1 && this._mFrameCheckHack != base.Get_LevelFrameCount())
			{
				this.mStep = this.mTempStep;
				this.mTempStep = -1;
			}
			switch (this.mStep)
			{
			case STEP_OFF:
				base.Do_SetImage(0, 0);
				return;
			case STEP_GOING_ON:
				base.Do_SetImage(0, 1);
				// The telegraph particle spawns 112 units below while the warm-up timer still
				// reads frame 0.
				if (this.mTimerGoingOn.mCurrentFrame == 0 && !this.mIsFake)
				{
					base.Do_AddParticle("BOSSHEARTLASERTELEGRAPH", base.Get_X(), base.Get_Y() + 112f);
				}
				if (this.mTimerGoingOn.Update())
				{
					base.Do_PlaySound("bossHeartLaserFire");
					this.mStep = STEP_ON;
					return;
				}
				break;
			case STEP_ON:
				base.Do_SetImage(0, 2);
				// Despite its name, this timer sets how long the beam stays on.
				if (this.mTimerGoingOff.Update())
				{
					this.mStep = STEP_GOING_OFF;
				}
				if (!this.mIsFake)
				{
					base.Do_ExtraBodiesUpdate();
					return;
				}
				break;
			case STEP_GOING_OFF:
				// Shutdown lasts one frame: it announces broadcast 15 with this number, then
				// returns to off.
				base.Do_SendBroadcast(15, this.mNumber);
				this.mStep = STEP_OFF;
				break;
			default:
				return;
			}
		}
		public void DrawPiece(OeSpriteBatch spriteBatch, float x, float y, bool isEnd)
		{
			OeSheet sheet = null;
			if (isEnd)
				sheet = _mAnimationEnd.GetCurrentSheet();
			else
				sheet = _mAnimationBody.GetCurrentSheet();
			sheet.Draw(spriteBatch, OeColor.WHITE, 0.44f, false, false, null, x, y, 1f, 1f, 0f);
		}
	}
}
