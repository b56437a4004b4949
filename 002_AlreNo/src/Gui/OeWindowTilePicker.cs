/*
 * A window that shows a tileset texture, lets the user drag out a rectangle of tiles with the left
 * mouse button and steps the zoom with a right click. Update must run each frame with the texture
 * before DrawHud, which draws the texture stored by Update. The selection is kept as two inclusive
 * tile-grid corners, _mPoint1 for the minimum and _mPoint2 for the maximum. The getters and
 * setters convert between those corners and pixels using ENGINE_TILE_SIZE.
 */
using System;
using System.Linq;
using AlreNo;
using OrangeService;
using AlreNo.Collections;
using AlreNo.Core;
using AlreNo.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Utils;

namespace AlreNo.Gui
{
    class OeWindowTilePicker : OeWindow
    {
        /// <summary>
        /// Zoom step 0, 1 or 2, matching scales 0.5, 1 and 2; it starts at 1, which is scale 1.
        /// </summary>
        private int _mState;

        /// <summary>
        /// The anchor is the tile where the current drag began; _mPoint1 and _mPoint2 are
        /// recomputed from it and the tile under the mouse.
        /// </summary>
        private OePoint _mPointAnchor;
        private OePoint _mPoint1;
        private OePoint _mPoint2;
        private bool _mIsDragHold;
        private float _mScale = 1;

        private OeTextureWrapper _mTexture;

        public OeWindowTilePicker()
        {
            _mPointAnchor = new OePoint();
            _mPoint1 = new OePoint();
            _mPoint2 = new OePoint();
            _mState = 1;
            mKey = "Tile Picker";
        }

        public void Update(OeTextureWrapper texture)
        {
            // A minimized window returns before storing the texture, so it keeps whatever texture
            // it held before.
            if (IsMinimized()) { return; }
            _mTexture = texture;
            OeTextureWrapper tx = _mTexture;
            if(!tx.DoesImageExist()) { return; }

            if(IsMouseInWindow() && OeInput.MOUSE_RIGHT_CLICK.IsReleased())
            {
                // Each right-button release inside the window advances the zoom: 1 goes to 2, 2
                // wraps to 0, and 0 goes to 1.
                _mState++;
                if (_mState >= 3) _mState = 0;

                if (_mState == 0) _mScale = .5f;
                else if (_mState == 1) _mScale = 1;
                else if (_mState == 2) _mScale = 2;
            }

            int w = tx.GetWidth();
            int h = tx.GetHeight();
            // The window is sized to the scaled texture; for example, a 256-pixel-wide texture at
            // scale 0.5 gives a width of 128.
            mBounds.width = (int)(w * _mScale);
            mBounds.height = (int)(h * _mScale);

            int t = OeConfigFile.ENGINE_TILE_SIZE;
            // Integer division: with a tile size of 16 and a width of 100, cols is 6, and the last
            // 4 pixels belong to no selectable tile.
            int cols = w / t;
            int rows = h / t;
            int tileSize = (int)(OeConfigFile.ENGINE_TILE_SIZE * _mScale);

            // Each tile cell is hit-tested at its scaled position. While the left button is held,
            // _mIsDragHold stays true even if the mouse leaves the grid, so moving back in resumes
            // the same drag from its first anchor.
            if (OeInput.MOUSE_LEFT_CLICK.IsPressed())
            {
                for(int x = 0; x < cols; x++)
                {
                    for(int y = 0; y < rows; y++)
                    {
                        if (OeRectangle.Contains(mBounds.x + (x * tileSize), mBounds.y + (y * tileSize),
                            tileSize, tileSize,
                            OeInput.Instance().GetMouseX(), OeInput.Instance().GetMouseY()))
                        {
                            if(!_mIsDragHold)
                            {
                                _mPointAnchor.x = x;
                                _mPointAnchor.y = y;
                                _mIsDragHold = true;
                            }

                            // Ordering each axis keeps _mPoint1 at the minimum for drags in any
                            // direction: anchor (5,3) with the mouse on (2,4) gives _mPoint1 (2,3)
                            // and _mPoint2 (5,4).
                            if(_mPointAnchor.x > x)
                            {
                                _mPoint1.x = x;
                                _mPoint2.x = _mPointAnchor.x;
                            }
                            else
                            {
                                _mPoint2.x = x;
                                _mPoint1.x = _mPointAnchor.x;
                            }

                            if(_mPointAnchor.y > y)
                            {
                                _mPoint1.y = y;
                                _mPoint2.y = _mPointAnchor.y;
                            }
                            else
                            {
                                _mPoint2.y = y;
                                _mPoint1.y = _mPointAnchor.y;
                            }   
                        }
                    }
                }
            }
            else
            {
                // Clearing this on release lets the next press set a new anchor; the last
                // selection stays as it was.
                _mIsDragHold = false;              
            }
        }

