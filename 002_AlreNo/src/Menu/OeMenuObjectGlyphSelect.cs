/*
 * Draws a selector glyph at its position, choosing each frame between the keyboard-and-mouse sheet
 * and the controller sheet depending on whether a controller is in use. Both sheets are looked up
 * once in the constructor, with the controller sheet's name built from the configured glyph type,
 * so a later change of that setting doesn't affect an existing object.
 */
using AlreNo.Globals;
using AlreNo.Resources;
using AlreNo.Utils;

namespace AlreNo.Menu
{
	class OeMenuObjectGlyphSelect : OeMenuObject
	{
		private OeSheet _mSheetKeyboard;
		private OeSheet _mSheetController;
		private bool _mIsCentered;
		private float _mDepth;
		private OeColor _mColor;

		public OeMenuObjectGlyphSelect(OeMenu menu, int x, int y, float depth, OeColor color, bool isCentered) : base(menu, x, y)
		{
			_mDepth = depth;
			_mSheetKeyboard = OeSheetManager.Instance().GetSheet("GLYPH_KBM_SELECTOR");
			_mSheetController = OeSheetManager.Instance().GetSheet("GLYPH_" + OeConfigFileUser.GetGlyphType() + "_SELECTOR");
			_mColor = color;
			_mIsCentered = isCentered;
		}

		public override void DrawHud(OeSpriteBatch spriteBatch)
		{
			if (OeGlobals.IS_USING_CONTROLLER)
			{
				_mSheetController.Draw(spriteBatch, _mColor, _mDepth, _mIsCentered, _mIsCentered, null, GetX(), GetY());
			}
			else
			{
				_mSheetKeyboard.Draw(spriteBatch, _mColor, _mDepth, _mIsCentered, _mIsCentered, null, GetX(), GetY());
			}
		}
	}
}
