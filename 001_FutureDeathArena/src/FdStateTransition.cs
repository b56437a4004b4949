/*
 * Moves the player and camera across a room boundary one frame at a time. Setup picks one axis and
 * a direction of +1 or -1 from the camera data and the player's last movement. After that, each
 * Update call pushes the player along that axis, pulls the camera toward the target rectangle, and
 * returns true once the transition has ended. The transition ends when the camera reported arrival
 * on the previous frame, or when the frame cap is reached. In boss rooms it ends only when the
 * player passes the trigger point. Setup must run before Update, because it resets the frame
 * counter, the camera speed and both directions.
 */
using System;
using AlreNo.Utils;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Collision;
using AlreNo.Core;
using FutureDeathArena.Thing.Sys;

namespace FutureDeathArena
{
	internal class FdStateTransition
	{
		/// <summary>
		/// Frame cap: once Update has counted this many frames, it logs an error and ends the
		/// transition, but not in boss rooms.
		/// </summary>
		public const int TRANSITION_HARD_LIMIT = 300;
		
		/// <summary>
		/// These getters read the tuning table on every access, so a changed tuning value takes
		/// effect on the next frame.
		/// </summary>
		public float MISC_CAMERA_TRANSITION_PLAYER_SPEED_X { get { return OeTuningManager.GetGlobal777Tuning("[FLT][MISC_CAMERA_TRANSITION_PLAYER_SPEED_X]"); } }
		public float MISC_CAMERA_TRANSITION_PLAYER_SPEED_Y{ get { return OeTuningManager.GetGlobal777Tuning("[FLT][MISC_CAMERA_TRANSITION_PLAYER_SPEED_Y]"); } }
		public float MISC_CAMERA_TRANSITION_PLAYER_BOSS_ROOM_SPEED_X_ANT { get { return OeTuningManager.GetGlobal777Tuning("[FLT][MISC_CAMERA_TRANSITION_PLAYER_BOSS_ROOM_SPEED_X_ANT]"); } }
		public float MISC_CAMERA_TRANSITION_PLAYER_BOSS_ROOM_SPEED_X_DEFENSE { get { return OeTuningManager.GetGlobal777Tuning("[FLT][MISC_CAMERA_TRANSITION_PLAYER_BOSS_ROOM_SPEED_X_DEFENSE]"); } }
		public float MISC_CAMERA_TRANSITION_PLAYER_BOSS_ROOM_SPEED_X{ get { return OeTuningManager.GetGlobal777Tuning("[FLT][MISC_CAMERA_TRANSITION_PLAYER_BOSS_ROOM_SPEED_X]"); } }
		public float MISC_CAMERA_TRANSITION_PLAYER_BOSS_ROOM_SPEED_Y{ get { return OeTuningManager.GetGlobal777Tuning("[FLT][MISC_CAMERA_TRANSITION_PLAYER_BOSS_ROOM_SPEED_Y]"); } }
		public float MISC_CAMERA_CAMERA_ACCEL_BASE_X { get { return OeTuningManager.GetGlobal777Tuning("[FLT][MISC_CAMERA_ACCEL_BASE_X]"); } }
		public float MISC_CAMERA_CAMERA_ACCEL_BASE_Y { get { return OeTuningManager.GetGlobal777Tuning("[FLT][MISC_CAMERA_ACCEL_BASE_Y]"); } }
		public float MISC_CAMERA_CAMERA_DECEL_FACTOR_X { get { return OeTuningManager.GetGlobal777Tuning("[FLT][MISC_CAMERA_DECEL_FACTOR_X]"); } }
		public float MISC_CAMERA_CAMERA_DECEL_FACTOR_Y { get { return OeTuningManager.GetGlobal777Tuning("[FLT][MISC_CAMERA_DECEL_FACTOR_Y]"); } }
		public float MISC_CAMERA_CAMERA_SPEED_LIMIT_X { get { return OeTuningManager.GetGlobal777Tuning("[FLT][MISC_CAMERA_SPEED_LIMIT_X]"); } }
		public float MISC_CAMERA_CAMERA_SPEED_LIMIT_Y { get { return OeTuningManager.GetGlobal777Tuning("[FLT][MISC_CAMERA_SPEED_LIMIT_Y]"); } }
		
