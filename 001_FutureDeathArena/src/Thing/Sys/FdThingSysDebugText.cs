/*
 * Draws a settings-supplied string at the thing's initial position, in white on a black box. It is
 * drawn only in debug builds, or when the show-in-user-mode setting is true. Do_JustReset reads
 * both settings and turns written "\n" sequences into real line breaks.
 */
using System;
using AlreNo.Utils;
using AlreNo.Globals;
using Microsoft.Xna.Framework;

namespace FutureDeathArena.Thing.Sys
{
	/// <summary>
	/// Prints a grey debug text during debug mode
	/// </summary>
	class FdThingSysDebugText : FdThing
	{
		protected const String SETTINGS_STR_TEXT = "STR_TEXT";
		protected const String SETTINGS_BLN_SHOW_IN_USER_MODE = "BLN_SHOW_IN_USER_MODE";

		public bool mShowInUserMode;
		public String mString;

		public FdThingSysDebugText()
			: base()
		{
			this.Do_InitSetting(SETTINGS_STR_TEXT, "UGH");
			this.Do_InitSetting(SETTINGS_BLN_SHOW_IN_USER_MODE, "F");
		}

		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{
			//check for debug
			if (OeGlobals.IS_DEBUG || this.mShowInUserMode)
			{
				// mString stays null until Do_JustReset has run, so nothing is drawn before then.
				if (this.mString != null)
				{
					String font = "6x6";
					Rectangle bounds = OeDrawTool.GetBounds(this.mString, font);

					//get position
					float x = this.Get_InitialX();
					float y = this.Get_InitialY();

					//black background
					OeDrawTool.DrawRectangle(
						spriteBatch,
						OeColor.BLACK,
						1,
						(int)x - 1,
						(int)y - 1,
						bounds.Width + 2,
						bounds.Height + 2,
						0,
						false);

					spriteBatch.DrawString(
						font,
						this.mString,
						OeColor.WHITE,
						1,
						x,
						y);
				}
			}
		}

		public override void Do_JustReset()
		{
			this.mShowInUserMode = this.Get_SettingToBooleanByChar(SETTINGS_BLN_SHOW_IN_USER_MODE);

			String str = this.Get_Setting(SETTINGS_STR_TEXT);

			// The C# literal "\\n" is a backslash followed by n, the two characters a settings
			// value uses to mark a line break.
			this.mString = str.Replace("\\n", "\n");
		}
	}
}
