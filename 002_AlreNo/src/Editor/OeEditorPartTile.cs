/*
 * Lets the level editor paint, erase, pick up and flood-fill tiles on the current layer, using the
 * block selected in a tile picker window. Clicks and the middle button go through OperationHelper.
 * It sizes the target region from either the drag selection or the picker block, and wraps
 * Operation in a before/after patch pair for CheckPatch. Operation walks the region column by
 * column and cycles through the picker block, so a larger area repeats its pattern; it also
 * applies the flip and rotation state that keys toggle in Update. BucketFill reuses Operation one
 * cell at a time, and its visited list is cleared at the start of every Update.
 */
using System.Linq;
using System.Collections.Generic;
using AlreNo.Utils;
using AlreNo.Input;
using AlreNo.Collections;
using AlreNo.LevelData;
using AlreNo.Globals;
using AlreNo.Gui;
using AlreNo.Editor;
using Microsoft.Xna.Framework.Graphics;

namespace AlreNo.Editor
{
    /// <summary>
    /// The layer index used throughout is the static OeEditorPart.mCurrentLayer, held by the base
    /// class rather than by this instance.
    /// </summary>
    class OeEditorPartTile : OeEditorPart
    {
        //Make this bigger to make it more opaque.
        OeColor _mColorFade;
        /// <summary>
        /// Used by Operation in place of a direct sheet load whenever EDITOR_AUTO_TILER is not -1.
        /// </summary>
        OeEditorAutoTiler _mAutoTiler;
        /// <summary>
        /// Flips and rotation are applied both to painted tiles and to the cursor preview; rotation
        /// is in degrees and steps 0, 90, 180, 270.
        /// </summary>
        bool _mFlipX;
        bool _mFlipY;
        int _mRotation;
        /// <summary>
        /// Cells visited by the current bucket fill; it is public and is cleared at the start of
        /// every Update.
        /// </summary>
        public OeList<OePoint> mBucketPoints;
        OeWindowTilePicker _mTilePicker;

        public OeEditorPartTile(OeEditor engine)
	        : base(engine)
        {
            // Writes the static layer index, so constructing this part sets the layer to 0 for
            // every reader of OeEditorPart.mCurrentLayer.
            OeEditorPart.mCurrentLayer = 0;
                        
            // Half-transparent white (alpha 127) tints the cursor preview drawn in DrawHud.
            _mColorFade = new OeColor(OeColor.WHITE, 127);
            _mAutoTiler = new OeEditorAutoTiler();
            mBucketPoints = new OeList<OePoint>();
            _mTilePicker = new OeWindowTilePicker();
        }

        public override void CreateWindows() 
        {
            base.CreateWindows();
            // The picker is given the current tileset texture before its bounds are used to size
            // the window.
            _mTilePicker.Update(GetLevelData().GetTilesetTexture());
            OeGui.StartWindow(_mTilePicker, _mTilePicker.mBounds.width, _mTilePicker.mBounds.height, true);
            OeGui.EndWindow();
        }

        protected override void DrawSingleSelectionSelectedTiles(OeSpriteBatch spriteBatch)
        {
            // Outline, in world pixels, of where the picker block would land. Width and height are
            // cut at the level's pixel edge: in a 320-pixel-wide level, with the cursor at x 288
            // and a 64-pixel block, the width becomes 32.
            int size = OeConfigFile.ENGINE_TILE_SIZE;
            int x = GetCurrentGridX() * size;
            int y = GetCurrentGridY() * size;
            int width = GetWindowTilePicker().GetSelectedRealWidth();
            int height = GetWindowTilePicker().GetSelectedRealHeight();

            width = OeMath.Min(width, GetLevelData().GetRealSizeX() - x);
            height = OeMath.Min(height, GetLevelData().GetRealSizeY() - y);
            OeDrawTool.DrawRectangleHollow(spriteBatch, OeColor.WHITE, float.MaxValue, x, y, width, height, 0, false, 2);
        }

