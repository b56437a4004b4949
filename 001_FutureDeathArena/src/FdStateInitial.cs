using System;//Math
using Microsoft.Xna.Framework;//Color
using Microsoft.Xna.Framework.Graphics;//GraphicsDevice
using AlreNo.Globals;//drawtool
using AlreNo.Resources;//audiomanager
using AlreNo.Utils;//configfilezzz
using AlreNo.Input;//oeinput
using AlreNo.Collections;//OeList

using FutureDeathArena.Thing.Sys;

namespace FutureDeathArena
{
	#region Classes
	//##################################################################//
	//						FdStateInitial								//
	//##################################################################//
	class FdStateInitial
	{
		#region Variables
		private FdMapExtension _mExtension;
		private FdScreenWipe _mWipe;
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
		/// FdStateInitial constructor, requires some initialization before anything
		/// </summary>
		public FdStateInitial(FdMapExtension extension)
		{
			// Opening wipe for the level. The last argument runs the wipe inverted, unlike the
			// load-level wipe.
			_mExtension = extension;
			_mWipe = new FdScreenWipe();
			_mWipe.Init(3, 0, 17,
				OeTuningManager.GetGlobal777TuningAsInt("[INT][WIPE_SPEED]"),
				OeTuningManager.GetGlobal777TuningAsInt("[INT][WIPE_ANIMATION_SPEED]"),
				true);//Inverted
		}
		#endregion

		//===========//
		// Functions //
		//===========//
		#region Functions
		/// <summary>
		/// Update the FdStateInitial FSM
		/// Returns TRUE when the FSM is completed
		/// Should not be called again after returning TRUE until new setup()
		/// </summary>
		/// <returns>Returns TRUE when FSM is completed.</returns>
		public bool Update()
		{
			// Finishes when the wipe completes, with no input involved.
			if(_mWipe.Update() == true)
			{
				return true;
			}

			return false;
		}

		public void DrawHud(OeSpriteBatch spriteBatch)
		{
			// The wipe is drawn first, so the things' HUD stays on top of it.
			_mWipe.DrawHud(spriteBatch);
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
		#endregion

	}
	//##################################################################//
	//					End FdStateInitial							//
	//##################################################################//
	#endregion
}
