/*
 * Base class for the modes of a tile-map level editor, driven once per frame through Update and
 * Draw. Update reads input in a fixed order: start-position key, keyboard and space-bar camera
 * scrolling, zoom, lifting and dropping a moved block, copy and paste, undo, the Shift selection
 * rectangle, then column and row edits. After that it hands number keys, mouse buttons, Delete and
 * the wheel to virtual hooks that subclasses fill in. Nearly all state is static, so every part
 * instance shares one selection, one clipboard, one pending move and one undo stack. Each tile
 * edit snapshots the affected region before (_mPatch1) and after (_mPatch2), and CheckPatch keeps
 * the before-snapshot for Ctrl+Z only when the two differ.
 */
namespace AlreNo.Editor
{
    using Microsoft.Xna.Framework;
    using AlreNo.Collections;
    using AlreNo.Core;
    using AlreNo.Globals;
    using AlreNo.Input;
    using AlreNo.LevelData;
    using AlreNo.Utils;

    public abstract class OeEditorPart
    {
        /// <summary>
        /// Zoom in percent; HandleZoom adds or subtracts 5 and writes it to the camera as
        /// mEditorZoom / 100 (100 gives 1.0). Only the decreasing path clamps it, at 5.
        /// </summary>
        private static int mEditorZoom = 100;
        /// <summary>
        /// Layer index into each tile's mArrayDrawTiles, used by layer-only copy, paste, move and
        /// lift.
        /// </summary>
        public static int mCurrentLayer;
        /// <summary>
        /// Undo stack of before-snapshots, newest at index 0. HandlePatches trims it toward 100
        /// entries. Column and row edits clear it, because the stored origins refer to the grid as
        /// it was before the change.
        /// </summary>
        protected static OeList<LevelPatch> _mArrayPatches = new OeList<LevelPatch>();
        private static OeColor _mColorGridInside = new OeColor((byte)84, (byte)84, (byte)153, (byte)255);
        private static OeColor _mColorGridOutside = new OeColor((byte)118, (byte)118, (byte)172, (byte)255);
        /// <summary>
        /// Fill colour of the start-position marker, drawn at alpha 191.
        /// </summary>
        private static OeColor _mColorPlayer = new OeColor(OeColor.PINK, (byte)191);
        /// <summary>
        /// Camera delta from the last HandleKeyMovement call, stored in pixels per frame.
        /// </summary>
        protected static OePoint _mKeyMovement = new OePoint();
        /// <summary>
        /// Scratch list for the grid tick marks. Draw clears and refills it each frame, then sends
        /// it to the sprite batch in one call.
        /// </summary>
        private static OeList<OeDrawRectangle> _mManyRectangles = new OeList<OeDrawRectangle>();
        private static OeList<OeDrawRectangle> _mManyRectanglesGrid = new OeList<OeDrawRectangle>();
        /// <summary>
        /// Before-snapshot of the region an edit is about to change; CheckPatch consumes it
        /// together with _mPatch2 and sets both back to null.
        /// </summary>
        protected static LevelPatch _mPatch1 = null;
        protected static LevelPatch _mPatch2 = null;
        /// <summary>
        /// Block lifted by the first Alt tap in HandleMove, indexed [column, row] from the source's
        /// top-left cell. It stays non-null until the second Alt tap drops it. While it is set,
        /// Draw shows it under the cursor instead of the selection.
        /// </summary>
        protected static OeTile[,] _mMoveTiles;
        /// <summary>
        /// Clipboard filled by C while a selection exists, indexed [column, row]. Pasting does not
        /// clear it, so one copy can be pasted many times; Q and E mirror it in place.
        /// </summary>
        protected static OeTile[,] _mCopyTiles;
        /// <summary>
        /// Grid cell of the copied region's top-left corner. Paste compares it with the paste cell
        /// to shift thing node positions by the same distance.
        /// </summary>
        private static OePoint _mCopyNodeAnchor = new OePoint();
        /// <summary>
        /// Grid cell of the lifted region's top-left corner. The drop uses it for node offsets and
        /// for picking which camera triggers to shift.
        /// </summary>
        private static OePoint _mMoveNodeAnchor = new OePoint();
        /// <summary>
        /// Selection in world pixels, not cells. It is rebuilt from _mSelectionRectangleAnchor and
        /// the clamped mouse each frame while Shift is held, and reset otherwise.
        /// </summary>
        protected static OeRectangle _mRectangleSelection = new OeRectangle();
        /// <summary>
        /// Pixel position where the current Shift drag started; the rectangle always spans from
        /// here to the mouse.
        /// </summary>
        private static OePoint _mSelectionRectangleAnchor = new OePoint();
        private static OeColor _mColorSelectionRectangle = new OeColor(OeColor.RED, (byte)84);
        /// <summary>
        /// Screen-space mouse position captured when Space went down; the space-bar scroll speed
        /// comes from the distance to it.
        /// </summary>
        private static OeVector2 _mMovementSpaceBarAnchor = new OeVector2();
        private static bool _mIsSpaceBarMovement;
        /// <summary>
        /// Step of the three-state Tab cycle in HandleTab, always 0, 1 or 2 between calls.
        /// </summary>
        private static int _mTabState;
        protected OeEditor _mEditor;
        /// <summary>
        /// Layer that was current when the clipboard was filled. A layer-only paste reads this
        /// layer from the clipboard and writes it into mCurrentLayer, so layers can be copied
        /// across.
        /// </summary>
        protected static int _mCurrentLayerAtTimeOfCopy;

        public void AddPatch(LevelPatch patch)
        {
            // Inserting at the front makes index 0 the most recent edit, which is the one Ctrl+Z
            // applies first.
            _mArrayPatches.Insert(0, patch);
        }

        protected void CheckPatch()
        {
            // An unchanged region (same origin, same size, every tile equal) adds no undo entry.
            // Both snapshots must have been taken before this runs.
            if ((_mPatch1 != null) && !_mPatch1.IsEqualTo(_mPatch2))
            {
                AddPatch(_mPatch1);
            }
            // Both snapshots are cleared either way, so the next edit starts fresh.
            _mPatch1 = null;
            _mPatch2 = null;
        }

        public OeEditorPart(OeEditor editor)
        {
            this._mEditor = editor;
        }

        public virtual void HandleColumnsAndRows()
        {
            // Ctrl+C and Ctrl+R insert a column at the cursor's column or a row at its row. Held
            // Tab with C or R deletes them. The cursor cell is clamped to the level, so the index
            // is always inside the grid.
            if (OeInput.Instance().IsCtrlPressed())
            {
                if (OeInput.KEY_C.IsTapped())
                {
                    GetLevelData().AddColumn(GetCurrentGridX());
                    // The level has a new size, so the loaded map's collision grid is rebuilt. The
                    // undo stack is dropped because every stored origin may now point at a
                    // different cell.
                    _mEditor.GetManager().GetLoadedMap().ResetCollisionGrid();
                    _mArrayPatches.Clear();
                }
                if (OeInput.KEY_R.IsTapped())
                {
                    GetLevelData().AddRow(GetCurrentGridY());
                    _mEditor.GetManager().GetLoadedMap().ResetCollisionGrid();
                    _mArrayPatches.Clear();
                }
            }
            if (OeInput.KEY_TAB.IsPressed())
            {
                if (OeInput.KEY_C.IsTapped())
                {
                    // As in the add branch above, the collision grid is reset after a delete.
                    GetLevelData().DeleteColumn(GetCurrentGridX());
                    _mEditor.GetManager().GetLoadedMap().ResetCollisionGrid();
                    _mArrayPatches.Clear();
                }
                if (OeInput.KEY_R.IsTapped())
                {
                    GetLevelData().DeleteRow(GetCurrentGridY());
                    _mEditor.GetManager().GetLoadedMap().ResetCollisionGrid();
                    _mArrayPatches.Clear();
                }
            }
        }

