/*
 * An immediate-mode editor window for animated tiles. Each call to CreateAnimDudeWindow declares
 * every widget again by position and stops early when StartWindow returns true. The widgets show
 * fields of the tile being edited, and their callbacks write back into its data, mostly followed
 * by LoadAnimation. Picking a tile from the list, Create New, or a rename each replace the edited
 * tile object. Saving writes the tile and adds it to the manager's list if no tile is registered
 * under its name.
 */
using AlreNo.Globals;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Utils;
namespace AlreNo.Gui {

	public class OeWindowAnimDude {

		public static string KEY_WINDOW_ANIM_DUDE = "Anim Dude";

		/// <summary>
		/// The tile being edited; it starts as a new tile and is replaced by list selection, Create
		/// New, or a rename.
		/// </summary>
		private OeAnimTile _mAnimTile;

		public OeWindowAnimDude() {
			_mAnimTile = new OeAnimTile();
		}

		public void CreateAnimDudeWindow() {
			if (OeGui.StartWindow(KEY_WINDOW_ANIM_DUDE, 1000, 720)) {
				return;
			}

			OeGui.GroupBox("Tiles", 0, 100, 500, 620);
			OeGui.List(OeAnimTileManager.Instance().GetArray(), 25, 120, 450, 575, null, null, delegate (OeWidgetList list) {
				// The selected object is cast directly to OeAnimTile and becomes the edited tile.
				_mAnimTile = (OeAnimTile)list.GetSelectedObject();
				OeGui.GetCurrentWindow().ClearUnusedWidgets();
			});

			OeGui.GroupBox("", 0, 0, 500, 100);
			if (OeGui.Button("Save (Ctrl-S)", 10, 20, 100, 25)) {
				AnimDudeSave();
			}
			if (OeGui.Button("Create New", 10, 65, 100, 25)) {
				_mAnimTile = new OeAnimTile();
			}
			OeGui.Label("Name", 140, 0);
			// A rename replaces the edited tile with the result of CreateSaverClone, reloads its
			// animation, then sets the new name, so a later save uses that name.
			OeGui.TextBox(140, 20, 300, 25, _mAnimTile.GetFileName(), delegate (string text) {
				_mAnimTile = (OeAnimTile)_mAnimTile.CreateSaverClone();
				_mAnimTile.LoadAnimation();
				_mAnimTile.SetFileName(text);
			});

			// Spacing unit for the right column, so a label or field at step n sits at y = 30n;
			// for example, the Rotation box is at 120.
			int s = 30;

			OeGui.GroupBox("Anim Tile Data", 500, 0, 500, 720);

			OeGui.Label("Flip Speed", 525, s);
			OeGui.TextBox(525, s * 2, 250, 25, OeUtils.ToString(_mAnimTile.mData.mFlipSpeed), delegate (string text) {
				_mAnimTile.mData.mFlipSpeed = OeUtils.TryParseInt(text);
				_mAnimTile.LoadAnimation();
			});

			OeGui.Label("Rotation", 525, s * 3);
			OeGui.TextBox(525, s * 4, 250, 25, OeUtils.ToString(_mAnimTile.mData.mRotation), delegate (string text) {
				_mAnimTile.mData.mRotation = OeUtils.TryParseInt(text);
				_mAnimTile.LoadAnimation();
			});

			if (OeGui.CheckBox("Flip X?", 525, s * 5, ref _mAnimTile.mData.mIsFlipX)) {
				_mAnimTile.LoadAnimation();
			}

			if (OeGui.CheckBox("Flip Y?", 525, s * 6, ref _mAnimTile.mData.mIsFlipY)) {
				_mAnimTile.LoadAnimation();
			}

			OeGui.Label("Texture", 525, s * 7);
			// Preselects the sheet found by the current texture name; a choice stores the selected
			// sheet's ToString as the texture name.
			OeGui.ComboBox(OeSheetManager.Instance().GetArray(), 525, s * 8, 300, 25, null, OeSheetManager.Instance().GetSheet(_mAnimTile.mData.mTextureName), delegate (OeWidgetList list) {
				_mAnimTile.mData.mTextureName = list.GetSelectedObject().ToString();
				_mAnimTile.LoadAnimation();
			});

			OeGui.Label("Scaler", 525, s * 11);
			// Any value at or below zero becomes 1; this field does not call LoadAnimation.
			OeGui.TextBox(525, s * 12, 250, 25, OeUtils.ToString(_mAnimTile.mData.mScaler), delegate (string text) {
				_mAnimTile.mData.mScaler = OeUtils.TryParseInt(text);
				if(_mAnimTile.mData.mScaler <= 0) {
					_mAnimTile.mData.mScaler = 1;
				}
			});

			if (OeGui.CheckBox("Is Wrap?", 525, s * 13, ref _mAnimTile.mData.mIsWrap)) {
				_mAnimTile.LoadAnimation();
			}

			OeGui.Label("Wrap Texture", 525, s * 14);
			OeGui.ComboBox(OeGlobals.NAMES_SPECIAL_ANIM, 525, s * 15, 300, 25, null, _mAnimTile.mData.mWrapTextureName, delegate (OeWidgetList list) {
				_mAnimTile.mData.mWrapTextureName = list.GetSelectedObject().ToString();
				_mAnimTile.LoadAnimation();
			});

			if (OeGui.CheckBox("Is Wrap X?", 525, s * 16, ref _mAnimTile.mData.mIsWrapX)) {
				_mAnimTile.LoadAnimation();
			}

			OeGui.Label("Wrap Speed X", 525, s * 17);
			// Shown as a float but read back through TryParseInt.
			OeGui.TextBox(525, s * 18, 250, 25, OeUtils.ToString((float)_mAnimTile.mData.mWrapSpeedX), delegate (string text) {
				_mAnimTile.mData.mWrapSpeedX = OeUtils.TryParseInt(text);
				_mAnimTile.LoadAnimation();
			});

			if (OeGui.CheckBox("Is Wrap Y?", 525, s * 19, ref _mAnimTile.mData.mIsWrapY)) {
				_mAnimTile.LoadAnimation();
			}

			OeGui.Label("Wrap Speed Y", 525, s * 20);
			OeGui.TextBox(525, s * 21, 250, 25, OeUtils.ToString((float)_mAnimTile.mData.mWrapSpeedY), delegate (string text) {
				_mAnimTile.mData.mWrapSpeedY = OeUtils.TryParseInt(text);
				_mAnimTile.LoadAnimation();
			});

			OeGui.Label("Wrap Speed Delay", 525, s * 22);
			OeGui.TextBox(525, s * 23, 250, 25, OeUtils.ToString((float)_mAnimTile.mData.mWrapSpeedDelay), delegate (string text) {
				_mAnimTile.mData.mWrapSpeedDelay = OeUtils.TryParseInt(text);
				_mAnimTile.LoadAnimation();
			});

			if (OeGui.Button("Reload", 825, s * 23, 100, 25)) {
				OeGlobals.ReloadSpecialAnimFolder();
			}

			if (OeGui.CheckBox("Is Additive?", 825, s, ref _mAnimTile.mData.mIsAdditive)) {
				_mAnimTile.LoadAnimation();
			}
			OeGui.EndWindow();
		}

		/// <summary>
		/// Saves only while this window is focused and the file name is not "NOT_SET", then plays
		/// the save sound.
		/// </summary>
		private void AnimDudeSave() {
			if (OeGui.IsCurrentWindowFocused()) {
				if (_mAnimTile.GetFileName().Equals("NOT_SET") == false) {
					_mAnimTile.Save();
					// Adds the tile to the manager's list only when GetAnimatedTile finds nothing
					// under its name, so saving an existing tile does not add a duplicate.
					if (OeAnimTileManager.Instance().GetAnimatedTile(_mAnimTile.GetFileName()) == null) {
						OeAnimTileManager.Instance().GetArray().Add(_mAnimTile);
					}
					OeAudioManager.Instance().PlaySound("editorSave", 1);
				}
			}
		}
	}
}
