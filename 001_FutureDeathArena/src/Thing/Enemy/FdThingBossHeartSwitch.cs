/*
 * Switch the player presses in by damaging it: while off it takes damage and heals slowly, and at
 * 1000 health or below it turns on, broadcasts type 9 with its setting number and starts a timer.
 * In every active step it is invincible and held at full health; a timed-on switch turns off when
 * its timer ends, broadcasting type 10. Broadcast types 11, 12 and 13 force it on, make it flicker
 * with an alarm, or turn it off.
 */
using AlreNo.Thing;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Enemy
{
	class FdThingBossHeartSwitch : FdThing
	{	
		public const int STEP_OFF = 0;
		public const int STEP_ON = 1;
		public const int STEP_FORCED_ON = 2;
		public const int STEP_FLICKERING = 3;
		
		protected const string SETTINGS_INT_NUMBER = "INT_NUMBER";
		
		public int mStep;
		public int mNumber;
		int mDirection;
		public bool mCanPlayWarningAlarm;
		public OeFrameTimer mTimerGoOff;
		public OeFrameTimer mTimerHeal;
		
		public FdThingBossHeartSwitch() : base()
		{
			Do_InitKit();
			Get_Kit().mPermIsIgnoringGravity = true;
			Do_InitSetting(
				FdThingBossHeartSwitch.SETTINGS_INT_NUMBER,
				"-1");
			
			mTimerGoOff = new OeFrameTimer();
			mTimerHeal = new OeFrameTimer();
		}
		
		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			
			mStep = FdThingBossHeartSwitch.STEP_OFF;
			
			mNumber = Get_SettingToInt(SETTINGS_INT_NUMBER);
			// Faces toward the room centre: -1 when right of centre, otherwise +1.
			mDirection = Get_X() > Get_RoomRectangle().GetCenterX() ? -1 : 1;
			mCanPlayWarningAlarm = true;
			
			Do_ResetFrameTimer(mTimerGoOff, Get_TuningAsInt("FRAMES_TIMER_GO_OFF") );
			Do_ResetFrameTimer(mTimerHeal, 60);
			
			Get_Body().mType = 0;
			Get_Body().mIgnoreBakedCollision = true;
			Get_Body().mCannotBePushed = true;
			// Bodies of type 70 are ignored; FdThingBossCrabBubble and the champion projectiles
			// use that type.
			Get_Body().mIgnore.Add(70);
			Do_SetFlipX(mDirection);
			
			Do_SetIgnoringTransitionsJustDraw(true);
		}
		
		public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3)
		{
			base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);
			
			if (type == 11) {
				mStep = FdThingBossHeartSwitch.STEP_FORCED_ON;
			}
			
			if (type == 12) {
				mStep = FdThingBossHeartSwitch.STEP_FLICKERING;
				Do_SetImage(0, 2);
			}
			
			if (type == 13) {
				GoOff();
			}
		}

		public override void Do_Action()
		{
			base.Do_Action();
			
			switch (mStep) {
				case FdThingBossHeartSwitch.STEP_OFF:
					Do_SetAsTrackable();
					mCanPlayWarningAlarm = true;
					Get_Kit().mIsInvincible = false;
					// Between 1000 and 1500 health the switch shows half-pressed, with the draw
					// offset moving one step left per 100 health lost: 1250 gives -3 and 1050
					// gives -5.
					if (Get_Kit().mCurrentHealth < 1500 && Get_Kit().mCurrentHealth > 1000)
					{
						Do_SetImage(0, 2);
						if (Get_Kit().mCurrentHealth == 1500)
						{
							Do_SetDrawOffset(0, 0);
						}
						if (Get_Kit().mCurrentHealth < 1500 && Get_Kit().mCurrentHealth >= 1400)
						{
							Do_SetDrawOffset(-1, 0);
						}
						if (Get_Kit().mCurrentHealth < 1400 && Get_Kit().mCurrentHealth >= 1300)
						{
							Do_SetDrawOffset(-2, 0);
						}
						if (Get_Kit().mCurrentHealth < 1300 && Get_Kit().mCurrentHealth >= 1200)
						{
							Do_SetDrawOffset(-3, 0);
						}
						if (Get_Kit().mCurrentHealth < 1200 && Get_Kit().mCurrentHealth >= 1100)
						{
							Do_SetDrawOffset(-4, 0);
						}
						if (Get_Kit().mCurrentHealth < 1100 && Get_Kit().mCurrentHealth > 1000)
						{
							Do_SetDrawOffset(-5, 0);
						}
						// Heals 100 per 60-frame tick, clamped to max; any hurt resets mTimerHeal,
						// so healing only starts after 60 frames without damage.
						if (mTimerHeal.Update())
						{
							if (Get_Kit().mCurrentHealth + 100 <= Get_Kit().mMaxHealth)
							{
								Do_PlaySound("bossHeartSwitchHealing");
								Get_Kit().mCurrentHealth += 100;
							}
							else
							{
								Get_Kit().mCurrentHealth = Get_Kit().mMaxHealth;
							}
						}
					}
					// At 1000 or less the switch presses in, ignores all collision while on and
					// restarts the go-off timer so each press gets the full duration.
					if (Get_Kit().mCurrentHealth <= 1000)
					{
						Do_SetDrawOffset(-6, 0);
						Do_SendBroadcast(9, mNumber);
						Do_SetImage(0, 1);
						mTimerGoOff.Reset();
						mStep = STEP_ON;
						Do_AddCameraShake(8, 1, 1, 1, 1);
						Do_PlaySound("bossHeartSwitchPushedIn");
						Get_Body().mIgnoreAllCollision = true;
					}
					else if (Get_Kit().mCurrentHealth >= 1500)
					{
						Do_SetDrawOffset(0, 0);
						Do_SetImage(0, 0);
					}
					break;

				case FdThingBossHeartSwitch.STEP_ON:
					Do_SetAsNotTrackable();
					// A hit while on restarts the countdown, keeping it on longer.
					if (Get_Kit().mWasHit)
					{
						mTimerGoOff.Reset();
					}
					ActiveCode();
					// In the last 30% of the countdown the switch blinks as a warning; before that
					// it stays drawn.
					if (mTimerGoOff.GetPercentage() > .7f)
					{
						Do_SetDrawDisabledByModuloOverHalf(6);
					}
					else
					{
						Do_SetDrawDisabled(false);
					}
					if (mTimerGoOff.Update())
					{
						GoOff();
					}
					break;
				
				case FdThingBossHeartSwitch.STEP_FORCED_ON:
					
					Do_SetDrawDisabled(false);
					
					ActiveCode();
					
					break;
				case FdThingBossHeartSwitch.STEP_FLICKERING:
					// The alarm plays once per flickering period; the flag is rearmed on every
					// frame spent off.
					if (mCanPlayWarningAlarm == true)
					{
						Do_PlaySound("bossHeartSwitchEndingAlarm");
						mCanPlayWarningAlarm = false;
					}
					
					ActiveCode();
					
					break;
			}
			
			// Checked after the step logic, so damage taken in any step restarts the heal delay.
			if (Get_Kit().WasHurt())
			{
				mTimerHeal.Reset();
			}
			
			Do_UpdateKit();
		}
		
		/// <summary>
		/// Returns to off, re-enabling collision and broadcasting type 10 with the number; reached
		/// from the countdown and from broadcast 13.
		/// </summary>
		public void GoOff() {
			Do_SetDrawDisabled(false);
			Do_PlaySound("genThudBig");
			
			Do_SendBroadcast(10, mNumber);
			mStep = STEP_OFF;
			Get_Body().mIgnoreAllCollision = false;
		}
		
		/// <summary>
		/// Active steps keep the switch invincible and refilled, so it is back at max health when
		/// it returns to off.
		/// </summary>
		public void ActiveCode() {
			Get_Kit().mIsInvincible = true;
			Get_Kit().RestoreHealthToMax();
		}
	}
}
