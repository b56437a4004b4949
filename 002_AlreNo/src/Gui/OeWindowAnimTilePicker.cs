/*
 * A window that shows every registered animated tile in a grid and remembers which cell the user
 * pressed. Update sizes the window to the tile count and stores the pressed cell in _mPoint.
 * DrawHud lays the tiles out in the same row-major order and outlines that cell, and GetAnimTile
 * turns the cell back into a list index.
 */
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Utils;
namespace AlreNo.Gui {

	class OeWindowAnimTilePicker : OeWindow {

		private OePoint _mPoint;

		public OeWindowAnimTilePicker() {
			_mPoint = new OePoint();
			mKey = "Anim Tile Picker";
		}

		public void Update() {
			// For example, a tile size of 32 gives 15 columns, and 40 tiles give a height of 32 *
			// (40 / 15 + 1) = 96.
			int particleSize = OeConfigFile.ENGINE_TILE_SIZE;
			mBounds.width = particleSize * GetRowAmount();
			mBounds.height = particleSize * (OeAnimTileManager.Instance().GetArray().Count / GetRowAmount() + 1);

			// Here rows counts cells across and cols counts cells down, so i is the x cell and j
			// the y cell.
			int rows = mBounds.width / particleSize;
			int cols = mBounds.height / particleSize;

			// While the left button is held, the cell under the mouse becomes the pick; pressing
			// outside the grid keeps the last pick.
			if (OeInput.MOUSE_LEFT_CLICK.IsPressed()) {
				for (int i = 0; i < rows; i++) {
					for (int j = 0; j < cols; j++) {
						if (OeRectangle.Contains(mBounds.x + i * particleSize, mBounds.y + j * particleSize, particleSize, particleSize, OeInput.Instance().GetMouseX(), OeInput.Instance().GetMouseY())) {
							_mPoint.x = i;
							_mPoint.y = j;
						}
					}
				}
			}
		}

		public int GetRowAmount() {
			// Columns per row: 480 divided by the tile size, using integer division.
			return 480 / OeConfigFile.ENGINE_TILE_SIZE;
		}

		public override void DrawHud(OeSpriteBatch spriteBatch) {
			base.DrawHud(spriteBatch);

			if (IsMinimized()) {
				return;
			}

			float depth = GetDepth();
			OeList<OeAnimTile> list = OeAnimTileManager.Instance().GetArray();
			int particleSize = OeConfigFile.ENGINE_TILE_SIZE;
			int cols = 0;
			int rows = 0;

			for (int i = 0; i < list.Count; i++) {
				list[i].Draw(spriteBatch, OeColor.WHITE, depth, mBounds.x + cols * particleSize, mBounds.y + rows * particleSize, 0, false, false);

				cols++;
				if (cols >= GetRowAmount()) {
					cols = 0;
					rows++;
				}
			}
			OeDrawTool.DrawRectangleHollow(spriteBatch, OeColor.WHITE, depth + .01f, mBounds.x + _mPoint.x * particleSize, mBounds.y + _mPoint.y * particleSize, particleSize, particleSize, 0, false, 1);
		}

		public OeAnimTile GetAnimTile() {
			// Row-major index; for example, cell (3, 2) with 15 columns gives 33. Returns null for
			// a cell past the last tile, such as the empty end of the final row.
			int index = _mPoint.y * GetRowAmount() + _mPoint.x;
			OeList<OeAnimTile> list = OeAnimTileManager.Instance().GetArray();
			if (index < list.Count) {
				return list[index];
			}
			return null;
		}
	}
}
