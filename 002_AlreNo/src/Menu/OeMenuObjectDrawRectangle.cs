/*
 * A menu element that only draws a rectangle of fixed colour, depth and size at its position,
 * passing isCenter through to DrawRectangle.
 */
using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.Menu
{
	public class OeMenuObjectDrawRectangle : OeMenuObject
	{
		private OeColor _mColor;
		private float _mDepth;
		private bool _mIsCenter;
		private int _mWidth;
		private int _mHeight;

		public OeMenuObjectDrawRectangle(OeMenu menu, OeColor color, float depth, bool isCenter, int x, int y, int width, int height) : base (menu, x, y)
		{
			_mColor = color;
			_mDepth = depth;
			_mIsCenter = isCenter;
			_mWidth = width;
			_mHeight = height;
		}

		public override void DrawHud(OeSpriteBatch spriteBatch)
		{
			OeDrawTool.DrawRectangle(spriteBatch, _mColor, _mDepth, GetX(), GetY(), _mWidth, _mHeight, 0F, _mIsCenter);
		}
	}
}
