/*
 * Describes an animated or scrolling map tile that is loaded from saved settings and drawn through
 * either the engine's sprite batch or a raw XNA SpriteBatch. After mData is filled, LoadAnimation
 * builds either a single wrap sheet or a frame animation, depending on mIsWrap. Update must run
 * once per frame: it advances the frame animation and, in wrap mode, steps the scroll offsets that
 * Draw uses as the source-rectangle origin. Both Draw overloads combine the caller's flips and
 * rotation with the tile's own, and draw a red square when no sheet is available.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace AlreNo.LevelData
{
    public class OeAnimTile : Globals.OeSaver
    {
        public const string DIRECTORY = "data/animtile/";

        /// <summary>
        /// Scroll position in the wrap texture. It is used as the x of the source rectangle on each
        /// draw.
        /// </summary>
        public int mWrapOffsetX;
        public int mWrapOffsetY;
        /// <summary>
        /// Counts Update calls since the last scroll step and is compared against
        /// mData.mWrapSpeedDelay.
        /// </summary>
        public int mWrapSpeedCounter;
        public OeAnimTileData mData;
        private Utils.OeAnimation _mAnimation;
        private Utils.OeSheet _mWrapSheet;

        /// <summary>
        /// Texture names start as the "NOT_SET" marker, and LoadAnimation skips loading for any
        /// name still holding it.
        /// </summary>
        public OeAnimTile()
        {
            mData = new OeAnimTileData();
            mData.mTextureName = "NOT_SET";
            mData.mTilesetFilter = "NOT_SET";
            mData.mWrapTextureName = "NOT_SET";
            _mAnimation = new Utils.OeAnimation();
        }

        protected override string GetDirectory()
        {
            return DIRECTORY;
        }

        /// <summary>
        /// Rebuilds the sheets from the values just placed in mData, so a reloaded tile never keeps
        /// frames from its previous settings.
        /// </summary>
        public override void AfterLoad()
        {
            LoadAnimation();
        }

        public void InitTextures(bool doNotDispose)
        {
            _mAnimation.InitTextures(doNotDispose);
        }

        /// <summary>
        /// Only one mode is loaded. Wrap tiles get _mWrapSheet and leave _mAnimation unset; other
        /// tiles get the frame animation and leave _mWrapSheet null.
        /// </summary>
        public void LoadAnimation()
        {
            if (mData.mIsWrap == true)
            {
                if (mData.mWrapTextureName.Equals("NOT_SET") == false)
                {
                    Utils.OeTextureWrapper texture =
                        Resources.OeTextureManager.Instance().GetTexture("data/gfx/special/anim/" +
                                                                         mData.mWrapTextureName + ".png");

                    // If the PNG is missing, _mWrapSheet keeps its previous value, which is null
                    // on a first load, and Draw then shows the red placeholder.
                    if (texture.DoesImageExist() == false)
                    {
                        return;
                    }

                    _mWrapSheet = new Utils.OeSheet(texture);
                }
            }
            else
            {
                if (mData.mTextureName.Equals("NOT_SET") == false)
                {
                    _mAnimation.SetupAnimation(mData.mTextureName, mData.mFlipSpeed);
                }
            }
        }

        /// <summary>
        /// The frame animation advances on every call. The scroll offsets move only on every (delay
        /// + 1)th call: with mWrapSpeedDelay = 2, the counter goes 0, 1, 2, and the offsets step on
        /// the third call. A delay of 0 or less steps them on every call.
        /// </summary>
        public void Update()
        {
            _mAnimation.Update();
            if (mWrapSpeedCounter >= mData.mWrapSpeedDelay)
            {
                if (mData.mIsWrapX == true)
                {
                    mWrapOffsetX += mData.mWrapSpeedX;
                }
                else
                {
                    // A disabled axis snaps back to 0, but only on a step tick, not on every call.
                    mWrapOffsetX = 0;
                }
                if (mData.mIsWrapY == true)
                {
                    mWrapOffsetY += mData.mWrapSpeedY;
                }
                else
                {
                    mWrapOffsetY = 0;
                }
                mWrapSpeedCounter = 0;
            }
            else
            {
                mWrapSpeedCounter++;
            }
        }

        /// <summary>
        /// Rotations are summed in the same unit as mData.mRotation. The XNA overload below treats
        /// that unit as degrees, because it passes the sum through ToRadians.
        /// </summary>
        public void Draw(Utils.OeSpriteBatch spriteBatch, Utils.OeColor color, float depth, int x, int y, float rotation,
            bool flipX, bool flipY)
        {
            int size = Utils.OeConfigFile.ENGINE_TILE_SIZE;
            int scaler = mData.mScaler;

            // Works as an XOR. If the tile data already flips X and the caller also flips X, the
            // tile is drawn unflipped.
            bool targetFlipX = flipX ? !mData.mIsFlipX : mData.mIsFlipX;
            bool targetFlipY = flipY ? !mData.mIsFlipY : mData.mIsFlipY;

            if (mData.mIsWrap == true)
            {
                if (_mWrapSheet == null)
                {
                    Globals.OeDrawTool.DrawRectangle(spriteBatch, Utils.OeColor.RED, 1.0f, x, y, size,
                        size, 0.0f, false);

                    return;
                }

                // Draws a size-by-size window of the wrap texture, starting at the current scroll
                // offsets, centred on the tile middle (x + size / 2).
                _mWrapSheet.DrawSourceRect(spriteBatch, color, depth, true, null, x + (size / 2), y + (size / 2),
                    mWrapOffsetX, mWrapOffsetY, size, size, scaler,
                    mData.mRotation + rotation, targetFlipX, targetFlipY);
            }
            else
            {
                Utils.OeSheet sheet = _mAnimation.GetCurrentSheet();

                if (sheet == null)
                {
                    Globals.OeDrawTool.DrawRectangle(spriteBatch, Utils.OeColor.RED, 1.0f, x, y, size,
                        size, 0.0f, false);

                    return;
                }

                Utils.OeRectangle textureRect = sheet.GetRectangle();
                Utils.OeDrawInstance instance = sheet.Draw(spriteBatch, color, depth, true, true, null, x + (size / 2),
                    y + (size / 2), scaler, scaler, mData.mRotation + rotation, targetFlipX, targetFlipY);

                // The additive blend is set on the returned draw instance, so it affects only this
                // tile's queued draw.
                if (mData.mIsAdditive == true)
                {
                    instance.mBlendState = BlendState.Additive;
                }
            }
        }

        /// <summary>
        /// This overload draws straight into an XNA SpriteBatch. master is the engine batch that
        /// owns it and is only touched to switch blend states.
        /// </summary>
        public void Draw(SpriteBatch _spriteBatch, Color color, Vector2 position, Vector2 halfTile, float rotation,
            bool flipX, bool flipY, Utils.OeSpriteBatch master)
        {
            int size = Utils.OeConfigFile.ENGINE_TILE_SIZE;

            bool targetFlipX = flipX ? !mData.mIsFlipX : mData.mIsFlipX;
            bool targetFlipY = flipY ? !mData.mIsFlipY : mData.mIsFlipY;

            SpriteEffects effect = Utils.OeDrawInstance.GetEffects(targetFlipX, targetFlipY);

            if (mData.mIsWrap == true)
            {
                if (_mWrapSheet == null)
                {
                    _spriteBatch.Draw(Globals.OeDrawTool.GetSinglePixel().GetTexture(),
                        new Rectangle((int) position.X, (int) position.Y, size, size), Color.Red);

                    return;
                }

                Rectangle textureRect = new Rectangle(mWrapOffsetX, mWrapOffsetY, size, size);

                Vector2 sheetOrigin = new Vector2(size / 2, size / 2);

                // The destination works out to position + halfTile, with sheetOrigin as the
                // rotation centre, so the tile rotates about its middle.
                _spriteBatch.Draw(_mWrapSheet.GetTextureWrapper().GetTexture(),
                    position + halfTile - sheetOrigin + sheetOrigin,
                    textureRect, color, Utils.OeMath.ToRadians(mData.mRotation + rotation),
                    sheetOrigin, mData.mScaler, effect, 1.0f);
            }
            else
            {
                Utils.OeSheet sheet = _mAnimation.GetCurrentSheet();

                if (sheet == null)
                {
                    _spriteBatch.Draw(Globals.OeDrawTool.GetSinglePixel().GetTexture(),
                        new Rectangle((int) position.X, (int) position.Y, size, size), Color.Red);

                    return;
                }

                Utils.OeRectangle textureRect = sheet.GetRectangle();

                Vector2 sheetOrigin = new Vector2(textureRect.width / 2, textureRect.height / 2);

                Rectangle sourceRect = new Rectangle(textureRect.x, textureRect.y, textureRect.width, textureRect.height);

                // A raw SpriteBatch cannot change blend state mid-batch. The master batch is
                // therefore stopped and restarted with Additive for this single draw, then set
                // back to NonPremultiplied.
                if (mData.mIsAdditive == true)
                {
                    master.Stop();
                    master.SetBlendState(BlendState.Additive);
                    master.Start();
                }

                _spriteBatch.Draw(sheet.GetTextureWrapper().GetTexture(),
                    position + halfTile - sheetOrigin + sheetOrigin,
                    sourceRect, color, Utils.OeMath.ToRadians(mData.mRotation + rotation),
                    sheetOrigin, mData.mScaler, effect, 1.0f);

                if (mData.mIsAdditive == true)
                {
                    master.Stop();
                    master.SetBlendState(BlendState.NonPremultiplied);
                    master.Start();
                }
            }
        }

        public override Globals.OeSaverData GetData()
        {
            return mData;
        }

        public override Globals.OeSaver CreateNewInstance()
        {
            return new OeAnimTile();
        }

        public override string ToString()
        {
            return GetFileName();
        }
    }
}
