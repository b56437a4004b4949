/*
 * Pairs a fill color with a rectangle; the OeColor overload converts to an XNA Color when
 * constructed.
 */
using Microsoft.Xna.Framework;
using AlreNo.Globals;

namespace AlreNo.Utils
{
	public class OeDrawRectangle
	{
		public Color mColor;
		public Rectangle mRectangle;
		public OeDrawRectangle(Color color, Rectangle rectangle)
		{
			mColor = color;
			mRectangle = rectangle;
		}
		public OeDrawRectangle(OeColor color, Rectangle rectangle) {
			mColor = color.ToColor();
			mRectangle = rectangle;
		}
	}
}
