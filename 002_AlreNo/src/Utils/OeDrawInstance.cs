/*
 * Holds one deferred SpriteBatch draw call as plain public fields, and carries it out later. A
 * caller sets mType and the fields that type reads, and Draw then sends it to a private routine
 * that draws a texture sheet, a batch of tinted rectangles, one string, stacked lines of text, or
 * a range of cells from one tile layer. Reset puts every field back to its default so an instance
 * can be reused, and the constructor calls it. Each routine reads only the fields for its own
 * type.
 */
using System;
using AlreNo.Globals;
using AlreNo.LevelData;
using AlreNo.Resources;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AlreNo.Collections;

namespace AlreNo.Utils
{
    /** An instance of this class represents a function call to SpriteBatch.Draw. */
    public class OeDrawInstance
    {
        /// <summary>
        /// These codes pick the routine in Draw. Zero, the value after Reset, matches no case, so
        /// such an instance draws nothing.
        /// </summary>
        public const int TYPE_SHEET = 1;
        public const int TYPE_STRING = 2;
        public const int TYPE_TILE_LAYER = 3;
        public const int TYPE_MANY_RECTANGLE = 4;
        public const int TYPE_STRINGS = 5;

        public int mType;
        public int mAlignmentX;
        public int mAlignmentY;
        /// <summary>
        /// mX1 to mX2 and mY1 to mY2 are half-open tile index ranges read only by DrawTiles, so the
        /// cells at mX2 and mY2 are not drawn.
        /// </summary>
        public int mX1;
        public int mX2;
        public int mY1;
        public int mY2;
        /// <summary>
        /// Index into each tile's mArrayDrawTiles that picks which layer of the tile is drawn.
        /// </summary>
        public int mLayer;
        public int mExtraPasses;
        public float mDepth;
        public float mRotation;
        /// <summary>
        /// Chooses between the destination-rectangle overload and the position, origin and scale
        /// overload in DrawSheet.
        /// </summary>
        public bool mIsRectangle;
        public bool mFlipX;
        public bool mFlipY;
        public bool mIsCenteredX;
        public bool mIsCenteredY;
        /// <summary>
        /// The text position is cast to int, which truncates toward zero: 10.7 becomes 10 and -3.5
        /// becomes -3.
        /// </summary>
        public bool mIsLockedToInt;
        public string mString;
        public string[] mStrings;
        public Vector2 mPosition; /** Used as a replacement for destination rectangle for strings. */
        public Vector2 mOrigin; /** Used as a replacement for destination rectangle for sheets. */
        public Vector2 mScale; /** Used as a replacement for destination rectangle for sheets. */
        public Rectangle mDestinationRectangle;
        public Rectangle mSourceRectangle;
        public Color mColor;
        public OeTextureWrapper mTexture;
        public OeBitmapFont mFont;
        public OeShaderProgram mShaderProgram;
        public BlendState mBlendState;
        public OeTile[,] mTileData;
        public OeList<OeDrawRectangle> mManyRectangles;

        public OeDrawInstance()
        {
            Reset();
        }

        public void Reset()
        {
            mType = 0;
            mAlignmentX = 0;
            mAlignmentY = 0;
            mX1 = 0;
            mX2 = 0;
            mY1 = 0;
            mY2 = 0;
            mLayer = 0;
            mExtraPasses = 0;
            mDepth = 0.0f;
            mRotation = 0.0f;
            mIsRectangle = false;
            mFlipX = false;
            mFlipY = false;
            mIsCenteredX = false;
            mIsCenteredY = false;
            mIsLockedToInt = false;
            mString = null;
            mStrings = null;
            mPosition = Vector2.Zero;
            mOrigin = Vector2.Zero;
            // A sheet drawn without mIsRectangle needs mScale set after Reset, because a zero
            // scale draws at zero size.
            mScale = Vector2.Zero;
            mDestinationRectangle = Rectangle.Empty;
            mSourceRectangle = Rectangle.Empty;
            // White leaves texture and glyph colors unchanged when used as the tint.
            mColor = Color.White;
            mTexture = null;
            mFont = null;
            mShaderProgram = null;
            mBlendState = BlendState.NonPremultiplied;
            mTileData = null;
            mManyRectangles = null;
        }

        /// <summary>
        /// Only tile drawing uses master. Each routine assumes the fields it reads are non-null.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, OeSpriteBatch master)
        {
            switch (mType)
            {
                case TYPE_SHEET:
                    DrawSheet(spriteBatch);
                    break;
                case TYPE_MANY_RECTANGLE:
                    DrawManyRectangles(spriteBatch);
                    break;
                case TYPE_STRING:
                    DrawString(spriteBatch);
                    break;
                case TYPE_STRINGS:
                    DrawStrings(spriteBatch);
                    break;
                case TYPE_TILE_LAYER:
                    DrawTiles(spriteBatch, master);
                    break;
            }
        }

        private void DrawManyRectangles(SpriteBatch spriteBatch)
        {
            // Every rectangle shares the same texture, source rectangle and depth. Only the
            // destination and color come from each entry.
            int count = mManyRectangles.Count;
            for (int i = 0; i < count; ++i)
            {
                spriteBatch.Draw(mTexture.GetTexture(), mManyRectangles[i].mRectangle,
                    mSourceRectangle, mManyRectangles[i].mColor, 0, Vector2.Zero, SpriteEffects.None, mDepth);
            }
        }

