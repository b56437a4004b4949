using System;
using AlreNo.Utils;
using AlreNo.Globals;

namespace FutureDeathArena.Thing.Sys
{
	/// <summary>
	/// Displays a little glyph/text combo;
	/// used to tell players which button to
	/// press
	/// </summary>
	class FdThingSysInputText : FdThing
	{
		protected const String SETTINGS_INT_NUMBER = "INT_NUMBER";

		/// <summary>
		/// Should be 0, 1, or 2 corresponding to inputs
		/// that players have
		/// </summary>
		public int mNumber;

		public FdThingSysInputText()
			: base()
		{
			this.Do_InitSetting(SETTINGS_INT_NUMBER, "0");
		}

		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{
			// Drawn 8 pixels above the placed position.
			int x = (int)this.Get_InitialX();
			int y = (int)this.Get_InitialY() - 8;

			String font = "6x6";

			String stringOne = null;
			String stringTwo = null;

			// 1 and 2 pick their own hints; 0 and any other value fall back to the Shoot Left
			// hint.
			switch (this.mNumber)
			{
				case 1:
					stringOne = "Shoot Right - ";
					stringTwo = "GAME_B";
					break;
				case 2:
					stringOne = "Boost Attack - ";
					stringTwo = "GAME_A";
					break;
				default:
					stringOne = "Shoot Left - ";
					stringTwo = "GAME_X";
					break;
			}

			FdGlobals.DrawStringsAndGlyph(
				spriteBatch,
				OeColor.WHITE,
				x,
				y,
				font,
				stringOne,
				stringTwo,
				"",
				true);
		}

		public override void Do_JustReset()
		{
			this.mNumber = this.Get_SettingToInt(SETTINGS_INT_NUMBER);
		}
	}
}
