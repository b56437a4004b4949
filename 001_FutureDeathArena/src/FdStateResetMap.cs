/*
 * Plays a screen wipe over the normal state's HUD; Update returns true once the wipe ends or
 * Deactivate is called, and Setup restarts it.
 */
using Microsoft.Xna.Framework;
using AlreNo.Globals;
using AlreNo.Resources;
using AlreNo.Utils;

namespace FutureDeathArena {
	/// <summary>
	/// This the state when the player is resetting the map; the normal state keeps updating while the wipe plays.
	/// </summary>
	class FdStateResetMap {
		
		private bool _mIsActive;
		private FdMapExtension _mExtension;
		private FdScreenWipe _mWipe;

		public FdStateResetMap (FdMapExtension extension) {
			_mExtension = extension;
			_mIsActive = true;
			_mWipe = new FdScreenWipe();
		}

		public bool Update () {
			// Runs before the wipe check, so the level advances on every call, including after the
			// wipe has finished.
			_mExtension.GetStateNormal().Update(true);
			if (_mIsActive) {
				if (_mWipe.Update()) {
					_mIsActive = false;
					return true;
				}
				return false;
			}
			return true;
		}

		public void DrawHud (OeSpriteBatch spriteBatch) {
			_mExtension.GetStateNormal().DrawHud(spriteBatch);
			_mWipe.DrawHud(spriteBatch);
		}

		public bool IsActive () {
			return _mIsActive;
		}

		public void Deactivate () {
			_mIsActive = false;
		}

		public void Setup () {
			_mIsActive = true;
			// Same wipe parameters as the reset-wipe state except that the final flag is false
			// here.
			_mWipe.Init(3, 0, 17, OeTuningManager.GetGlobal777TuningAsInt("[INT][WIPE_SPEED]"), OeTuningManager.GetGlobal777TuningAsInt("[INT][WIPE_ANIMATION_SPEED]"), false);
		}
		
	}
}
