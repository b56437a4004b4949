/*
 * An input-binding editor window that lists each game input for player 0, with one button for each
 * of its three binding slots. Pressing a slot records the input name, slot and player and switches
 * the window into binding mode. In that mode OeUtils.UpdateBinding is called on each draw until it
 * returns true, and then the list returns.
 */
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Utils;
namespace AlreNo.Gui {

	public class OeWindowInputBuddy {

		public static string KEY_WINDOW_INPUT_BUDDY = "Input Buddy";

		/// <summary>
		/// These fields are static and shared across instances, while _mBinding belongs to each
		/// instance.
		/// </summary>
		private static string _mDataName;
		private static int _mIndex;
		private static int _mPlayer;

		private bool _mBinding;

		public void CreateInputBuddyWindow() {
			if (OeGui.StartWindow(KEY_WINDOW_INPUT_BUDDY, 1000, 800)) {
				return;
			}

			if (_mBinding) {
				OeGui.Label(_mDataName, 0, 0);
				OeGui.Label("Index: " + _mIndex, 0, 20);
				OeGui.Label("Player: " + _mPlayer, 0, 40);
				if (OeUtils.UpdateBinding(_mPlayer, _mIndex, _mDataName)) {
					_mBinding = false;
				}

			} else {

				// One row per name from GetArrayInput, 25 pixels apart starting at y 10.
				string[] array = OeInputListGame.GetArrayInput();

				int s = 25;
				int x = 10;
				int y = 10;

				for (int i = 0; i < array.Length; i++) {
					AddBindRow(x, y + s * i, 0, array[i]);
				}

				if (OeGui.Button("Reset Bindings", 10, 700, 150, 25)) {
					OeInput.Instance().GetPlayer(0).ResetBindingsToDefault();
				}
			}

			OeGui.EndWindow();
		}

		private void AddBindRow(int x, int y, int player, string dataName) {
			OeGui.Label(dataName, x, y);

			for (int i = 0; i < 3; i++) {
				// Slot buttons sit at x + 250, + 500 and + 750, each labeled with the current
				// glyph for that slot.
				AddBindButton(x + 250 + 250 * i, y, player, dataName, i);
			}
		}

		private void AddBindButton(int x, int y, int player, string dataName, int index) {
			if (OeGui.Button(OeInput.Instance().GetPlayer(player).GetData(dataName).GetCheck(index).GetGlyphString(), x, y, 150, 25)) {
				_mDataName = dataName;
				_mPlayer = player;
				_mIndex = index;
				_mBinding = true;
			}
		}
	}
}