        /// <summary>
        /// Flood fill over the four neighbours, driven by an explicit stack of pending cells. It
        /// paints cells whose current-layer tile equals givenDraw.
        /// </summary>
        public void BucketFill(OeDrawTile givenDraw, int x, int y)
        {
            Stack<OePoint> pending = new Stack<OePoint>();
            pending.Push(new OePoint(x, y));
            while (pending.Count > 0)
            {
                OePoint point = pending.Pop();
                x = point.x;
                y = point.y;

                OeTile currentTile = GetGridTile(x, y);
            
                //Outside of the level. It is null.
                if(currentTile == null)
                {
                    continue;
                }

                // Only cells whose current-layer tile still equals the start value get painted. A
                // cell already painted with a different tile fails this test.
                if (!currentTile.mArrayDrawTiles[mCurrentLayer].IsEqualTo(givenDraw))
                {
                    continue;
                }

                // A one-cell range for Operation, so the cell takes the picker tile at offset 0,
                // or at the last column or row when flipped. With a 3-wide block and FlipX on, tX
                // is the picker x plus 2 tile sizes.
                int x1 = x;
                int y1 = y;
                int x2 = x+1;
                int y2 = y+1;

                // Each painted cell gets its own before/after patch pair, the same sequence
                // OperationHelper uses for a whole region.
                _mPatch1 = GetPatch(x1, x2, y1, y2, x1, y1);

                Operation(x1, x2, y1, y2, false, false, false);

                _mPatch2 = GetPatch(x1, x2, y1, y2, x1, y1);

                CheckPatch();
                // mBucketPoints holds the cells already visited during this fill. It stops endless
                // looping when the painted tile still equals givenDraw, for example when painting a
                // tile over itself. The lookup is linear, so a fill of n cells costs O(n²)
                // comparisons.
                bool visited = false;
                for (int i = 0; i < mBucketPoints.Count; i++)
                {
                    if (mBucketPoints[i].IsEqualTo(point))
                    {
                        visited = true;
                        break;
                    }
                }
                if (visited)
                {
                    continue;
                }
                mBucketPoints.Add(point);

                // Pushed in reverse so the neighbours are visited in the order x+1, x-1, y+1, y-1.
                pending.Push(new OePoint(x, y-1));
                pending.Push(new OePoint(x, y+1));
                pending.Push(new OePoint(x-1, y));
                pending.Push(new OePoint(x+1, y));
            }
        }

        public override void Update()
        {
            // Clearing here gives each fill started by the B key below an empty visited list.
            mBucketPoints.Clear();
            OeConfigFileEditor.EDITOR_SHOW_TILES = true;

            // The flip, rotate and reset keys act only while no modifier key is held.
            if (!OeInput.Instance().IsModifierPressed())
            { 
                if (OeInput.KEY_MINUS.IsTapped())
                {
                    _mFlipX = false;
                    _mFlipY = false;
                    _mRotation = 0;
                }

                if (OeInput.KEY_Z.IsTapped())
                {
                    _mFlipX = !_mFlipX;
                }

                if (OeInput.KEY_X.IsTapped())
                {
                    _mFlipY = !_mFlipY;
                }

                if (OeInput.KEY_R.IsTapped())
                {
                    // Rotation cycles 0, 90, 180, 270, then back to 0.
                    _mRotation += 90;
                    if (_mRotation > 270)
                    {
                        _mRotation = 0;
                    }
                }                               
            }

            // Middle click picks up tile state: flips, rotation and picker position are copied
            // from the region under the cursor.
            if (OeInput.MOUSE_MIDDLE_CLICK.IsTapped())
            {
                OperationHelper(false, false, true);
            }

            if (OeInput.KEY_B.IsTapped())
            {
                int x = GetCurrentGridX();
                int y = GetCurrentGridY();
                OeTile grabbedTile = GetGridTile(x, y);
                if (grabbedTile != null)
                {
                    // A clone is passed so the comparison value stays fixed while painting changes
                    // tiles on this layer.
                    BucketFill(grabbedTile.mArrayDrawTiles[mCurrentLayer].GetClone(), x, y);
                }
            }
            base.Update();
        }

        public override void DrawHud(OeSpriteBatch spriteBatch)
        {
            base.DrawHud(spriteBatch);

            OeWindowTilePicker windyTilePicker = _mTilePicker;
            OeTextureWrapper texture = GetLevelData().GetTilesetTexture();
            if (texture == null || !texture.DoesImageExist())
            {
                return;
            }

            int size = OeConfigFile.ENGINE_TILE_SIZE;
            // The preview sits one tile right of and one tile above the mouse. It uses the
            // picker's texture region as its source, with the current rotation and flips, so it
            // matches what a click would place.
            int x = OeInput.Instance().GetMouseX() + size;
            int y = OeInput.Instance().GetMouseY() - size;
            int width = windyTilePicker.GetSelectedRealWidth();
            int height = windyTilePicker.GetSelectedRealHeight();
            int tX = windyTilePicker.GetTexturePositionX();
            int tY = windyTilePicker.GetTexturePositionY();
            int tWidth = windyTilePicker.GetSelectedRealWidth();
            int tHeight = windyTilePicker.GetSelectedRealHeight();

            spriteBatch.Draw(texture, _mColorFade, 1, false, false, null, x, y, width, height,
            tX, tY, tWidth, tHeight, 1, 1, _mRotation, _mFlipX, _mFlipY);            
        }

