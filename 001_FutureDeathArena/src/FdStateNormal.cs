/*
 * Runs one frame of normal play by calling the map extension's handlers in a fixed order, skipping
 * hit-stoppable work while a hit-stop countdown runs. Update returns true once the player is dead
 * unless doNotProgress is set.
 */
using Microsoft.Xna.Framework;
using AlreNo.Utils;
using Microsoft.Xna.Framework.Graphics;
using AlreNo.Core;
using Microsoft.Xna.Framework.Input;
using AlreNo.Resources;
using AlreNo.Globals;
using AlreNo.Input;

namespace FutureDeathArena {
	/// <summary>
	/// This the state when the player is actually playing the level
	/// </summary>
	class FdStateNormal {
		
		private int _mHitStopCounter;
		private FdMapExtension _mExtension;

		public FdStateNormal (FdMapExtension extension) {
			_mHitStopCounter = 0;
			_mExtension = extension;
		}

		public void SetHitStop (int value) {
			_mHitStopCounter = value;
		}

		public bool Update (bool doNotProgress) {
			bool isHitStopActive = false;
			// A value n set through SetHitStop freezes the next n Update calls: for example 3
			// gives three frames where only stunned actions and the player's drawer advance.
			if (_mHitStopCounter > 0) {
				isHitStopActive = true;
				_mHitStopCounter--;
			}
			FdGameStatus.Current().Update();
			_mExtension.HandleNormalCreditsCull();
			if (!isHitStopActive) {
				_mExtension.HandleNormalHitStoppableStuff();
			}
			else {
				_mExtension.GetMap().UpdateThingsActionsWhenStunned(false);
				_mExtension.GetFdPlayer().Get_Drawer().Update();
			}
			_mExtension.HandleNormalBarriers();
			_mExtension.HandleNormalCreditsScroll();
			_mExtension.GetMap().UpdateCollision();
			_mExtension.GetMap().PostPhysicsUpdate();
			if (_mExtension.GetMap().HasPlayers() && !_mExtension.IsPlayerDying()) {
				_mExtension.GetMap().HandleCamera(true, false, true, 4);
			}
			// During an escape sequence the camera scrolls by the extension's speed on each
			// non-frozen frame; otherwise only its shake is updated.
			if (_mExtension.IsEscapeSequence() && !isHitStopActive) {
				OeCamera cam = _mExtension.GetCamera();
				cam.Move(_mExtension.GetScrollingSpeed(), 0);
				cam.Update();
			}
			else {
				_mExtension.GetCamera().UpdateShake();
			}
			_mExtension.HandleNormalTimers();
			if (!doNotProgress && _mExtension.IsPlayerDead()) {
				return true;
			}
			return false;
		}

		public void DrawHud (OeSpriteBatch spriteBatch) {
			_mExtension.GetMap().DrawThingsHud(spriteBatch);
		}
        
	}
}
