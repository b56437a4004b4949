/*
 * Runs the spawn sequence: a ready-blink countdown, then the player's spawn-in animation, then
 * Update returns true so play can begin. The timer's mBool marks the countdown as running, and
 * DrawHud uses it to show the blinking ready text over the map HUD.
 */
using FutureDeathArena.Thing.Sys;
using Microsoft.Xna.Framework.Graphics;
using AlreNo.Core;
using AlreNo.Globals;
using AlreNo.Resources;
using AlreNo.Utils;

namespace FutureDeathArena {
	/// <summary>
	/// This state basically has the player spawn in with a beam animation. Then moves to the normal state to where the player can play.
	/// </summary>
	class FdStateSpawn {
		
		private bool _mIsShowingPlayerSpawnIn;
		private OeFrameTimer _mTimerReadyBlink;
		private FdMapExtension _mExtension;
		
		public FdStateSpawn (FdMapExtension extension) {
			_mExtension = extension;
			_mIsShowingPlayerSpawnIn = true;
			_mTimerReadyBlink = new OeFrameTimer(OeTuningManager.GetGlobal777TuningAsInt("[INT][FRAMES_TIMER_READY_BLINK]"));
			_mTimerReadyBlink.mBool = true;
		}

		public bool Update () {
			if (_mTimerReadyBlink.mBool) {
				if (_mTimerReadyBlink.Update()) {
					_mTimerReadyBlink.mBool = false;
				}
				else {
					return false;
				}
			}
			// With no players on the map the animation step is skipped and the state finishes
			// right after the countdown.
			if (_mIsShowingPlayerSpawnIn && _mExtension.GetMap().HasPlayers()) {
				FdThingPlayer fdPlayer = _mExtension.GetFdPlayer();
				fdPlayer.Get_Drawer().Update();
				OeAnimation animation = fdPlayer.Get_Animation(fdPlayer.GetCurrentState(), 3);
				// Frame 0 at time 0 marks the animation's first tick, so the beam sound is tied to
				// the animation's start.
				if (animation.GetCurrentFrame() == 0 && animation.GetCurrentTime() == 0) {
					fdPlayer.Do_PlaySound("genBeamed");
				}
				if (animation.IsAnimationComplete()) {
					_mIsShowingPlayerSpawnIn = false;
				}
				else {
					return false;
				}
			}
			return true;
		}
		
		public void DrawHud (OeSpriteBatch spriteBatch) {
			if (_mTimerReadyBlink.mBool) {
				int width = OeConfigFile.ENGINE_INTERNAL_WIDTH;
				int height = OeConfigFile.ENGINE_INTERNAL_HEIGHT;
				int speed = OeTuningManager.GetGlobal777TuningAsInt("[INT][READY_BLINK_SPEED]");
				// Text shows in the upper half of each blink period: with a speed of 20, frames 10
				// to 19 of every 20 draw it and frames 0 to 9 do not.
				if (_mTimerReadyBlink.mCurrentFrame % speed >= (speed / 2)) {
					int x = width / 2;
					int y = height / 2;
					string term = "-READY-";
					string font = "6x6";
					spriteBatch.DrawString(font, term, OeColor.BLACK, 1.0f, x + 1, y + 1, OeAlign.CENTER, OeAlign.CENTER);
					spriteBatch.DrawString(font, term, OeColor.WHITE, 1.0f, x, y, OeAlign.CENTER, OeAlign.CENTER);
				}
			}
			_mExtension.GetMap().DrawThingsHud(spriteBatch);
		}

	}
}