		/// <summary>
		/// The camera is moved toward the center of this rectangle. Its size is the engine's
		/// internal resolution, and GetCameraTarget hands out this same instance.
		/// </summary>
		private OeRectangle _mCameraTarget;
		/// <summary>
		/// Checked against the player's X when the transition runs horizontally, and against Y when
		/// it runs vertically.
		/// </summary>
		private OeVector2 _mBossRoomTriggerLocation;
		private int _mTransitionLimitCounter;
		/// <summary>
		/// After Setup, only the direction on the transition axis is nonzero (+1 or -1); the other
		/// one stays 0.
		/// </summary>
		private int _mTransitionDirectionX;
		private int _mTransitionDirectionY;
		/// <summary>
		/// Camera speed passed to MoveSomewhere. It decays by the decel factor each frame but is
		/// held at the speed limit whenever that limit is positive.
		/// </summary>
		private float _mTransitionCurrentAccel;
		/// <summary>
		/// Holds the result of MoveSomewhere from the end of Update, so an arrival only ends the
		/// transition on the next call.
		/// </summary>
		private bool _mStopTransition;
		private FdMapExtension _mExtension;
		
		public FdStateTransition (FdMapExtension extension)
		{
			this._mBossRoomTriggerLocation = new OeVector2();
			this._mExtension = extension;
			this._mCameraTarget = new OeRectangle();
			this._mCameraTarget.width = OeConfigFile.ENGINE_INTERNAL_WIDTH;
			this._mCameraTarget.height = OeConfigFile.ENGINE_INTERNAL_HEIGHT;
		}
		
		public void SetBossRoomTrigger(float x, float y)
		{
			this._mBossRoomTriggerLocation.x = x;
			this._mBossRoomTriggerLocation.y = y;
		}
		
		public OeRectangle GetCameraTarget()
		{
			return this._mCameraTarget;
		}
		
		public void Setup (OeLevelCameraData data)
		{
			this._mTransitionCurrentAccel = 0;
			this._mTransitionLimitCounter = 0;
			this._mTransitionDirectionX = 0;
			this._mTransitionDirectionY = 0;
			OeBody playerBody = this._mExtension.GetMap().GetFirstPlayer().Get_Body();
			OeCamera camera = this._mExtension.GetCamera();
			if (data.mIsTransitionY)
			{
				camera.SetHingeSpeedLimit(8, 8);
				this._mTransitionDirectionY = playerBody.GetLastDirectionY();
				if (this._mTransitionDirectionY == 0)
				{
					// Fallback when the player has no last direction. For example, player Y 500
					// against camera center Y 400 gives +1.
					this._mTransitionDirectionY = playerBody.GetPositionY() > camera.GetCenterY() ? 1 : -1;
				}
			}
			else
			{
				camera.SetHingeSpeedLimit(8, 8);
				this._mTransitionDirectionX = playerBody.GetLastDirectionX();
				if (this._mTransitionDirectionX == 0)
				{
					this._mTransitionDirectionX = playerBody.GetPositionX() > camera.GetCenterX() ? 1 : -1;
				}
			}
		}
		