        public virtual void CreateWindows()
        {
        }

        public virtual void Draw(OeSpriteBatch spriteBatch, double delta)
        {
            // The tick list is cleared before anything is drawn, so marks from the previous frame
            // never pile up.
            _mManyRectangles.Clear();
            // The background grid and the start marker appear only while EDITOR_SHOW_GRID is on.
            // The translucent red selection fill is drawn regardless.
            if (OeConfigFileEditor.EDITOR_SHOW_GRID)
            {
                DrawGrid(spriteBatch);
                DrawStartPosition(spriteBatch, delta);
            }
            if (IsSelecting())
            {
                OeDrawTool.DrawRectangle(spriteBatch, _mColorSelectionRectangle, float.MaxValue, _mRectangleSelection.x, _mRectangleSelection.y, _mRectangleSelection.width, _mRectangleSelection.height, 0f, false);
            }
            bool show_multi = OeInput.Instance().IsCtrlPressed();
            int size = OeConfigFile.ENGINE_TILE_SIZE;
            // Only one cursor overlay is drawn. A pending move wins, then an active selection,
            // then the clipboard border while Ctrl is held, and otherwise the single-cell outline.
            if (_mMoveTiles != null)
            {
                DrawTilesBorder(spriteBatch, _mMoveTiles);
                DrawMovingTiles(spriteBatch);
            }
            else
            {
                if (IsSelecting())
                {
                    // Snaps the pixel selection outward to whole cells. Example with size 16: a
                    // selection starting in column 1 whose right edge lies in column 3 gives a =
                    // 16 and width = 48 - 16 + 16 = 48, so columns 1 to 3 are outlined.
                    int a = GetGridX(_mRectangleSelection.x) * size;
                    int b = GetGridY(_mRectangleSelection.y) * size;
                    int width = (GetGridX(_mRectangleSelection.GetRight()) * size) - a + size;
                    int height = (GetGridY(_mRectangleSelection.GetBottom()) * size) - b + size;
                    OeDrawTool.DrawRectangleHollow(spriteBatch, OeColor.WHITE, float.MaxValue, a, b, width, height, 0f, false, 2);
                }
                else if (show_multi)
                {
                    // Copying tiles
                    if (_mCopyTiles != null)
                    {
                        DrawTilesBorder(spriteBatch, _mCopyTiles);
                    }
                }
                else
                {
                    DrawSingleSelectionSelectedTiles(spriteBatch);
                }
            }
            if (OeConfigFileEditor.EDITOR_DRAW_SHOW_GRID)
            {
                OeCamera curCamera = _mEditor.GetCamera();
                // Two extra cells cover the columns and rows that are only partly on screen,
                // because the first cell is floored to a tile boundary.
                int width2 = curCamera.GetScreenWidthInTiles() + 2;
                int height2 = curCamera.GetScreenHeightInTiles() + 2;
                for (int i = 0; i < width2; i++)
                {
                    for (int j = 0; j < height2; j++)
                    {
                        // Integer division snaps the camera's left edge down to a tile boundary,
                        // so tick marks line up with cells and not with the screen.
                        int real_x = ((curCamera.GetLeft() / size) * size) + (i * size);
                        int real_y = ((curCamera.GetTop() / size) * size) + (j * size);
                        // Cells outside the level's pixel size get no ticks. This also skips the
                        // negative positions that truncating division yields when the camera is
                        // left of or above the origin.
                        if ((real_x >= 0) && (real_y >= 0) && (real_x < _mEditor.GetLevelData().GetRealSizeX()) && (real_y < _mEditor.GetLevelData().GetRealSizeY()))
                        {
                            // When EDITOR_DRAW_GRID_BLACK is set the ticks are drawn white, and
                            // black otherwise.
                            OeColor color = OeConfigFileEditor.EDITOR_DRAW_GRID_BLACK? OeColor.WHITE : OeColor.BLACK;
                            // Each cell gets an L-shaped mark at its top-left corner: a 1 px line
                            // size/5 long in each direction. With size 16 that is 3 px, due to
                            // integer division.
                            _mManyRectangles.Add(new OeDrawRectangle(color, new Rectangle(real_x, real_y, size / 5, 1)));
                            _mManyRectangles.Add(new OeDrawRectangle(color, new Rectangle(real_x, real_y, 1, size / 5)));
                        }
                    }
                }
            }
            spriteBatch.DrawManyRectangle(float.MaxValue, _mManyRectangles);
        }

        public void DrawMovingTiles(OeSpriteBatch spriteBatch)
        {
            int size = OeConfigFile.ENGINE_TILE_SIZE;
            OeColor color = OeColor.BLACK;
            // A black rectangle behind the preview hides the tiles underneath. Unlike
            // DrawTilesBorder it is not clipped to the level's edge.
            OeDrawTool.DrawRectangle(spriteBatch, color, 100f, this.GetCurrentGridX() * size, this.GetCurrentGridY() * size, _mMoveTiles.GetLength(0) * size, _mMoveTiles.GetLength(1) * size, 0f, false);
            OeTextureWrapper tileset = GetLevelData().GetTilesetTexture();
            for (int i = 0; i < _mMoveTiles.GetLength(0); i++)
            {
                for (int j = 0; j < _mMoveTiles.GetLength(1); j++)
                {
                    // Each lifted tile is drawn at the cursor cell plus its offset in the buffer,
                    // so the whole block follows the mouse with its top-left on the cursor.
                    _mMoveTiles[i, j].DrawThis(spriteBatch, _mEditor.GetCamera(), (this.GetCurrentGridX() + i), (this.GetCurrentGridY() + j), GetLevelData(), true, tileset, _mEditor.GetMap().GetCollision());
                }
            }
        }

        /// <summary>
        /// Outlines a block at the cursor, trimmed to the part that falls inside the level. This is
        /// the same area that paste and drop write to.
        /// </summary>
        private void DrawTilesBorder(OeSpriteBatch spriteBatch, OeTile[,] tiles)
        {
            int size = OeConfigFile.ENGINE_TILE_SIZE;
            int x = this.GetCurrentGridX() * size;
            int y = this.GetCurrentGridY() * size;
            int width = tiles.GetLength(0) * size;
            int height = tiles.GetLength(1) * size;
            // How far the block sticks out past the level's right or bottom edge. Example with
            // size 16, level width 160 and a 4-wide block at column 8: 128 + 64 - 160 = 32, so the
            // width shrinks from 64 to 32 (two cells).
            int out_of_range_x = (x + width) - GetLevelData().GetRealSizeX();
            int out_of_range_y = (y + height) - GetLevelData().GetRealSizeY();
            if (out_of_range_x > 0)
            {
                width -= out_of_range_x;
            }
            if (out_of_range_y > 0)
            {
                height -= out_of_range_y;
            }
            OeDrawTool.DrawRectangleHollow(spriteBatch, OeColor.WHITE, float.MaxValue, x, y, width, height, 0f, false, 2);
        }

