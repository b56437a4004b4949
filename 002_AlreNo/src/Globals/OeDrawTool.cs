/*
 * Draws solid rectangles, hollow outlines and dotted lines by stretching one lazily created 1x1
 * white texture through OeSpriteBatch.DrawRectangle, passing the requested color with it. Every
 * call shares that texture. Dispose releases it, and the next GetSinglePixel call creates it
 * again. The bounds helpers pass text through to a bitmap font, either given directly or fetched
 * by name from the font manager.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AlreNo;
using AlreNo.Resources;
using AlreNo.Utils;
using AlreNo.Globals;
using CURRENT_CULTURE = System.Globalization.CultureInfo;

namespace AlreNo.Globals
{
    /// <summary>
    /// Adds additional drawing functions for drawing geometry.
    /// </summary>
    public class OeDrawTool
    {
        private static OeTextureWrapper _mSinglePixel;
        static OeDrawTool()
        {
        }
        /// <summary>
        /// Created on the first call and cached for every later draw.
        /// </summary>
        public static OeTextureWrapper GetSinglePixel()
        {
            if (_mSinglePixel == null)
            {
                Texture2D tempSinglePixel = OeGame.CreateTexture(1, 1);
                tempSinglePixel.SetData<Color>(new Color[] { Color.White });
                _mSinglePixel = new OeTextureWrapper(tempSinglePixel);
            }
            return _mSinglePixel;
        }
        // Public API
        public static void DrawRectangle(OeSpriteBatch spriteBatch, OeColor color, float depth, int destinationX, int destinationY, int destinationWidth, int destinationHeight, float rotation = 0f, bool isCenter = false)
        {
            // Source region 0,0,1,1 is the whole pixel texture, stretched to the destination size.
            spriteBatch.DrawRectangle(GetSinglePixel(), color, depth, isCenter, null, destinationX, destinationY, destinationWidth, destinationHeight, 0, 0, 1, 1, rotation);
        }
        public static void DrawRectangle(OeSpriteBatch spriteBatch, OeColor color, float depth, OeRectangle destinationRect, float rotation, bool isCenter)
        {
            spriteBatch.DrawRectangle(GetSinglePixel(), color, depth, isCenter, null, destinationRect.x, destinationRect.y, destinationRect.width, destinationRect.height, 0, 0, 1, 1, rotation);
        }
        public static void DrawRectangleHollow(OeSpriteBatch spriteBatch, OeColor color, float depth, int destinationX, int destinationY, int destinationWidth, int destinationHeight, float rotation = 0f, bool isCenter = false, int thickness = 1)
        {
            // Draws four strips (top, bottom, left, right), each thickness wide. For a 10x6 box at
            // (0,0) with thickness 1, the bottom strip starts at y 5 and the right strip at x 9,
            // and each corner is covered by two strips.
            spriteBatch.DrawRectangle(GetSinglePixel(), color, depth, isCenter, null, destinationX, destinationY, destinationWidth, thickness, 0, 0, 1, 1, rotation);
            spriteBatch.DrawRectangle(GetSinglePixel(), color, depth, isCenter, null, destinationX, destinationY + destinationHeight - thickness, destinationWidth, thickness, 0, 0, 1, 1, rotation);
            spriteBatch.DrawRectangle(GetSinglePixel(), color, depth, isCenter, null, destinationX, destinationY, thickness, destinationHeight, 0, 0, 1, 1, rotation);
            spriteBatch.DrawRectangle(GetSinglePixel(), color, depth, isCenter, null, destinationX + destinationWidth - thickness, destinationY, thickness, destinationHeight, 0, 0, 1, 1, rotation);
        }
        public static Rectangle GetBounds(string str, OeBitmapFont font)
        {
            return font.GetBounds(str);
        }
        public static Rectangle GetBounds(string str, string font)
        {
            return OeFontManager.Instance().GetFont(font).GetBounds(str);
        }
        public static void DrawLine(OeSpriteBatch spriteBatch, OeColor color, int delay, int size, float x1, float y1, float x2, float y2)
        {
            float slope = OeMath.GetSlope(x1, y1, x2, y2);
            float intercept = OeMath.GetIntercept(x1, y1, slope);
            int dist = (int)OeMath.GetLineDistance(x1, y1, x2, y2);
            // The sample count is the truncated distance from OeMath, and x advances by an equal
            // share of the x span at each sample.
            float xDistFull = ((x2 - x1) / dist);
            int countDelay = 0;
            for (int i = 0; i < dist; i++)        //sends a pixel alongside incrementally on both axes.
            {
                float x = x1 + (i * xDistFull);
                float y = (slope * x) + intercept;
                int l = OeMath.Round(x1);
                int r = OeMath.Round(x2);
                // When both ends round to the same x, the line equation cannot give y, so y is
                // instead spread evenly from y1 toward y2.
                if (l == r)     //if it ended up in a vertical line...
                {
                    x = x1;
                    y = y1 + (((y2 - y1) / dist) * i);
                }
                // Skips delay samples between squares. With delay 2, squares fall at samples 2, 5
                // and 8; with delay 0, every sample is drawn.
                if (countDelay >= delay)
                {
                    DrawRectangle(spriteBatch, color, 1f, (int)x, (int)y, size, size, 0f, true);
                    countDelay = 0;
                }
                else
                {
                    countDelay++;
                }
            }
        }
        /// <summary>
        /// Nulling the field lets GetSinglePixel build a new texture if drawing resumes.
        /// </summary>
        public static void Dispose()
        {
            if (_mSinglePixel != null)
            {
                _mSinglePixel.Dispose();
                _mSinglePixel = null;
            }
        }
    }
}
