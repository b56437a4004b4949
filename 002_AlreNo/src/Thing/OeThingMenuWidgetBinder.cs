/*
 * Shows the rebind prompt for one input while waiting for the user to press something new, and
 * hands that press to OeUtils.UpdateBinding. The target binding is described by static fields that
 * other code sets: player, index, data name and display name. Each on-screen Do_Action call
 * retries UpdateBinding until it reports success, and then the widget goes back.
 */
using AlreNo.Utils;
using AlreNo.Globals;
using OrangeService;

namespace AlreNo.Thing {
	public class OeThingMenuWidgetBinder : OeThingMenuWidget {
		/// <summary>
		/// These fields are static, so all binder instances share one set of values. The
		/// constructor resets them, so they must be filled in after construction.
		/// </summary>
		public static string mDataName;
		public static string mDisplayName;
		public static int mIndex;
		public static int mPlayer;

		private static OeColor _mDim;
		private static OeColor _mDimTextBox;

		public OeThingMenuWidgetBinder() {
			mDisplayName = "";
			mPlayer = 0;
			mDataName = "";
			mIndex = 0;
			_mDim = new OeColor(0, 0, 0, 127);
			_mDimTextBox = OeColor.BLACK;
		}

		public const string DEFAULT = "DEFAULT";

		public const string SETTINGS_STR_NAME = "STR_NAME";

		public override void Do_Action() {
			if (!Is_OnScreen()) return;

			if (AlreNo.Utils.OeUtils.UpdateBinding(mPlayer, mIndex, mDataName)) {
				ActionGoBack();
				return;
			}
		}

		public override void Do_DrawHud(OeSpriteBatch spriteBatch) {
			if (!Is_OnScreen()) return;

			int width = AlreNo.Utils.OeConfigFile.ENGINE_INTERNAL_WIDTH;
			int height = AlreNo.Utils.OeConfigFile.ENGINE_INTERNAL_HEIGHT;

			float textboxWidth = width * 0.55f;
			int textboxHeight = 24;
			float textboxCenterX = width / 2;
			float textboxCenterY = height / 2;

			string name = mDisplayName;
			// A non-null mask from the game helper replaces the raw display name in the prompt.
			string nameOverride = OeGame.GameHelper.ReturnInputDisplayMask(name);
			if (nameOverride != null) name = nameOverride;

			string line1 = AlreNo.Utils.OeStrings.Get("GEN_BIND_PROMPT_1") + " '" + name + "'";
			string line2 = AlreNo.Utils.OeStrings.Get("GEN_BIND_PROMPT_2");
			string line3 = AlreNo.Utils.OeStrings.Get("GEN_BIND_PROMPT_3");
			string line4 = AlreNo.Utils.OeStrings.Get("GEN_BIND_PROMPT_4");

			// The four lines are spaced by textboxHeight around the screen centre; with a height
			// of 24 they sit at the centre -48, -24, 0 and +24.
			spriteBatch.DrawString("game", line1, OeColor.WHITE, 1, textboxCenterX, textboxCenterY - textboxHeight * 2, OeAlign.CENTER, OeAlign.CENTER);
			spriteBatch.DrawString("game", line2, OeColor.WHITE, 1, textboxCenterX, textboxCenterY - textboxHeight, OeAlign.CENTER, OeAlign.CENTER);
			spriteBatch.DrawString("game", line3, OeColor.WHITE, 1, textboxCenterX, textboxCenterY, OeAlign.CENTER, OeAlign.CENTER);
			spriteBatch.DrawString("game", line4, OeColor.WHITE, 1, textboxCenterX, textboxCenterY + textboxHeight, OeAlign.CENTER, OeAlign.CENTER);
		}
	}
}