        public virtual void DrawHud(OeSpriteBatch spriteBatch)
        {
            // Uses the raw camera-adjusted mouse, so the HUD can show positions outside the level.
            // Division truncates toward zero, so x = -5 with size 16 shows tile 0, not -1.
            int real_mouse_x = (int)OeInput.Instance().GetCameraAdjustedMouseX(_mEditor.GetCamera());
            int real_mouse_y = (int)OeInput.Instance().GetCameraAdjustedMouseY(_mEditor.GetCamera());
            int size = OeConfigFile.ENGINE_TILE_SIZE;
            string tx = "|X-Tile:" + (real_mouse_x / size);
            string ty = "|Y-Tile:" + (real_mouse_y / size);
            string x = "|X:" + real_mouse_x;
            string y = "|Y:" + real_mouse_y;
            // The lock values are the mouse position snapped down to the start of its cell.
            // Example: x = 37 with size 16 gives 32.
            string xLock = "|X (Lock):" + ((real_mouse_x / size) * size);
            string yLock = "|Y (Lock):" + ((real_mouse_y / size) * size);
            string scale = "|Scale:" + _mEditor.GetCamera().mWorldZoom;
            string show_multi = "";
            string show_collision = "|Collision:" + OeConfigFileEditor.EDITOR_SHOW_COLLISION.ToString();
            string show_things = "|Thing:" + OeConfigFileEditor.EDITOR_SHOW_THINGS.ToString();
            string show_props = "|Prop:" + OeConfigFileEditor.EDITOR_SHOW_PROPS.ToString();
            string show_arrows = "";
            string show_grid = "|Grid:" + OeConfigFileEditor.EDITOR_SHOW_GRID.ToString();
            string show_32 = "|Tile:" + OeConfigFileEditor.EDITOR_SHOW_TILES.ToString();
            string status = this.GetStatus();
            // The number of cells the selection covers in each direction, from the exclusive end
            // minus the start; 0 with no selection.
            string select_x = "|Select X: " + (IsSelecting() ? (GetSelectionRectangleGridX2() - GetSelectionRectangleGridX1()) : 0);
            string select_y = "|Select Y: " + (IsSelecting() ? (GetSelectionRectangleGridY2() - GetSelectionRectangleGridY1()) : 0);
            // The auto-tiler value -1 is shown as Off; any other value is printed.
            string edgemode = "|Auto:" + (OeConfigFileEditor.EDITOR_AUTO_TILER == -1 ? "Off" : OeUtils.ToString(OeConfigFileEditor.EDITOR_AUTO_TILER));
            string fps = "|FPS:" + OeGame.FpsDraw;
            // A 24 px black strip across the bottom of the window, with all segments joined into
            // one line of text on top of it.
            OeDrawTool.DrawRectangle(spriteBatch, OeColor.BLACK, 1f, 0, OeGame.WindowClientBoundsHeight - 24, OeGame.WindowClientBoundsWidth, 24, 0f, false);
            spriteBatch.DrawString("editor", status + scale + select_x + select_y + tx + ty + x + y + xLock + yLock + show_multi + show_collision + show_things + show_props + show_arrows + show_grid + show_32 + edgemode + fps, OeColor.WHITE, 1f, 0f, OeGame.WindowClientBoundsHeight - 24);
        }

        public void DrawGrid(OeSpriteBatch spriteBatch)
        {
            // Every cell in the camera's range gets two rectangles: the outer colour over the
            // whole cell, then the inner colour inset by 1 px on each side. This leaves a 1 px
            // border where neighbouring cells meet.
            _mManyRectanglesGrid.Clear();
            int size = OeConfigFile.ENGINE_TILE_SIZE;
            OeCamera curCamera = _mEditor.GetCamera();
            for (int i = curCamera.GetX1(); i < curCamera.GetX2(GetLevelData()); i++)
            {
                for (int j = curCamera.GetY1(); j < curCamera.GetY2(GetLevelData()); j++)
                {
                    int THICK = 2;
                    _mManyRectanglesGrid.Add(new OeDrawRectangle(_mColorGridOutside, new Rectangle(i * size, j * size, size, size)));
                    _mManyRectanglesGrid.Add(new OeDrawRectangle(_mColorGridInside, new Rectangle((i * size) + ((int)((float)THICK / 2f)), (j * size) + ((int)((float)THICK / 2f)), size - THICK, size - THICK)));
                }
            }
            // Drawn at depth 0, while the selection, outlines and ticks use float.MaxValue.
            spriteBatch.DrawManyRectangle(0f, _mManyRectanglesGrid);
        }

        public void DrawStartPosition(OeSpriteBatch spriteBatch, double delta)
        {
            int size = OeConfigFile.ENGINE_TILE_SIZE;
            int height = size;
            int x = (int) GetLevelData().mData.mPlayerPosition.x;
            int y = (int) GetLevelData().mData.mPlayerPosition.y;
            // (-1, -1) marks a level with no start position, and nothing is drawn.
            // UpdateStartPosition stores the centre of a cell here.
            if ((x == -1) && (y == -1))
            {
                return;
            }
            OeDrawTool.DrawRectangle(spriteBatch, _mColorPlayer, 1f, x, y, size, height, 0f, true);
            spriteBatch.DrawString("editor", "START", OeColor.WHITE, 1f, x, y, OeAlign.CENTER, OeAlign.CENTER);
        }

        /// <summary>
        /// Default cursor: a 2 px white outline on the one cell under the clamped mouse. Subclasses
        /// can override it to show a larger brush.
        /// </summary>
        protected virtual void DrawSingleSelectionSelectedTiles(OeSpriteBatch spriteBatch)
        {
            int size = OeConfigFile.ENGINE_TILE_SIZE;
            OeDrawTool.DrawRectangleHollow(spriteBatch, OeColor.WHITE, float.MaxValue, GetCurrentGridX() * size, GetCurrentGridY() * size, size, size, 0f, false, 2);
        }

        /// <summary>
        /// The clamped mouse keeps the result a valid cell. Example with size 16 and level width
        /// 160: mouse x -30 clamps to 0 (column 0), and 500 clamps to 159 (column 9).
        /// </summary>
        public int GetCurrentGridX()
        {
            return GetGridX(GetRestrainedMouseX());
        }

        public int GetCurrentGridY()
        {
            return GetGridY(GetRestrainedMouseY());
        }

        public OeTile GetCurrentGridTile()
        {
            return GetLevelData().GetTile(GetCurrentGridX(), GetCurrentGridY());
        }

        /// <summary>
        /// The cast truncates toward zero, so pixels 0 to 15 map to cell 0 with size 16. Small
        /// negative values also map to 0.
        /// </summary>
        public int GetGridX(float x)
        {
            return (int)(x / ((float)OeConfigFile.ENGINE_TILE_SIZE));
        }

        public int GetGridY(float y)
        {
            return (int)(y / ((float)OeConfigFile.ENGINE_TILE_SIZE));
        }

        public OeTile GetGridTile(int x, int y)
        {
            return GetLevelData().GetTile(x, y);
        }

        public OeTile GetGridTileFromReal(float x, float y)
        {
            return GetLevelData().GetTile(GetGridX(x), GetGridY(y));
        }

