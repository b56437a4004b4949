/*
 * Plays a movie as a game state, built with the map's manager; DrawHud hands drawing to the movie.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using AlreNo.Resources;
using AlreNo.Utils;
using System.IO;
using AlreNo.Movie;

namespace FutureDeathArena {
	/// <summary>
	/// This the state when the player is playing a movie
	/// </summary>
	class FdStateMovie {
		
		private OeMovie _mMovie;
		private FdMapExtension _mExtension;

		public FdStateMovie (FdMapExtension extension, FileInfo file) {
			_mExtension = extension;
			_mMovie = new OeMovie (file, _mExtension.GetMap().GetMapManager());
		}

		public bool Update () {
			// Checked before stepping, so once complete every later call returns true and neither
			// the movie nor the map frame counter advances.
			if (_mMovie.IsComplete()) {
				return true;
			}
			_mMovie.Update();
			_mExtension.GetMap().IncrementFrameCounter();
			return false;
		}

		public void DrawHud (OeSpriteBatch spriteBatch) {
			_mMovie.DrawHud(spriteBatch);
		}
		
	}
}