        protected override void LeftClickPress()
        {
            // Left click paints; RightClickPress clears instead.
            OperationHelper(false, false, false);
        }

        private void OperationHelper(bool reset, bool resetAll, bool grabTile)
        {
            int x1 = 0;
            int y1 = 0;
            int x2 = 0;
            int y2 = 0;
            // Without a drag selection, the region is the picker block anchored at the cursor
            // cell; with a selection, it is the selection rectangle.
            if (!IsSelecting())
            {
                x1 = GetCurrentGridX();
                y1 = GetCurrentGridY();
                x2 = x1 + GetWindowTilePicker().GetSelectedGridWidth();
                y2 = y1 + GetWindowTilePicker().GetSelectedGridHeight();
            }
            else
            {
                x1 = GetSelectionRectangleGridX1();
                y1 = GetSelectionRectangleGridY1();
                x2 = GetSelectionRectangleGridX2();
                y2 = GetSelectionRectangleGridY2();
            }

            // Only the far edges are clamped to the grid size, so a block hanging off the right or
            // bottom edge is cut there. For example, a 4-wide block at column 62 of a 64-wide grid
            // covers only columns 62 and 63.
            x2 = OeMath.Min(x2, GetLevelData().GetGridSizeX());
            y2 = OeMath.Min(y2, GetLevelData().GetGridSizeY());

            // Snapshots the region before and after the change and hands the pair to CheckPatch.
            _mPatch1 = GetPatch(x1, x2, y1, y2, x1, y1);

            Operation(x1, x2, y1, y2, reset, resetAll, grabTile);

            _mPatch2 = GetPatch(x1, x2, y1, y2, x1, y1);

            CheckPatch();
        }

        /// <summary>
        /// Applies one action to every cell in [x1,x2) × [y1,y2), chosen by the flags in this order
        /// of priority: resetAll clears every layer, resetTile clears the current layer, grabTile
        /// reads tile state back into this part, and otherwise the picker tile is painted.
        /// </summary>
        private void Operation(int x1, int x2, int y1, int y2, bool resetTile, bool resetAll, bool grabTile)
        {
            int size = OeConfigFile.ENGINE_TILE_SIZE;

            int w = 0;
            int h = 0;
            // w and h index the tile within the picker block and wrap as the loops advance, so a
            // region larger than the block repeats it. When flipped, they start at the far end and
            // count down.
            int maxW = GetWindowTilePicker().GetSelectedGridWidth() - 1;
            int maxH = GetWindowTilePicker().GetSelectedGridHeight() - 1;
            int wDir = 1;
            int hDir = 1;

            if (_mFlipX)
            {
                w = maxW;
                wDir = -1;
            }
            if (_mFlipY)
            {
                h = maxH;
                hDir = -1;
            }

            for (int i = x1; i < x2; i++)
            {
                for (int j = y1; j < y2; j++)
                {
                    OeDrawTile[] tiles = GetLevelData().GetTile(i, j).mArrayDrawTiles;

                    if (resetAll)
                    {
                        for(int k = 0; k < tiles.Length; k++)
                        {
                            tiles[k].Reset();
                        }                        
                    }
                    else
                    {
                        if (resetTile)
                        {
                            tiles[mCurrentLayer].Reset();
                        }
                        else
                        {
                            if (grabTile)
                            {
                                OeDrawTile toGrab = tiles[mCurrentLayer];
                                // Empty and animated tiles are skipped. When the region holds
                                // several usable tiles, the last one visited (highest column, then
                                // highest row) sets the picker.
                                if (!toGrab.IsZero() && !toGrab.IsAnimation())
                                {
                                    _mRotation = (int)toGrab.mRotation;
                                    _mFlipX = toGrab.mFlipX;
                                    _mFlipY = toGrab.mFlipY;
                                    GetWindowTilePicker().SetTexturePositionX(toGrab.GetPoint().x);
                                    GetWindowTilePicker().SetTexturePositionY(toGrab.GetPoint().y);
                                }
                            }
                            else
                            {
                                bool doTile = OeConfigFileEditor.EDITOR_AUTO_TILER != -1;

                                // Source pixel in the tileset is the picker origin plus the block
                                // offset. For example, with 16-pixel tiles, the picker at (32,
                                // 48), w=1 and h=0 give (48, 48).
                                int tX = GetWindowTilePicker().GetTexturePositionX() + (w * size);
                                int tY = GetWindowTilePicker().GetTexturePositionY() + (h * size);

                                if (doTile)
                                {
                                    
                                    // This branch passes only the source rectangle; the flip and
                                    // rotation state is not applied here.
                                    _mAutoTiler.AutoTile(OeConfigFileEditor.EDITOR_AUTO_TILER,
                                    _mEditor.GetLevelData().mTileData, 
                                    _mEditor.GetLevelData().mData.mTilesetName, size, i, j, mCurrentLayer,
                                    new OeRectangle(tX, tY, size, size), false, true);
                                    
                                }
                                else
                                {
                                    tiles[mCurrentLayer].mRotation = _mRotation;
                                    tiles[mCurrentLayer].mFlipX = _mFlipX;
                                    tiles[mCurrentLayer].mFlipY = _mFlipY;
                                    tiles[mCurrentLayer].LoadSheet(tX, tY);
                                }
                            }
                        }                        
                    }

                    // Wrap example for a 2-row block over 5 rows: unflipped, h runs 0, 1, 0, 1, 0;
                    // flipped, it runs 1, 0, 1, 0, 1.
                    h += hDir;
                    if (!_mFlipY)
                    {
                        if (h > maxH)
                        {
                            h = 0;
                        }
                    }
                    else
                    {
                        if (h < 0)
                        {
                            h = maxH;
                        }
                    }
                }

                // Each new column starts again from the block's first row, or from its last row
                // when flipped.
                if (!_mFlipY)
                {
                    h = 0;
                }
                else
                {
                    h = maxH;
                }

                // Columns wrap the same way as rows: w runs 0..maxW unflipped and maxW..0 flipped.
                w += wDir;
                if (!_mFlipX)
                {
                    if (w > maxW)
                    {
                        w = 0;
                    }
                }
                else
                {
                    if (w < 0)
                    {
                        w = maxW;
                    }
                }
            }
        }

