/*
 * Runs the title screen as flags checked in order each Update: fade in from black, wait for any
 * controller, key or mouse press, blink the prompt, then wait once more before returning true. A
 * suppress flag holds progress until input is released after a slide. DrawHud reads the same flags
 * to choose what to draw.
 */
using Microsoft.Xna.Framework;
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.Resources;
using AlreNo.Utils;
using AlreNo.Core;

namespace FutureDeathArena {
	/// <summary>
	/// This the state when the player is in the press start title screen
	/// </summary>
	class FdStatePressStart {
		
		private float _mIdleOffsetY;
		private int _mIdleDegree;
		private int _mFlips;
		private bool _mHasFadedIn;
		private bool _mControllersHaveBeenReset;
		private bool _mIsSliding;
		private bool _mIsWaiting;
		private bool _mIsWaitingAgain;
		private bool _mFlipSheet;
		private bool _mSuppress;
		private bool _mIsFirstFrame;
		private OeColor _mDim;
		private OeFrameTimer _mTimerFadeIn;
		private OeFrameTimer _mTimerFlip;
		private OeFrameTimer _mTimerWaitBeforeChangingMap;
		private OeFrameTimer _mTimerSlide;
		private OeMapExtension _mExtension;
		private string _mDate;
		private string _mVersion;
		private Rectangle _mRectCompiled, _mRectVersion;

		public FdStatePressStart (OeMapExtension extension) {
			_mExtension = extension;
			_mFlips = 0;
			_mControllersHaveBeenReset = false;
			_mTimerFlip = new OeFrameTimer(12);
			_mTimerWaitBeforeChangingMap = new OeFrameTimer(16);
			_mTimerSlide = new OeFrameTimer(90);
			_mTimerFadeIn = new OeFrameTimer(60);
			_mFlipSheet = true;
			_mIsSliding = false;
			_mDate = OeConfigFile.ENGINE_DATE;
			_mVersion = OeConfigFile.ENGINE_VERSION;
			string font = OeConfigFile.ENGINE_DEFAULT_MENU_FONT;
			_mRectCompiled = OeDrawTool.GetBounds(_mDate, font);
			_mRectVersion = OeDrawTool.GetBounds(_mVersion, font);
			_mIsFirstFrame = true;
			_mDim = new OeColor(OeColor.BLACK);
		}

		public bool Update () {
			// The idle offset accumulates a per-degree amount from the globals so the prompt bobs
			// vertically; DrawText adds it to the text's y.
			_mIdleOffsetY += FdGlobals.GetMenuTextIdleOffsetY(_mIdleDegree);
			_mIdleDegree += FdGlobals.GetMenuTextIdleDegree();
			_mExtension.GetMap().UpdateThings();
			if (_mIsFirstFrame) {
				OeAudioManager.Instance().PlayMusic("miscThemeMainMenu", true, false, true, 180, false, 0);
				_mIsFirstFrame = false;
			}
			if (!_mHasFadedIn) {
				// Alpha follows the fade timer's inverse percentage scaled to 0 to 255, for the
				// black overlay DrawHud draws until the fade-in is done.
				_mDim.a = (byte)(255 * _mTimerFadeIn.GetInversePercentage());
				// The frame the fade finishes returns early, so that frame reads no input.
				if (_mTimerFadeIn.Update()) {
					_mHasFadedIn = true;
					return false;
				}
			}
			if (!_mControllersHaveBeenReset) {
				OeInput input = OeInput.Instance();
				// Runs once per state: player 0's controller is unset before the default
				// controller change that runs every frame.
				input.GetPlayer(0).UnsetController();
				_mControllersHaveBeenReset = true;
			}
			OeControllerUtils.DoDefaultControllerChange(0, false, true);
			bool shouldProgress = false;
			bool isAnyControllerPressed = false;
			bool isAnyKeyBoardInput = false;
			if (OeControllerUtils.IsAnyControllerBeingUsed()) {
				isAnyControllerPressed = true;
			}
			isAnyKeyBoardInput = OeUtils.IsAnyKeyOrMouseButtonPressed();
			OeInput inputt = OeInput.Instance();
			inputt.GetMouseX();
			inputt.GetMouseY();
			if (isAnyControllerPressed || isAnyKeyBoardInput) {
				shouldProgress = true;
			}
			if (_mIsSliding) {
				// A press or the slide timer ends the slide; suppression then holds until input is
				// released, so the press that skipped the slide does not also start the blink.
				if (_mTimerSlide.Update() || shouldProgress) {
					_mIsSliding = false;
					_mSuppress = true;
				}
				return false;
			}
			if (_mSuppress) {
				if (shouldProgress) {
					return false;
				}
				else {
					_mSuppress = false;
				}
			}
			if (!_mIsWaitingAgain) {
				if (!_mIsWaiting) {
					if (shouldProgress) {
						_mIsWaiting = true;
						OeAudioManager.Instance().PlaySound("menuPressSomething");
					}
				}
				else {
					// After 6 toggles of the flip flag, one per timer expiry, the
					// wait-before-change phase starts, and Update returns true when that timer
					// expires.
					if (_mTimerFlip.Update()) {
						_mFlips ++;
						_mFlipSheet = !_mFlipSheet;
					}
					if (_mFlips >= 6) {
						_mIsWaitingAgain = true;
					}
				}
			}
			else {
				if (_mTimerWaitBeforeChangingMap.Update()) {
					return true;
				}
			}
			return false;
		}

