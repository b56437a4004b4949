/*
 * Runs the level editor's mode for placing, selecting, dragging, editing and deleting things,
 * which are instances stored in per-tile lists of the level data. Each frame, Update reads mouse
 * input to pick or drop an instance, move it, edit its node points, or place new instances from
 * the thing settings chosen by list or mouse wheel. Draw and the two GUI windows reflect the same
 * shared state: the selected instance, its tile origin, drag state and snap mode. A selected
 * instance is taken out of its tile list while selected, and Deselect puts it back. Edits that
 * change tiles take a patch of the region before and after the change, then call CheckPatch.
 */
using System;
using AlreNo.Input;
using AlreNo.Core;
using AlreNo.Globals;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Utils;
using AlreNo.Gui;
using AlreNo.Collections;

namespace AlreNo.Editor
{
	class OeEditorPartThing : OeEditorPart
	{
		/// <summary>
		/// Width of each text box in the data window, and the x position of the id label.
		/// </summary>
		public const int TEXTBOX_WIDTH = 400;
        /// <summary>
        /// Horizontal spacing between columns of setting fields in the thing data window.
        /// </summary>
        public const int SECTION_WIDTH = 450;
		private static string KEY_WINDOW_THING_SELECTOR = "Thing Selector";
		private static string KEY_WINDOW_THING_DATA = "Thing Data";
		/// <summary>
		/// The snap modes run in this order, and FourTapped cycles through them by incrementing, so
		/// their values must stay consecutive from SNAP_TRUE to SNAP_OFF.
		/// </summary>
		private const int SNAP_TRUE = 0;
		private const int SNAP_HALF = 1;
		private const int SNAP_OFF = 2;

        /// <summary>
        /// Held outside any tile list while selected; the tile it came from is given by the pixel
        /// origin in the next two fields.
        /// </summary>
        OeThingInstance _mSelectedInstance;
        int _mSelectedInstanceX;
        int _mSelectedInstanceY;
        /// <summary>
        /// True while the selected instance is being dragged with the left button.
        /// </summary>
        bool _mUnlocked;
        bool _mFlip;
        int _mOffsetX;
        int _mOffsetY;
        int _mSnapStatus;
        /// <summary>
        /// Node point being dragged with the right button, or null when no node is being moved.
        /// </summary>
        OePoint _mCurrentPoint;
        OeFrameTimer _mTimerFlip;
		/// <summary>
		/// Index into the thing settings manager's array; the mouse wheel and the list window
		/// change it.
		/// </summary>
		int _mCurrentThingSetting;

		/// <summary>
		/// Size computed from the previous layout pass, so the window is sized from the last
		/// frame's field count.
		/// </summary>
		int _mThingDataWindowWidth;
		int _mThingDataWindowHeight;

		public OeEditorPartThing(OeEditor editor) : base(editor)
		{
            _mSnapStatus = SNAP_TRUE;
            _mTimerFlip = new OeFrameTimer(5);
		}

		public override void CreateWindows()
		{
			base.CreateWindows();

			CreateThingListWindow();
			CreateThingDataWindow();
		}

		/// <summary>
		/// Nothing is drawn when there are no thing settings to choose from.
		/// </summary>
		void CreateThingListWindow()
		{
			OeList<OeThingSettings> array = OeThingSettingsManager.Instance().GetArray();
			if (array.Count == 0)
			{
				return;
			}
			// When StartWindow returns true, the method returns without drawing the list or
			// calling EndWindow.
			if (OeGui.StartWindow(KEY_WINDOW_THING_SELECTOR, 500, 300, true))
			{
				return;
			}
            OeGui.List(array, 0, 0, 500, 300, null, GetCurrentThingSetting(), 
				(list) => 
			{
                SetThingSettings(list.GetSelectedIndex());
            });
			OeGui.EndWindow(); 
		}

