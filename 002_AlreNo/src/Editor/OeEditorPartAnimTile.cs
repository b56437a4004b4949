/*
 * Places animated tiles on one layer of the level grid, either at the cursor's grid cell or across
 * the current selection rectangle. Update reads keys that set a shared rotation and flip state.
 * DrawHud previews the picker's chosen animation at the mouse with that transform. Left and right
 * clicks both go through OperationHelper, which bounds the cell range, snapshots it, writes or
 * resets the cells in Operation, then snapshots again. The target layer comes from the number
 * keys.
 */
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Gui;
using AlreNo.Input;
using AlreNo.LevelData;
using AlreNo.Utils;
using System.Linq;

namespace AlreNo.Editor
{
    class OeEditorPartAnimTile : OeEditorPart
    {
        /// <summary>
        /// Transform applied both to the HUD preview and to every tile Operation writes; cleared by
        /// the minus key and whenever this part becomes active.
        /// </summary>
        private bool _mFlipX;
        private bool _mFlipY;
        private int _mRotation;

        /// <summary>
        /// Picker owned by this part; its current anim tile is what gets placed, and with none
        /// picked a left click does nothing.
        /// </summary>
        private OeWindowAnimTilePicker _mAnimTilePicker;

        public OeEditorPartAnimTile(OeEditor engine)
            :
            base(engine)
        {
            _mAnimTilePicker = new OeWindowAnimTilePicker();
        }

        public override void CreateWindows()
        {
            base.CreateWindows();

            _mAnimTilePicker.Update();

            OeGui.StartWindow(_mAnimTilePicker, _mAnimTilePicker.mBounds.width, _mAnimTilePicker.mBounds.height, true);
            OeGui.EndWindow();
        }

        public override void Update()
        {
            // Transform keys act only while no modifier key is held; base.Update runs either way.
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
                    // Rotation cycles 0, 90, 180, 270: a tap at 270 gives 360, which exceeds 270
                    // and wraps to 0.
                    _mRotation += 90;
                    if (_mRotation > 270)
                    {
                        _mRotation = 0;
                    }
                }
            }
            base.Update();
        }

        public override void DrawHud(OeSpriteBatch spriteBatch)
        {
            base.DrawHud(spriteBatch);

            OeWindowAnimTilePicker picker = GetWindowAnimTilePicker();
            if (picker.GetAnimTile() != null)
            {
                // Preview is drawn at the raw mouse position, not snapped to the grid, with the
                // same rotation and flips a click would store.
                picker.GetAnimTile().Draw(spriteBatch, OeColor.WHITE, 1, OeInput.Instance().GetMouseX(), OeInput.Instance().GetMouseY(), _mRotation, _mFlipX, _mFlipY);
            }
        }
        private OeWindowAnimTilePicker GetWindowAnimTilePicker()
        {
            return _mAnimTilePicker;
        }

        protected override void LeftClickPress()
        {
            OperationHelper(false, false);
        }
        private void OperationHelper(bool reset, bool resetAll)
        {
            // Placing needs the picker's file name in Operation, so with no tile picked it stops
            // here; resets need no tile and go on.
            if (GetWindowAnimTilePicker().GetAnimTile() == null && !reset && !resetAll)
            {
                return;
            }
            // The range is half-open, with x2 and y2 exclusive: a single cell at grid (3,5) gives
            // x1=3, y1=5, x2=4, y2=6, so exactly that cell is touched.
            int x1 = 0, y1 = 0, x2 = 0, y2 = 0;
            if (!IsSelecting())
            {
                x1 = GetCurrentGridX();
                y1 = GetCurrentGridY();
                x2 = x1 + 1;
                y2 = y1 + 1;
            }
            else
            {
                x1 = GetSelectionRectangleGridX1();
                y1 = GetSelectionRectangleGridY1();
                x2 = GetSelectionRectangleGridX2();
                y2 = GetSelectionRectangleGridY2();
            }
            // Only the exclusive upper bounds are clamped, so a selection running past the grid's
            // far edges stops at the last column or row.
            x2 = OeMath.Min(x2, GetLevelData().GetGridSizeX());
            y2 = OeMath.Min(y2, GetLevelData().GetGridSizeY());
            // Snapshots of the same region are taken into _mPatch1 before and _mPatch2 after the
            // edit, then CheckPatch is called with both in place.
            _mPatch1 = GetPatch(x1, x2, y1, y2, x1, y1);
            Operation(x1, x2, y1, y2, reset, resetAll);
            _mPatch2 = GetPatch(x1, x2, y1, y2, x1, y1);
            CheckPatch();
        }
        private void Operation(int x1, int x2, int y1, int y2, bool resetTile, bool resetAll)
        {
            for (int i = x1; i < x2; i++)
            {
                for (int j = y1; j < y2; j++)
                {
                    // Each cell holds one draw tile per layer; only the element at mCurrentLayer
                    // is changed unless resetAll resets every layer of the cell.
                    OeDrawTile[] tile = GetLevelData().GetTile(i, j).mArrayDrawTiles;

                    if (resetAll)
                    {
                        for (int k = 0; k < tile.Length; k++)
                        {
                            tile[k].Reset();
                        }
                    }
                    else
                    {
                        if (resetTile)
                        {
                            tile[mCurrentLayer].Reset();
                        }
                        else
                        {
                            // Transform is written before the animation is loaded, so every cell
                            // in the range gets the same animation and orientation.
                            tile[mCurrentLayer].mRotation = _mRotation;
                            tile[mCurrentLayer].mFlipX = _mFlipX;
                            tile[mCurrentLayer].mFlipY = _mFlipY;

                            tile[mCurrentLayer].LoadAnimation(GetWindowAnimTilePicker().GetAnimTile().GetFileName());
                        }
                    }
                }
            }
        }
        protected override void RightClickPress()
        {
            OperationHelper(true, false);
        }

        public int GetCurrentLayer()
        {
            return mCurrentLayer;
        }
        /// <summary>
        /// Number keys choose the edited layer: 1 to 9 map to layers 0 to 8, and 0 maps to layer 9.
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
            string animName = "";
            OeWindowAnimTilePicker re = GetWindowAnimTilePicker();
            if (re.GetAnimTile() != null)
            {
                animName = re.GetAnimTile().GetFileName();
            }
            // Depth is read from the level's layer data at mCurrentLayer, so that array needs an
            // entry for the chosen layer.
            return "|Name=" + animName
                + "|Layer=" + mCurrentLayer
                + "|Depth=" + GetLevelData().mData.mLayerData[mCurrentLayer].mDepth
                + "|Rotation=" + _mRotation
                + "|FlipX=" + _mFlipX.ToString()
                + "|FlipY=" + _mFlipY.ToString();
        }
        public override int GetPreferredLayer()
        {
            return mCurrentLayer;
        }

        public override void JustChangedToThisPart()
        {
            // Entering this part hides collision, shows tiles and clears the transform so placing
            // starts unrotated and unflipped.
            OeConfigFileEditor.EDITOR_SHOW_COLLISION = false;
            OeConfigFileEditor.EDITOR_SHOW_TILES = true;

            _mFlipX = false;
            _mFlipY = false;
            _mRotation = 0;
        }
    }
}