        public OeLevel GetLevelData()
        {
            return _mEditor.GetLevelData();
        }

        /// <summary>
        /// Snapshots cells x1 to x2 - 1 and y1 to y2 - 1 (upper bounds exclusive). The pair (i, j)
        /// is where ApplyPatch will write them back.
        /// </summary>
        protected LevelPatch GetPatch(int x1, int x2, int y1, int y2, int i, int j)
        {
            return new LevelPatch(GetCloneOfTiles(x1, x2, y1, y2), i, j);
        }

        protected LevelPatch GetPatchSelectionRectangle()
        {
            return GetPatch(this.GetSelectionRectangleGridX1(), this.GetSelectionRectangleGridX2(), this.GetSelectionRectangleGridY1(), this.GetSelectionRectangleGridY2(), this.GetSelectionRectangleGridX1(), this.GetSelectionRectangleGridY1());
        }

        /// <summary>
        /// A 1x1 snapshot of the cell under the cursor, for tools that change one cell at a time.
        /// </summary>
        protected LevelPatch GetPatchSingleSelection()
        {
            return GetPatch(this.GetCurrentGridX(), this.GetCurrentGridX() + 1, this.GetCurrentGridY(), this.GetCurrentGridY() + 1, this.GetCurrentGridX(), this.GetCurrentGridY());
        }

        public OeRectangle GetSelectionRectangle()
        {
            return _mRectangleSelection;
        }

        protected int GetSelectionRectangleGridX1()
        {
            return GetGridX(_mRectangleSelection.x);
        }

        protected int GetSelectionRectangleGridX2()
        {
            // The +1 turns the cell holding the right edge into an exclusive bound, so an edge
            // inside column 3 makes the range end at 4.
            return (GetGridX(_mRectangleSelection.GetRight()) + 1);
        }

        protected int GetSelectionRectangleGridY1()
        {
            return GetGridX(_mRectangleSelection.y);
        }

        protected int GetSelectionRectangleGridY2()
        {
            return (GetGridX(_mRectangleSelection.GetBottom()) + 1);
        }

        public float GetRestrainedMouseX()
        {
            // Clamped to 0 through the last pixel of the level (size minus 1), so dividing by the
            // tile size can never give a column past the end.
            return OeMath.Min(OeMath.Max(GetUnrestrainedMouseX(), 0f), (float) (GetLevelData().GetRealSizeX() - 1));
        }

        public float GetRestrainedMouseY()
        {
            return OeMath.Min(OeMath.Max(GetUnrestrainedMouseY(), 0f), (float) (GetLevelData().GetRealSizeY() - 1));
        }

        public float GetUnrestrainedMouseX()
        {
            return OeInput.Instance().GetCameraAdjustedMouseX(_mEditor.GetCamera());
        }

        public float GetUnrestrainedMouseY()
        {
            return OeInput.Instance().GetCameraAdjustedMouseY(_mEditor.GetCamera());
        }

        public int GetUnrestrainedCurrentGridX()
        {
            return GetGridX(GetUnrestrainedMouseX());
        }

        public int GetUnrestrainedCurrentGridY()
        {
            return GetGridY(GetUnrestrainedMouseY());
        }

        /// <summary>
        /// -1 by default; subclasses can return a layer index instead.
        /// </summary>
        public virtual int GetPreferredLayer()
        {
            return -1;
        }

        /// <summary>
        /// Mode-specific text that DrawHud puts at the start of the status bar.
        /// </summary>
        public abstract string GetStatus();
        /// <summary>
        /// Clones the block [x1, x2) by [y1, y2) into a new array indexed from 0. Example: x1 = 4,
        /// x2 = 6 gives 2 columns, with cell 4 at index 0. Every cell in the range must exist in
        /// the level, because GetClone is called on each one.
        /// </summary>
        protected OeTile[,] GetCloneOfTiles(int x1, int x2, int y1, int y2)
        {
            OeTile[,] ae = new OeTile[x2 - x1, y2 - y1];
            int n1 = 0;
            int n2 = 0;
            for (int i = x1; i < x2; i++)
            {
                for (int j = y1; j < y2; j++)
                {
                    ae[n1, n2] = GetLevelData().GetTile(i, j).GetClone(false, null);
                    // n1 and n2 run parallel to i and j as zero-based array indices; n2 restarts
                    // at 0 for each new column.
                    n2++;
                }
                n2 = 0;
                n1++;
            }
            return ae;
        }

        public virtual void HandleCopy()
        {
            int n1 = 0;
            int n2 = 0;
            // The V tap is read once up front; paste below also needs Ctrl.
            bool bVPaste = OeInput.KEY_V.IsTapped();
            // Q mirrors the clipboard left-right and E top-bottom, only with no modifier held and
            // only once something has been copied.
            if (!OeInput.Instance().IsModifierPressed())
            {
                if (_mCopyTiles != null)
                {
                    if (OeInput.KEY_Q.IsTapped())
                    {
                        ReverseCopy(false);
                    }
                    else if (OeInput.KEY_E.IsTapped())
                    {
                        ReverseCopy(true);
                    }
                }
            }
            if (bVPaste && OeInput.Instance().IsCtrlPressed())
            {
                if (_mCopyTiles != null)
                {
                    int begin_x = GetCurrentGridX();
                    int begin_y = GetCurrentGridY();
                    // The paste is clipped to the grid size, so a block near the right or bottom
                    // edge writes only the part that fits. The before-snapshot covers exactly that
                    // clipped area.
                    int end_x = OeMath.Min((begin_x + _mCopyTiles.GetLength(0)), this.GetLevelData().GetGridSizeX());
                    int end_y = OeMath.Min((begin_y + _mCopyTiles.GetLength(1)), this.GetLevelData().GetGridSizeY());
                    _mPatch1 = GetPatch(begin_x, end_x, begin_y, end_y, begin_x, begin_y);
                    for (int i = begin_x; i < end_x; i++)
                    {
                        for (int j = begin_y; j < end_y; j++)
                        {
                            // Each paste clones the clipboard tile again, so the clipboard stays
                            // untouched for the next paste.
                            OeTile tile = _mCopyTiles[n1, n2].GetClone(true, this.GetLevelData().mTileData);
                            // Thing node positions are in world pixels, so they move by the
                            // paste's distance from the copy origin. Example with size 16: copied
                            // from column 2 and pasted at column 5 gives -((2 - 5) * 16) = +48 px.
                            OffsetNodes(tile.mArrayInstanceData, -((_mCopyNodeAnchor.x - begin_x) * OeConfigFile.ENGINE_TILE_SIZE), -((_mCopyNodeAnchor.y - begin_y) * OeConfigFile.ENGINE_TILE_SIZE));
                            // With everything selected for copying, the whole tile is replaced.
                            // Otherwise only the categories whose EDITOR_COPY_* flag is set are
                            // moved onto the existing tile, and the rest of it is kept.
                            if (OeConfigFileEditor.IsCopyingEverything())
                            {
                                this.GetLevelData().SetTile(i, j, tile);
                            }
                            else
                            {
                                OeTile old_tile = this.GetLevelData().GetTile(i, j);
                                if (old_tile != null)
                                {
                                    if (OeConfigFileEditor.EDITOR_COPY_COLLISION)
                                    {
                                        old_tile.mArrayCollision = tile.mArrayCollision;
                                    }
                                    if (OeConfigFileEditor.EDITOR_COPY_TILES)
                                    {
                                        if (!OeConfigFileEditor.EDITOR_COPY_LAYER_ONLY)
                                        {
                                            old_tile.mArrayDrawTiles = tile.mArrayDrawTiles;
                                        }
                                        else
                                        {
                                            // Layer-only paste writes one layer: the layer that
                                            // was current at copy time goes into the layer that is
                                            // current now.
                                            old_tile.mArrayDrawTiles[mCurrentLayer] = tile.mArrayDrawTiles[_mCurrentLayerAtTimeOfCopy];
                                        }
                                    }
                                    if (OeConfigFileEditor.EDITOR_COPY_THINGS)
                                    {
                                        old_tile.mArrayInstanceData = tile.mArrayInstanceData;
                                    }
                                    if (OeConfigFileEditor.EDITOR_COPY_PROPS)
                                    {
                                        old_tile.mArrayProps = tile.mArrayProps;
                                    }
                                }
                            }
                            n2++;
                        }
                        n2 = 0;
                        n1++;
                    }
                    _mPatch2 = GetPatch(begin_x, end_x, begin_y, end_y, begin_x, begin_y);
                    CheckPatch();
                    // The collision grid is rebuilt after the write, because pasted tiles may
                    // carry collision.
                    _mEditor.GetManager().GetLoadedMap().ResetCollisionGrid();
                }
            }
            // C alone copies an active selection. The anchor is kept for node offsets and the
            // copy-time layer for layer-only paste. The selection is then reset, but
            // HandleSelectionRectangle rebuilds it from a new anchor if Shift is still held.
            if (IsSelecting() && OeInput.KEY_C.IsTapped())
            {
                int width = GetSelectionRectangleGridX2() - GetSelectionRectangleGridX1();
                int height = GetSelectionRectangleGridY2() - GetSelectionRectangleGridY1();
                _mCopyTiles = new OeTile[width, height];
                int draw_start_x = GetSelectionRectangleGridX1();
                int draw_end_x = GetSelectionRectangleGridX2();
                int draw_start_y = GetSelectionRectangleGridY1();
                int draw_end_y = GetSelectionRectangleGridY2();
                // The copy anchor is in cells, unlike the pixel selection rectangle.
                _mCopyNodeAnchor.x = draw_start_x;
                _mCopyNodeAnchor.y = draw_start_y;
                for (int i = draw_start_x; i < draw_end_x; i++)
                {
                    for (int j = draw_start_y; j < draw_end_y; j++)
                    {
                        _mCopyTiles[n1, n2] = this.GetLevelData().GetTile(i, j).GetClone(false, null);
                        n2++;
                    }
                    n2 = 0;
                    n1++;
                }
                _mRectangleSelection.Reset();
                _mCurrentLayerAtTimeOfCopy = mCurrentLayer;
            }
        }

