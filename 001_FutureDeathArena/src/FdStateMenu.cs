/*
 * Drives the menu screen. While the map manager is paused, it keeps music paused and watches for
 * the resume input. Otherwise, whenever the menu is at its root, it tracks an eleven-input secret
 * code. Each frame it updates the map's things, particles, collision, camera and frame counter
 * unless a resume is pending; in that case it unpauses, resumes music and sounds, and clears the
 * flag instead. Update always returns false.
 */
using System;//Math
using Microsoft.Xna.Framework;//Color
using Microsoft.Xna.Framework.Graphics;//GraphicsDevice
using AlreNo.Resources;//audiomanager
using AlreNo.Utils;//spritebatch
using AlreNo.Input;//oeinput


namespace FutureDeathArena
{
	#region Classes
	//##################################################################//
	//						FdStateMenu								//
	//##################################################################//
	class FdStateMenu
	{
		#region Variables
		/// <summary>
		/// Count of correct inputs so far. The expected sequence for steps 0 to 10 is Up, Up, Down,
		/// Down, Left, Right, Left, Right, Back, Back, then Start or Escape.
		/// </summary>
		private int _mSecretCodeCounter;
		/// <summary>
		/// Set by the resume input or by SetResumeState, and consumed by the next Update, which
		/// unpauses instead of updating the map.
		/// </summary>
		private bool _mIsResuming;

		private FdMapExtension _mExtension;
		#endregion
		
		//===========//
		// Statics   //
		//===========//
		#region Statics
		#endregion

		//===========//
		// Construct //
		//===========//
		#region Constructors
		/// <summary>
		/// FdStateMenu constructor, requires some initialization before anything
		/// </summary>
		public FdStateMenu(FdMapExtension extension)
		{
			_mIsResuming = false;
			_mExtension = extension;
		}
		#endregion

		//===========//
		// Functions //
		//===========//
		#region Functions
		/// <summary>
		/// Update the FdStateMenu FSM
		/// Returns TRUE when the FSM is completed
		/// Should not be called again after returning TRUE until new setup()
		/// </summary>
		/// <returns>Returns TRUE when FSM is completed.</returns>
		public bool Update()
		{
			if(_mExtension.GetMapManager().IsPaused() == true)
			{
				// Called on every paused frame, not only when the pause begins.
				OeAudioManager.Instance().PauseMusic(1);
				//Toggle back and go on?
				if((OeInput.Instance().GetPlayerAction("GAME_START").IsTapped()
				   ||
				   (OeInput.KEY_ESCAPE.IsTapped() &&
				    _mExtension.GetMap().IsAtMenuRoot())) &&
				   !_mExtension.GetMap().GetCurrentAnchor().Equals("CONTROLS_BINDING_BINDER"))
				{
					// Resume comes from GAME_START, or from Escape only at the menu root, and
					// never while the current anchor is CONTROLS_BINDING_BINDER.
					_mIsResuming = true;
				}
			}
			else
			{
				if(_mExtension.GetMap().IsAtMenuRoot() == true)
				{
					SecretCodeStuff();
				}
				else
				{
					// Leaving the root drops any partial code; while paused, the counter is left
					// as it is.
					_mSecretCodeCounter = 0;
				}
			}
			
			// On the frame a resume happens, the map is not updated; map updates start again on
			// the next frame.
			if(_mIsResuming == false)
			{
				_mExtension.GetMap().UpdateThings();
				_mExtension.GetMap().UpdateParticles();//Who cares anim manager is just goofy
				_mExtension.GetMap().UpdateCollision();
				_mExtension.GetMap().PostPhysicsUpdate();
				_mExtension.GetCamera().Update();
				_mExtension.GetMap().IncrementFrameCounter();
			}
			if(_mIsResuming == true)
			{
				_mExtension.GetMapManager().SetPauseStatus(false);
				OeAudioManager.Instance().ResumeMusic(1);
				OeAudioManager.Instance().ResumeAllSounds(1);
				_mIsResuming = false;
			}

			

			return false;
		}//void Update()
		private void SecretCodeStuff()
		{
			switch(_mSecretCodeCounter)
			{
			case 0:
				SecretCodeHelper(true, false, false, false, false, false);
				break;
			case 1:
				SecretCodeHelper(true, false, false, false, false, false);
				break;
			case 2:
				SecretCodeHelper(false, false, true, false, false, false);
				break;
			case 3:
				SecretCodeHelper(false, false, true, false, false, false);
				break;
			case 4:
				SecretCodeHelper(false, false, false, true, false, false);
				break;
			case 5:
				SecretCodeHelper(false, true, false, false, false, false);
				break;
			case 6:
				SecretCodeHelper(false, false, false, true, false, false);
				break;
			case 7:
				SecretCodeHelper(false, true, false, false, false, false);
				break;
			case 8:
				SecretCodeHelper(false, false, false, false, true, false);
				break;
			case 9:
				SecretCodeHelper(false, false, false, false, true, false);
				break;
			case 10:
				SecretCodeHelper(false, false, false, false, false, true);
				break;
			}
			// Checked after the helper runs, so the 11th correct input activates on the same frame
			// and the code restarts from 0.
			if(_mSecretCodeCounter > 10)
			{
				_mExtension.ActivateSecretCode();
				_mSecretCodeCounter = 0;
			}
		}
		/// <summary>
		/// Advances the secret code on the expected input, resets it on any other
		/// </summary>
		private void SecretCodeHelper(bool isUp, bool isRight, bool isDown, bool isLeft, bool isBack, bool isStart)
		{
			// All six actions are checked in this order with the current step's flags, so a step
			// can't advance twice in one frame, but a wrong tap in the same frame undoes it.
			// Example: at step 0, Up and Down tapped together give 1, then 0.
			SecretCodeHelperHelper("GAME_LS_UP", isUp, false);
			SecretCodeHelperHelper("GAME_LS_RIGHT", isRight, false);
			SecretCodeHelperHelper("GAME_LS_DOWN", isDown, false);
			SecretCodeHelperHelper("GAME_LS_LEFT", isLeft, false);
			SecretCodeHelperHelper("GAME_MENU_BACK", isBack, false);
			SecretCodeHelperHelper("GAME_START", isStart, true);
			

		}
		private void SecretCodeHelperHelper(string action, bool value, bool allowEscape)
		{
			// Only taps count. With allowEscape, Escape stands in for GAME_START, so Escape at any
			// step but the last resets the code.
			if(OeInput.Instance().GetFirstPlayer().GetAction(action).IsTapped() ||
			   (allowEscape && OeInput.KEY_ESCAPE.IsTapped()))
			{
				if(value == true)
				{
					_mSecretCodeCounter++;
				}
				else
				{
					_mSecretCodeCounter = 0;
				}
			}
		}
		

		public void DrawHud(OeSpriteBatch spriteBatch)
		{
			_mExtension.GetMap().DrawThingsHud(spriteBatch);
		}//DrawHud
		#endregion

		#region Helpers
		#endregion

		//===========//
		// Accessors //
		//===========//
		#region Accessors
		#endregion

		//===========//
		// Mutators  //
		//===========//
		#region Mutators
		public void SetResumeState(bool value)
		{
			// Setting true makes the next Update skip map updates and unpause the map manager and
			// the audio.
			_mIsResuming = value;
		}
		#endregion

	}
	//##################################################################//
	//					End FdStateMenu								//
	//##################################################################//
	#endregion
}