		/// <summary>
		/// Lays out one editable field per setting pair of the selected instance, in columns of 14
		/// rows.
		/// </summary>
		void CreateThingDataWindow()
		{
            if (_mSelectedInstance == null)
			{
				return;
			}
            OeThingInstance instance = _mSelectedInstance;
			if (OeGui.StartWindow(KEY_WINDOW_THING_DATA, _mThingDataWindowWidth, _mThingDataWindowHeight, true))
			{
				return;
			}
			OeList<OeStringPair> list = instance.mArraySettingsData;
			OeGui.Label(instance.GetName(), 10, 10);
			OeGui.Label(instance.mId.ToString(), TEXTBOX_WIDTH, 10);
			// Example with 20 pairs: rows 0 to 13 go in column 0 at y = 40 to 820, the next six go
			// in column 1 at x = 460, giving a window of 910 by 880.
			int x = 0;
			int y = 0;
			int column = 0;
			int count = 0;
			int widthMax = 0;
			int heightMax = 0;
			// The column wraps once count passes this value, so each column holds 14 fields.
			int threshold = 13;
			for (int i = 0; i < list.Count; i++)
			{
                y = 40 + (60 * count);
				if (y > heightMax )
				{
					heightMax = y;
				}
                x = 10 + (column * SECTION_WIDTH);
				if (x > widthMax)
				{
					widthMax = x;
				}
				AddPair(
					i, 
                    list[i], 
                    TEXTBOX_WIDTH, 
                    x, 
                    y);
				count++;
				if (count > threshold)
				{
					count = 0;
					column++;
				}
			}

			// The window size is stored for the next StartWindow call, not applied to the current
			// one.
			_mThingDataWindowWidth = widthMax + SECTION_WIDTH;
			_mThingDataWindowHeight = heightMax + 60;

			OeGui.EndWindow();
		}

		/// <summary>
		/// Draws one of a direction field's three checkboxes, shown checked only when the stored
		/// value equals this direction exactly.
		/// </summary>
		void AddDirectionCb(string direction, OeStringPair pair, int x, int y)
		{
			bool check = false;	
            string txt = pair.mValue;
			if (txt != null && txt.Equals(direction))
			{
				check = true;
			}
			// When CheckBox reports true, the pair's value is overwritten with this direction, so
			// the three boxes act as one choice.
			if (OeGui.CheckBox(direction, x, y+20, ref check))
			{
				pair.mValue = direction;
			}
		}

		/// <summary>
		/// Picks the editor widget by key prefix: DTN_ keys get three direction boxes, BLN_ keys a
		/// checkbox, and all others a text box.
		/// </summary>
		void AddPair(int number, OeStringPair pair, int width, int x, int y)
		{
			// Values are -1, 0 and 1, placed 60 pixels apart.
			if (pair.mKey.StartsWith("DTN_"))
			{
				OeGui.Label(pair.mKey, x, y);
				int ox = 60;
				int oy = 10;
				AddDirectionCb("-1", pair, x, y + oy);
				AddDirectionCb("0", pair, x + ox, y + oy);
				AddDirectionCb("1", pair, x + ox * 2, y + oy);
            }
			else if (pair.mKey.StartsWith("BLN_"))
			{
				// A null value shows as unchecked.
				bool check = false;
				string txt = pair.mValue;
				if (txt != null)
				{
					// Reads case-insensitively: "t" or "true" in any case is checked, and any
					// other text is unchecked.
					string t = txt.ToUpperInvariant();
					if (t.Equals("T") || t.Equals("TRUE"))
					{
						check = true;
					}
					else
					{
						check = false;
					}
				}
				// Writes back as "T" or "F", so a stored "true" is rewritten in short form once
				// the checkbox reports a change.
				if (OeGui.CheckBox(pair.mKey, x, y+20, ref check))
				{
					if (check)
					{
						pair.mValue = "T";
					}
					else
					{
						pair.mValue = "F";
					}
				}
			}
			else
			{
				// Text changes reach the pair only through the callback.
				OeGui.Label(pair.mKey, x, y);
				OeGui.TextBox(x, y + 20, width, 25, pair.mValue, (text) =>
				{
					pair.mValue = text;
				});
			}
		}

