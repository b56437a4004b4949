using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Utils;

using FutureDeathArena.Thing.Sys;

namespace FutureDeathArena
{
	/// <summary>
	/// The game over map. It fades in from black over the map's things, shows the final score,
	/// and finishes on select, start or escape, or by itself after ten seconds.
	/// </summary>
	class FdStateGameOver
	{
		private FdMapExtension _mExtension;
		private OeFrameTimer _mTimerFadeIn;
		private OeFrameTimer _mTimerLeave;
		private OeColor _mDim;
		private bool _mHasFadedIn;

		public FdStateGameOver(FdMapExtension extension)
		{
			_mExtension = extension;
			_mTimerFadeIn = new OeFrameTimer(60);
			_mTimerLeave = new OeFrameTimer(600);
			_mDim = new OeColor(OeColor.BLACK);
		}

		/// <summary>
		/// Returns true when the screen is left; the caller then loads the main menu.
		/// </summary>
		public bool Update()
		{
			_mExtension.GetMap().UpdateThings();
			// Input is read only after the fade-in, so a press held from the continue prompt does
			// not skip the screen.
			if (!_mHasFadedIn)
			{
				_mDim.a = (byte)(255 * _mTimerFadeIn.GetInversePercentage());
				_mHasFadedIn = _mTimerFadeIn.Update();
				return false;
			}
			OeInputPlayer player = OeInput.Instance().GetFirstPlayer();
			bool leave = player.GetAction("GAME_MENU_SELECT").IsTapped() || OeInput.Instance().GetPlayerAction("GAME_START").IsTapped() || OeInput.KEY_ESCAPE.IsTapped();
			return leave || _mTimerLeave.Update() || FdThingPlayer.DEBUG_IS_ROBOT;
		}

		public void DrawHud(OeSpriteBatch spriteBatch)
		{
			_mExtension.GetMap().DrawThingsHud(spriteBatch);
			int w = OeConfigFile.ENGINE_INTERNAL_WIDTH;
			int h = OeConfigFile.ENGINE_INTERNAL_HEIGHT;
			spriteBatch.DrawString("game", "GAME OVER", OeColor.BLACK, 1, w / 2 + 1, h / 2 + 1, OeAlign.CENTER, OeAlign.CENTER);
			spriteBatch.DrawString("game", "GAME OVER", OeColor.WHITE, 1, w / 2, h / 2, OeAlign.CENTER, OeAlign.CENTER);
			spriteBatch.DrawString("6x6", "SCORE " + FdGameStatus.Current().GetScoreString(true), OeColor.WHITE, 1, w / 2, h / 2 + 24, OeAlign.CENTER, OeAlign.CENTER);
			if (!_mHasFadedIn)
			{
				OeDrawTool.DrawRectangle(spriteBatch, _mDim, 1, 0, 0, w, h, 0, false);
			}
		}
	}
}
