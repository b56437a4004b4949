/*
 * Edits the level's camera regions, each holding a trigger rectangle and a bounds rectangle stored
 * as two corner points. Every frame, Update lets the mouse move or resize the selected camera's
 * rectangles, select with a left click and delete with a middle click, unless a rectangle is
 * half-created; a right click places the next unset corner. These steps share the selected camera
 * and the drag fields, which Draw also reads to show transition links and a drag cursor.
 * CreateWindows adds a property editor for the selected camera and a list for choosing one.
 */
using AlreNo.Collections;
using AlreNo.Core;
using AlreNo.Globals;
using AlreNo.Gui;
using AlreNo.Input;
using AlreNo.LevelData;
using AlreNo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AlreNo.Editor
{
    class OeEditorPartCamera : OeEditorPart
    {
        /// <summary>
        /// Keys under which the selector list and the property editor windows are opened.
        /// </summary>
        public const string KEY_WINDOW_CAMERA_SELECTOR = "Cam Selector";
        public const string KEY_WINDOW_CAMERA_DATA = "Cam Data";

        /// <summary>
        /// Pixel tolerance for grabbing a rectangle's edge when dragging and for hitting a corner
        /// point when selecting.
        /// </summary>
        public int MOUSE_LENIENCY = 10;

        private OeLevelCameraData _mSelectedCameraData;
        /// <summary>
        /// Rectangle that a left-button press drags: set while the button is up and the mouse is
        /// over the selected camera's trigger or bounds, kept while the button stays down, null
        /// otherwise.
        /// </summary>
        private OePointRectangle _mDragRectangle;
        /// <summary>
        /// Copies of the grabbed rectangle's first corner and of the mouse position at the grab, so
        /// a move can add the mouse delta to the starting corner.
        /// </summary>
        private OePoint _mDragRectangleAnchor, _mDragRectangleAnchorMouse;
        /// <summary>
        /// Sides a drag changes: -1 on an axis moves mPointOne's coordinate, 1 moves mPointTwo's, 0
        /// leaves that axis alone, and both 0 moves the whole rectangle.
        /// </summary>
        private OePoint _mDragDirection;
        
        /// <summary>
        /// True between placing a rectangle's first and second corner with right clicks; while set,
        /// Update skips dragging, selecting and deleting so the half-built camera stays selected.
        /// </summary>
        private bool _mIsCreating;

        public OeEditorPartCamera(OeEditor editor)
            :
            base(editor)
        {
            // These points are allocated once and then overwritten through CopyFrom, Set or field
            // writes on each grab.
            _mDragRectangleAnchor = new OePoint();
            _mDragRectangleAnchorMouse = new OePoint();
            _mDragDirection = new OePoint();
        }

        public override void CreateWindows()
        {
            base.CreateWindows();

            CreateCameraDataWindow();
            CreateCameraSelectorWindow();
        }
        public void CreateCameraDataWindow()
        {
            // Nothing is shown when no camera is selected.
            if (_mSelectedCameraData == null)
            {
                return;
            }
            if (OeGui.StartWindow(KEY_WINDOW_CAMERA_DATA, 200, 960, true))
            {
                return;
            }
            // Checkboxes are bound by ref and write straight into the selected camera; text boxes
            // write back only through their callbacks.
            OeGui.CheckBox("Dual X?", 10, 10, ref _mSelectedCameraData.mIsDualX);
            OeGui.CheckBox("Dual Y?", 10, 40, ref _mSelectedCameraData.mIsDualY);

            OeGui.Label("Direction X", 10, 80);
            // Integer fields are shown through OeUtils.ToString and parsed back with
            // OeUtils.TryParseInt when the text changes.
            OeGui.TextBox(10, 100, 175, 25, OeUtils.ToString(_mSelectedCameraData.mDirectionX), (text) =>
            {
                _mSelectedCameraData.mDirectionX = OeUtils.TryParseInt(text);
            });
            OeGui.Label("Direction Y", 10, 140);
            OeGui.TextBox(10, 160, 175, 25, OeUtils.ToString(_mSelectedCameraData.mDirectionY), (text) =>
            {
                _mSelectedCameraData.mDirectionY = OeUtils.TryParseInt(text);
            });

            OeGui.CheckBox("Up Frozen?", 10, 200, ref _mSelectedCameraData.mIsUpFrozen);
            OeGui.CheckBox("Right Frozen?", 10, 230, ref _mSelectedCameraData.mIsRightFrozen);
            OeGui.CheckBox("Down Frozen?", 10, 260, ref _mSelectedCameraData.mIsDownFrozen);
            OeGui.CheckBox("Left Frozen?", 10, 290, ref _mSelectedCameraData.mIsLeftFrozen);
            OeGui.CheckBox("Is Permanent?", 10, 320, ref _mSelectedCameraData.mIsPermanent);
            OeGui.Label("Script", 10, 360);
            OeGui.TextBox(10, 380, 175, 25, _mSelectedCameraData.mScript, (text) =>
            {
                // The script name is stored upper-cased whatever case is typed.
                _mSelectedCameraData.mScript = text.ToUpperInvariant();
            });

            OeGui.Label("ID", 10, 420);
            // The ID box has no callback, so its value is shown but typing there changes nothing.
            OeGui.TextBox(10, 440, 175, 25, OeUtils.ToString(_mSelectedCameraData.mId), null);

            OeGui.CheckBox("Is Transition?", 10, 480, ref _mSelectedCameraData.mIsTransition);
            OeGui.CheckBox("Is Transition X?", 10, 520, ref _mSelectedCameraData.mIsTransitionX);
            OeGui.CheckBox("Is Transition Y?", 10, 560, ref _mSelectedCameraData.mIsTransitionY);

            OeGui.Label("Transition From", 10, 600);
            OeGui.TextBox(10, 620, 175, 25, OeUtils.ToString(_mSelectedCameraData.mNumberTransitionFrom), (text) =>
                {
                    _mSelectedCameraData.mNumberTransitionFrom = OeUtils.TryParseInt(text);
                });
            OeGui.Label("Transition To", 10, 660);
            OeGui.TextBox(10, 680, 175, 25, OeUtils.ToString(_mSelectedCameraData.mNumberTransitionTo), (text) =>
                {
                    _mSelectedCameraData.mNumberTransitionTo = OeUtils.TryParseInt(text);
                });
            // Four free-form string slots follow below the transition fields, starting at y 720.
            AddCameraData(_mSelectedCameraData, 10, 720, 4);

            OeGui.EndWindow();
        }

        public void AddCameraData(OeLevelCameraData data, int beginX, int beginY, int amount)
        {
            for (int i = 0; i < amount; i++)
            {
                // Slots are 50 pixels apart: with beginY 720 the labels sit at 720, 770, 820 and
                // 870, each text box 20 pixels under its label.
                int y = beginY + i * 50;
                AddCameraDataHelper(data, beginX, y, i);
            }
        }
        public void AddCameraDataHelper(OeLevelCameraData data, int x, int y, int number)
        {
            // Label text comes from the engine config by slot number, and the callback writes the
            // same index of mStringData, so data needs at least amount entries.
            OeGui.Label(OeConfigFile.GetEditorCameraData(number), x, y);
            OeGui.TextBox(x, y+20, 175, 25, data.mStringData[number], (text) =>
                {
                    data.mStringData[number] = text;
                });
        }

        public void CreateCameraSelectorWindow()
        {
            OeList<OeLevelCameraData> arr = GetCameraArray();
            // With no cameras in the level the selector window is not opened.
            if (arr.Count == 0)
            {
                return;
            }
            if (OeGui.StartWindow(KEY_WINDOW_CAMERA_SELECTOR, 500, 200, true))
            {
                return;
            }
            // Choosing a row makes that camera the selection and moves the editor camera to the
            // first corner of its trigger rectangle.
            OeGui.List(arr, 0, 0, 500, 200, null, GetCameraData(), (list) =>
            {
                int index = list.GetSelectedIndex();
                OeLevelCameraData data = GetCameraArray()[index];
                SetCameraData(data);
                GetCamera().SetPosition(data.mVolumeTrigger.mPointOne.x, data.mVolumeTrigger.mPointOne.y);
            });

            OeGui.EndWindow();
        }
        
        public override void DrawHud(OeSpriteBatch spriteBatch)
        {
            base.DrawHud(spriteBatch);
        }
        public override void Update()
        {
            base.Update();
            // The camera overlay is forced on every frame while this part is active, after the
            // base update.
            OeConfigFileEditor.EDITOR_SHOW_CAMERA = true;

            int tileSize = OeConfigFile.ENGINE_TILE_SIZE;

            bool mouseLeftClickPressed = OeInput.MOUSE_LEFT_CLICK.IsPressed();
            bool mouseLeftClickTapped = OeInput.MOUSE_LEFT_CLICK.IsTapped();
            bool mouseRightClickTapped = OeInput.MOUSE_RIGHT_CLICK.IsTapped();
            bool mouseMiddleClickTapped = OeInput.MOUSE_MIDDLE_CLICK.IsTapped();

            int mouseX = (int)GetUnrestrainedMouseX();
            int mouseY = (int)GetUnrestrainedMouseY();

            // Dragging runs before selection, and selection runs only when no drag rectangle is
            // set, so a left click on the selected camera's rectangle starts a drag instead of
            // choosing another camera.
            if (!_mIsCreating)
            {
                HandleCameraDrag(mouseLeftClickPressed, tileSize, mouseX, mouseY);
                if (_mDragRectangle == null)
                {
                    HandleCameraTouching(mouseLeftClickTapped, mouseX, mouseY);
                }
                HandleCameraDeleting(mouseMiddleClickTapped);
            }
            // Right-click creation runs even while _mIsCreating is set, which is how a rectangle's
            // second corner gets placed.
            HandleCreateRectangles(mouseRightClickTapped, tileSize, mouseX, mouseY);
        }
        public OeCamera GetCamera()
        {
            return _mEditor.GetCamera();
        }
        private void HandleCameraTouching(bool mouseLeftClickTapped, int mouseX, int mouseY)
        {
            // Hits are tried in three passes, first match winning: triggers of transition cameras,
            // then triggers of any camera, then bounds rectangles; within a pass the earlier
            // camera in the list wins.
            if (mouseLeftClickTapped)
            {
                OeList<OeLevelCameraData> arr = GetCameraArray();

                for (int i = 0; i < arr.Count; i++)
                {
                    if (HandleCameraTouchingHelper(mouseX, mouseY, arr[i], true, true))
                    {
                        return;
                    }
                }
                for (int i = 0; i < arr.Count; i++)
                {
                    if (HandleCameraTouchingHelper(mouseX, mouseY, arr[i], true, false))
                    {
                        return;
                    }
                }
                for (int i = 0; i < arr.Count; i++)
                {
                    if (HandleCameraTouchingHelper(mouseX, mouseY, arr[i], false, false))
                    {
                        return;
                    }
                }
                // A left click that hits no camera clears the selection.
                SetCameraData(null);
            }
        }
        public bool HandleCameraTouchingHelper(int mouseX, int mouseY, OeLevelCameraData data, bool isTrigger, bool isTransitionOnly)
        {
            // In the transition-only pass, cameras that are not transitions are passed over.
            if (!data.mIsTransition && isTransitionOnly)
            {
                return false;
            }
            OePointRectangle rect = (isTrigger ? data.mVolumeTrigger : data.mVolumeBounds);
            if (OeRectangle.Contains(rect.GetRectangle(), mouseX, mouseY))
            {
                SetCameraData(data);
                return true;
            }
            else
            {
                // Outside the rectangle the click still counts if a corner lies in a
                // MOUSE_LENIENCY-wide box starting half that size before the mouse, about 5 pixels
                // either way on each axis; mPointTwo is tested first.
                for (int i = 0; i < 2; i++)
                {
                    OePoint point = i == 0 ? rect.mPointTwo : rect.mPointOne;
                    if (OeRectangle.Contains(mouseX - MOUSE_LENIENCY / 2, mouseY - MOUSE_LENIENCY / 2, MOUSE_LENIENCY, MOUSE_LENIENCY, point.x, point.y))
                    {
                        SetCameraData(data);
                        return true;
                    }
                }
            }
            return false;
        }
        public OeList<OeLevelCameraData> GetCameraArray()
        {
            return GetLevelData().mData.mCameraData;
        }
        private void HandleCreateRectangles(bool mouseRightClickTapped, int tileSize, int mouseX, int mouseY)
        {
            if (mouseRightClickTapped)
            {
                // A right click with no selection starts a new camera, selected at once and added
                // to the level list below once a corner is placed.
                if (GetCameraData() == null)
                {
                    OeLevelCameraData data = new OeLevelCameraData(GetLevelData().mData.mCameraData);
                    SetCameraData(data);
                }

                OePoint point = null;
                // The first corner still at the -1 sentinel is filled, in the order trigger first
                // point, trigger second point, bounds first point, bounds second point, so four
                // right clicks build a camera; _mIsCreating is true only between the two corners
                // of each rectangle.
                if (GetCameraData().mVolumeTrigger.mPointOne.IsNegativeOne())
                {
                    _mIsCreating = true;
                    point = GetCameraData().mVolumeTrigger.mPointOne;
                }
                else if (GetCameraData().mVolumeTrigger.mPointTwo.IsNegativeOne())
                {
                    _mIsCreating = false;
                    point = GetCameraData().mVolumeTrigger.mPointTwo;
                }
                else if (GetCameraData().mVolumeBounds.mPointOne.IsNegativeOne())
                {
                    _mIsCreating = true;
                    point = GetCameraData().mVolumeBounds.mPointOne;
                }
                else if (GetCameraData().mVolumeBounds.mPointTwo.IsNegativeOne())
                {
                    _mIsCreating = false;
                    point = GetCameraData().mVolumeBounds.mPointTwo;
                }
                if (point != null)
                {
                    // Corners snap to the tile grid: grid cell 5 with tile size 16 stores 80.
                    point.x = this.GetUnrestrainedCurrentGridX() * tileSize;
                    point.y = this.GetUnrestrainedCurrentGridY() * tileSize;

                    // Added by reference only if not already in the list, so later corners of the
                    // same camera do not add it twice.
                    if (!GetLevelData().mData.mCameraData.ContainsReference(GetCameraData()))
                    {
                        GetLevelData().mData.mCameraData.Add(GetCameraData());
                    }
                }
                else
                {
                    // All four corners are already set: nothing is placed and creation mode ends.
                    _mIsCreating = false;
                }
            }
        }
        private bool HandleHelper(OePointRectangle pointRectangle, int tileSize, int mouseX, int mouseY)
        {
            bool did = false;
            // A 1x1 rectangle at the mouse tests for a hit; on a hit this rectangle becomes the
            // drag target, with its first corner and the mouse saved as anchors.
            if (OeRectangle.Intersects(pointRectangle.GetRectangle(), mouseX, mouseY, 1, 1))
            {
                did = true;

                _mDragRectangle = pointRectangle;
                _mDragRectangleAnchor.CopyFrom(pointRectangle.mPointOne);

                _mDragRectangleAnchorMouse.Set(mouseX, mouseY);
                
                // Each axis becomes -1 near mPointOne's coordinate and 1 near mPointTwo's, within
                // MOUSE_LENIENCY; the mPointTwo checks come last, so they win when both sides are
                // that close.
                if (OeMath.Abs(pointRectangle.mPointOne.x - mouseX) < MOUSE_LENIENCY)
                {
                    _mDragDirection.x = -1;
                }
                if (OeMath.Abs(pointRectangle.mPointOne.y - mouseY) < MOUSE_LENIENCY)
                {
                    _mDragDirection.y = -1;
                }
                if (OeMath.Abs(pointRectangle.mPointTwo.x - mouseX) < MOUSE_LENIENCY)
                {
                    _mDragDirection.x = 1;
                }
                if (OeMath.Abs(pointRectangle.mPointTwo.y - mouseY) < MOUSE_LENIENCY)
                {
                    _mDragDirection.y = 1;
                }
            }
            return did;
        }
        private void HandleCameraDrag(bool mouseLeftClickPressed, int tileSize, int mouseX, int mouseY)
        {
            if (mouseLeftClickPressed)
            {
                if (_mDragRectangle != null)
                {
                    // Both directions 0 means the grab was in the interior, so the whole rectangle
                    // moves and keeps its width and height.
                    if(_mDragDirection.x == 0 && _mDragDirection.y == 0)
                    {
                        OeRectangle rect = _mDragRectangle.GetRectangle();
                        int preserveWidth = rect.width;
                        int preserveHeight = rect.height;

                        int dx = mouseX- _mDragRectangleAnchorMouse.x;
                        int dy = mouseY- _mDragRectangleAnchorMouse.y;
                        int x = _mDragRectangleAnchor.x + dx;
                        int y = _mDragRectangleAnchor.y + dy;

                        // New first corner is anchor plus mouse delta, floored to a tile multiple
                        // by integer division: tile 16, anchor x 32, grab at mouse x 40, mouse now
                        // 75 gives dx 35, x 67, stored 64, and mPointTwo.x becomes 64 plus the
                        // kept width.
                        _mDragRectangle.mPointOne.x = x / tileSize * tileSize;
                        _mDragRectangle.mPointOne.y = y / tileSize * tileSize;

                        _mDragRectangle.mPointTwo.x = _mDragRectangle.mPointOne.x+ preserveWidth;
                        _mDragRectangle.mPointTwo.y = _mDragRectangle.mPointOne.y+ preserveHeight;
                        
                        return;
                    }
                    else
                    {
                        // Edge or corner grab: only the grabbed sides follow the mouse, each
                        // snapped down to a tile multiple, and the other sides stay put.
                        if(_mDragDirection.x == -1)
                        {
                            _mDragRectangle.mPointOne.x = mouseX / tileSize * tileSize;
                        }
                        else if(_mDragDirection.x == 1)
                        {
                            _mDragRectangle.mPointTwo.x = mouseX / tileSize * tileSize;
                        }
                        if (_mDragDirection.y == -1)
                        {
                            _mDragRectangle.mPointOne.y = mouseY / tileSize * tileSize;
                        }
                        else if(_mDragDirection.y == 1)
                        {
                            _mDragRectangle.mPointTwo.y = mouseY / tileSize * tileSize;
                        }
                        return;
                    }
                }
            }
            else
            {
                // With the button up, drag state is cleared and rebuilt from the current hover, so
                // the next press drags whichever rectangle of the selected camera is under the
                // mouse.
                _mDragRectangle = null;
                _mDragDirection.x = 0;
                _mDragDirection.y = 0;
                OeLevelCameraData data = GetCameraData();
                if (data != null)
                {
                    // The trigger takes priority; bounds are tested only when the mouse is not
                    // over the trigger.
                    if (!HandleHelper(data.mVolumeTrigger, tileSize, mouseX, mouseY))
                    {
                        HandleHelper(data.mVolumeBounds, tileSize, mouseX, mouseY);
                    }
                }
            }
        }
        private void HandleCameraDeleting(bool mouseMiddleClickTapped)
        {
            if (mouseMiddleClickTapped)
            {
                if(GetCameraData() != null)
                {
                    OeList<OeLevelCameraData> arr = GetLevelData().mData.mCameraData;
                    // The count is read once before the loop, and the loop leaves right after
                    // RemoveAt, so the shortened list is never indexed.
                    for (int i = arr.Count, b = 0; b < i; b++)
                    {
                        OeLevelCameraData data = arr[b];
                        // Matched by reference against the selected camera.
                        if (GetCameraData() == data)
                        {
                            // Deleting takes two steps: if the camera has bounds, a middle click
                            // resets them to -1 and keeps it selected; a middle click on a
                            // selected camera without bounds removes it from the level.
                            if (!data.mVolumeBounds.IsNegativeOne())
                            {
                                data.mVolumeBounds.SetToNegativeOne();
                                return;
                            }
                            else
                            {
                                arr.RemoveAt(b);
                                SetCameraData(null);
                            }
                            break;
                        }
                    }
                    // Reached after a removal or when the selection is not in the list; either way
                    // the selection is cleared.
                    SetCameraData(null);
                }
            }
        }

        public OeLevelCameraData GetCameraData()
        {
            return _mSelectedCameraData;
        }
        public void SetCameraData(OeLevelCameraData data)
        {
            _mSelectedCameraData = data;
        }

        public override void Draw(OeSpriteBatch spriteBatch, double delta)
        {
            base.Draw(spriteBatch, delta);

            OeLevelCameraData data = GetCameraData();
            if (data != null)
            {
                data.Draw(spriteBatch, true, true);

                // For a transition camera, lines run from the centre of its trigger to the trigger
                // centres of cameras whose mId matches mNumberTransitionTo in red or
                // mNumberTransitionFrom in blue; -1 in either field draws no line for it.
                if (data.mIsTransition)
                {
                    OeRectangle rectSelf = data.mVolumeTrigger.GetRectangle();
                    float startX = rectSelf.GetCenterX();
                    float startY = rectSelf.GetCenterY();

                    OeList<OeLevelCameraData> arr = GetCameraArray();
                    for (int i = 0; i < arr.Count; i++)
                    {
                        OeLevelCameraData aData = arr[i];

                        if (data.mNumberTransitionTo != -1)
                        {
                            if (aData.mId == data.mNumberTransitionTo)
                            {
                                OeRectangle rect = aData.mVolumeTrigger.GetRectangle();
                                OeDrawTool.DrawLine(spriteBatch, OeColor.RED, 1, 1, startX, startY, rect.GetCenterX(), rect.GetCenterY());
                            }
                        }
                        if (data.mNumberTransitionFrom != -1)
                        {
                            if (aData.mId == data.mNumberTransitionFrom)
                            {
                                OeRectangle rect2 = aData.mVolumeTrigger.GetRectangle();
                                OeDrawTool.DrawLine(spriteBatch, OeColor.BLUE, 1, 1, startX, startY, rect2.GetCenterX(), rect2.GetCenterY());
                            }
                        }
                    }
                }

                // Cursor feedback for the pending drag, drawn whenever _mDragRectangle is set,
                // which includes hovering before the button goes down.
                if (_mDragRectangle != null)
                {
                    int currentMouseX = (int)GetUnrestrainedMouseX();
                    int currentMouseY = (int)GetUnrestrainedMouseY();
                    int length = 30;
                    int body = length / 2;

                    OeColor color = OeColor.WHITE;

                    // Move: a hollow 30-pixel square centred on the mouse.
                    if (_mDragDirection.x == 0 && _mDragDirection.y == 0)
                    {
                        OeDrawTool.DrawRectangleHollow(spriteBatch, color, 1, currentMouseX - body, currentMouseY - body, length, length);
                    }
                    else
                    {
                        int thickness = 4;
                        // Corner grab: two 30-pixel arms from the mouse pointing against the
                        // direction signs, e.g. (-1,-1) draws arms toward +x and +y.
                        if (_mDragDirection.x == -1 && _mDragDirection.y == -1)
                        {
                            OeDrawTool.DrawLine(spriteBatch, color, 1, thickness, currentMouseX, currentMouseY, currentMouseX + length, currentMouseY);
                            OeDrawTool.DrawLine(spriteBatch, color, 1, thickness, currentMouseX, currentMouseY, currentMouseX, currentMouseY + length);
                        }
                        else if (_mDragDirection.x == 1 && _mDragDirection.y == -1)
                        {
                            OeDrawTool.DrawLine(spriteBatch, color, 1, thickness, currentMouseX, currentMouseY, currentMouseX - length, currentMouseY);
                            OeDrawTool.DrawLine(spriteBatch, color, 1, thickness, currentMouseX, currentMouseY, currentMouseX, currentMouseY + length);
                        }
                        else if (_mDragDirection.x == 1 && _mDragDirection.y == 1)
                        {
                            OeDrawTool.DrawLine(spriteBatch, color, 1, thickness, currentMouseX, currentMouseY, currentMouseX - length, currentMouseY);
                            OeDrawTool.DrawLine(spriteBatch, color, 1, thickness, currentMouseX, currentMouseY, currentMouseX, currentMouseY - length);
                        }
                        else if (_mDragDirection.x == -1 && _mDragDirection.y == 1)
                        {
                            OeDrawTool.DrawLine(spriteBatch, color, 1, thickness, currentMouseX, currentMouseY, currentMouseX + length, currentMouseY);
                            OeDrawTool.DrawLine(spriteBatch, color, 1, thickness, currentMouseX, currentMouseY, currentMouseX, currentMouseY - length);
                        }
                        else if (_mDragDirection.y == 1)
                        {
                            // Single-edge grab: a 30-pixel line against the direction sign plus
                            // two 15-pixel diagonals forming a chevron; the final else covers the
                            // remaining case, x -1 with y 0.
                            OeDrawTool.DrawLine(spriteBatch, color, 1, thickness, currentMouseX, currentMouseY, currentMouseX, currentMouseY - length);
                            OeDrawTool.DrawLine(spriteBatch, color, 1, thickness, currentMouseX, currentMouseY, currentMouseX - body, currentMouseY - body);
                            OeDrawTool.DrawLine(spriteBatch, color, 1, thickness, currentMouseX, currentMouseY, currentMouseX + body, currentMouseY - body);
                        }
                        else if (_mDragDirection.y == -1)
                        {
                            OeDrawTool.DrawLine(spriteBatch, color, 1, thickness, currentMouseX, currentMouseY, currentMouseX, currentMouseY + length);
                            OeDrawTool.DrawLine(spriteBatch, color, 1, thickness, currentMouseX, currentMouseY, currentMouseX - body, currentMouseY + body);
                            OeDrawTool.DrawLine(spriteBatch, color, 1, thickness, currentMouseX, currentMouseY, currentMouseX + body, currentMouseY + body);
                        }
                        else if (_mDragDirection.x == 1)
                        {
                            OeDrawTool.DrawLine(spriteBatch, color, 1, thickness, currentMouseX, currentMouseY, currentMouseX - length, currentMouseY);
                            OeDrawTool.DrawLine(spriteBatch, color, 1, thickness, currentMouseX, currentMouseY, currentMouseX - body, currentMouseY - body);
                            OeDrawTool.DrawLine(spriteBatch, color, 1, thickness, currentMouseX, currentMouseY, currentMouseX - body, currentMouseY + body);
                        }
                        else
                        {
                            OeDrawTool.DrawLine(spriteBatch, color, 1, thickness, currentMouseX, currentMouseY, currentMouseX + length, currentMouseY);
                            OeDrawTool.DrawLine(spriteBatch, color, 1, thickness, currentMouseX, currentMouseY, currentMouseX + body, currentMouseY - body);
                            OeDrawTool.DrawLine(spriteBatch, color, 1, thickness, currentMouseX, currentMouseY, currentMouseX + body, currentMouseY + body);
                        }
                    }
                }
            }
        }

        public override string GetStatus()
        {
            string cameraStatus = "|No Camera";
            string sizeStatus = "";
            OeLevelCameraData data = GetCameraData();
            if (data != null)
            {
                string boundsStatus = data.mVolumeBounds.IsNegativeOne() ? "|No Bounds" : "|Has Bounds";
                cameraStatus = "|Camera=" + GetCameraData().mId + boundsStatus;

                int tileSize = OeConfigFile.ENGINE_TILE_SIZE;

                // Sizes are shown in tiles: a trigger from (0,0) to (320,160) with tile size 16
                // reads X 20 Y 10, and Abs makes the order of the two corners irrelevant.
                int trigX = OeMath.Abs(data.mVolumeTrigger.mPointOne.x - data.mVolumeTrigger.mPointTwo.x) / tileSize;
                int trigY = OeMath.Abs(data.mVolumeTrigger.mPointOne.y - data.mVolumeTrigger.mPointTwo.y) / tileSize;

                int boundsX = OeMath.Abs(data.mVolumeBounds.mPointOne.x - data.mVolumeBounds.mPointTwo.x) / tileSize;
                int boundsY = OeMath.Abs(data.mVolumeBounds.mPointOne.y - data.mVolumeBounds.mPointTwo.y) / tileSize;

                sizeStatus = "|Trigger Size X: " + trigX + " Y: " + trigY + "|Bounds Size X: " + boundsX + " Y: " + boundsY;
            }
            return "|Camera" + cameraStatus + sizeStatus;
        }

        public override void JustChangedToThisPart()
        {
            // Entering this part hides collision and turns the camera overlay on.
            OeConfigFileEditor.EDITOR_SHOW_COLLISION = false;
            OeConfigFileEditor.EDITOR_SHOW_CAMERA = true;
        }
    }
}