        private void DrawTiles(SpriteBatch spriteBatch, OeSpriteBatch master)
        {
            int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
            // Tile center, using integer division: a size of 16 gives 8 and a size of 15 gives 7.
            Vector2 origin = new Vector2(tileSize / 2, tileSize / 2);
            for (int x = mX1; x < mX2; ++x)
            {
                for (int y = mY1; y < mY2; ++y)
                {
                    // mTileData is indexed [x, y], so the x and y ranges and mLayer must lie
                    // inside the array bounds.
                    OeDrawTile drawTile = mTileData[x, y].mArrayDrawTiles[mLayer];
                    // Top-left of the cell in pixels: tile (3, 2) with size 16 gives (48, 32).
                    Vector2 drawPosition = new Vector2(x * tileSize, y * tileSize);

                    drawTile.Draw(spriteBatch, mColor, tileSize, mTexture, drawPosition, origin, master);
                }
            }
        }

        private void DrawString(SpriteBatch spriteBatch)
        {
            float alignX = 0;
            float alignY = 0;

            // Bounds are measured only when an alignment moves the text. Other alignment values
            // leave both offsets at zero.
            if (mAlignmentX == OeAlign.CENTER || mAlignmentX == OeAlign.RIGHT
                || mAlignmentY == OeAlign.CENTER || mAlignmentY == OeAlign.BOTTOM)
            {
                Rectangle bounds = OeDrawTool.GetBounds(mString, mFont);

                if (mAlignmentX == OeAlign.CENTER)
                {
                    // A width of 100 gives -50, so the text is centered on mPosition.X.
                    alignX = -(bounds.Width / 2.0f);
                }
                else if (mAlignmentX == OeAlign.RIGHT)
                {
                    alignX = -bounds.Width;
                }

                if (mAlignmentY == OeAlign.CENTER)
                {
                    alignY = -(bounds.Height / 2.0f);
                }
                else if (mAlignmentY == OeAlign.BOTTOM)
                {
                    alignY = -bounds.Height;
                }
            }

            float x = mPosition.X + alignX;
            float y = mPosition.Y + alignY;

            if (mIsLockedToInt)
            {
                x = (int)x;
                y = (int)y;
            }
            mFont.Draw(spriteBatch, mString, mColor, x, y);
        }

        private void DrawStrings(SpriteBatch spriteBatch)
        {
            float alignX = 0;
            float alignY = 0;
            int lineHeight = mFont.GetLineHeight();
            // The whole block's height drives vertical alignment, so the lines move together
            // rather than each line on its own.
            int totalHeight = lineHeight * mStrings.Length;

            for (int i = 0; i < mStrings.Length; ++i)
            {
                string currentString = mStrings[i];
                // alignX is worked out again for each line, so each line is placed horizontally by
                // its own width. alignY comes out the same for every line.
                if (mAlignmentX == OeAlign.CENTER || mAlignmentX == OeAlign.RIGHT
                    || mAlignmentY == OeAlign.CENTER || mAlignmentY == OeAlign.BOTTOM)
                {
                    Rectangle bounds = OeDrawTool.GetBounds(currentString, mFont);

                    if (mAlignmentX == OeAlign.CENTER)
                    {
                        alignX = -(bounds.Width / 2.0f);
                    }
                    else if (mAlignmentX == OeAlign.RIGHT)
                    {
                        alignX = -bounds.Width;
                    }

                    if (mAlignmentY == OeAlign.CENTER)
                    {
                        alignY = -(totalHeight / 2.0f);
                    }
                    else if (mAlignmentY == OeAlign.BOTTOM)
                    {
                        alignY = -totalHeight;
                    }
                }

                float x = mPosition.X + alignX;
                // Example: a line height of 20 with 3 lines aligned to BOTTOM gives totalHeight
                // 60, so the lines start at Y-60, Y-40 and Y-20 and the block ends at mPosition.Y.
                float y = mPosition.Y + alignY + lineHeight*i;

                if (mIsLockedToInt)
                {
                    x = (int)x;
                    y = (int)y;
                }

                mFont.Draw(spriteBatch, currentString, mColor, x, y);
            }
            
        }

        private void DrawSheet(SpriteBatch spriteBatch)
        {
            SpriteEffects effect = GetEffects(mFlipX, mFlipY);
            Texture2D texture = mTexture.GetTexture();

            // Adding mOrigin to mPosition means that at scale 1, mPosition marks the top-left
            // corner of the unrotated sprite while it turns about mOrigin. mRotation is stored in
            // degrees.
            if (!mIsRectangle)
            {
                // Convert mRotation to radians.
                spriteBatch.Draw(texture, mPosition + mOrigin, mSourceRectangle,
                    mColor, OeMath.ToRadians(mRotation), mOrigin, mScale, effect, mDepth);
            }
            else
            {
                // The origin is zero here, so rotation pivots about the top-left corner of
                // mDestinationRectangle.
                spriteBatch.Draw(texture, mDestinationRectangle, mSourceRectangle,
                    mColor, OeMath.ToRadians(mRotation), Vector2.Zero, effect, mDepth);
            }
        }

        /// <summary>
        /// Turns the two flip flags into one SpriteEffects value. When both are set, both flags are
        /// combined with OR, and when neither is set the result is None.
        /// </summary>
        public static SpriteEffects GetEffects(bool flipX, bool flipY)
        {
            SpriteEffects effect = SpriteEffects.None;

            if (flipX && flipY)
            {
                effect = SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically;
            }
            else if (flipX)
            {
                effect = SpriteEffects.FlipHorizontally;
            }
            else if (flipY)
            {
                effect = SpriteEffects.FlipVertically;
            }
            return effect;
        }
    }
}
