/*
 * Draws one string centred on its interpolated position, with gravity off, and completes once it
 * rises past the camera top. Its collision body is set up late, only once: when the thing climbs
 * more than 8 pixels above the camera bottom, the body takes the string's measured bounds and
 * collision is turned on, and mHasSetBody stops this from repeating. A string of exactly "Special
 * Thanks" also sends broadcast 35 at that moment.
 */
using System;
using AlreNo.Utils;
using AlreNo.Globals;
using Microsoft.Xna.Framework;

namespace FutureDeathArena.Thing.Sys
{
	/// <summary>
	/// Displays a string; used in the end-game credits scene
	/// </summary>
	class FdThingSysCreditsText : FdThing
	{
		public bool mHasSetBody;
		public String mFont;
		public String mString;
		public OeColor mColor;

		public FdThingSysCreditsText()
			: base()
		{
			Do_InitKit();
			Get_Kit().mPermIsIgnoringGravity = true;
		}

		public override void Do_Draw(OeSpriteBatch spriteBatch, double delta)
		{
			spriteBatch.DrawString(
				this.mFont,
				this.mString,
				this.mColor,
				1,
				this.Get_InterpolatedX(delta),
				this.Get_InterpolatedY(delta),
				OeAlign.CENTER,
				OeAlign.CENTER,
				false);
		}

		public override void Do_JustStarted()
		{
			base.Do_JustStarted();
			this.mHasSetBody = false;
			this.mFont = "6x6";
			this.mString = "";
			this.mColor = OeColor.WHITE;
			this.Get_Kit().mCurrentHealth = 1;
			this.Get_Body().mIgnoreEverythingExceptPlayer = true;
		}

		public override void Do_Action()
		{
			base.Do_Action();
			this.Do_UpdateKit();

			// The size is measured here and not at start, because mString is reset to empty in
			// Do_JustStarted and only holds its real text later.
			if (this.Get_Y() < this.Get_Camera().GetBottom() - 8 && !this.mHasSetBody)
			{
				if (this.mString.Equals("Special Thanks"))
				{
					this.Do_SendBroadcast(35);
				}

				Rectangle bounds = OeDrawTool.GetBounds(this.mString, this.mFont);
				this.Get_Body().SetWidth(bounds.Width);
				this.Get_Body().SetHeight(bounds.Height);
				this.Get_Body().mIgnoreAllCollision = false;
				this.mHasSetBody = true;
			}

			// The 32-pixel margin lets the text travel beyond the top edge before the thing is
			// completed.
			if (this.Get_Y() < this.Get_Camera().GetTop() - 32)
			{
				this.Do_SetComplete();
			}
		}
	}
}
