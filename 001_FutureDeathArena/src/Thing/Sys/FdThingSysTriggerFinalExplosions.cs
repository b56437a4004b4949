/*
 * Permanent trigger for a closing sequence. After the first player contact, each firing of the
 * timer scatters INT_AMOUNT particles at seeded-random spots across the camera view plus a
 * 16-pixel margin. The HUD is forced on so a blinking warning can show at difficulty 3 or higher
 * when no credits have been used. mWarningTime counts down only after activation. Before that it
 * stays at 186, and 186 % 20 = 6 falls in the hidden half, so no warning appears.
 */
using System;
using AlreNo.Utils;
using AlreNo.Resources;
using AlreNo.Globals;

namespace FutureDeathArena.Thing.Sys
{
	class FdThingSysTriggerFinalExplosions : FdThingSysTriggerBase
	{
		public const String SETTINGS_STR_PARTICLE = "STR_PARTICLE";
		public const String SETTINGS_INT_FREQUENCY = "INT_FREQUENCY";
		public const String SETTINGS_INT_AMOUNT = "INT_AMOUNT";

		public int mWarningTime;

		public int mAmount;
		public String mParticle;
		public OeFrameTimer mTimer;

		public FdThingSysTriggerFinalExplosions()
		{
			this.mTimer = new OeFrameTimer();
			this.SettingsHelper();
			this.Do_InitSetting(SETTINGS_STR_PARTICLE, "ENEMY_DEATH");
			this.Do_InitSetting(SETTINGS_INT_FREQUENCY, "1");
			this.Do_InitSetting(SETTINGS_INT_AMOUNT, "1");
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			// The warning lasts 186 frames after the trigger activates.
			this.mWarningTime = 186;
			this.mAmount = this.Get_SettingToInt(SETTINGS_INT_AMOUNT);
			this.mParticle = this.Get_Setting(SETTINGS_STR_PARTICLE);
			this.Do_ResetFrameTimer(this.mTimer, this.Get_SettingToInt(SETTINGS_INT_FREQUENCY));

			// This is set after base.Do_JustStarted, because the base resets it to false.
			this._mIsPermanent = true;

			this.Do_SetDrawHudForced(true);
		}

		public override void DoAction()
		{
		}
		
		public override void Do_DrawHud(OeSpriteBatch spriteBatch)
		{
			base.Do_DrawHud(spriteBatch);

			if (OeTuningManager.DIFFICULTY >= 3 && FdGameStatus.Current().CREDITS_USED == 0 && this.mWarningTime > 0)
			{
				// The text is shown when mWarningTime % 20 is 10 to 19 and hidden when it is 0 to
				// 9, so it blinks 10 frames on and 10 off. At 15 it shows; at 5 it is hidden.
				int blinkies = 20;
				if ((this.mWarningTime % blinkies) >= (blinkies / 2))
				{
					int x = 128;
					String warning = "< < WARNING";
					// The same warning is drawn near the top (y 8) and near the bottom (y 224) at
					// x 128.
					spriteBatch.DrawString("motorwerk", warning, OeColor.WHITE, 1, x, 8);
					spriteBatch.DrawString("motorwerk", warning, OeColor.WHITE, 1, x, 224);
				}
			}
		}

		public override void DoPermanentAction()
		{
			if (this.mWarningTime > 0)
			{
				this.mWarningTime--;
			}

			if (this.mTimer.Update())
			{
				for (int i = 0; i < this.mAmount; i++)
				{
					//spawn a random particle within the camera view

					int range = 16;

					// The origin moves 16 pixels up and left of the camera. The random ranges
					// widen by 32, so particles can land just outside every edge.
					int offsetX = this.Get_Camera().GetLeft() - range;
					int offsetY = this.Get_Camera().GetTop() - range;

					// The seeded random source is used here, not a general one.
					int x = this.Get_SeededRandom().NextInt(this.Get_Camera().GetWidth() + range * 2);
					int y = this.Get_SeededRandom().NextInt(this.Get_Camera().GetHeight() + range * 2);

					this.Do_AddParticle(this.mParticle, x + offsetX, y + offsetY);
				}
			}
		}
	}
}
