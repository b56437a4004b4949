/*
 * Shows menu or briefing text with a typewriter effect, revealing one more character of a target
 * string each time its frame timer fires. Do_JustStarted builds the target from the text setting
 * plus optional lives, credits, score and time strings. A special-text index from 0 to 4 swaps the
 * whole target for a fixed briefing. Do_Action grows mCurrentString, which is always a prefix of
 * mTargetString. Do_Draw renders that prefix at the current position plus the offsets, optionally
 * centred horizontally.
 */
using System;
using AlreNo.Utils;
using AlreNo.Globals;
using Microsoft.Xna.Framework;

namespace FutureDeathArena.Thing.Sys
{
	/// <summary>
	/// Displays info text (ie for a menu)
	/// </summary>
	class FdThingSysInfoText : FdThing
	{
		protected const String SETTINGS_STR_TEXT = "STR_TEXT";
		protected const String SETTINGS_INT_OFFSET_X = "INT_OFFSET_X";
		protected const String SETTINGS_INT_OFFSET_Y = "INT_OFFSET_Y";
		protected const String SETTINGS_BLN_IS_CENTERED_X = "BLN_IS_CENTERED_X";
		protected const String SETTINGS_BLN_ADD_LIVES = "BLN_ADD_LIVES";
		protected const String SETTINGS_BLN_ADD_CREDITS = "BLN_ADD_CREDITS";
		protected const String SETTINGS_BLN_ADD_SCORE = "BLN_ADD_SCORE";
		protected const String SETTINGS_BLN_ADD_TIME = "BLN_ADD_TIME";
		protected const String SETTINGS_INT_TEXT_SPEED = "INT_TEXT_SPEED";
		protected const String SETTINGS_INT_SPECIAL_TEXT = "INT_SPECIAL_TEXT";

		public int mOffsetX;
		public int mOffsetY;
		public bool mIsCenteredX;
		/// <summary>
		/// The full text to reveal; set only in Do_JustStarted.
		/// </summary>
		public String mTargetString;
		/// <summary>
		/// The part revealed so far; it starts empty unless the speed setting asks for the whole
		/// text at once.
		/// </summary>
		public String mCurrentString;
		/// <summary>
		/// Created once here and reset with the text speed on each start.
		/// </summary>
		public OeFrameTimer mTimer;

