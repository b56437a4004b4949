/*
 * Draws one sheet at its position with a given depth, optional centring on both axes and one scale
 * for both axes. Both constructors forward to Constructor, which initialises the sheet's texture,
 * so the sheet must not be null; the shorter constructor uses scale 1.
 */
using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.Menu
{
	public class OeMenuObjectSheet : OeMenuObject
	{
		private OeSheet _mSheet;
		private bool _mIsCenter;
		private float _mDepth;
		private float _mScale;

		public OeMenuObjectSheet(OeMenu menu, OeSheet sheet, float depth, bool isCenter, int x, int y) : base(menu, x, y)
		{
			Constructor(sheet, depth, isCenter, x, y, 1F);
		}

		public OeMenuObjectSheet(OeMenu menu, OeSheet sheet, float depth, bool isCenter, int x, int y, float scale) : base(menu, x, y)
		{
			Constructor(sheet, depth, isCenter, x, y, scale);
		}

		private void Constructor(OeSheet sheet, float depth, bool isCenter, int x, int y, float scale)
		{
			_mDepth = depth;
			_mIsCenter = isCenter;
			_mSheet = sheet;
			_mSheet.InitTexture();
			_mScale = scale;
		}

		public override void DrawHud(OeSpriteBatch spriteBatch)
		{
			_mSheet.Draw(spriteBatch, OeColor.WHITE, _mDepth, _mIsCenter, _mIsCenter, null, GetX(), GetY(), _mScale, _mScale, 0F);
		}
	}
}
