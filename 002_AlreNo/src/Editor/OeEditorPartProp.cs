/*
 * Provides the level editor mode that places, picks up and deletes prop instances on grid tiles. A
 * brush instance follows the prop chosen with the mouse wheel or the selector window. Update keeps
 * the brush valid and applies the flip, rotate and offset keys to whatever GetPropInstance
 * returns, and Draw previews that instance at the tile corner under the mouse. A left click drops
 * the brush or the held prop through FillTile, or, in select mode with empty hands, lifts the prop
 * under the cursor out of its tile. A right click deletes one prop under the cursor or clears a
 * selection rectangle. Each edit is recorded for undo, either with _mPatch1/_mPatch2 snapshots
 * followed by CheckPatch, or with AddPatch for a single tile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlreNo.Core;
using AlreNo.Editor;
using AlreNo.Input;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Utils;
using AlreNo.Collections;
using AlreNo.Gui;

namespace AlreNo.Editor
{
    class OeEditorPartProp : OeEditorPart
    {
        public const String KEY_WINDOW_PROP_SELECTOR = "Prop Selector";
        private String _mCurrentMode;
        /// <summary>
        /// Index into OePropManager's prop array. SetCurrentProp stores it without a range check,
        /// and RefreshPropInstanceName indexes the array with it directly.
        /// </summary>
        private int _mCurrentProp;
        /// <summary>
        /// Prop lifted out of a tile in select mode, or null when nothing is held. GetPropInstance
        /// returns it while select mode is on.
        /// </summary>
        private OePropInstance _mSelectedPropInstance;
        /// <summary>
        /// The brush used in create mode. FillTile stores this object itself in the tile and then
        /// replaces the field with a clone from getClone.
        /// </summary>
        private OePropInstance _mCurrentPropInstance;
        /// <summary>
        /// When true, Update zeroes the offsets so props sit on the tile origin. FourTapped toggles
        /// it.
        /// </summary>
        private bool _mSnap;
        /// <summary>
        /// Static, so the mode is shared by every instance and readable through IsSelectMode. Each
        /// constructor call resets it to false.
        /// </summary>
        private static bool _mIsSelectMode;

        public OeEditorPartProp(OeEditor editor)
            : base(editor)
        {
            _mIsSelectMode = false;
            _mSnap = true;
            _mCurrentPropInstance = new OePropInstance();
        }

        public override void CreateWindows()
        {
            base.CreateWindows();
            var props = OePropManager.Instance().GetPropArray();

            // With no props there is nothing to list, and props[_mCurrentProp] below would index
            // an empty list.
            if (props.Count == 0)
            {
                return;
            }

            if (OeGui.StartWindow(KEY_WINDOW_PROP_SELECTOR,
                        500, 600, true))
            {
                return;
            }
            
            // The list opens with the current prop preselected. Its callback goes through
            // SetCurrentProp, so the brush name follows the choice.
            OeGui.List(props, 0, 0, 500, 600, null, props[_mCurrentProp], list =>
            {
                SetCurrentProp(list.GetSelectedIndex());
            });
            
            OeGui.EndWindow();
        }

        public override void Update()
        {
            // Cleared every frame, so the mode label shows only while 2 or 3 is held down.
            _mCurrentMode = "";

            /* Are we going into select mode? */
            if (OeInput.KEY_ONE.IsTapped()) {
                _mIsSelectMode = !_mIsSelectMode;
            }

            /* Depth or scale mode? */
            if (OeInput.KEY_TWO.IsPressed()) {
                _mCurrentMode = "|DEPTH MODE|";
            }
            else if (OeInput.KEY_THREE.IsPressed()) {
                _mCurrentMode = "|SCALE MODE|";
            }

            // MAKE SURE WE HAVE A PROP
            if (!_mCurrentPropInstance.IsPropValid()) {
                // An invalid brush first takes the current prop; if still invalid it is advanced
                // one prop, and when the index is already at the end NextProp leaves it.
                if (_mCurrentProp < OePropManager.Instance().GetPropArray().Count) {
                    RefreshPropInstanceName();
                }
                if (!_mCurrentPropInstance.IsPropValid()) {
                    NextProp(1);
                }
            }

            /* Call base class */
            base.Update();

            float x = OeInput.Instance().GetCameraAdjustedMouseX(_mEditor.GetCamera());
            float y = OeInput.Instance().GetCameraAdjustedMouseY(_mEditor.GetCamera());
            // For example, with a tile size of 32, a mouse x of 70 gives an unsnapped offset of 70
            // % 32 = 6 below.
            int tileSize = OeConfigFile.ENGINE_TILE_SIZE;

            OePropInstance instance = GetPropInstance();

            /* FLIP */
            if (instance != null) {
                if (!OeInput.Instance().IsModifierPressed()) {
                    if (OeInput.KEY_Z.IsTapped()) {
                        instance.mFlipX = !instance.mFlipX;
                    }

                    if (OeInput.KEY_X.IsTapped()) {
                        instance.mFlipY = !instance.mFlipY;
                    }

                    if (OeInput.KEY_R.IsTapped()) {
                        // The cast drops any fraction. The steps run 0, 90, 180, 270, 360; the
                        // next press gives 450, which is over 360, so it resets to 0.
                        int rotation = (int)instance.mRotation;
                        rotation += 90;
                        if (rotation > 360) {
                            rotation = 0;
                        }
                        instance.mRotation = rotation;
                    }
                }

                // Runs every frame whether or not a modifier is held, so turning off snap makes
                // the offset follow the mouse continuously.
                if (_mSnap) {
                    instance.mOffsetX = 0;
                    instance.mOffsetY = 0;
                }
                else {
                    instance.mOffsetX = x % tileSize;
                    instance.mOffsetY = y % tileSize;
                }
            }
        }

        public override void DrawHud(OeSpriteBatch spriteBatch)
        {
            base.DrawHud(spriteBatch);
        }

        public override void Draw(OeSpriteBatch spriteBatch, double delta)
        {
            base.Draw(spriteBatch, delta);

            /* Show select mode */
            if (_mIsSelectMode) {
                GetLevelData().DrawProps(spriteBatch, _mEditor.GetCamera(), true);
            }

            float x = OeInput.Instance().GetCameraAdjustedMouseX(_mEditor.GetCamera());
            float y = OeInput.Instance().GetCameraAdjustedMouseY(_mEditor.GetCamera());
            int tileSize = OeConfigFile.ENGINE_TILE_SIZE;

            // Floors the mouse position to the tile corner for the preview. For example, x = 70
            // with tile 32 gives patchX 2.18, then 2 * 32 = 64.
            float patchX = x / tileSize;
            float patchY = y / tileSize;
            x = ((int)(patchX)) * tileSize;
            y = ((int)(patchY)) * tileSize;

            OePropInstance propInstance = GetPropInstance();
            if (propInstance != null && propInstance.IsPropValid()) {
                propInstance.Draw(spriteBatch, x, y);
            }
        }

        protected override void LeftClickTap()
        {
            // Drops a prop in create mode or when a prop is already held. Otherwise it tries to
            // pick one up under the cursor.
            if (!_mIsSelectMode || _mSelectedPropInstance != null)
            {
                // Snapshots just the clicked tile before and after FillTile, so CheckPatch can
                // compare the two.
                _mPatch1 = GetPatchSingleSelection();
                FillTile(GetCurrentGridTile());
                _mPatch2 = GetPatchSingleSelection();
            }
            else
            {
                int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
                var ld = GetLevelData();

                OeCamera camera = _mEditor.GetCamera();
                int x1 = camera.GetX1();
                int x2 = camera.GetX2(ld);
                int y1 = camera.GetY1();
                int y2 = camera.GetY2(ld);

                // Snapshots the whole visible area, since the pickup may come from any tile in
                // view. If nothing is hit, CheckPatch receives before and after snapshots of an
                // unchanged view.
                _mPatch1 = GetPatch(x1, x2, y1, y2, x1, y1);

                for (int x = x1; x < x2; x++)
                {
                    for (int y = y1; y < y2; y++)
                    {
                        var array = GetGridTile(x, y).mArrayProps;
                        for (int i = 0; i < array.Count; i++)
                        {
                            OePropInstance instance = array[i];
                            // The hit test places each prop's rectangle relative to its tile's
                            // pixel origin. The first match in scan order wins: x outer, y inner,
                            // then list order.
                            if (OeRectangle.Contains(instance.GetRectangleLeft(x * tileSize), instance.GetRectangleTop(y * tileSize), instance.GetWidth(), instance.GetHeight(), (int)GetRestrainedMouseX(), (int)GetRestrainedMouseY()))
                            {
                                // Picking up a prop records its tile as an undo step before
                                // RemoveAt and returns at once; dropping the held prop through
                                // FillTile records a second step.
                                AddPatch(GetPatch(x, x + 1, y, y + 1, x, y));
                                _mSelectedPropInstance = array.RemoveAt(i);
                                return;
                            }
                        }
                    }
                }

                _mPatch2 = GetPatch(x1, x2, y1, y2, x1, y1);
            }

            /* CHECK PATCH */
            CheckPatch();
        }

        protected override void RightClickTap()
        {
            OeLevel levelData = GetLevelData();
            OeCamera camera = _mEditor.GetCamera();

            int tileSize = OeConfigFile.ENGINE_TILE_SIZE;

            // Without a selection rectangle, only the first prop under the cursor is deleted,
            // found by the same scan as LeftClickTap. If nothing is hit, the method returns
            // without CheckPatch.
            if (!IsSelecting())
            {
                for (int x = camera.GetX1(); x < camera.GetX2(levelData); x++)
                {
                    for (int y = camera.GetY1(); y < camera.GetY2(levelData); y++)
                    {
                        var array = GetGridTile(x, y).mArrayProps;
                        for (int z = 0; z < array.Count; z++)
                        {
                            OePropInstance instance = array[z];
                            if (OeRectangle.Contains(instance.GetRectangleLeft(x * tileSize), instance.GetRectangleTop(y * tileSize), instance.GetWidth(), instance.GetHeight(), (int)GetRestrainedMouseX(), (int)GetRestrainedMouseY()))
                            {
                                AddPatch(GetPatch(x, x + 1, y, y + 1, x, y));
                                array.RemoveAt(z);
                                return;
                            }
                        }
                    }
                }
                return;
            }
            else
            {
                // With a selection rectangle, every prop in it is cleared. The loops treat x2 and
                // y2 as exclusive.
                int x1 = GetSelectionRectangleGridX1();
                int x2 = GetSelectionRectangleGridX2();
                int y1 = GetSelectionRectangleGridY1();
                int y2 = GetSelectionRectangleGridY2();
                _mPatch1 = GetPatch(x1, x2, y1, y2, x1, y1);

                for (int x = x1; x < x2; x++)
                {
                    for (int y = y1; y < y2; y++)
                    {
                        GetGridTile(x, y).mArrayProps.Clear();
                    }
                }

                _mPatch2 = GetPatch(x1, x2, y1, y2, x1, y1);
            }

            CheckPatch();
        }

        /// <summary>
        /// In select mode, the held prop is put back into the tile and the hand is emptied. In
        /// create mode, the brush object goes into the tile and a fresh clone becomes the brush, so
        /// later edits do not reach the placed object.
        /// </summary>
        public void FillTile(OeTile tile)
        {
            if (_mIsSelectMode)
            {
                tile.mArrayProps.Add(_mSelectedPropInstance);
                _mSelectedPropInstance = null;
                return;
            }

            if (_mCurrentPropInstance.IsPropValid())
            {
                tile.mArrayProps.Add(_mCurrentPropInstance);
                _mCurrentPropInstance = _mCurrentPropInstance.getClone();
            }
        }

        /// <summary>
        /// Clears every prop in the tile without recording any undo patch.
        /// </summary>
        public void UnfillTile(int x, int y)
        {
            GetGridTile(x, y).mArrayProps.Clear();
        }

        protected override void MouseWheelChanged(bool up)
        {
            /* Ignore with control pressed */
            if (OeInput.Instance().IsCtrlPressed())
            {
                return;
            }
            
            // Turns the wheel direction into a step of +1 or -1.
            int val = 1;
            if (!up) {
                val = -1;
            }

            OePropInstance propInstance = GetPropInstance();
            if (propInstance != null) {
                if (OeInput.KEY_TWO.IsPressed()) {
                    // Depth moves in steps of 0.05 and is rounded to hundredths before clamping to
                    // 0..1. For example, 0.98 + 0.05 = 1.03 is clamped to 1.0.
                    propInstance.mDepth += val * 0.05f;
                    propInstance.mDepth = OeMath.RoundToHundredths(propInstance.mDepth);

                    if (propInstance.mDepth < 0.0f) {
                        propInstance.mDepth = 0.0f;
                    }

                    if (propInstance.mDepth > 1.0f) {
                        propInstance.mDepth = 1.0f;
                    }
                }
                else if (OeInput.KEY_THREE.IsPressed()) {
                    // Scale moves in steps of 0.1 and is rounded to tenths. Unlike depth, it has
                    // no bounds.
                    propInstance.mScale += val * 0.1f;
                    propInstance.mScale = OeMath.RoundToTenths(propInstance.mScale);
                }
                else if (!_mIsSelectMode) {
                    if (val == 1) {
                        NextProp(1);
                    }
                    else {
                        NextProp(-1);
                    }
                }
            }

        }

        /// <summary>
        /// Stops at both ends instead of wrapping. For example, with 5 props and the index at 4, 4
        /// + 1 = 5 is rejected and the index stays at 4.
        /// </summary>
        private void NextProp(int direction) {
            OeList<OeProp> props = OePropManager.Instance().GetPropArray();
            int i = _mCurrentProp;
            i += direction;

            // NOT VALID?
            if (i >= props.Count && direction == 1 || i < 0 && direction == -1) {
                return;
            }

            // NO BIG DEAL
            _mCurrentProp = i;
            RefreshPropInstanceName();
        }

        /// <summary>
        /// The brush records only the prop's file name. Any change of prop reaches the brush
        /// through this method.
        /// </summary>
        public void RefreshPropInstanceName() {
            OeList<OeProp> props = OePropManager.Instance().GetPropArray();
            OeProp prop = props[_mCurrentProp];
            _mCurrentPropInstance.mName = prop.GetFileName();
        }

        protected override void FourTapped()
        {
            _mSnap = !_mSnap;
        }

        protected override void FiveTapped()
        {
            // Restores default depth, rotation and scale. Flips and offsets are left unchanged.
            if (GetPropInstance() != null)
            {
                GetPropInstance().mDepth = 1.0f;
                GetPropInstance().mRotation = 0.0f;
                GetPropInstance().mScale = 1.0f;
            }
        }

        /// <summary>
        /// The mode always appears in the status. The prop details are added only when
        /// GetPropInstance is not null, so select mode with empty hands shows just the mode.
        /// </summary>
        public override string GetStatus()
        {
            String s;
            if (_mIsSelectMode)
            {
                s = "|MODE=SELECT";
            }
            else
            {
                s = "|MODE=CREATE";
            }

            OePropInstance instance = GetPropInstance();
            
            if (instance != null)
            {
                return s + _mCurrentMode + "|Prop=" + instance.GetProp() + "|Rotation=" + instance.mRotation + "|Depth=" + instance.mDepth + "|Scale: " + instance.mScale + "|Flip X=" + instance.mFlipX.ToString() + "|Flip Y=" + instance.mFlipY.ToString() + "|Snap=" + _mSnap.ToString();
            }

            return s;
        }

        /// <summary>
        /// In select mode this returns null until a prop is picked up, which is why callers check
        /// for null.
        /// </summary>
        public OePropInstance GetPropInstance()
        {
            if (!_mIsSelectMode)
            {
                return _mCurrentPropInstance;
            }
            return _mSelectedPropInstance;
        }

        public static bool IsSelectMode()
        {
            return _mIsSelectMode;
        }

        public void SetCurrentProp(int index)
        {
            this._mCurrentProp = index;
            RefreshPropInstanceName();
        }

        /// <summary>
        /// Entering this part turns off the collision overlay and turns on prop drawing in the
        /// editor config.
        /// </summary>
        public override void JustChangedToThisPart()
        {
            OeConfigFileEditor.EDITOR_SHOW_COLLISION = false;
            OeConfigFileEditor.EDITOR_SHOW_PROPS = true;
        }
    }
}