		public bool Update ()
		{
			FdGameStatus.Current().Update();
			
			FdThingPlayer player = this._mExtension.GetFdPlayer();
			bool triggerBossRoom = false;
			bool stopTransition = false;
			
			// In room type 1, camera arrival and the frame cap are ignored; only the player
			// crossing the trigger ends the transition.
			if (this._mExtension.GetRoomType() == 1)
			{
				triggerBossRoom = true;
				// X is checked first, so the Y checks only apply when the X direction is 0.
				if (this._mTransitionDirectionX == 1)
				{
					if (player.Get_X() >= this._mBossRoomTriggerLocation.x)
					{
						stopTransition = true;
					}
				}
				else if (this._mTransitionDirectionX == -1)
				{
					if (player.Get_X() <= this._mBossRoomTriggerLocation.x)
					{
						stopTransition = true;
					}
				}
				else if (this._mTransitionDirectionY == 1)
				{
					if (player.Get_Y() >= this._mBossRoomTriggerLocation.y)
					{
						stopTransition = true;
					}
				}
				else if (this._mTransitionDirectionY == -1)
				{	
					if (player.Get_Y() <= this._mBossRoomTriggerLocation.y)
					{
						stopTransition = true;
					}
				}
			}
			else if (this._mStopTransition || this._mTransitionLimitCounter >= TRANSITION_HARD_LIMIT)
			{
				if (this._mTransitionLimitCounter >= TRANSITION_HARD_LIMIT)
				{
					OeConsole.LogError("Transition took too long, stopping transition...");
				}
				stopTransition = true;
			}
			
			if (stopTransition)
			{
				// Cleared so that the next transition does not end on its first frame.
				this._mStopTransition = false;
				this._mExtension.TransitionOver();
				return true;
			}
			
			// The counter is 0 only on the first Update after Setup, so TransitionStarted fires
			// once per transition.
			if (this._mTransitionLimitCounter == 0)
			{
				this._mExtension.TransitionStarted();
			}
			
			float speed = 1;
			if (this._mTransitionDirectionX != 0)
			{
				speed = this.MISC_CAMERA_TRANSITION_PLAYER_SPEED_X;
			}
			else
			{
				speed = this.MISC_CAMERA_TRANSITION_PLAYER_SPEED_Y;
			}

			if (triggerBossRoom)
			{
				if (this._mTransitionDirectionX != 0)
				{
					string section_name = this._mExtension.GetSectionName();
					// Exact, case-sensitive match on the section name.
					if (section_name.Equals("GRAVITY ANTLION"))
					{
						speed = this.MISC_CAMERA_TRANSITION_PLAYER_BOSS_ROOM_SPEED_X_ANT;
					}
					else if (section_name.Equals("THE FINAL DEFENSE"))
					{
						speed = this.MISC_CAMERA_TRANSITION_PLAYER_BOSS_ROOM_SPEED_X_DEFENSE;
					}
					else
					{
						speed = this.MISC_CAMERA_TRANSITION_PLAYER_BOSS_ROOM_SPEED_X;
					}
				}
				else
				{
					speed = this.MISC_CAMERA_TRANSITION_PLAYER_BOSS_ROOM_SPEED_Y;
				}
			}
			
			var moveX = speed * this._mTransitionDirectionX;
			var moveY = speed * this._mTransitionDirectionY;
			// The player is moved by hand, kept visible and stopped from boosting while the
			// transition runs.
			player.Get_Body().Move(moveX, moveY);
			player.Do_UpdateBody();
			player.Do_SetDrawDisabled(false);
			player.StopBoosting();
			
			this._mExtension.GetMap().UpdateCollision();
			
			if (this._mTransitionDirectionX != 0)
			{
				// Decay runs before the first-frame reset, so frame 0 always starts at the base
				// value. Example with base 10, factor 0.9 and limit 4: 10, 9, 8.1, and so on until
				// it drops under 4, after which it stays at 4.
				this._mTransitionCurrentAccel *= this.MISC_CAMERA_CAMERA_DECEL_FACTOR_X;
				if (this._mTransitionLimitCounter == 0)
				{
					this._mTransitionCurrentAccel = this.MISC_CAMERA_CAMERA_ACCEL_BASE_X;
				}
			}
			else
			{
				this._mTransitionCurrentAccel *= this.MISC_CAMERA_CAMERA_DECEL_FACTOR_Y;
				if (this._mTransitionLimitCounter == 0)
				{
					this._mTransitionCurrentAccel = this.MISC_CAMERA_CAMERA_ACCEL_BASE_Y;
				}
			}
			var HINGE_SPEED_LIMIT = this._mTransitionDirectionX != 0 ? this.MISC_CAMERA_CAMERA_SPEED_LIMIT_X : this.MISC_CAMERA_CAMERA_SPEED_LIMIT_Y;
			if (HINGE_SPEED_LIMIT > 0 && this._mTransitionCurrentAccel < HINGE_SPEED_LIMIT)
			{
				this._mTransitionCurrentAccel = HINGE_SPEED_LIMIT;
			}
			// The arrival flag is only acted on at the start of the next Update.
			this._mStopTransition = this._mExtension.GetCamera().MoveSomewhere(this._mCameraTarget.GetCenterX(), this._mCameraTarget.GetCenterY(), this._mTransitionCurrentAccel, false, false);
			
			// Incremented after the first-frame checks above, so those checks see 0 exactly once.
			this._mTransitionLimitCounter++;
	
			return false;
		}

		/// <summary>
		/// Draws the map's HUD things while the transition runs.
		/// </summary>
		public void DrawHud(OeSpriteBatch spriteBatch)
		{
			this._mExtension.GetMap().DrawThingsHud(spriteBatch);
		}
	}
}
