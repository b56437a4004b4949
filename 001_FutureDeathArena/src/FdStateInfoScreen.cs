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
	//						FdStateInfoScreen							//
	//##################################################################//
	class FdStateInfoScreen
	{
		#region Variables
		private float _mIdleOffsetY;
		private int _mIdleDegree;
		private int _mInfoScreenCounter;

		private FdMapExtension _mExtension;

		//Yes, this state just shoes whatever you want up on the screen
		#endregion
		
		//===========//
		// Statics   //
		//===========//
		#region Statics
		#endregion

		//===============================//
		// Construct
		// Functions
		// Accessors
		// Mutators
		// Helpers
		//=========================//
		// Constructors
		//=========================//
		#region Constructors
		/// <summary>
		/// FdStateInfoScreen constructor, requires some initialization before anything
		/// </summary>
		public FdStateInfoScreen(FdMapExtension extension)
		{
			_mIdleDegree = 0;
			_mInfoScreenCounter = 0;
			_mExtension = extension;
		}
		#endregion

		//=========================//
		// Functions
		//=========================//
		#region Functions
		/// <summary>
		/// Update the FdStateInfoScreen FSM
		/// Returns TRUE when the FSM is completed
		/// Should not be called again after returning TRUE until new setup()
		/// </summary>
		/// <returns>Returns TRUE when FSM is completed.</returns>
		public bool Update()
		{
			_mIdleOffsetY += FdGlobals.GetMenuTextIdleOffsetY(_mIdleDegree);
			_mIdleDegree += FdGlobals.GetMenuTextIdleDegree();
			// Map things and collision keep running while the info screen is up.
			_mExtension.GetMap().UpdateThings();
			_mExtension.GetMap().UpdateCollision();

			bool leave = false;
			OeInputPlayer player = OeInput.Instance().GetFirstPlayer();
			// Select, back or escape closes the screen. Robot debug mode closes it immediately.
			if(player.GetAction("GAME_MENU_SELECT").IsTapped() || player.GetAction("GAME_MENU_BACK").IsTapped())
			{
				leave = true;
			}
			if(OeInput.KEY_ESCAPE.IsTapped())
			{
				leave = true;
			}

			if(leave || FdThingPlayer.DEBUG_IS_ROBOT == true)
			{
				return true;
			}
			_mInfoScreenCounter++;
			
			return false;
		}


		public void DrawHud(OeSpriteBatch spriteBatch)
		{
			// The info content is whatever the map's things draw on the HUD. This state only adds
			// the prompt.
			_mExtension.GetMap().DrawThingsHud(spriteBatch);
			int w = OeConfigFile.ENGINE_INTERNAL_WIDTH / 2;
			int y = 240;
			FdGlobals.DrawStringsAndGlyph(spriteBatch, OeColor.WHITE, w, y + _mIdleOffsetY, "6x6", "<PRESS ", "GAME_MENU_SELECT", " TO DISEMBARK>");
		}//DrawHud
		#endregion

		#region Helpers
		#endregion

		//=========================//
		// Accessors
		//=========================//
		#region Accessors
		#endregion

		//=========================//
		// Mutators
		//=========================//
		#region Mutators
		#endregion

	}
	//##################################################################//
	//					End FdStateInfoScreen							//
	//##################################################################//
	#endregion
}