        public void HandleDeleteKey()
        {
            // Delete clears the cursor cell, or the whole selection when there is one. Only
            // categories whose EDITOR_DELETE_* flag is on are removed, and the change is undoable
            // through the snapshot pair.
            int begin_x = this.GetCurrentGridX();
            int end_x = begin_x + 1;
            int begin_y = this.GetCurrentGridY();
            int end_y = begin_y + 1;
            if (this.IsSelecting())
            {
                begin_x = this.GetSelectionRectangleGridX1();
                end_x = this.GetSelectionRectangleGridX2();
                begin_y = this.GetSelectionRectangleGridY1();
                end_y = this.GetSelectionRectangleGridY2();
            }
            _mPatch1 = GetPatch(begin_x, end_x, begin_y, end_y, begin_x, begin_y);
            for (int i = begin_x; i < end_x; i++)
            {
                for (int j = begin_y; j < end_y; j++)
                {
                    OeTile tile = GetGridTile(i, j);
                    if (OeConfigFileEditor.EDITOR_DELETE_COLLISION)
                    {
                        tile.DeleteCollision();
                    }
                    if (OeConfigFileEditor.EDITOR_DELETE_TILES)
                    {
                        tile.DeleteTiles();
                    }
                    if (OeConfigFileEditor.EDITOR_DELETE_THINGS)
                    {
                        // Things and props are cleared by emptying their lists directly, while
                        // collision and draw tiles go through the tile's own delete methods.
                        tile.mArrayInstanceData.Clear();
                    }
                    if (OeConfigFileEditor.EDITOR_DELETE_PROPS)
                    {
                        tile.mArrayProps.Clear();
                    }
                }
            }
            _mPatch2 = GetPatch(begin_x, end_x, begin_y, end_y, begin_x, begin_y);
            CheckPatch();
        }

        protected virtual void HandleKeyMovement()
        {
            int dx = 0;
            int dy = 0;
            int move_speed = OeConfigFileEditor.EDITOR_DRAW_MOVE_SPEED;
            // Later checks overwrite earlier ones. With W and S both held S wins, and with D and A
            // both held A wins, so opposite keys never cancel out.
            if (OeInput.KEY_W.IsPressed())
            {
                dy = -move_speed;
            }
            if (OeInput.KEY_D.IsPressed())
            {
                dx = move_speed;
            }
            if (OeInput.KEY_S.IsPressed())
            {
                dy = move_speed;
            }
            if (OeInput.KEY_A.IsPressed())
            {
                dx = -move_speed;
            }
            // Alt doubles the step. Example: a move speed of 8 becomes 16 px per frame in each
            // pressed direction.
            if (OeInput.Instance().IsAltPressed())
            {
                dx *= 2;
                dy *= 2;
            }
            _mEditor.GetCamera().Move(dx, dy);
            _mKeyMovement.x = dx;
            _mKeyMovement.y = dy;
        }