		private void DrawText (OeSpriteBatch spriteBatch) {
			string font = OeConfigFile.ENGINE_DEFAULT_MENU_FONT;
			int x = OeConfigFile.ENGINE_INTERNAL_RENDER_WIDTH / 2;
			int y = 224;
			spriteBatch.DrawString(font, "<PRESS SOMETHING>", OeColor.COMETSTRIKER_PINK, 1.0f, x + 1, y + _mIdleOffsetY + 1, OeAlign.CENTER, OeAlign.CENTER, false);
			spriteBatch.DrawString(font, "<PRESS SOMETHING>", OeColor.WHITE, 1.0f, x, y + _mIdleOffsetY, OeAlign.CENTER, OeAlign.CENTER, false);
		}

		public void DrawHud (OeSpriteBatch spriteBatch) {
			if (_mIsSliding) {
				return;
			}
			if (!_mIsWaitingAgain) {
				if (_mIsWaiting) {
					// While blinking, the prompt shows only when the flip flag is false, so it
					// alternates with each toggle.
					if (!_mFlipSheet) {
						DrawText(spriteBatch);
					}
				}
				else {
					DrawText(spriteBatch);
				}
				int width = OeConfigFile.ENGINE_INTERNAL_RENDER_WIDTH;
				int y = OeConfigFile.ENGINE_INTERNAL_RENDER_HEIGHT - 7;
				string font = OeConfigFile.ENGINE_DEFAULT_MENU_FONT;
				int shadowOff = 8;
				// Date and version are right-aligned by subtracting the bounds widths measured in
				// the constructor; the date sits 8 pixels above the version.
				spriteBatch.DrawString(font, _mDate, OeColor.WHITE, 1.0f, width - _mRectCompiled.Width, y - shadowOff);
				spriteBatch.DrawString(font, _mVersion, OeColor.WHITE, 1.0f, width - _mRectVersion.Width, y);
				spriteBatch.DrawString(font, "(C) NORTHWIND PIXEL WORKS 2018", OeColor.WHITE, 1.0f, width / 2, y, OeAlign.CENTER, OeAlign.TOP);
			}
			if (!_mHasFadedIn) {
				OeDrawTool.DrawRectangle(spriteBatch, _mDim, 1.0f, 0, 0, 480, 272, 0, false);
			}
		}
		
	}
}
