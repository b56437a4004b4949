using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Resources;
using AlreNo.Utils;

using FutureDeathArena.Thing.Sys;

namespace FutureDeathArena
{
	/// <summary>
	/// The continue prompt after the last life is lost. A countdown from 9 runs one step a second;
	/// continuing before it ends resumes play, and letting it run out loads the game over map.
	/// </summary>
	class FdStateContinue
	{
		private const int COUNTDOWN_START = 9;

		private FdMapExtension _mExtension;
		private OeFrameTimer _mTimerCountdown;
		private int _mCountdown;
		private float _mIdleOffsetY;
		private int _mIdleDegree;

		public FdStateContinue(FdMapExtension extension)
		{
			_mExtension = extension;
			_mTimerCountdown = new OeFrameTimer(60);
			_mCountdown = COUNTDOWN_START;
		}

		/// <summary>
		/// Returns true when the player continues. A credit is spent, except in the boss rush
		/// modes, which continue for free. Lives go back to the default and the map resets from
		/// the last position, with one point added to the score to mark the continue.
		/// </summary>
		public bool Update()
		{
			_mIdleOffsetY += FdGlobals.GetMenuTextIdleOffsetY(_mIdleDegree);
			_mIdleDegree += FdGlobals.GetMenuTextIdleDegree();

			OeInputPlayer player = OeInput.Instance().GetFirstPlayer();
			if (player.GetAction("GAME_MENU_SELECT").IsTapped() || OeInput.Instance().GetPlayerAction("GAME_START").IsTapped() || FdThingPlayer.DEBUG_IS_ROBOT)
			{
				FdGameStatus status = FdGameStatus.Current();
				if (!FdGameStatus.IsAnyBossRushMode())
				{
					status.DecrementCredits();
				}
				status.ResetLivesToDefault();
				_mExtension.ResetMap(true);
				// Rearmed here because the extension keeps this state for every continue in the map.
				_mCountdown = COUNTDOWN_START;
				_mTimerCountdown.Reset();
				return true;
			}

			if (_mTimerCountdown.Update())
			{
				if (_mCountdown == 0)
				{
					_mExtension.LoadGameOverMap();
				}
				else
				{
					_mCountdown--;
					OeAudioManager.Instance().PlaySound("genClockTick");
				}
			}
			return false;
		}

		public void DrawHud(OeSpriteBatch spriteBatch)
		{
			int w = OeConfigFile.ENGINE_INTERNAL_WIDTH;
			int h = OeConfigFile.ENGINE_INTERNAL_HEIGHT;
			OeDrawTool.DrawRectangle(spriteBatch, OeColor.BLACK, 1, 0, 0, w, h, 0, false);

			FdGameStatus.GetPlayerContinueSheet().Draw(spriteBatch, OeColor.WHITE, 1, true, true, null, w / 2, h / 2 - 48);
			spriteBatch.DrawString("game", "CONTINUE?", OeColor.WHITE, 1, w / 2, h / 2, OeAlign.CENTER, OeAlign.CENTER);
			spriteBatch.DrawString("game", OeUtils.GetStringFromNumber(_mCountdown), OeColor.YELLOW, 1, w / 2, h / 2 + 24, OeAlign.CENTER, OeAlign.CENTER);
			// Boss rush modes have no credits to show.
			if (!FdGameStatus.IsAnyBossRushMode())
			{
				spriteBatch.DrawString("6x6", "CREDITS " + FdGameStatus.Current().GetCreditString(), OeColor.WHITE, 1, w / 2, h / 2 + 48, OeAlign.CENTER, OeAlign.CENTER);
			}
			FdGlobals.DrawStringsAndGlyph(spriteBatch, OeColor.WHITE, w / 2, h - 32 + _mIdleOffsetY, "6x6", "<PRESS ", "GAME_MENU_SELECT", " TO CONTINUE>");
		}
	}
}