        public int GetTexturePositionX()
        {
            return _mPoint1.x * OeConfigFile.ENGINE_TILE_SIZE;
        }

        public int GetTexturePositionY()
        {
            return _mPoint1.y * OeConfigFile.ENGINE_TILE_SIZE;
        }

        public void SetTexturePositionX(int pointX)
        {
            // Truncates to the grid and collapses this axis to one tile: with a tile size of 16,
            // 40 gives column 2, and GetTexturePositionX then returns 32.
            _mPoint1.x = pointX / OeConfigFile.ENGINE_TILE_SIZE;
            _mPoint2.x = _mPoint1.x;
        }

        public void SetTexturePositionY(int pointY)
        {
            _mPoint1.y = pointY / OeConfigFile.ENGINE_TILE_SIZE;
            _mPoint2.y = _mPoint1.y;
        }

        public int GetSelectedRealWidth()
        {
            int t = OeConfigFile.ENGINE_TILE_SIZE;
            return t * GetSelectedGridWidth();
        }

        public int GetSelectedRealHeight()
        {
            return OeConfigFile.ENGINE_TILE_SIZE * GetSelectedGridHeight();
        }

        public int GetSelectedGridWidth()
        {
            // Corners are inclusive, hence the +1: _mPoint1.x 2 and _mPoint2.x 5 give 4 tiles.
            int gridW = _mPoint2.x - _mPoint1.x + 1;
            return gridW;
        }

        public int GetSelectedGridHeight()
        {
            return _mPoint2.y - _mPoint1.y + 1;
        }

        public override void DrawHud(OeSpriteBatch spriteBatch)
        {
            base.DrawHud(spriteBatch);

            OeTextureWrapper tw = _mTexture;
            if (IsMinimized() || !tw.DoesImageExist()) { return; }

            float depth = GetDepth();

            float offsetX = 0;
            float offsetY = 0;
            // Draw-position shift for non-unit scales, using integer halves and quarters: for a
            // 256-wide texture, scale 0.5 draws at mBounds.x − 64, scale 2 at mBounds.x + 128, and
            // scale 1 has no shift.
            if (_mScale < 1)
            {
                offsetX = tw.GetWidth() / 4;
                offsetY = tw.GetHeight() / 4;
            }
            else if (_mScale > 1)
            {
                offsetX = -(tw.GetWidth() / 2);
                offsetY = -(tw.GetHeight() / 2);
            }

            spriteBatch.Draw(tw, OeColor.WHITE, depth, false, false, null,
                mBounds.x - offsetX, mBounds.y - offsetY, tw.GetWidth(), tw.GetHeight(),
                0, 0, tw.GetWidth(), tw.GetHeight(), _mScale, _mScale, 0);

            int t = OeConfigFile.ENGINE_TILE_SIZE;
            int wi = GetSelectedRealWidth();
            int he = GetSelectedRealHeight();

            // The outline starts at the selection's top-left corner in scaled pixels: with a tile
            // size of 16, scale 2 and _mPoint1.x 3, x1 is mBounds.x + 96.
            float x1 = mBounds.x + (_mPoint1.x * (t * _mScale));
            float y1 = mBounds.y + (_mPoint1.y * (t * _mScale));

            float wi2 = wi * _mScale;
            float he2 = he * _mScale;

            // The outline is drawn at depth + .01 so it does not share the texture's exact depth
            // value.
            OeDrawTool.DrawRectangleHollow(spriteBatch, OeColor.MAGENTA, depth + .01f, (int)x1, (int)y1, (int)wi2, (int)he2, 0, false, 1);
            
        }
    }   
}