        /// <summary>
        /// A move takes two Alt taps. The first lifts the selection into _mMoveTiles and clears the
        /// chosen categories at the source. The second drops the block at the cursor. Each step
        /// records its own undo entry, so fully undoing a move takes two Ctrl+Z presses: the first
        /// restores the destination, the second the source.
        /// </summary>
        public void HandleMove()
        {
            int xx = 0;
            int yy = 0;
            if (_mMoveTiles == null)
            {
                if (this.IsSelecting() && OeInput.KEY_ALT.IsTapped())
                {
                    int width = this.GetSelectionRectangleGridX2() - this.GetSelectionRectangleGridX1();
                    int height = this.GetSelectionRectangleGridY2() - this.GetSelectionRectangleGridY1();
                    _mMoveTiles = new OeTile[width, height];
                    int x1 = this.GetSelectionRectangleGridX1();
                    int x2 = this.GetSelectionRectangleGridX2();
                    int y1 = this.GetSelectionRectangleGridY1();
                    int y2 = this.GetSelectionRectangleGridY2();
                    _mMoveNodeAnchor.x = x1;
                    _mMoveNodeAnchor.y = y1;
                    // Snapshot of the source region before anything in it is cleared.
                    _mPatch1 = GetPatch(x1, x2, y1, y2, x1, y1); // Save original data for adding patch.
                    for (int i = x1; i < x2; i++)
                    {
                        for (int j = y1; j < y2; j++)
                        {
                            // The buffer gets a clone made before the source tile is cleared
                            // below, so the lifted content survives the deletes.
                            _mMoveTiles[xx, yy] = GetLevelData().GetTile(i, j).GetClone(false, null, true);
                            OeTile cur = GetLevelData().GetTile(i, j);
                            if (OeConfigFileEditor.EDITOR_COPY_COLLISION)
                            {
                                cur.DeleteCollision();
                            }
                            if (OeConfigFileEditor.EDITOR_COPY_TILES)
                            {
                                if (!OeConfigFileEditor.EDITOR_COPY_LAYER_ONLY)
                                {
                                    cur.DeleteTiles();
                                }
                                else
                                {
                                    // Layer-only lift clears only the current layer at the source;
                                    // the other layers stay in place.
                                    cur.DeleteTiles(mCurrentLayer);
                                }
                            }
                            if (OeConfigFileEditor.EDITOR_COPY_THINGS)
                            {
                                cur.DeleteThings();
                            }
                            if (OeConfigFileEditor.EDITOR_COPY_PROPS)
                            {
                                cur.DeleteProps();
                            }
                            yy++;
                        }
                        yy = 0;
                        xx++;
                    }
                    _mPatch2 = GetPatch(x1, x2, y1, y2, x1, y1);
                    CheckPatch();
                    this._mEditor.GetManager().GetLoadedMap().ResetCollisionGrid();
                    // Returning here keeps the drop branch from running on the same Alt tap that
                    // started the move.
                    return;
                }
            }
            else if (OeInput.KEY_ALT.IsTapped())
            {
                int size = OeConfigFile.ENGINE_TILE_SIZE;
                int x1 = this.GetCurrentGridX();
                int y1 = this.GetCurrentGridY();
                // The drop is clipped to the grid like a paste; any part of the buffer past the
                // right or bottom edge is not written.
                int x2 = OeMath.Min(x1 + _mMoveTiles.GetLength(0), this.GetLevelData().GetGridSizeX());
                int y2 = OeMath.Min(y1 + _mMoveTiles.GetLength(1), this.GetLevelData().GetGridSizeY());

                // Camera triggers are moved by the same pixel offset as the block when their first
                // point lies in an area at the source origin. That area is as wide and tall as the
                // clipped drop. Camera data is not part of any LevelPatch, so Ctrl+Z does not move
                // it back.
                if (OeConfigFileEditor.EDITOR_COPY_CAMERAS)
                {
                    int move_anchor_x = (_mMoveNodeAnchor.x * size);
                    int move_anchor_y = (_mMoveNodeAnchor.y * size);
                    int x1_abs = (x1 * size);
                    int y1_abs = (y1 * size);
                    int x2_abs = (x2 * size);
                    int y2_abs = (y2 * size);
                    int width = (x2_abs - x1_abs);
                    int height = (y2_abs - y1_abs);

                    int move_x = x1_abs - move_anchor_x;
                    int move_y = y1_abs - move_anchor_y;

                    OeList<OeLevelCameraData> arrayCameras = this.GetLevelData().mData.mCameraData;

                    for (int i = 0; i < arrayCameras.Count; i++)
                    {
                        OeLevelCameraData d = arrayCameras[i];
                        if (OeRectangle.ContainsInclusiveUpperLeft(move_anchor_x, move_anchor_y, width, height, d.mVolumeTrigger.mPointOne.x, d.mVolumeTrigger.mPointOne.y))
                        {
                            d.Add(move_x, move_y);
                        }
                    }
                }

                // Snapshot of the destination region before the drop writes to it.
                _mPatch1 = GetPatch(x1, x2, y1, y2, x1, y1); // Save original data for adding patch.

                for (int i = x1; i < x2; i++)
                {
                    for (int j = y1; j < y2; j++)
                    {
                        OeTile dest_tile = GetLevelData().GetTile(i, j);
                        OeTile moving_tile = _mMoveTiles[xx, yy].GetClone(false, null);
                        // Node offset as in paste, measured from the lift origin to the drop cell.
                        // Example with size 16: lifted at row 1 and dropped at row 4 gives -((1 -
                        // 4) * 16) = +48 px.
                        OffsetNodes(moving_tile.mArrayInstanceData, -((_mMoveNodeAnchor.x - x1) * OeConfigFile.ENGINE_TILE_SIZE), -((_mMoveNodeAnchor.y - y1) * OeConfigFile.ENGINE_TILE_SIZE));
                        if (OeConfigFileEditor.EDITOR_COPY_COLLISION)
                        {
                            dest_tile.mArrayCollision = moving_tile.mArrayCollision;
                        }
                        if (OeConfigFileEditor.EDITOR_COPY_TILES)
                        {
                            if (!OeConfigFileEditor.EDITOR_COPY_LAYER_ONLY)
                            {
                                dest_tile.mArrayDrawTiles = moving_tile.mArrayDrawTiles;
                            }
                            else
                            {
                                // Layer-only drop takes the buffer's copy of the current layer,
                                // not the layer that was current when the block was lifted.
                                dest_tile.mArrayDrawTiles[mCurrentLayer] = moving_tile.mArrayDrawTiles[mCurrentLayer];
                            }
                        }
                        if (OeConfigFileEditor.EDITOR_COPY_THINGS)
                        {
                            dest_tile.mArrayInstanceData = moving_tile.mArrayInstanceData;
                        }
                        if (OeConfigFileEditor.EDITOR_COPY_PROPS)
                        {
                            dest_tile.mArrayProps = moving_tile.mArrayProps;
                        }
                        yy++;
                    }
                    yy = 0;
                    xx++;
                }
                _mPatch2 = GetPatch(x1, x2, y1, y2, x1, y1);
                CheckPatch();
                this._mEditor.GetManager().GetLoadedMap().ResetCollisionGrid();
                // Clearing the buffer ends the move, so the next Alt tap with a selection starts a
                // new lift.
                _mMoveTiles = null;
            }
        }

        /// <summary>
        /// Shifts every node of every thing in the list by the given pixel offset, changing the
        /// points in place.
        /// </summary>
        private void OffsetNodes(OeList<OeThingInstance> instance, int diffX, int diffY)
        {
            for (int i = 0; i < instance.Count; i++)
            {
                OeThingInstance cur = instance[i];
                OffsetNodesHelper(cur.mArrayNodePositions, diffX, diffY);
            }
        }

