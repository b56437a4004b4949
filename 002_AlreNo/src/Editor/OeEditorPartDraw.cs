/*
 * Edits the level's tileset image pixel by pixel, using the same pixmap that the level renders
 * from. Each frame, Update reloads the tileset PNG if the tileset name changed or the level
 * reports it is not hot. It then reads tool hotkeys and sends the mouse to exactly one handler:
 * selection, right-click dropper, tile copy, line, or the brush/eraser/bucket/dropper group. Every
 * write goes through CreatePixmapPoint, which turns a world position into a sheet pixel by undoing
 * the draw tile's rotation and flips. UpdateHotTilesetTexture then copies the pixmap into the GPU
 * texture. Undo and redo keep whole-pixmap copies, newest at index 0.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using AlreNo.Input;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.LevelData;
using AlreNo.Utils;

namespace AlreNo.Editor
{
    class OeEditorPartDraw : OeEditorPart {
		/// <summary>
		/// These values are stored in the static OeConfigFileEditor.EDITOR_DRAW_OPERATION, so the
		/// chosen tool is global and every Is*Mode helper reads it from there.
		/// </summary>
		public const int OPERATION_BRUSH = 0;
		public const int OPERATION_DROPPER = 1;
		public const int OPERATION_ERASER = 2;
		public const int OPERATION_BUCKET = 3;
		public const int OPERATION_LINE = 4;
		public const int OPERATION_TILE = 5;
		public const int OPERATION_SELECTION = 6;

		/// <summary>
		/// Selection state machine. BEGIN goes to PRESSING on press. PRESSING goes to SELECTED on a
		/// release after the mouse moved, or back to BEGIN on a release at the anchor. V enters
		/// PASTING. A click outside the rectangle in SELECTED or PASTING returns to BEGIN, and
		/// PASTING stamps the clipboard first.
		/// </summary>
		public const int SELECTION_BEGIN = 0;
		public const int SELECTION_PRESSING = 1;
		public const int SELECTION_SELECTED = 2;
		public const int SELECTION_PASTING = 3;

		public String mHotTilesetName;
		/// <summary>
		/// Editable CPU copy of the tileset sheet; every tool reads and writes here, and the
		/// texture is refreshed from it after each edit.
		/// </summary>
		public OePixmap mHotPixmap;
		/// <summary>
		/// Newest snapshot sits at index 0; HandlePatches trims the list from the end once it holds
		/// more than 100 entries.
		/// </summary>
		public OeList<OePixmap> mUndoPixmaps;
		public OeList<OePixmap> mRedoPixmaps;
		/// <summary>
		/// Handed to the level data every Update through SetHotTilesetTexture, so the level draws
		/// the edited sheet.
		/// </summary>
		public OeTextureWrapperVirtual mHotTexture;

		public OeColor mColorFade;

		// Generic mode section
		public bool mIsHeld;
		/// <summary>
		/// Position of the previous frame's sample while the button is held, so the next frame
		/// joins the two with a line instead of leaving separate dots.
		/// </summary>
		public float mOldX, mOldY;

		// Tile mode section
		public int mCurrentLayerTile;

		// Line mode section
		public int mLineStep;
		/// <summary>
		/// Grid cell of the source tile for tile copying; (-1, -1) means no source has been picked.
		/// </summary>
		public OePoint mPointTile;
		/// <summary>
		/// World position where the line tool's press started; the line is drawn from here on
		/// release.
		/// </summary>
		public OeVector2 mVecLine;

		/// <summary>
		/// Points already filled during the current bucket fill; Update clears the list every
		/// frame.
		/// </summary>
		public OeList<OePoint> mBucketPoints;

		// Selection mode section
		public OeRectangle mSelectModeRectangle;
		public int mSelectModeState;
		/// <summary>
		/// Clipboard, indexed [x offset, y offset]. It is not reset when leaving selection mode, so
		/// a copy survives switching tools.
		/// </summary>
		public Color[,] mSelectModeColors;
		/// <summary>
		/// Float position of the dragged selection, so fractional zoom-scaled mouse deltas add up
		/// before they are truncated into the integer rectangle.
		/// </summary>
		public OeVector2 mSelectModeAnchor;

		/// <summary>
		/// The 10x10 pixmap and texture are placeholders, so the first Update has a texture to
		/// dispose before it loads the real sheet.
		/// </summary>
		public OeEditorPartDraw(OeEditor engine) : base(engine) {
			mSelectModeAnchor = new OeVector2();
			mSelectModeRectangle = new OeRectangle();
			mBucketPoints = new OeList<OePoint>();

			mLineStep = 0;
			mPointTile = new OePoint();
			mPointTile.x = -1;
			mPointTile.y = -1;
			mVecLine = new OeVector2();

			// "NOT_SET" never equals a real tileset name, so the first Update always triggers a
			// load.
			mHotTilesetName = "NOT_SET";
			mHotPixmap = new OePixmap(10, 10);
			mRedoPixmaps = new OeList<OePixmap>();
			mUndoPixmaps = new OeList<OePixmap>();
			mHotTexture = new OeTextureWrapperVirtual(OeGame.CreateTexture(10, 10));

			// mCurrentLayer is a static field on OeEditorPart, so constructing this part resets
			// the layer seen by every part.
			OeEditorPart.mCurrentLayer = 0;
			mColorFade = new OeColor(OeColor.WHITE, 127);
		}
		/// <summary>
		/// In selection mode Ctrl+C is handled by HandleSelectionMode as a pixel copy, so the base
		/// copy is skipped there.
		/// </summary>
		public override void HandleCopy() {
			if (!IsSelectMode()) {
				base.HandleCopy();
			}
		}
		public override void HandleColumnsAndRows() {
			// Do nothing
		}
		/// <summary>
		/// Outlines the grid cell under the cursor, clipped to the level size. Example: with tile
		/// size 16, a real width of 40 and grid x 2, x is 32 and width is min(16, 8) = 8. The
		/// outline is drawn one pixel outside the cell.
		/// </summary>
		protected override void DrawSingleSelectionSelectedTiles(OeSpriteBatch spriteBatch) {
			int engine_tile_size = OeConfigFile.ENGINE_TILE_SIZE;
			int x = GetCurrentGridX() * engine_tile_size;
			int y = GetCurrentGridY() * engine_tile_size;
			int width = engine_tile_size;
			int height = engine_tile_size;
			width = OeMath.Min(width, GetLevelData().GetRealSizeX() - x);
			height = OeMath.Min(height, GetLevelData().GetRealSizeY() - y);
			OeColor color = new OeColor(OeColor.BLACK, 127);
			if (IsValid() && OeConfigFileEditor.EDITOR_DRAW_SHOW_SELECT_RECTANGLE) {
				OeDrawTool.DrawRectangleHollow(spriteBatch, color, float.MaxValue, x - 1, y - 1, width + 2, height + 2, 0.0f, false);
			}
		}
		public override void Update() {
			HandleTab();

			OeEditorWindowColorPicker color_picker = GetColorPicker();
			String tileset = GetLevelData().mData.mTilesetName;
			// Reloads when the tileset changed or the level is not hot. If the PNG is missing, the
			// old pixmap and texture stay, but the name is still recorded.
			if (!mHotTilesetName.Equals(tileset) || !GetLevelData().IsTilesetHot()) {
				System.IO.FileInfo tileset_hot = OeGlobals.CreateFileHandle("data/gfx/tilesets/" + tileset + ".png");
				if (tileset_hot.Exists) {
					mHotPixmap = null;
					// The old texture is disposed before it is replaced, so its GPU memory is
					// released.
					mHotTexture.Dispose();
					mHotTexture = null;
					Texture2D texture = OeGame.Load<Texture2D>(tileset_hot.FullName);
					mHotPixmap = new OePixmap(texture);
					mHotTexture = new OeTextureWrapperVirtual(texture);
					// Copies the freshly built pixmap into the new texture.
					UpdateHotTilesetTexture();
				}
				mHotTilesetName = tileset;
				color_picker.Select();
			}
			// Keeps the color picker expanded and selected for as long as this part is active.
			if (color_picker.IsMinimized()) {
				color_picker.ToggleMinimize();
			}
			color_picker.Select();
			GetLevelData().SetHotTilesetTexture(mHotTexture);

			// Key switching
			if (!OeInput.Instance().IsModifierPressed()) {
				if (OeInput.KEY_B.IsTapped()) {
					OeConfigFileEditor.EDITOR_DRAW_OPERATION = OPERATION_BRUSH;
				}
				if (OeInput.KEY_F.IsTapped()) {
					OeConfigFileEditor.EDITOR_DRAW_OPERATION = OPERATION_ERASER;
				}
				if (OeInput.KEY_G.IsTapped()) {
					OeConfigFileEditor.EDITOR_DRAW_OPERATION = OPERATION_BUCKET;
				}
				if (OeInput.KEY_I.IsTapped()) {
					OeConfigFileEditor.EDITOR_DRAW_OPERATION = OPERATION_DROPPER;
				}
				if (OeInput.KEY_L.IsTapped()) {
					OeConfigFileEditor.EDITOR_DRAW_OPERATION = OPERATION_LINE;
				}
				if (OeInput.KEY_M.IsTapped()) {
					OeConfigFileEditor.EDITOR_DRAW_OPERATION = OPERATION_SELECTION;
				}
				if (OeInput.KEY_T.IsTapped()) {
					OeConfigFileEditor.EDITOR_DRAW_OPERATION = OPERATION_TILE;
				}
				if (OeInput.KEY_Z.IsTapped()) {
					OeConfigFileEditor.EDITOR_DRAW_COPY_FLIP_X = !OeConfigFileEditor.EDITOR_DRAW_COPY_FLIP_X;
				}
				if (OeInput.KEY_X.IsTapped()) {
					OeConfigFileEditor.EDITOR_DRAW_COPY_FLIP_Y = !OeConfigFileEditor.EDITOR_DRAW_COPY_FLIP_Y;
				}
				if (OeInput.KEY_R.IsTapped()) {
					// Cycles through 0, 90, 180 and 270; after 270, adding 90 gives 360, which is
					// over 270 and wraps to 0.
					OeConfigFileEditor.EDITOR_DRAW_COPY_ROTATE += 90;
					if (OeConfigFileEditor.EDITOR_DRAW_COPY_ROTATE > 270) {
						OeConfigFileEditor.EDITOR_DRAW_COPY_ROTATE = 0;
					}
				}
			}

			OeConfigFileEditor.EDITOR_SHOW_TILES = true;
			base.Update();

			// Leaving selection mode drops the rectangle and state but keeps mSelectModeColors.
			if (!IsSelectMode()) {
				mSelectModeState = SELECTION_BEGIN;
				mSelectModeRectangle.Reset();
				mSelectModeAnchor.Reset();
			}

			if (!IsLineMode()) {
				mLineStep = 0;
			}

			// Each bucket fill starts with an empty visited list.
			mBucketPoints.Clear();

			bool leftMousePressed = OeInput.MOUSE_LEFT_CLICK.IsPressed();
			bool leftMouseTapped = OeInput.MOUSE_LEFT_CLICK.IsTapped();
			bool rightMouseTapped = OeInput.MOUSE_RIGHT_CLICK.IsTapped();

			float mouseX = GetRestrainedMouseX();
			float mouseY = GetRestrainedMouseY();

			// Order decides priority. Selection mode comes first. A right click acts as a dropper
			// in every mode except tile mode, including line mode. Then tile mode, then line mode,
			// then a held left button. With nothing held, the stroke ends.
			if (IsSelectMode()) {
				HandleSelectionMode((int)mouseX, (int)mouseY, leftMousePressed);
			} else if (!IsTileMode() && rightMouseTapped) {
				// Handle global dropper key functionality (right click mouse)
				ColorOperation(OPERATION_DROPPER, GetRestrainedMouseX(), GetRestrainedMouseY());
			} else if (IsTileMode()) {
				HandleTileMode(mouseX, mouseY, leftMouseTapped, rightMouseTapped);
			} else if (IsLineMode()) {
				HandleLineMode(mouseX, mouseY, leftMousePressed);
			} else if (leftMousePressed) {
				HandleGenericModes(mouseX, mouseY);
			} else {
				mIsHeld = false;
			}
		}
		/// <summary>
		/// On the first valid frame of a press, a snapshot goes to undo and redo is cleared; the
		/// dropper is excluded because it doesn't change pixels. Later frames draw a line from the
		/// previous sample, except for dropper and bucket, which act only at the current point.
		/// </summary>
		public void HandleGenericModes(float mouseX, float mouseY) {
			// Handles valid pressing
			if (IsValid(mouseX, mouseY)) {
				float old_x = mOldX;
				float old_y = mOldY;
				float new_x = GetRestrainedMouseX();
				float new_y = GetRestrainedMouseY();
				if (!mIsHeld && !IsDropperMode()) {
					CreateUndoPixmap();
					ClearRedoPixmaps();
				}
				int operation = OeConfigFileEditor.EDITOR_DRAW_OPERATION;
				if (mIsHeld && !IsDropperMode() && !IsBucketMode()) {
					LineOperation(operation, old_x, old_y, new_x, new_y);
				} else {
					ColorOperationHelper(operation, new_x, new_y);
				}
				UpdateHotTilesetTexture();
				mOldX = new_x;
				mOldY = new_y;
				mIsHeld = true;
			} else {
				// Leaving the valid area ends the stroke, so coming back in does not draw a line
				// across the invalid region.
				mIsHeld = false;
			}
		}
		/// <summary>
		/// Two steps: a press records the start, and the release draws a brush line to the current
		/// mouse position. The undo snapshot is taken only at release.
		/// </summary>
		public void HandleLineMode(float mouseX, float mouseY, bool leftMousePressed) {
			if (mLineStep == 0 && leftMousePressed) {
				mVecLine.x = mouseX;
				mVecLine.y = mouseY;
				mLineStep++;
			} else if (mLineStep == 1 && !leftMousePressed) {
				CreateUndoPixmap();
				ClearRedoPixmaps();
				LineOperation(OPERATION_BRUSH, mVecLine.x, mVecLine.y, mouseX, mouseY);
				UpdateHotTilesetTexture();
				mLineStep = 0;
			}
		}
		/// <summary>
		/// A right click picks the source tile and remembers its layer. A left click copies that
		/// tile, with the current rotate and flip settings, into the clicked cell, unless the
		/// clicked cell is the source itself.
		/// </summary>
		public void HandleTileMode(float mouseX, float mouseY, bool leftMouseTapped, bool rightMouseTapped) {
			int grid_x = GetGridX(mouseX);
			int grid_y = GetGridY(mouseY);
			int engine_tile_size = OeConfigFile.ENGINE_TILE_SIZE;
			// The source is dropped when its cell no longer passes IsValid on the current layer,
			// for example after switching layers. (-1, -1) maps to world (-size, -size).
			if (!IsValid(mPointTile.x * engine_tile_size, mPointTile.y * engine_tile_size)) {
				mPointTile.x = -1;
				mPointTile.y = -1;
			}
			if (IsValid()) {
				if (rightMouseTapped) {
					mCurrentLayerTile = mCurrentLayer;
					mPointTile.x = grid_x;
					mPointTile.y = grid_y;
				}
				if (leftMouseTapped && mPointTile.y != -1 && mPointTile.y != -1) {
					if (grid_x != mPointTile.x || grid_y != mPointTile.y) {
						CreateUndoPixmap();
						ClearRedoPixmaps();
						DoTileCopyOperation(grid_x, grid_y);
						UpdateHotTilesetTexture();
					}
				}
			}
		}
		/// <summary>
		/// While a selection is dragged, _mKeyMovement is added to the anchor, so the selection
		/// moves along with it.
		/// </summary>
		protected override void HandleKeyMovement() {
			base.HandleKeyMovement();
			if (OeInput.MOUSE_LEFT_CLICK.IsPressed() && IsSelectMode()) {
				if (mSelectModeState == SELECTION_SELECTED || mSelectModeState == SELECTION_PASTING) {
					mSelectModeAnchor.x += _mKeyMovement.x;
					mSelectModeAnchor.y += _mKeyMovement.y;
				}
			}
		}
		public void HandleSelectionMode(int mouseX, int mouseY, bool leftMousePressed) {
			// V turns the clipboard into a paste rectangle of the same size. With no active
			// selection, it is centered on the mouse using integer halves: an 8x6 clipboard with
			// the mouse at (100, 50) gives x 96, y 47. With a selection, the paste starts at the
			// selection's corner.
			if (OeInput.KEY_V.IsTapped() && mSelectModeColors != null && mSelectModeState != SELECTION_PASTING) {
				mSelectModeRectangle.width = mSelectModeColors.GetLength(0);
				mSelectModeRectangle.height = mSelectModeColors.GetLength(1);
				if (mSelectModeState != SELECTION_SELECTED) {
					float width;
					float height;
					width = GetRestrainedMouseX() - mSelectModeRectangle.width / 2;
					height = GetRestrainedMouseY() - mSelectModeRectangle.height / 2;
					mSelectModeRectangle.x = (int)width;
					mSelectModeRectangle.y = (int)height;
				}
				mSelectModeState = SELECTION_PASTING;
			}
			switch (mSelectModeState) {
				case SELECTION_BEGIN:
					if (leftMousePressed) {
						mSelectModeState = SELECTION_PRESSING;
						mSelectModeRectangle.x = mouseX;
						mSelectModeRectangle.y = mouseY;
						mSelectModeAnchor.x = mouseX;
						mSelectModeAnchor.y = mouseY;
					}
					break;
				case SELECTION_PRESSING:
					if (!leftMousePressed) {
						// Releasing at the exact anchor pixel counts as a click, not a drag, and
						// cancels the selection.
						if ((int)mSelectModeAnchor.x == mouseX && (int)mSelectModeAnchor.y == mouseY) {
							mSelectModeState = SELECTION_BEGIN;
						} else {
							mSelectModeState = SELECTION_SELECTED;
						}
					} else {
						// Rebuilt from the anchor each frame, with negative sizes normalized.
						// Example: anchor (20, 20) and mouse (10, 30) give width -10, so x becomes
						// 10 and width 10.
						mSelectModeRectangle.x = (int)mSelectModeAnchor.x;
						mSelectModeRectangle.y = (int)mSelectModeAnchor.y;
						mSelectModeRectangle.width = mouseX - mSelectModeRectangle.x;
						mSelectModeRectangle.height = mouseY - mSelectModeRectangle.y;
						if (mSelectModeRectangle.width < 0) {
							mSelectModeRectangle.x += mSelectModeRectangle.width;
							mSelectModeRectangle.width = -mSelectModeRectangle.width;
						}
						if (mSelectModeRectangle.height < 0) {
							mSelectModeRectangle.y += mSelectModeRectangle.height;
							mSelectModeRectangle.height = -mSelectModeRectangle.height;
						}
					}
					break;
				case SELECTION_SELECTED:
					if (leftMousePressed) {
						// The !mIsHeld check keeps an ongoing drag from deselecting when the
						// cursor leaves the rectangle.
						if (!mSelectModeRectangle.Contains(mouseX, mouseY) && !mIsHeld) {
							mSelectModeRectangle.Reset();
							mSelectModeState = SELECTION_BEGIN;
						} else {
							HandleSelectModeAnchor();
						}
					} else {
						mIsHeld = false;
					}
					if (OeInput.Instance().IsCtrlPressed()) {
						if (OeInput.KEY_C.IsTapped()) {
							CopySelection();
						}
						if (OeInput.KEY_X.IsTapped()) {
							// Cut is a copy followed by clearing the rectangle to transparent.
							CopySelection();
							CutOrPasteSelection(false);
						}
					}
					break;
				case SELECTION_PASTING:
					if (leftMousePressed) {
						if (!mSelectModeRectangle.Contains(mouseX, mouseY) && !mIsHeld) {
							// Clicking outside commits the paste at the rectangle's current
							// position.
							CutOrPasteSelection(true);
							mSelectModeRectangle.Reset();
							mSelectModeState = SELECTION_BEGIN;
						} else {
							HandleSelectModeAnchor();
						}
					} else {
						mIsHeld = false;
					}
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// On the first frame of a drag, the anchor is synced to the rectangle. The mouse delta is
		/// multiplied by mWorldZoom to turn screen movement into world units.
		/// </summary>
		public void HandleSelectModeAnchor() {
			if (!mIsHeld) {
				mSelectModeAnchor.x = mSelectModeRectangle.x;
				mSelectModeAnchor.y = mSelectModeRectangle.y;
			}
			mIsHeld = true;
			mSelectModeAnchor.x += OeInput.Instance().GetDifferenceMouseX() * _mEditor.GetCamera().mWorldZoom;
			mSelectModeAnchor.y += OeInput.Instance().GetDifferenceMouseY() * _mEditor.GetCamera().mWorldZoom;
			mSelectModeRectangle.x = (int)mSelectModeAnchor.x;
			mSelectModeRectangle.y = (int)mSelectModeAnchor.y;
		}
		/// <summary>
		/// Pixels that fail IsValid are stored as transparent, so the clipboard always matches the
		/// rectangle's size. A zero-size rectangle gives an empty array.
		/// </summary>
		public void CopySelection() {
			mSelectModeColors = new Color[mSelectModeRectangle.width, mSelectModeRectangle.height];
			for (int widthOffset = 0; widthOffset < mSelectModeRectangle.width; widthOffset++) {
				for (int heightOffset = 0; heightOffset < mSelectModeRectangle.height; heightOffset++) {
					int x = mSelectModeRectangle.x + widthOffset;
					int y = mSelectModeRectangle.y + heightOffset;
					Color color = Color.Transparent;
					if (IsValid(x, y)) {
						OePoint point = CreatePixmapPoint(x, y);
						color = GetColorFromPixmap(point.x, point.y);
					}
					mSelectModeColors[widthOffset, heightOffset] = color;
				}
			}
		}
		/// <summary>
		/// One undo snapshot covers the whole cut or paste. With flip X, offset 0 is written at x +
		/// width and the last offset at x + 1; flip Y mirrors rows the same way.
		/// </summary>
		public void CutOrPasteSelection(bool paste) {
			CreateUndoPixmap();
			ClearRedoPixmaps();
			for (int widthOffset = 0; widthOffset < mSelectModeRectangle.width; widthOffset++) {
				for (int heightOffset = 0; heightOffset < mSelectModeRectangle.height; heightOffset++) {
					int x = mSelectModeRectangle.x + widthOffset;
					int y = mSelectModeRectangle.y + heightOffset;
					if (paste) {
						if (OeConfigFileEditor.EDITOR_DRAW_COPY_FLIP_X) {
							x = mSelectModeRectangle.x + mSelectModeRectangle.width - widthOffset;
						}
						if (OeConfigFileEditor.EDITOR_DRAW_COPY_FLIP_Y) {
							y = mSelectModeRectangle.y + mSelectModeRectangle.height - heightOffset;
						}
					}
					if (IsValid(x, y)) {
						OePoint point = CreatePixmapPoint(x, y);
						// Transparent is set first, so a cut clears pixels and a paste writes
						// every clipboard pixel, transparent ones included.
						mHotPixmap.SetColor(Color.Transparent);
						if (paste) {
							mHotPixmap.SetColor(mSelectModeColors[widthOffset, heightOffset]);
						}
						mHotPixmap.DrawPixel(point.x, point.y);
					}
				}
			}
			UpdateHotTilesetTexture();
		}
		/// <summary>
		/// Reads each pixel of the source tile through its remembered layer's mapping and writes it
		/// into the target cell through the current layer's mapping. Rotation comes first, then the
		/// flips.
		/// </summary>
		public void DoTileCopyOperation(int newX, int newY) {
			int engine_tile_size = OeConfigFile.ENGINE_TILE_SIZE;
			for (int x = 0; x < engine_tile_size; x++) {
				for (int y = 0; y < engine_tile_size; y++) {
					OePoint oldp = CreatePixmapPoint(mCurrentLayerTile, mPointTile.x * engine_tile_size + x, mPointTile.y * engine_tile_size + y);
					int transformedX = x;
					int transformedY = y;
					int a = engine_tile_size - 1;
					switch (OeConfigFileEditor.EDITOR_DRAW_COPY_ROTATE) {
						// With tile size 16, a is 15, so at 90 degrees source pixel (0, 0) lands
						// at (0, 15) and (15, 0) lands at (0, 0).
						case 90: {
							int oldX = transformedX;
							int oldY = transformedY;
							transformedX = oldY;
							transformedY = a - oldX;
							break;
						}
						case 180: {
							int oldX = transformedX;
							int oldY = transformedY;
							transformedX = a - oldX;
							transformedY = a - oldY;
							break;
						}
						case 270: {
							int oldX = transformedX;
							int oldY = transformedY;
							transformedX = a - oldY;
							transformedY = oldX;
							break;
						}
						default:
							break;
					}
					if (OeConfigFileEditor.EDITOR_DRAW_COPY_FLIP_X) {
						transformedX = a - transformedX;
					}
					if (OeConfigFileEditor.EDITOR_DRAW_COPY_FLIP_Y) {
						transformedY = a - transformedY;
					}
					OePoint newp = CreatePixmapPoint(newX * engine_tile_size + transformedX, newY * engine_tile_size + transformedY);
					mHotPixmap.SetColor(mHotPixmap.GetPixel(oldp.x, oldp.y));
					mHotPixmap.DrawPixel(newp.x, newp.y);
				}
			}
		}
		/// <summary>
		/// Ctrl+Z saves the current pixmap to redo, takes the newest undo copy and draws it over
		/// the pixmap. Ctrl+Y does the reverse with the lists swapped.
		/// </summary>
		protected override void HandlePatches() {
			if (mUndoPixmaps.Count != 0) {
				if (OeInput.Instance().IsCtrlPressed() && OeInput.KEY_Z.IsTapped()) {
					CreateRedoPixmap();
					OePixmap pixmap = mUndoPixmaps.RemoveAt(0);
					mHotPixmap.DrawPixmap(pixmap);
					UpdateHotTilesetTexture();
				}
				// Once the list holds more than 100 entries, the oldest entry, at the end, is
				// removed, one per frame.
				if (mUndoPixmaps.Count > 100) {
					mUndoPixmaps.RemoveAt(mUndoPixmaps.Count - 1);
				}
			}
			if (mRedoPixmaps.Count != 0) {
				if (OeInput.Instance().IsCtrlPressed() && OeInput.KEY_Y.IsTapped()) {
					CreateUndoPixmap();
					OePixmap pixmap = mRedoPixmaps.RemoveAt(0);
					mHotPixmap.DrawPixmap(pixmap);
					UpdateHotTilesetTexture();
				}
			}
		}
		public override void DrawHud(OeSpriteBatch spriteBatch){
			base.DrawHud(spriteBatch);
		}
		public override void Draw(OeSpriteBatch spriteBatch, double delta) {
			base.Draw(spriteBatch, delta);

			// OeDraw custom drawings
			int engine_tile_size = OeConfigFile.ENGINE_TILE_SIZE;
			if (IsSelectMode()) {
				switch (mSelectModeState) {
					case SELECTION_PRESSING:
						// Red shows a selection being dragged, blue a finished selection, and a
						// filled magenta box a pending paste.
						OeDrawTool.DrawRectangleHollow(spriteBatch, new OeColor(OeColor.RED, 255), float.MaxValue, mSelectModeRectangle.x, mSelectModeRectangle.y, mSelectModeRectangle.width, mSelectModeRectangle.height, 0.0f, false);
						break;
					case SELECTION_SELECTED:
						OeDrawTool.DrawRectangleHollow(spriteBatch, new OeColor(OeColor.BLUE, 255), float.MaxValue, mSelectModeRectangle.x, mSelectModeRectangle.y, mSelectModeRectangle.width, mSelectModeRectangle.height, 0.0f, false);
						break;
					case SELECTION_PASTING:
						OeDrawTool.DrawRectangle(spriteBatch, new OeColor(OeColor.MAGENTA, 255), float.MaxValue, mSelectModeRectangle.x, mSelectModeRectangle.y, mSelectModeRectangle.width, mSelectModeRectangle.height, 0.0f, false);
						for (int widthOffset = 0; widthOffset < mSelectModeColors.GetLength(0); widthOffset++) {
							for (int heightOffset = 0; heightOffset < mSelectModeColors.GetLength(1); heightOffset++) {
								int x = mSelectModeRectangle.x + widthOffset;
								int y = mSelectModeRectangle.y + heightOffset;
								// Uses the same flip mapping as CutOrPasteSelection, so the
								// preview matches where the paste will land.
								if (OeConfigFileEditor.EDITOR_DRAW_COPY_FLIP_X) {
									x = mSelectModeRectangle.x + mSelectModeRectangle.width - widthOffset;
								}
								if (OeConfigFileEditor.EDITOR_DRAW_COPY_FLIP_Y) {
									y = mSelectModeRectangle.y + mSelectModeRectangle.height - heightOffset;
								}
								OeDrawTool.DrawRectangle(spriteBatch, new OeColor(mSelectModeColors[widthOffset, heightOffset]), float.MaxValue, x, y, 1, 1, 0.0f, false);
							}
						}
						break;
					case SELECTION_BEGIN:
						break;
					default:
						break;
				}

				Color mouse_color = Color.Black;
				float mouseX = GetRestrainedMouseX();
				float mouseY = GetRestrainedMouseY();
				if (IsValid(mouseX, mouseY)) {
					OePoint point = CreatePixmapPoint(mouseX, mouseY);
					mouse_color = GetColorFromPixmap(point.x, point.y);
					// The cursor pixel is drawn in the inverted color of the sheet pixel under it,
					// so it stays visible on any background.
					mouse_color = new Color(255 - mouse_color.R, 255 - mouse_color.G, 255 - mouse_color.B, 255);
				}
				OeDrawTool.DrawRectangle(spriteBatch, new OeColor(mouse_color), 500.0f, GetCurrentGridX() * engine_tile_size + GetOffsetX(), GetCurrentGridY() * engine_tile_size + GetOffsetY(), 1, 1, 0.0f, false);
			}

			// Previews the pending line with the same stepping as LineOperation, drawing
			// brush-sized squares instead of changing pixels.
			if (IsLineMode() && mLineStep == 1) {
				int size = GetBrushSize();
				float x1 = mVecLine.x;
				float y1 = mVecLine.y;
				float x2 = GetRestrainedMouseX();
				float y2 = GetRestrainedMouseY();
				float m = OeMath.GetSlope(x1, y1, x2, y2);
				float b = OeMath.GetIntercept(x1, y1, m);
				int steps = (int)OeMath.GetLineDistance(x1, y1, x2, y2) + 1;
				float xStep = (x2 - x1) / steps;
				for (int i = 0; i < steps; i++) {
					float x = x1 + i * xStep;
					float y = m * x + b;
					if (x1 == x2) {
						x = x1;
						y = y1 + (y2 - y1) / steps * i;
					}
					OeDrawTool.DrawRectangle(spriteBatch, new OeColor(GetPickerColor()), 500.0f, (int)x, (int)y, size, size, 0.0f, true);
				}
			}

			if (IsValid() && !IsSelectMode()) {
				int size = GetBrushSize();
				if (IsDropperMode() || IsBucketMode()) {
					size = 1;
				}
				// Same footprint as ColorOperationHelper. Size 3 gives offsets -1 to 1, and size 4
				// gives -2 to 1. Dropper and bucket always show a single pixel.
				int offset = -(size / 2);
				for (int width = offset; width < offset + size; width++) {
					for (int height = offset; height < offset + size; height++) {
						OeDrawTool.DrawRectangle(spriteBatch, new OeColor(GetPickerColor()), 500.0f, GetCurrentGridX() * engine_tile_size + GetOffsetX() + width, GetCurrentGridY() * engine_tile_size + GetOffsetY() + height, 1, 1, 0.0f, false);
					}
				}
			}

			// Outlines the source tile picked with a right click.
			if (IsTileMode() && (mPointTile.x != -1 && mPointTile.y != -1)) {
				OeDrawTool.DrawRectangleHollow(spriteBatch, OeColor.MAGENTA, float.MaxValue, mPointTile.x * engine_tile_size, mPointTile.y * engine_tile_size, engine_tile_size, engine_tile_size, 0.0f, false);
			}
		}
		public bool IsDropperMode() {
			return OeConfigFileEditor.EDITOR_DRAW_OPERATION == OPERATION_DROPPER;
		}
		public bool IsBucketMode() {
			return OeConfigFileEditor.EDITOR_DRAW_OPERATION == OPERATION_BUCKET;
		}
		public bool IsLineMode() {
			return OeConfigFileEditor.EDITOR_DRAW_OPERATION == OPERATION_LINE;
		}
		public bool IsTileMode() {
			return OeConfigFileEditor.EDITOR_DRAW_OPERATION == OPERATION_TILE;
		}
		public bool IsSelectMode() {
			return OeConfigFileEditor.EDITOR_DRAW_OPERATION == OPERATION_SELECTION;
		}
		/// <summary>
		/// Both endpoints are painted first. Then steps = distance + 1 samples are taken along x,
		/// with y = m*x + b. When x1 == x2 the slope is unusable, so y is stepped directly.
		/// Example: (0,0) to (3,4) has distance 5, so there are 6 steps with xStep 0.5, covering x
		/// from 0 to 2.5; the explicit endpoint call covers (3,4).
		/// </summary>
		public void LineOperation(int operation, float x1, float y1, float x2, float y2) {
			ColorOperationHelper(operation, x1, y1);
			ColorOperationHelper(operation, x2, y2);
			float m = OeMath.GetSlope(x1, y1, x2, y2);
			float b = OeMath.GetIntercept(x1, y1, m);
			int steps = (int)OeMath.GetLineDistance(x1, y1, x2, y2) + 1;
			float xStep = (x2 - x1) / steps;
			for (int i = 0; i < steps; i++) {
				float x = x1 + i * xStep;
				float y = m * x + b;
				if (x1 == x2) {
					x = x1;
					y = y1 + (y2 - y1) / steps * i;
				}
				ColorOperationHelper(operation, x, y);
			}
		}
		public void CreateUndoPixmap() {
			mUndoPixmaps.Insert(0, CreateCopyOfHotPixmap());
		}
		public void CreateRedoPixmap() {
			mRedoPixmaps.Insert(0, CreateCopyOfHotPixmap());
		}
		/// <summary>
		/// Full-size copy of the sheet, so every undo or redo entry costs as much memory as the
		/// whole tileset.
		/// </summary>
		public OePixmap CreateCopyOfHotPixmap() {
			OePixmap new_pixmap = new OePixmap(mHotPixmap.GetWidth(), mHotPixmap.GetHeight());
			new_pixmap.DrawPixmap(mHotPixmap);
			return new_pixmap;
		}
		public void ClearRedoPixmaps() {
			mRedoPixmaps.Clear();
		}
		/// <summary>
		/// Paints a square of brushSize pixels around the point. Odd sizes are centered; even sizes
		/// reach one pixel further up and left, since size 4 gives offsets -2 to 1.
		/// </summary>
		public void ColorOperationHelper(int operation, float mouseX, float mouseY) {
			int brushSize = GetBrushSize();
			if (brushSize <= 1 || IsDropperMode() || IsBucketMode()) {
				ColorOperation(operation, mouseX, mouseY);
				return;
			}
			int offset = -(brushSize / 2);
			for (int width = offset; width < offset + brushSize; width++) {
				for (int height = offset; height < offset + brushSize; height++) {
					ColorOperation(operation, mouseX + width, mouseY + height);
				}
			}
		}
		public int GetBrushSize() {
			return OeConfigFileEditor.EDITOR_DRAW_BRUSH_SIZE;
		}
		/// <summary>
		/// Points failing IsValid are ignored. Modes not listed here do nothing.
		/// </summary>
		public void ColorOperation(int operation, float mouseX, float mouseY) {
			if (!IsValid(mouseX, mouseY)) {
				return;
			}
			OePoint point = CreatePixmapPoint(mouseX, mouseY);
			if (operation == OPERATION_BRUSH) {
				Color color = GetPickerColor();
				mHotPixmap.SetColor(color);
				mHotPixmap.DrawPixel(point.x, point.y);
			} else if (operation == OPERATION_ERASER) {
				mHotPixmap.SetColor(Color.Transparent);
				mHotPixmap.DrawPixel(point.x, point.y);
			} else if (operation == OPERATION_DROPPER) {
				Color color = GetColorFromPixmap(point.x, point.y);
				SetPickerColor(color);
			} else if (operation == OPERATION_BUCKET) {
				// The color at the start point is the one that gets replaced, and the start tile
				// bounds the fill when stay-in-tile is on.
				Color testColor = GetColorFromPixmap(point.x, point.y);
				OeTile tile = GetTile(mouseX, mouseY);
				BucketFill(tile, testColor, (int)mouseX, (int)mouseY);
			}
		}
		/// <summary>
		/// Recursive four-way flood fill. A branch stops when the point fails IsValid, when
		/// stay-in-tile is on and the point lies in another tile, when the point was already
		/// visited, or when its color differs from testColor. The visited check is also what ends
		/// the recursion when the picker color equals testColor, because repainted pixels would
		/// still match.
		/// </summary>
		public void BucketFill(OeTile givenTile, Color testColor, int mouseX, int mouseY) {
			OeTile current_tile = GetTile(mouseX, mouseY);
			bool stay_in_tile = true;
			if (current_tile != givenTile && OeConfigFileEditor.EDITOR_DRAW_STAY_IN_TILE) {
				stay_in_tile = false;
			}
			if (!IsValid(mouseX, mouseY) || stay_in_tile == false) {
				return;
			}
			Color color = GetPickerColor();
			mHotPixmap.SetColor(color);
			OePoint point = CreatePixmapPoint(mouseX, mouseY);
			OePoint given_point = new OePoint(mouseX, mouseY);
			for (int i = 0; i < mBucketPoints.Count; i++) {
				// Don't trace the same point twice
				if (mBucketPoints[i].IsEqualTo(given_point)) {
					return;
				}
			}
			Color localColor = GetColorFromPixmap(point.x, point.y);
			if (localColor.Equals(testColor)) {
				mHotPixmap.DrawPixel(point.x, point.y);
				mBucketPoints.Add(given_point);
				BucketFill(givenTile, testColor, mouseX + 1, mouseY);
				BucketFill(givenTile, testColor, mouseX - 1, mouseY);
				BucketFill(givenTile, testColor, mouseX, mouseY + 1);
				BucketFill(givenTile, testColor, mouseX, mouseY - 1);
			}
		}
		public OeTile GetTile(float mouseX, float mouseY) {
			return GetLevelData().GetTile(GetGridX(mouseX), GetGridY(mouseY));
		}
		/// <summary>
		/// Passes only when a tile exists at the point and its draw tile on the current layer
		/// reports IsSheet.
		/// </summary>
		public bool IsValid(float mouseX, float mouseY) {
			OeTile tile = GetTile(mouseX, mouseY);
			if (tile == null) {
				return false;
			}
			if (tile.mArrayDrawTiles[mCurrentLayer].IsSheet()) {
				return true;
			}
			return false;
		}
		public OePoint CreatePixmapPoint(float mouseX, float mouseY) {
			return CreatePixmapPoint(mCurrentLayer, mouseX, mouseY);
		}
		/// <summary>
		/// Maps a world position to a sheet pixel. It takes the offset inside the tile, undoes the
		/// draw tile's rotation and flips, and adds the draw tile's sheet point. Example with tile
		/// size 16: mouse (37, 5) gives offsets (5, 5), and rotation 90 turns them into (5, 10).
		/// The tile must exist, so callers check IsValid first. Rotations other than 0, 90, 180 and
		/// 270 leave the offsets unchanged.
		/// </summary>
		public OePoint CreatePixmapPoint(int layer, float mouseX, float mouseY) {
			OeDrawTile draw_tile = GetLevelData().GetTile(GetGridX(mouseX), GetGridY(mouseY)).mArrayDrawTiles[layer];
			int engine_tile_size = OeConfigFile.ENGINE_TILE_SIZE;
			int offsetX = GetOffset(mouseX);
			int offsetY = GetOffset(mouseY);
			int upperBound = engine_tile_size - 1;

			int rotation = (int)draw_tile.mRotation;
			if (rotation != 0) {
				int oldX = offsetX;
				int oldY = offsetY;
				if (rotation == 90) {
					offsetX = oldY;
					offsetY = upperBound - oldX;
				}
				if (rotation == 180) {
					offsetX = upperBound - oldX;
					offsetY = upperBound - oldY;
				}
				if (rotation == 270) {
					offsetX = upperBound - oldY;
					offsetY = oldX;
				}
			}

			if (draw_tile.mFlipX) {
				offsetX = upperBound - offsetX;
			}
			if (draw_tile.mFlipY) {
				offsetY = upperBound - offsetY;
			}

			int realX = draw_tile.GetPoint().x + offsetX;
			int realY = draw_tile.GetPoint().y + offsetY;
			return new OePoint(realX, realY);
		}
		/// <summary>
		/// Uses the current grid cell, not the mouse position passed to the other overloads.
		/// </summary>
		public OeDrawTile[] GetDrawTiles() {
			return GetLevelData().GetTile(GetCurrentGridX(), GetCurrentGridY()).mArrayDrawTiles;
		}
		public OeDrawTile GetDrawTile() {
			return GetDrawTiles()[mCurrentLayer];
		}
		public bool IsValid() {
			return GetDrawTile().IsSheet();
		}
		public int GetOffsetX() {
			return GetOffset(GetRestrainedMouseX());
		}
		/// <summary>
		/// The float remainder is truncated, so 37.7 with tile size 16 gives 5.
		/// </summary>
		public int GetOffset(float mouse) {
			return (int)(mouse % OeConfigFile.ENGINE_TILE_SIZE);
		}
		public int GetOffsetY() {
			return GetOffset(GetRestrainedMouseY());
		}
		private Color GetPickerColor() {
			return GetColorPicker().GetColor();
		}
		private void SetPickerColor(Color color) {
			GetColorPicker().SetColor(color);
		}
		public Color GetColorFromPixmap(int x, int y) {
			return mHotPixmap.GetPixel(x, y);
		}
		public int GetCurrentLayer() {
			return mCurrentLayer;
		}
		/// <summary>
		/// Number keys pick layers 0 to 8, and zero picks layer 9.
		/// </summary>
		protected override void OneTapped() {
			mCurrentLayer = 0;
		}
		protected override void TwoTapped() {
			mCurrentLayer = 1;
		}
		protected override void ThreeTapped() {
			mCurrentLayer = 2;
		}
		protected override void FourTapped() {
			mCurrentLayer = 3;
		}
		protected override void FiveTapped() {
			mCurrentLayer = 4;
		}
		protected override void SixTapped() {
			mCurrentLayer = 5;
		}
		protected override void SevenTapped() {
			mCurrentLayer = 6;
		}
		protected override void EightTapped() {
			mCurrentLayer = 7;
		}
		protected override void NineTapped() {
			mCurrentLayer = 8;
		}
		protected override void ZeroTapped() {
			mCurrentLayer = 9;
		}
		/// <summary>
		/// Reads mLayerData at the current layer, so the layer index must exist in the level data.
		/// </summary>
		public override String GetStatus(){
			return "|Mode=" + GetOperationName() + "|Size=" + GetBrushSize() + "|Layer=" + mCurrentLayer + "|Depth=" + GetLevelData().mData.mLayerData[mCurrentLayer].mDepth;
		}
		/// <summary>
		/// Only brush, dropper and eraser have names here; every other operation reports NOT_SET.
		/// </summary>
		public String GetOperationName() {
			switch (OeConfigFileEditor.EDITOR_DRAW_OPERATION) {
				case OPERATION_BRUSH:
					return "BRUSH";
				case OPERATION_DROPPER:
					return "DROPPER";
				case OPERATION_ERASER:
					return "ERASER";
				default:
					return "NOT_SET";
			}
		}
		public override int GetPreferredLayer() {
			return mCurrentLayer;
		}
		private OeEditorWindowColorPicker GetColorPicker() {
			return (OeEditorWindowColorPicker)OeEditor.GetWindow("COLOR_PICKER");
		}
		/// <summary>
		/// Built from mHotTilesetName, the name recorded at the last load.
		/// </summary>
		public System.IO.FileInfo GetHotTilesetFile() {
			return OeGlobals.CreateFileHandle("data/gfx/tilesets/" + mHotTilesetName + ".png");
		}
		public void UpdateHotTilesetTexture() {
			mHotPixmap.DrawToTexture(mHotTexture.GetTexture());
		}
		/// <summary>
		/// The pixmap is pushed into the texture first, so recent edits are included.
		/// FileInfo.Create overwrites any existing file.
		/// </summary>
		public void SaveHotTilesetTexture() {
			System.IO.FileInfo tilesetFile = GetHotTilesetFile();
			UpdateHotTilesetTexture();
			Texture2D texture = mHotTexture.GetTexture();
			using (System.IO.FileStream stream = tilesetFile.Create()) {
				texture.SaveAsPng(stream, texture.Width, texture.Height);
			}
		}
		public override void JustChangedToThisPart() {
			// Switch some configs to help the current tool
			OeConfigFileEditor.EDITOR_SHOW_COLLISION = false;
		}
		/// <summary>
		/// Writes the PNG only when the level reports the tileset as hot.
		/// </summary>
		public override void Save() {
			if (GetLevelData().IsTilesetHot()) {
				SaveHotTilesetTexture();
			}
		}
	}
}
