/*
 * Plays a screen wipe while only thing bodies and collision update; Update returns true from the
 * frame the wipe ends or after Deactivate, and Setup re-arms the wipe.
 */
using Microsoft.Xna.Framework;
using AlreNo.Utils;
using Microsoft.Xna.Framework.Graphics;
using AlreNo.Core;
using Microsoft.Xna.Framework.Input;
using AlreNo.Resources;
using AlreNo.Globals;

namespace FutureDeathArena {
	/// <summary>
	/// This the state when the player is resetting the wipe (thing bodies and collision keep updating while the wipe plays).
	/// </summary>
	class FdStateResetWipe {
		
		private bool _mIsActive;
		private FdMapExtension _mExtension;
		private FdScreenWipe _mWipe;

		public FdStateResetWipe (FdMapExtension extension) {
			_mExtension = extension;
			_mIsActive = true;
			_mWipe = new FdScreenWipe();
		}

		public bool Update () {
			// Bodies and collision run on every call, even after the wipe ends, so things keep
			// moving under the wipe.
			_mExtension.GetMap().UpdateThingsBodies(false);
			_mExtension.GetMap().UpdateCollision();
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
			// The map HUD is drawn after the wipe, so it stays on top of it.
			_mWipe.DrawHud(spriteBatch);
			_mExtension.GetMap().DrawThingsHud(spriteBatch);
		}
		
		public bool IsActive () {
			return _mIsActive;
		}

		public void Deactivate () {
			_mIsActive = false;
		}

		public void Setup () {
			_mIsActive = true;
			_mWipe.Init(3, 0, 17, OeTuningManager.GetGlobal777TuningAsInt("[INT][WIPE_SPEED]"), OeTuningManager.GetGlobal777TuningAsInt("[INT][WIPE_ANIMATION_SPEED]"), true);
		}
		
	}
}
