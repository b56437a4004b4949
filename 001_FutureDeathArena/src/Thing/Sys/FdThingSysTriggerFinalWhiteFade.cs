/*
 * Permanent trigger that draws a white rectangle over the camera view, 16 pixels beyond each edge.
 * Its alpha stays 0 until the player touches it. From then on, each DoPermanentAction sets alpha
 * from the timer's progress over INT_TIME frames, 180 by default. After the timer fires, the fade
 * stays fully opaque.
 */
using System;
using AlreNo.Utils;
using AlreNo.Globals;

namespace FutureDeathArena.Thing.Sys
{
	class FdThingSysTriggerFinalWhiteFade : FdThingSysTriggerBase
	{
		/// <summary>
		/// The constant is named AMOUNT but reads the "INT_TIME" key.
		/// </summary>
		public const String SETTINGS_INT_AMOUNT = "INT_TIME";

		public bool mIsDone;
		public OeColor mColor;
		public OeFrameTimer mTimer;

		public FdThingSysTriggerFinalWhiteFade()
		{
			this.mTimer = new OeFrameTimer();
			this.mColor = new OeColor();
			this.SettingsHelper();
			this.Do_InitSetting(SETTINGS_INT_AMOUNT, "180");
		}

		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{
			base.Do_Draw(spriteBatch, delta);

			int offset = 16;
			OeDrawTool.DrawRectangle(
				spriteBatch,
				this.mColor,
				1,
				this.Get_Camera().GetLeft() - offset,
				this.Get_Camera().GetTop() - offset,
				480 + (offset * 2),
				272 + (offset * 2),
				0,
				false);
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			this._mIsPermanent = true;
			this.mIsDone = false;
			this.mColor.a = 0;
			this.mColor.r = 255;
			this.mColor.g = 255;
			this.mColor.b = 255;
			this.Do_ResetFrameTimer(this.mTimer, this.Get_SettingToInt(SETTINGS_INT_AMOUNT));
		}

		public override void DoAction()
		{
		}

		public override void DoPermanentAction()
		{
			float percent = this.mTimer.GetPercentage();

			// Once done, percent is pinned to 1, so opacity stays at 255 whatever the timer
			// reports afterwards.
			if (this.mIsDone)
			{
				percent = 1;
			}

			// Percent maps linearly to alpha: 0.5 gives 127.5, which the byte cast truncates to
			// 127.
			byte opacity = (byte)(percent * 255);
			this.mColor.a = opacity;

			if (!this.mIsDone)
			{
				if (this.mTimer.Update())
				{
					this.mIsDone = true;
				}
			}
		}
	}
}
