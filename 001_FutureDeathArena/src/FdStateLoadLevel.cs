/*
 * Plays the level-load screen wipe and reports when it finishes. Reset sets up the wipe with the
 * same tuned speeds as FdStateInitial but passes false as the last flag where FdStateInitial
 * passes true. Update only advances the existing wipe, so Reset must run again before the state is
 * reused.
 */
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
	//					FdStateLoadLevel								//
	//##################################################################//
	class FdStateLoadLevel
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
		/// FdStateLoadLevel constructor, requires some initialization before anything
		/// </summary>
		public FdStateLoadLevel(FdMapExtension extension)
		{
			_mExtension = extension;
			_mWipe = new FdScreenWipe();
			// The constructor relies on Reset, so a new instance and a reused one start from the
			// same wipe settings.
			Reset();
		}
		#endregion

		//===========//
		// Functions //
		//===========//
		#region Functions
		public void Reset()
		{
			_mWipe.Init(3, 0, 17,
				OeTuningManager.GetGlobal777TuningAsInt("[INT][WIPE_SPEED]"),
				OeTuningManager.GetGlobal777TuningAsInt("[INT][WIPE_ANIMATION_SPEED]"),
				false);
		}
		public bool Update()
		{
			if(_mWipe.Update() == true)
			{
				return true;
			}

			return false;
		}

		public void DrawHud(OeSpriteBatch spriteBatch)
		{
			// Draws only the wipe, without the map HUD that FdStateInitial also draws.
			_mWipe.DrawHud(spriteBatch);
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
	//					End FdStateLoadLevel							//
	//##################################################################//
	#endregion
}
