/*
 * Draws the level's tileset inside the window at 100%, 50% or 200% and lets the user drag out a
 * rectangle of whole tiles on it. Releasing the right button over the window cycles the scale.
 * While the left button is held, the first tile hit becomes a fixed anchor and the selection is
 * rebuilt each frame between it and the tile under the mouse. The selection is stored in tile
 * units as inclusive corners, converted to texture pixels by the getters, and outlined in magenta
 * by DrawHud.
 */
using System;
using System.Linq;
using AlreNo.Utils;
using AlreNo.Input;
using AlreNo.Globals;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlreNo.Editor
{
	internal class OeEditorWindowTilePicker : OeEditorWindow
	{

		public static String NAME = "TILE_PICKER";

		// Scale state: 0 for 100%, 1 for 50%, 2 for 200%
		private int _mState;
		/// <summary>
		/// Tile where the current drag started; it stays fixed until the left button is let go.
		/// </summary>
		private OePoint _mPointAnchor;
		/// <summary>
		/// Top-left corner of the selection in tile units; the next field is the bottom-right
		/// corner, and both corners are inclusive.
		/// </summary>
		private OePoint _mPoint1;
		private OePoint _mPoint2;
		private Boolean _mIsDragHold;

		public OeEditorWindowTilePicker(OeEditor editor, int width, int height) : base(NAME, editor, width, height)
		{
			_mBoundPart = 1;
			_mDisableTransparency = true;
			_mPointAnchor = new OePoint();
			_mPoint1 = new OePoint();
			_mPoint2 = new OePoint();
			_mState = 0;
		}

		public override void Update()
		{
			// Be sure to call base.Update()!
			base.Update();

			var image = GetTexture();
			if(!image.DoesImageExist())
			{
				return;
			}

			if(IsMouseInWindow() && OeInput.MOUSE_RIGHT_CLICK.IsReleased())
			{
				// Cycles 0, 1, 2, 0, so each release steps the scale from 100% to 50% to 200% and
				// back to 100%.
				_mState++;
				if(_mState >= 3)
				{
					// Reset and cycle through again
					_mState = 0;
				}
				if (_mState == 0)
				{
					// Set it back to 100%
					SetWindowScale(1.0f);
				}
				else if(_mState == 1)
				{
					SetWindowScale(0.5f);
				}
				else if(_mState == 2)
				{
					SetWindowScale(2.0f);
				}
			}

			// The unscaled size follows the image every frame, so it tracks whatever tileset is
			// currently loaded.
			_mNormalRectangleWidth = image.GetWidth();
			_mNormalRectangleHeight = image.GetHeight();

			// Size of a each tile
			int maxWidth = OeConfigFile.ENGINE_TILE_SIZE;
			// Number of tiles along the width of the image
			int xMax = _mNormalRectangleWidth / maxWidth;
			// How many tiles along the height
			int yMax = _mNormalRectangleHeight / maxWidth;
			// Size of each tile after scaling has been accounted for
			int scaledSize = (int)(maxWidth * GetWindowScale());
			// Only whole tiles are hit-tested because the column and row counts above drop any
			// partial strip, e.g. a 100-pixel-wide image with 16-pixel tiles gives 6 columns.
			if(OeInput.MOUSE_LEFT_CLICK.IsPressed())
			{
				// Hit-tests every tile cell against the window-relative mouse position; scaledSize
				// is truncated, so at 50% an odd tile size loses half a pixel per cell.
				for (int x = 0; x < xMax; x++)
				{
					for (int y = 0; y < yMax; y++)
					{
						if (OeRectangle.Contains(x * scaledSize, y * scaledSize, 
							scaledSize, scaledSize, 
							GetRelativeMouseX(), GetRelativeMouseY()))
						{
							if (!_mIsDragHold) // Forcing anchor to stay the same, no matter how the user clicks
							{
								_mPointAnchor.x = x;
								_mPointAnchor.y = y;
								_mIsDragHold = true;
							}

							// Orders each axis so point 1 holds the minimum and point 2 the
							// maximum: anchor (5,2) with the mouse on (3,4) gives corners (3,2)
							// and (5,4).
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
				// Clearing the hold lets the next press set a new anchor.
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
			// Integer division snaps to the tile containing the pixel and collapses the selection
			// to that one tile; with 16-pixel tiles, pixel 40 gives tile 2.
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
			return OeConfigFile.ENGINE_TILE_SIZE * GetSelectedGridWidth();
		}

		public int GetSelectedRealHeight()
		{
			return OeConfigFile.ENGINE_TILE_SIZE * GetSelectedGridHeight();
		}

		public int GetSelectedGridWidth()
		{
			// Corners are inclusive, so a single-tile selection is 1 wide.
			return _mPoint2.x - _mPoint1.x + 1;
		}

		public int GetSelectedGridHeight()
		{
			return _mPoint2.y - _mPoint1.y + 1;
		}

		public override void DrawHud(OeSpriteBatch spriteBatch)
		{
			// Note, always call base.DrawHud() first and call all Sprites / Text of that window
			base.DrawHud(spriteBatch);
			var image = GetTexture();
			if(IsMinimized() || !image.DoesImageExist())
			{
				return;
			}
			float depth = GetMyDepth();

			float adjustPositionX = 0.0f;
			float adjustPositionY = 0.0f;

			// Readjust, because Draw repositions
			if (GetWindowScale() < 1.0f)
			{
				// For a 64-pixel image, scale 0.5 draws it 16 pixels further left and up, scale
				// 2.0 draws it 32 pixels further right and down, and 1.0 adds no shift.
				adjustPositionX = image.GetWidth() / 4;

				adjustPositionY = image.GetHeight() / 4;

			}
			else if (GetWindowScale() > 1.0f)
			{
				adjustPositionX = -(image.GetWidth() / 2);

				adjustPositionY = -(image.GetHeight() / 2);
			}

			// For some reason this is what makes it draw perfectly
			spriteBatch.Draw(image, OeColor.WHITE, depth, false, 
				false, 
				(OeShaderProgram)null, 
				_mScaledRectangle.x - adjustPositionX,
				_mScaledRectangle.y - adjustPositionY,
				image.GetWidth(),
				image.GetHeight(),
				0, 
				0,
				image.GetWidth(),
				image.GetHeight(),
				GetWindowScale(), 
				GetWindowScale(), 
				0.0f);

			// Now draw hightlights
			// Draw based on the width of the selected rectangle thing

			int tileSize = OeConfigFile.ENGINE_TILE_SIZE;

			int realWidthTile = GetSelectedRealWidth();
			int realHeightTile = GetSelectedRealHeight();

			// The outline is placed from the scaled rectangle without the shift above: tile (3,2)
			// with 16-pixel tiles at 200% sits 96 by 64 pixels in.
			float rectangleShowX = _mScaledRectangle.x + _mPoint1.x * (tileSize * GetWindowScale());
			float rectangleShowY = _mScaledRectangle.y + _mPoint1.y * (tileSize * GetWindowScale());

			float rectangleShowWidth = realWidthTile * GetWindowScale();
			float rectangleShowHeight = realHeightTile * GetWindowScale();

			// Drawn one pixel thick at a depth just past the tileset image.
			OeDrawTool.DrawRectangleHollow(spriteBatch, OeColor.MAGENTA, depth + 0.01f, (int)rectangleShowX, (int)rectangleShowY, (int)rectangleShowWidth,
				(int)rectangleShowHeight, 0.0f, false, 1);
		}

		public OeTextureWrapper GetTexture()
		{
			// Read from the level data on each call; the selection is not reset when the tileset
			// changes.
			return _mEditor.GetLevelData().GetTilesetTexture();
		}

		public override int GetMinimizeOrderNumber()
		{
			return 7;
		}

	}
}