		/// <summary>
		/// Handles, in order: deleting with the middle button, dragging or picking an instance with
		/// the left button, editing node points with the right and middle buttons, and placing new
		/// instances on a left double tap.
		/// </summary>
		public override void Update()
		{
			base.Update();

			// Toggling on the timer makes Draw alternate between two highlight colours.
			if (_mTimerFlip.Update())
			{
				_mFlip = !_mFlip;
			}

			// Set every frame as well as on entry, so things stay visible while this mode is
			// active.
			OeConfigFileEditor.EDITOR_SHOW_THINGS = true;

			// Start.
			OeInputAction leftMouse = OeInput.MOUSE_LEFT_CLICK;
			// The tile size is read once here and used for snapping and placement below.
			OeInputAction rightMouse = OeInput.MOUSE_RIGHT_CLICK;
			OeInputAction middleMouse = OeInput.MOUSE_MIDDLE_CLICK;

			int bd = OeConfigFile.ENGINE_TILE_SIZE;

			// Delete things.
            if (_mSelectedInstance == null && middleMouse.IsTapped())
			{
                // Only possible with nothing selected; instances under the mouse or in the
                // selection rectangle are removed while the middle button is pressed.
                HandleThingsUnderMouse(null, middleMouse);
			}

			// Yes, it is selected. Handle all of the selected things.
            if (_mUnlocked)
			{
                // While dragging, the offset inside the tile comes from the snap mode and the
                // owning tile follows the mouse, so releasing the button leaves the instance in
                // the new tile.
                _mSelectedInstance.mOffsetX = SnapPosition(GetRestrainedMouseX());
                _mSelectedInstance.mOffsetY = SnapPosition(GetRestrainedMouseY());
                _mSelectedInstanceX = GetCorrectMouseX();
                _mSelectedInstanceY = GetCorrectMouseY();
				// Dragging ends on release.
				if (leftMouse.IsReleased())
				{
					// Unlock.
                    _mUnlocked = false;
				}
			}
			else
			{
				// Not selected. Actual selected_thingsStuff.
				bool overSomething = false;
                // A drag starts only once the left button has been held on the selected instance
                // for more than 5 units of held time, so a short click does not move it.
                if (_mSelectedInstance != null && InstanceInMouse(_mSelectedInstanceX, _mSelectedInstanceY, _mSelectedInstance))
				{
					overSomething = true;
					// Clicking inside the selected instance neither drags nor deselects it.
					if (leftMouse.GetTimeHeld() > 5)
					{
                        _mUnlocked = true;
					}
				}

				// if we are not over any with left, it could have clicked outside.
				if (!overSomething && leftMouse.IsTapped())
				{
					// The old selection goes back into its tile before a new one is picked, so it
					// is never lost from the level.
					Deselect();
					HandleThingsUnderMouse(leftMouse, null);
				}
			}

			// Handle nodes.
            if (_mSelectedInstance == null)
			{
                // Dropping the node being moved keeps a stale point from being edited after
                // deselection.
                _mCurrentPoint = null;
			}
			else
			{
				int x = 0;
				int y = 0; 
                // With snapping off, nodes sit exactly at the mouse.
                if (_mSnapStatus == SNAP_OFF)
				{
					x = (int)GetRestrainedMouseX();
					y = (int)GetRestrainedMouseY();
				}
				else
				{
					// Example with a 32-pixel tile and the mouse at x = 75: ON gives 2 * 32 + 16 =
					// 80, HALF uses 16 and gives 4 * 16 + 8 = 72, and offset X adds 16 to either.
					int snapper = bd;
                    if (_mSnapStatus == SNAP_HALF)
					{
						snapper /= 2;
					}

					int ox = (int)(GetRestrainedMouseX() / snapper);
					int oy = (int)(GetRestrainedMouseY() / snapper);
					x = ox * snapper + (snapper / 2);
					y = oy * snapper + (snapper / 2);

                    // The offset toggles shift snapped nodes by half a tile; they do not apply
                    // when snapping is off.
                    x += _mOffsetX * (bd / 2);
                    y += _mOffsetY * (bd / 2);
				}


                // The point follows the mouse only while the right button stays pressed.
                if (_mCurrentPoint != null)
				{
					if (rightMouse.IsPressed())
					{
                        _mCurrentPoint.x = x;
                        _mCurrentPoint.y = y;
					}
					else
					{
						// Done moving the point.
                        _mCurrentPoint = null;
					}
				}
				if (_mCurrentPoint == null)
				{
                    // The list is edited in place on the selected instance.
                    OeList<OePoint> points = _mSelectedInstance.mArrayNodePositions;
					bool done = false;
					for (int i = 0; i < points.Count; i++)
					{
						OePoint point = points[i];
                        // Only the first node under the mouse is acted on; the loop stops after a
                        // removal, so the shifted indices are never read.
                        if (NodeInMouse(point))
						{
							if (middleMouse.IsPressed())
							{	
								// remove point.
								points.RemoveAt(i);
								done = true;
								break;
							}
							else if (rightMouse.IsPressed())
							{
                                _mCurrentPoint = point;
								done = true;
								break;
							}
						}
					}

					// A right tap adds a new node only when it was not over an existing one.
					if (!done)
					{
						if (rightMouse.IsTapped())
						{
							points.Add(new OePoint(x, y));
						}
					}
				}
			}

            // Placement needs no selection, and it only happens when a thing setting exists.
            if (leftMouse.IsDoubleTapped() && _mSelectedInstance == null)
			{
				OeThingSettings settings = GetCurrentThingSetting();
				if (settings != null)
				{
					// A single tile is patched as a range from x to x + 1 and y to y + 1.
					int directSingleStartX = GetCurrentGridX();
					int directSingleEndX = directSingleStartX + 1;
					int directSingleStartY = GetCurrentGridY();
					int directSingleEndY = directSingleStartY + 1;
					if (!IsSelecting())
					{
                        _mPatch1 = GetPatch(
							directSingleStartX, directSingleEndX,
							directSingleStartY, directSingleEndY,
							directSingleStartX, directSingleStartY);
						
						// The new instance's offset inside the tile follows the current snap mode.
						OeThingInstance instance = CreateInstance(
							settings
							, SnapPosition(GetRestrainedMouseX())
							, SnapPosition(GetRestrainedMouseY()));

						AddInstance(GetCurrentGridTile().mArrayInstanceData, instance);

                        _mPatch2 = GetPatch(
							directSingleStartX, directSingleEndX,
							directSingleStartY, directSingleEndY,
							directSingleStartX, directSingleStartY);
						
					}
					else
					{
						// With a selection rectangle, every tile in its grid range gets one
						// instance at the tile's centre, half a tile in from the origin on each
						// axis.
						int startX = GetSelectionRectangleGridX1();
						int endX = GetSelectionRectangleGridX2();
						int startY = GetSelectionRectangleGridY1();
						int endY = GetSelectionRectangleGridY2();

                        _mPatch1 = GetPatch(
							startX, endX,
							startY, endY,
							startX, startY);

						// End values are exclusive, matching the ranges passed to GetPatch.
						for (int i = startX; i < endX; i++)
						{
							for (int j = startY; j < endY; j++)
							{
								OeThingInstance instance = CreateInstance(
									settings
									, bd / 2
									, bd / 2);
								AddInstance(GetGridTile(i, j).mArrayInstanceData, instance);
							}
						}

                        _mPatch2 = GetPatch(
							startX, endX,
							startY, endY,
							startX, startY);
						
					}
					// Runs after both patches of either branch are taken.
					CheckPatch();
				}
			}
		}