        private void OffsetNodesHelper(OeList<OePoint> nodes, int diffX, int diffY)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                OePoint cur = nodes[i];
                cur.Add(diffX, diffY);
            }
        }

        protected virtual void HandlePatches()
        {
            // Ctrl+Z writes the newest before-snapshot back into the level and drops it. There is
            // no redo, because ApplyPatch also empties the patch.
            if (_mArrayPatches.Count != 0)
            {
                if (OeInput.Instance().IsCtrlPressed() && OeInput.KEY_Z.IsTapped())
                {
                    _mArrayPatches[0].ApplyPatch(GetLevelData());
                    _mArrayPatches.RemoveAt(0);
                    _mEditor.GetManager().GetLoadedMap().ResetCollisionGrid();
                }
                // Only one oldest entry is removed per call. If several edits land in one frame,
                // the stack can go above 100 for a few frames before it shrinks back.
                if (_mArrayPatches.Count > 100)
                {
                    _mArrayPatches.RemoveAt(_mArrayPatches.Count - 1);
                }
            }
        }

        public void HandleReverseCopy()
        {
        }

        private void HandleSpacebarHingeMovement()
        {
            // The anchor is captured only on the first frame Space is held. It stays fixed after
            // that, so scrolling speed depends on how far the mouse is from where Space went down.
            if (OeInput.KEY_SPACE.IsPressed())
            {
                if (!_mIsSpaceBarMovement)
                {
                    _mMovementSpaceBarAnchor.x = OeInput.Instance().GetMouseX();
                    _mMovementSpaceBarAnchor.y = OeInput.Instance().GetMouseY();
                }
                _mIsSpaceBarMovement = true;
            }
            else
            {
                _mIsSpaceBarMovement = false;
            }
            if (_mIsSpaceBarMovement)
            {
                float move_x = OeInput.Instance().GetMouseX() - _mMovementSpaceBarAnchor.x;
                float move_y = OeInput.Instance().GetMouseY() - _mMovementSpaceBarAnchor.y;
                // A 15 px dead zone around the anchor. Beyond it the speed is the distance minus
                // 15. Example: 55 px to the right gives 40, so the camera moves -20 px per frame
                // (halved and in the opposite direction).
                int MOVEMENT_THRESHOLD = 15;
                if (OeMath.Abs(move_x) < MOVEMENT_THRESHOLD)
                {
                    move_x = 0;
                }
                else if (move_x > MOVEMENT_THRESHOLD)
                {
                    move_x -= MOVEMENT_THRESHOLD;
                }
                else
                {
                    move_x += MOVEMENT_THRESHOLD;
                }
                if (OeMath.Abs(move_y) < MOVEMENT_THRESHOLD)
                {
                    move_y = 0;
                }
                else if (move_y > MOVEMENT_THRESHOLD)
                {
                    move_y -= MOVEMENT_THRESHOLD;
                }
                else
                {
                    move_y += MOVEMENT_THRESHOLD;
                }
                // Halved and negated, so the camera moves opposite to the mouse's offset.
                _mEditor.GetCamera().Move(-move_x / 2f, -move_y / 2f);
            }
        }

        protected void HandleSelectionRectangle()
        {
            if (OeInput.Instance().IsShiftPressed())
            {
                // Clamped to the level, so the selection can never reach outside the map.
                int catch_valid_x = (int)GetRestrainedMouseX();
                int catch_valid_y = (int)GetRestrainedMouseY();

                // A zero rectangle means a new drag, so the anchor is taken at the current mouse
                // position.
                if (_mRectangleSelection.IsZero())
                {
                    _mSelectionRectangleAnchor.x = catch_valid_x;
                    _mSelectionRectangleAnchor.y = catch_valid_y;
                }

                // The rectangle's corner is the smaller of anchor and mouse on each axis and its
                // size is the absolute difference, so dragging up or left works the same as down
                // or right.
                if (catch_valid_x < _mSelectionRectangleAnchor.x)
                {
                    _mRectangleSelection.x = catch_valid_x;
                }
                else
                {
                    _mRectangleSelection.x = _mSelectionRectangleAnchor.x;
                }
                if (catch_valid_y < _mSelectionRectangleAnchor.y)
                {
                    _mRectangleSelection.y = catch_valid_y;
                }
                else
                {
                    _mRectangleSelection.y = _mSelectionRectangleAnchor.y;
                }
                _mRectangleSelection.width = OeMath.Abs(catch_valid_x - _mSelectionRectangleAnchor.x);
                _mRectangleSelection.height = OeMath.Abs(catch_valid_y - _mSelectionRectangleAnchor.y);
            }
            else
            {
                // Releasing Shift drops the selection, so copy, lift and delete then fall back to
                // the single cursor cell.
                _mRectangleSelection.Reset();
            }
        }

        public void HandleTab()
        {
            // Each Tab tap moves one step through a three-state cycle. State 0 turns tile info and
            // tick marks on with the black flag set, state 1 keeps both on with the flag cleared,
            // and state 2 turns both off. The counter then wraps back to 0.
            if (OeInput.KEY_TAB.IsTapped())
            {
                if (_mTabState == 0)
                {
                    OeConfigFileEditor.EDITOR_SHOW_TILE_INFO = true;
                    OeConfigFileEditor.EDITOR_DRAW_SHOW_GRID = true;
                    OeConfigFileEditor.EDITOR_DRAW_GRID_BLACK = true;
                }
                else if (_mTabState == 1)
                {
                    OeConfigFileEditor.EDITOR_SHOW_TILE_INFO = true;
                    OeConfigFileEditor.EDITOR_DRAW_SHOW_GRID = true;
                    OeConfigFileEditor.EDITOR_DRAW_GRID_BLACK = false;
                }
                else if (_mTabState == 2)
                {
                    OeConfigFileEditor.EDITOR_SHOW_TILE_INFO = false;
                    OeConfigFileEditor.EDITOR_DRAW_SHOW_GRID = false;
                }
                _mTabState++;
                if (_mTabState > 2)
                {
                    _mTabState = 0;
                }
            }
        }

        /// <summary>
        /// A zero rectangle means no selection. A Shift press that has not yet moved selects the
        /// cell under the cursor.
        /// </summary>
        public bool IsSelecting()
        {
            return (!_mRectangleSelection.IsZero());
        }

        public abstract void JustChangedToThisPart();

        public virtual void JustLoadedMap()
        {
        }

        /// <summary>
        /// The hooks below are empty by default and are called from Update when their key or button
        /// fires. Subclasses override only what they need.
        /// </summary>
        protected virtual void LeftClickPress()
        {
        }

        protected virtual void LeftClickTap()
        {
        }

        protected virtual void LeftDoubleClick()
        {
        }

        protected virtual void MouseWheelChanged(bool up)
        {
        }

        protected virtual void OneTapped()
        {
        }

        protected virtual void TwoTapped()
        {
        }

        protected virtual void ThreeTapped()
        {
        }

        protected virtual void FourTapped()
        {
        }

        protected virtual void FiveTapped()
        {
        }

        protected virtual void SixTapped()
        {
        }

        protected virtual void SevenTapped()
        {
        }

        protected virtual void EightTapped()
        {
        }

        protected virtual void NineTapped()
        {
        }

        protected virtual void ZeroTapped()
        {
        }

        protected virtual void RightClickPress()
        {
        }

        protected virtual void RightClickTap()
        {
        }

        protected virtual void RightDoubleClick()
        {
        }

        public virtual void Save()
        {
        }

        public void ReverseCopy(bool isFlipY)
        {
            // Builds the mirrored clipboard in a new array and swaps it in at the end, so no cell
            // is read after it has already been overwritten. Requires a non-null clipboard;
            // HandleCopy checks that before calling.
            OeTile[,] testTiles = new OeTile[_mCopyTiles.GetLength(0), _mCopyTiles.GetLength(1)];

            int xLength = _mCopyTiles.GetLength(0);
            int yLength = _mCopyTiles.GetLength(1);

            for (int i = 0; i < xLength; i++)
            {
                for (int j = 0; j < yLength; j++)
                {
                    // Mirror index. Example: with 3 columns, column 0 takes column 2, 1 takes 1,
                    // and 2 takes 0. The row is mirrored the same way when isFlipY is true.
                    int indexX = xLength - 1 - i;
                    int indexY = yLength - 1 - j;
                    if (!isFlipY)
                    {
                        testTiles[i, j] = _mCopyTiles[indexX, j].GetClone(true, GetLevelData().mTileData);
                    }
                    else
                    {
                        testTiles[i, j] = _mCopyTiles[i, indexY].GetClone(true, GetLevelData().mTileData);
                    }
                    // Mirroring a single draw tile means toggling its flip flag on the mirrored
                    // axis. It also swaps quarter turns, 90 and 270, because a mirror reverses the
                    // direction of rotation; 0 and 180 are left as they are.
                    foreach (OeDrawTile drawTile in testTiles[i, j].mArrayDrawTiles)
                    {
                        if (!isFlipY)
                        {
                            drawTile.mFlipX = !drawTile.mFlipX;
                        }
                        else
                        {
                            drawTile.mFlipY = !drawTile.mFlipY;
                        }
                        if (drawTile.mRotation == 90)
                        {
                            drawTile.mRotation = 270;
                        }
                        else if (drawTile.mRotation == 270)
                        {
                            drawTile.mRotation = 90;
                        }
                    }
                }
            }
            _mCopyTiles = testTiles;
        }

        public void UpdateStartPosition()
        {
            // Home puts the start position at the centre of the cursor cell. Example with size 16:
            // cell (3, 2) gives (56, 40).
            if (OeInput.KEY_HOME.IsTapped())
            {
                int size = OeConfigFile.ENGINE_TILE_SIZE;
                int x = (this.GetCurrentGridX() * size) + (size / 2);
                int y = (this.GetCurrentGridY() * size) + (size / 2);
                GetLevelData().mData.mPlayerPosition.x = x;
                GetLevelData().mData.mPlayerPosition.y = y;
            }
        }

        public virtual void Update()
        {
            // Camera scrolling and zoom run before the edit handlers, so the cursor cell they read
            // already includes this frame's camera change. The selection is updated after copy and
            // lift, so those see the rectangle as it stood at the end of the last frame.
            this.UpdateStartPosition();
            HandleKeyMovement();
            HandleSpacebarHingeMovement();
            HandleZoom();
            this.HandleMove();
            this.HandleCopy();
            this.HandlePatches();
            HandleSelectionRectangle();
            HandleColumnsAndRows();
            if (OeInput.KEY_ONE.IsTapped())
            {
                OneTapped();
            }
            if (OeInput.KEY_TWO.IsTapped())
            {
                TwoTapped();
            }
            if (OeInput.KEY_THREE.IsTapped())
            {
                ThreeTapped();
            }
            if (OeInput.KEY_FOUR.IsTapped())
            {
                FourTapped();
            }
            if (OeInput.KEY_FIVE.IsTapped())
            {
                FiveTapped();
            }
            if (OeInput.KEY_SIX.IsTapped())
            {
                SixTapped();
            }
            if (OeInput.KEY_SEVEN.IsTapped())
            {
                SevenTapped();
            }
            if (OeInput.KEY_EIGHT.IsTapped())
            {
                EightTapped();
            }
            if (OeInput.KEY_NINE.IsTapped())
            {
                NineTapped();
            }
            if (OeInput.KEY_ZERO.IsTapped())
            {
                ZeroTapped();
            }
            if (OeInput.MOUSE_LEFT_CLICK.IsTapped())
            {
                LeftClickTap();
            }
            if (OeInput.MOUSE_LEFT_CLICK.IsPressed())
            {
                LeftClickPress();
            }
            if (OeInput.MOUSE_LEFT_CLICK.IsDoubleTapped())
            {
                LeftDoubleClick();
            }
            if (OeInput.MOUSE_RIGHT_CLICK.IsTapped())
            {
                RightClickTap();
            }
            if (OeInput.MOUSE_RIGHT_CLICK.IsPressed())
            {
                RightClickPress();
            }
            if (OeInput.MOUSE_RIGHT_CLICK.IsDoubleTapped())
            {
                RightDoubleClick();
            }
            if (OeInput.KEY_DELETE.IsTapped())
            {
                HandleDeleteKey();
            }
            // The wheel hook fires even when Ctrl is held, so a zoom scroll in HandleZoom also
            // reaches MouseWheelChanged.
            if (OeInput.Instance().JustScrolledDown())
            {
                MouseWheelChanged(false);
            }
            if (OeInput.Instance().JustScrolledUp())
            {
                MouseWheelChanged(true);
            }
        }

        private void HandleZoom()
        {
            OeCamera cur_camera = _mEditor.GetCamera();
            bool control_pressed = OeInput.Instance().IsCtrlPressed();
            int editor_zoom_win_click_add = 5;
            // & binds tighter than ||, so this reads as (scroll down with Ctrl) or the subtract
            // key; the add branch below works the same way.
            if (OeInput.Instance().JustScrolledDown() & control_pressed || OeInput.KEY_SUBTRACT.IsTapped())
            {
                mEditorZoom += editor_zoom_win_click_add;
            }
            else if (OeInput.Instance().JustScrolledUp() & control_pressed || OeInput.KEY_ADD.IsTapped())
            {
                mEditorZoom -= editor_zoom_win_click_add;
                // The floor of 5 keeps camera zoom at 0.05 or more. There is no upper limit on the
                // increasing side.
                if (mEditorZoom < 5)
                {
                    mEditorZoom = 5;
                }
            }
            cur_camera.mWorldZoom = mEditorZoom / 100f;
        }

        /// <summary>
        /// One undo step: a rectangular block of tiles plus the grid cell where its top-left corner
        /// goes back.
        /// </summary>
        public class LevelPatch
        {
            private int _mBeginX;
            private int _mBeginY;
            private OeTile[,] _mTiles;

            public LevelPatch(OeTile[,] tiles, int i, int j)
            {
                _mTiles = tiles;
                _mBeginX = i;
                _mBeginY = j;
            }

            /// <summary>
            /// Two patches are equal only if they have the same origin, the same size, and every
            /// pair of tiles at the same index compares equal.
            /// </summary>
            public bool IsEqualTo(LevelPatch patch)
            {
                if ((_mBeginX != patch._mBeginX) || (_mBeginY != patch._mBeginY))
                {
                    return false;
                }
                if ((_mTiles.GetLength(0) != patch._mTiles.GetLength(0)) || (_mTiles.GetLength(1) != patch._mTiles.GetLength(1)))
                {
                    return false;
                }
                for (int i = 0; i < _mTiles.GetLength(0); i++)
                {
                    for (int j = 0; j < _mTiles.GetLength(1); j++)
                    {
                        if (!_mTiles[i, j].IsEqualTo(patch._mTiles[i, j]))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }

            /// <summary>
            /// Writes each stored tile back at its cell, then empties the patch, so it can be
            /// applied only once. Afterwards GetX and GetY return -1 and GetTiles returns null.
            /// </summary>
            public void ApplyPatch(OeLevel levelData)
            {
                int n1 = 0;
                int n2 = 0;
                for (int i = _mBeginX; i < _mBeginX + _mTiles.GetLength(0); i++)
                {
                    for (int j = _mBeginY; j < _mBeginY + _mTiles.GetLength(1); j++)
                    {
                        levelData.SetTile(i, j, _mTiles[n1, n2]);
                        n2++;
                    }
                    n2 = 0;
                    n1++;
                }
                _mBeginX = -1;
                _mBeginY = -1;
                _mTiles = null;
            }

            public OeTile[,] GetTiles()
            {
                return _mTiles;
            }

            public int GetX()
            {
                return _mBeginX;
            }

            public int GetY()
            {
                return _mBeginY;
            }
        }
    }
}