        protected override void RightClickPress()
        {
            // Right click clears the current layer's tile across the same region a left click
            // would paint.
            OperationHelper(true, false, false);
        }

        public int GetCurrentLayer()
        {
            return mCurrentLayer;
        }

        /// <summary>
        /// Number keys one to nine select layers 0 to 8, and zero selects layer 9.
        /// </summary>
        protected override void OneTapped()
        {
            mCurrentLayer = 0;
        }

        protected override void TwoTapped()
        {
            mCurrentLayer = 1;
        }

        protected override void ThreeTapped()
        {
            mCurrentLayer = 2;
        }

        protected override void FourTapped()
        {
            mCurrentLayer = 3;
        }

        protected override void FiveTapped()
        {
            mCurrentLayer = 4;
        }

        protected override void SixTapped()
        {
            mCurrentLayer = 5;
        }

        protected override void SevenTapped()
        {
            mCurrentLayer = 6;
        }

        protected override void EightTapped()
        {
            mCurrentLayer = 7;
        }

        protected override void NineTapped()
        {
            mCurrentLayer = 8;
        }

        protected override void ZeroTapped()
        {
            mCurrentLayer = 9;
        }

        public override string GetStatus()
        {
            // Reads the current layer's depth from the level's layer data, so the index must be
            // valid for mLayerData.
            return "|Layer=" + mCurrentLayer +
            "|Depth=" + GetLevelData().mData.mLayerData[mCurrentLayer].mDepth +
            "|Rotation=" + _mRotation + "|FlipX=" + _mFlipX + "|FlipY=" + _mFlipY;
        }

        public override int GetPreferredLayer()
        {
            return mCurrentLayer;
        }

        private OeWindowTilePicker GetWindowTilePicker()
        {
            return _mTilePicker;
        }

        public override void JustChangedToThisPart()
        {
            // Entering this part turns tile drawing on and collision drawing off, and clears the
            // flips and rotation.
            OeConfigFileEditor.EDITOR_SHOW_COLLISION = false;
            OeConfigFileEditor.EDITOR_SHOW_TILES = true;
            _mFlipX = false;
            _mFlipY = false;
            _mRotation = 0;
        }
    }
}