		public FdThingSysInfoText()
			: base()
		{
			this.Do_InitSetting(SETTINGS_STR_TEXT, "UGH");
			this.Do_InitSetting(SETTINGS_INT_OFFSET_X, "0");
			this.Do_InitSetting(SETTINGS_INT_OFFSET_Y, "0");
			this.Do_InitSetting(SETTINGS_BLN_IS_CENTERED_X, "F");
			this.Do_InitSetting(SETTINGS_BLN_ADD_LIVES, "F");
			this.Do_InitSetting(SETTINGS_BLN_ADD_CREDITS, "F");
			this.Do_InitSetting(SETTINGS_BLN_ADD_SCORE, "F");
			this.Do_InitSetting(SETTINGS_BLN_ADD_TIME, "F");
			this.Do_InitSetting(SETTINGS_INT_TEXT_SPEED, "3");
			this.Do_InitSetting(SETTINGS_INT_SPECIAL_TEXT, "-1");

			this.mTimer = new OeFrameTimer();
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();

			this.mOffsetX = this.Get_SettingToInt(SETTINGS_INT_OFFSET_X);
			this.mOffsetY = this.Get_SettingToInt(SETTINGS_INT_OFFSET_Y);
			this.mIsCenteredX = this.Get_SettingToBooleanByChar(SETTINGS_BLN_IS_CENTERED_X);

			String str = this.Get_Setting(SETTINGS_STR_TEXT);
			// The same "\\n" conversion lets settings values carry line breaks.
			this.mTargetString = str.Replace("\\n", "\n");
			this.mCurrentString = "";

			//add data
			bool blnLives = this.Get_SettingToBooleanByChar(SETTINGS_BLN_ADD_LIVES);
			bool blnCredits = this.Get_SettingToBooleanByChar(SETTINGS_BLN_ADD_CREDITS);
			bool blnScore = this.Get_SettingToBooleanByChar(SETTINGS_BLN_ADD_SCORE);
			bool blnTime = this.Get_SettingToBooleanByChar(SETTINGS_BLN_ADD_TIME);

			// Status strings are added in the fixed order lives, credits, score, time, straight
			// after the text with no separator.
			if (blnLives)
			{
				this.mTargetString += FdGameStatus.Current().GetLifeString();
			}
			if (blnCredits)
			{
				this.mTargetString += FdGameStatus.Current().GetCreditString();
			}
			if (blnScore)
			{
				this.mTargetString += FdGameStatus.Current().GetScoreString(true);
			}
			if (blnTime)
			{
				this.mTargetString += FdGameStatus.Current().GetTimerString();
			}

			int timerSpeed = this.Get_SettingToInt(SETTINGS_INT_TEXT_SPEED);
			// A speed below 1 shows the whole text at once, once the special text below is in
			// place; the timer is still given 1 so it never gets a zero period.
			bool isShownAtOnce = timerSpeed < 1;
			if (isShownAtOnce)
			{
				timerSpeed = 1;
			}

			this.Do_ResetFrameTimer(this.mTimer, timerSpeed);

			//load special strings

			int special = this.Get_SettingToInt(SETTINGS_INT_SPECIAL_TEXT);
			
			// The default -1 keeps the built text, and any index outside 0 to 4 also leaves it
			// unchanged because the switch has no default case. A matching index throws away the
			// settings text and any status strings added above.
			if (special != -1)
			{
				switch (special)
				{
					case 0:
						this.mTargetString =
"CORE SIGNATURE HAS \n" +
"BEEN DETECTED DEEP\n" +
"WITHIN AN OCEANIC\n" +
"TRENCH.\n\n" +

"INITIAL SCANS RE-\n" +
"PORT MINOR ENEMY\n" +
"MACHINE PRESENCE.\n\n" +

"LOCATE AND RECOVER\n" +
"THE POWER CORE.\n\n" +

"AQUARIO IS UNSETT-\n" +
"LED, BUT IT IS HOME\n" +
"TO DANGEROUS SEA\n" +
"LIFE.\n\n" +

"GOOD LUCK, STRIKER!";
						break;

					case 1:
						this.mTargetString =
"core signature has\n" +
"been detected in a\n" +
"cavern covered in\n" +
"plant material.\n\n" +

"scans report many\n" +
"machines have been\n" +
"deployed in the\n" +
"area.\n\n" +

"locate and recover\n" +
"the core.\n\n" +

"floreau was a test\n" +
"site for a terra-\n" +
"forming project\n" +
"gone wildly out of\n" +
"control.\n\n" +

"good luck, striker!";
						break;

					case 2:
						this.mTargetString =
"NEGOTIATIONS WITH  \n" +
"THE LIYX PEOPLE TO\n" +
"ACQUIRE THEIR POWER\n" +
"CORE HAVE GONE SOUR.\n\n" +

"spies report they\n" +
"have betrayed our\n" +
"treaties and allied\n" +
"themselves with the\n" +
"machines.\n\n" +

"infiltrate their\n" +
"capital's central\n" +
"intelligence faci-\n" +
"lity and take the\n" +
"core by force.\n\n" +

"clean shop, striker.";
						break;

					case 3:
						this.mTargetString =
"core signature has\n" +
"been detected with-\n" +
"in the high cliffs\n" +
"of aris.\n\n" +

"locate and recover\n" +
"the core.\n\n" +

"it is the dried out\n" +
"husk of an ancient\n" +
"anti-grav material\n" +
"production site.\n\n" +

"it's become a haven\n" +
"for criminals and\n" +
"poachers. mind the\n" +
"giant lizards, too!\n\n" +

"exercise caution.";
						break;

					case 4:
						this.mTargetString =
"the planetary\n" +
"defense cannon has\n" +
"damaged their hull,\n" +
"but did not destroy\n" +
"the enemy!!!\n\n" +

"fly up into the\n" +
"enemy station and\n" +
"find some way to\n" +
"stop them!\n\n" +

"we're charging the\n" +
"defense cannon for\n" +
"another shot. if it\n" +
"seems as though you\n" +
"have failed to\n" +
"disable the station\n" +
"we will be forced to\n" +
"fire while you're\n" +
"still inside...";
						break;
				}
			}

			// This copy comes after the special-text switch so that instant display shows the
			// final target and not the replaced one.
			if (isShownAtOnce)
			{
				this.mCurrentString = this.mTargetString;
			}
		}

		public override void Do_Action()
		{
			base.Do_Action();

			//advance text
			if (this.mCurrentString.Length != this.mTargetString.Length && this.mTimer.Update())
			{
				this.mCurrentString += this.mTargetString[this.mCurrentString.Length];
			}
		}

		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{
			base.Do_Draw(spriteBatch, delta);

			// mTargetString is null until Do_JustStarted runs, so drawing before start is skipped.
			if (this.mTargetString != null)
			{
				//get text width
				String font = "6x6";
				Rectangle bounds = OeDrawTool.GetBounds(this.mTargetString, font);

				//get position
				float x = (float)this.Get_X() + this.mOffsetX;
				float y = (float)this.Get_Y() + this.mOffsetY;

				// Only the revealed prefix is drawn, anchored at the top. Its horizontal alignment
				// comes from mIsCenteredX.
				spriteBatch.DrawString(
					font,
					this.mCurrentString,
					OeColor.WHITE,
					1,
					x,
					y,
					OeAlign.ToAlign(this.mIsCenteredX),
					OeAlign.TOP);
			}
		}
	}
}