		public void HandleNodes(OeInputAction leftMouse, OeInputAction rightMouse)
		{
		}

		/// <summary>
		/// A node's hit area is a tile-sized square centred on the point.
		/// </summary>
		bool NodeInMouse(OePoint point)
		{
			int bd = OeConfigFile.ENGINE_TILE_SIZE;
			if (OeRectangle.Contains(point.x - bd/2, point.y - bd/2, bd, bd, (int)GetRestrainedMouseX(), (int)GetRestrainedMouseY()))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// An instance is skipped when the tile already holds one at the same offset, so repeated
		/// placement at one spot adds nothing.
		/// </summary>
		void AddInstance(OeList<OeThingInstance> array, OeThingInstance instance)
		{
			bool duplicate = false;
			for (int i = 0; i < array.Count; i++)
			{
				OeThingInstance temp = array[i];
				if (temp.mOffsetX == instance.mOffsetX && temp.mOffsetY == instance.mOffsetY)
				{
					duplicate = true;
				}
			}
			if (!duplicate)
			{
				array.Add(instance);
			}
		}

		/// <summary>
		/// The instance gets its name from the setting's file name, and SetupSettings is called
		/// before the offsets are set.
		/// </summary>
		OeThingInstance CreateInstance(OeThingSettings settings, float x, float y)
		{
			OeThingInstance thingData = new OeThingInstance(true, GetLevelData().mTileData)
			{
				mName = settings.GetFileName()
			};
			thingData.SetupSettings();
			thingData.mOffsetX = x;
			thingData.mOffsetY = y;
			return thingData;
		}

		/// <summary>
		/// Returns an offset inside a tile: the input is ignored in ON and HALF modes. Example with
		/// 32-pixel tiles: ON gives 16, HALF gives 8, OFF turns 75.5 into 11.
		/// </summary>
		public float SnapPosition(float snap)
		{
			int bd = OeConfigFile.ENGINE_TILE_SIZE;
			// ON centres the offset in the tile.
			if (_mSnapStatus == SNAP_TRUE)
			{
				snap = bd / 2;
			}
			else if (_mSnapStatus == SNAP_HALF)
			{
				snap = bd / 4;
			}
			else
			{
				// OFF keeps the mouse position relative to its tile, truncated to a whole pixel.
				snap = (int)(snap % bd);
			}

			return snap;
		}

		/// <summary>
		/// The instance goes back into the tile whose pixel origin was stored when it was picked or
		/// last dragged.
		/// </summary>
		public void Deselect()
		{
            if (_mSelectedInstance != null)
			{
				// Pixel origins are turned back into grid coordinates for the tile lookup.
				GetLevelData().GetTile(GetGridX(_mSelectedInstanceX), GetGridY(_mSelectedInstanceY))
                    .mArrayInstanceData.Add(_mSelectedInstance);

                _mSelectedInstance = null;
			}
		}

        /// <summary>
        /// Draws the selection at its tile origin in flashing colours, or otherwise a preview of
        /// the current setting near the mouse.
        /// </summary>
        public override void Draw(OeSpriteBatch spriteBatch, double delta)
		{
			base.Draw(spriteBatch, delta);

            if (_mSelectedInstance != null)
			{
                // Dragging uses a different colour pair, so the two states can be told apart.
                OeColor color = _mFlip ? OeColor.CORNFLOWER_BLUE : OeColor.PURPLE;
                if (_mUnlocked)
				{
					color = _mFlip ? OeColor.MAGENTA : OeColor.ORANGE;
				}
                _mSelectedInstance.Draw(spriteBatch, color, _mSelectedInstanceX, _mSelectedInstanceY, true);
			}
			else
			{
                OeThingSettings settings = GetCurrentThingSetting();
				if (settings != null)
				{
					int bd = OeConfigFile.ENGINE_TILE_SIZE;
					int off = 40;
					// The preview is drawn 40 pixels to the right of and above the snapped
					// position.
					float x = SnapPosition(GetRestrainedMouseX()) + GetCorrectMouseX() + off;
					float y = SnapPosition(GetRestrainedMouseY()) + GetCorrectMouseY() - off;

					bool handled = false;

					string sheetName = settings.mData.mPreviewSheet;
					// Either the NOT_SET marker or a sheet that cannot be found falls back to a
					// red tile outline with the setting's file name.
					if (!sheetName.Equals("NOT_SET"))
					{
						OeSheet sheet = OeSheetManager.Instance().GetSheet(sheetName);
						if (sheet != null)
						{
							sheet.Draw(spriteBatch, OeColor.WHITE, 1, true, true, null, x, y, 1, 1, 0);
						}
						else
						{
							handled = true;
						}
					}
					else
					{
						handled = true;
					}

					if (handled)
					{
						OeDrawTool.DrawRectangle(spriteBatch, OeColor.RED, 1, (int)x, (int)y, bd, bd, 0, true);
						spriteBatch.DrawString("editor", settings.GetFileName(), OeColor.WHITE, 1, x, y, OeAlign.CENTER, OeAlign.CENTER);
					}
				}
			}
		}

		/// <summary>
		/// Rounds down to the pixel origin of the tile under the mouse, for example 75 becomes 64
		/// with 32-pixel tiles.
		/// </summary>
		int GetCorrectMouseX()
		{
			int bd = OeConfigFile.ENGINE_TILE_SIZE;
			return (int)(GetRestrainedMouseX() / bd) * bd;
		}

		int GetCorrectMouseY()
		{
			int bd = OeConfigFile.ENGINE_TILE_SIZE;
			return (int)(GetRestrainedMouseY() / bd) * bd;
		}

        public override void DrawHud(OeSpriteBatch spriteBatch)
		{
			base.DrawHud(spriteBatch);
		}

		/// <summary>
		/// Returns null only when there are no settings; otherwise the stored index is used as it
		/// is.
		/// </summary>
		public OeThingSettings GetCurrentThingSetting()
		{
			OeList<OeThingSettings> array = OeThingSettingsManager.Instance().GetArray();
			if (array.Count != 0)
			{
				return array[_mCurrentThingSetting];
			}
			return null;
		}

		/// <summary>
		/// The instance's bounds are worked out from the given tile origin.
		/// </summary>
		bool InstanceInMouse(float x, float y, OeThingInstance instance)
		{
			if (OeRectangle.Contains(instance.GetLeft(x), instance.GetTop(y), instance.GetWidth(), instance.GetHeight(), 
				(int)GetRestrainedMouseX(), (int)GetRestrainedMouseY()))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Always false when there is no selection rectangle.
		/// </summary>
		bool InstanceInSelectionRectangle(float x, float y, OeThingInstance instance)
		{
			if (!IsSelecting())
			{
				return false;
			}

			if (OeRectangle.Intersects(GetSelectionRectangle(), instance.GetLeft(x), instance.GetTop(y), instance.GetWidth(), instance.GetHeight()))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Scans every tile in the camera's range; pass a select action to pick one instance or a
		/// delete action to remove hits, and leave the other null.
		/// </summary>
		void HandleThingsUnderMouse(OeInputAction selectAction, OeInputAction deleteAction)
		{
            OeCamera camera = _mEditor.GetCamera();
			int cameraStartX = camera.GetX1();
			int cameraEndX = camera.GetX2(GetLevelData());
			int cameraStartY = camera.GetY1();
			int cameraEndY = camera.GetY2(GetLevelData());

            // Snapshot of the visible region before anything is removed.
            _mPatch1 = GetPatch(
				cameraStartX, cameraEndX, cameraStartY, cameraEndY,
				cameraStartX, cameraStartY);

			for (int i = cameraStartX; i < cameraEndX; i++)
			{
				for (int j = cameraStartY; j < cameraEndY; j++)
				{
					OeList<OeThingInstance> array = GetLevelData().GetTile(i, j).mArrayInstanceData;
					if (array.Count == 0)
					{
						continue;
					}
					for (int a = 0; a < array.Count; a++)
					{
						OeThingInstance instance = array[a];
						int bd = OeConfigFile.ENGINE_TILE_SIZE;
						// Tile coordinates become pixel origins for the hit tests.
						int gx = i * bd;
						int gy = j * bd;
						if (InstanceInMouse(gx, gy, instance) || InstanceInSelectionRectangle(gx, gy, instance))
						{
							if (deleteAction != null)
							{
								if (deleteAction.IsPressed())
								{
									// RemoveAt shrinks the list, so the index steps back to check
									// the entry that moved into the removed one's place.
									array.RemoveAt(a);
									a--;
								}
							}
							if (selectAction != null)
							{
								// The first hit wins: it is taken out of its tile list and the
								// method returns at once.
								_mSelectedInstance = array.RemoveAt(a);
								_mSelectedInstanceX = i * bd;
								_mSelectedInstanceY = j * bd;
								return;
							}
						}
					}
				}
			}
            // Reached only when nothing was selected, so the region is compared after deletions.
            _mPatch2 = GetPatch(
				cameraStartX, cameraEndX, cameraStartY, cameraEndY,
				cameraStartX, cameraStartY);

			CheckPatch();
		}

		/// <summary>
		/// Removes all node points from the selected instance.
		/// </summary>
		protected override void OneTapped()
		{
            if (_mSelectedInstance != null)
			{
                _mSelectedInstance.mArrayNodePositions.Clear();
			}
		}

		/// <summary>
		/// Cycles ON, then HALF, then OFF, and wraps back to ON.
		/// </summary>
		protected override void FourTapped()
		{
			// Snap.
            _mSnapStatus++;
            if (_mSnapStatus > SNAP_OFF)
			{
                _mSnapStatus = SNAP_TRUE;
			}
		}

		/// <summary>
		/// Toggles between 0 and 1, which adds half a tile to snapped node positions.
		/// </summary>
		protected override void FiveTapped()
		{
			// Offset X.
            if (_mOffsetX == 0)
			{
				// offset.
                _mOffsetX = 1;
			}
			else
			{
				// not offset.
                _mOffsetX = 0;
			}
		}

		/// <summary>
		/// Same toggle for the vertical node offset.
		/// </summary>
		protected override void SixTapped()
		{
			// Offset Y.
            if (_mOffsetY == 0)
			{
				// offset.
                _mOffsetY = 1;
			}
			else
			{
				// not offset.
                _mOffsetY = 0;
			}
		}

		/// <summary>
		/// Ctrl held means the wheel is left for another use, and the selection is not changed.
		/// </summary>
		protected override void MouseWheelChanged(bool up)
		{
            if (OeInput.Instance().IsCtrlPressed())
			{
				return;
			}

			if (up)
			{
                OeList<OeThingSettings> array = OeThingSettingsManager.Instance().GetArray();
                _mCurrentThingSetting++;
                // Scrolling up stops at the last index.
                if (_mCurrentThingSetting >= array.Count - 1)
                {
                    _mCurrentThingSetting = array.Count - 1;
                }
			}
			else
			{
                _mCurrentThingSetting--;
                if (_mCurrentThingSetting < 0)
				{
                    _mCurrentThingSetting = 0;
				}
			}
		}

		/// <summary>
		/// The index is stored unchecked; the list window supplies it.
		/// </summary>
		public void SetThingSettings(int index)
		{
			_mCurrentThingSetting = index;
		}

		/// <summary>
		/// Builds pipe-separated key=value text with the name of the selected or current thing, the
		/// snap mode and both offset flags.
		/// </summary>
		public override string GetStatus()
		{
			string snapped = "ON";
			if (_mSnapStatus == SNAP_HALF)
			{
				snapped = "HALF";
			}
			else if (_mSnapStatus == SNAP_OFF)
			{
				snapped = "OFF";
			}
			string txt = "NOTHING";
            if (_mSelectedInstance != null)
			{
                txt = _mSelectedInstance.GetName();
			}
			else if (GetCurrentThingSetting() != null)
			{
				txt = GetCurrentThingSetting().GetFileName();
			}
			return "|NAME=" + txt + 
				"|IS_SNAPPED=" + snapped + 
                "|OFFSET_X=" + _mOffsetX +
                "|OFFSET_Y=" + _mOffsetY; // On/Off
		}

		/// <summary>
		/// On entering this mode, collision display is turned off and things are shown.
		/// </summary>
		public override void JustChangedToThisPart()
		{
			OeConfigFileEditor.EDITOR_SHOW_COLLISION = false;
			OeConfigFileEditor.EDITOR_SHOW_THINGS = true;
		}
	}
}
