/*
 * Describes one cell of a tile layer, which points either at a named animated tile or at a spot in
 * a tileset image. An empty name with point (-1, -1) means the cell is blank. LoadSheet and
 * LoadAnimation each clear the other mode. For sheet cells, a static per-tileset cache loaded from
 * CSV files maps each tile slot of the original sheet to a new position in a generated sheet.
 * LoadOffsetPoint must run before a non-debug draw, or the offset point is still (-1, -1). Write
 * and Read persist the name, point, flips and rotation, but not the offset point.
 */
namespace AlreNo.LevelData
{
	public class OeDrawTile
	{
		private const string TILE_OFFSET_DIRECTORY = "data/gfx/generated_tilesets/";

		private string _mAnimation;
		private Utils.OePoint _mPoint;
		public bool mFlipX;
		public bool mFlipY;
		public float mRotation;

		private Utils.OePoint _mOffsetPoint;

		/// <summary>
		/// Per tileset name: a map from slot index to that slot's position in the generated sheet.
		/// It is filled once by LoadDrawTileOffsets.
		/// </summary>
		private static Collections.OeDictionaryStringObject<Collections.OeDictionaryIntObject<Utils.OePoint>>
			_mMapDrawTileOffset;

		/// <summary>
		/// Per tileset name: the pixel width and height of the original sheet, used to turn a point
		/// into a slot index.
		/// </summary>
		private static Collections.OeDictionaryStringObject<Utils.OePoint> _mMapDrawTileOriginal;

		static OeDrawTile()
		{
			_mMapDrawTileOffset = new Collections.OeDictionaryStringObject<Collections.OeDictionaryIntObject<Utils.OePoint>>();
			_mMapDrawTileOriginal = new Collections.OeDictionaryStringObject<Utils.OePoint>();
		}

		public OeDrawTile()
		{
			_mAnimation = "";
			_mPoint = new Utils.OePoint(-1, -1);

			_mOffsetPoint = new Utils.OePoint(-1, -1);
		}

		/// <summary>
		/// The offset point is not stored. After Read, LoadOffsetPoint has to rebuild it from the
		/// cache.
		/// </summary>
		public void Write(Utils.OeTextWriter writer)
		{
			writer.WriteString(_mAnimation);
			_mPoint.Write(writer);
			writer.WriteBoolean(mFlipX);
			writer.WriteBoolean(mFlipY);
			writer.WriteFloat(mRotation);
		}

		public void Read(Utils.OeTextReader reader)
		{
			_mAnimation = reader.ReadString();
			_mPoint.Read(reader);
			mFlipX = reader.ReadBoolean();
			mFlipY = reader.ReadBoolean();
			mRotation = reader.ReadFloat();
		}

		public void LoadSheet(int x, int y)
		{
			_mPoint.x = x;
			_mPoint.y = y;
			_mAnimation = "";
		}

		#region drawtile_offsets
		/// <summary>
		/// The file has the original width on its first line and the original height on its second.
		/// Each later line gives a slot index followed by the new x and y.
		/// </summary>
		public static void LoadDrawTileOffsets(string name)
		{
			System.IO.FileInfo file = Globals.OeGlobals.CreateFileHandle(TILE_OFFSET_DIRECTORY + name + ".txt");

			if (file.Exists == false)
			{
				return;
			}

			Utils.OeCSVReader reader = new Utils.OeCSVReader(',', file);
			string tilesetName = System.IO.Path.GetFileNameWithoutExtension(file.FullName);

			// Tilesets are keyed by file name without extension. A name that is already cached is
			// not parsed again.
			if (_mMapDrawTileOffset.ContainsKey(tilesetName) == true)
			{
				// Don't open up the files again. Only if I need to.

				return;
			}

			// The entry is added before parsing. If an IOException cuts the read short, the
			// tileset stays cached with a partial or empty map and is not retried.
			_mMapDrawTileOffset.Add(tilesetName, new Collections.OeDictionaryIntObject<Utils.OePoint>());

			try
			{
				reader.ReadNewLine();
				int originalWidth = reader.GetInt();
				reader.ReadNewLine();
				int originalHeight = reader.GetInt();

				_mMapDrawTileOriginal.Add(tilesetName, new Utils.OePoint(originalWidth, originalHeight));

				while (reader.ReadNewLine() == true)
				{
					int targetField = reader.GetInt();
					int newX = reader.GetInt();
					int newY = reader.GetInt();

					_mMapDrawTileOffset[tilesetName].Add(targetField, new Utils.OePoint(newX, newY));
				}

				reader.Close();
			}
			catch (System.IO.IOException e)
			{
				Utils.OeConsole.Log(e);
			}
		}

		private void LoadDefaultOffsetPoint()
		{
			_mOffsetPoint = new Utils.OePoint(0, 0);
		}

		/// <summary>
		/// Every failure path falls back to an offset of (0, 0) rather than leaving the (-1, -1)
		/// value from the constructor.
		/// </summary>
		public void LoadOffsetPoint(string tilesetName)
		{
			if (tilesetName == null)
			{
				Utils.OeConsole.LogMessage("Offset point map not found for tileset (tileset null)");
				LoadDefaultOffsetPoint();
				return;
			}

			if (tilesetName.Equals("NOT_SET") == true)
			{
				LoadDefaultOffsetPoint();
				return;
			}

			if (_mMapDrawTileOffset.ContainsKey(tilesetName) == false)
			{
				Utils.OeConsole.LogMessage("Offset point map not found for tileset (tileset not found)");
				LoadDefaultOffsetPoint();
				return;
			}

			// Get map.
			Collections.OeDictionaryIntObject<Utils.OePoint> map = _mMapDrawTileOffset[tilesetName];

			if (map == null)
			{
				Utils.OeConsole.LogMessage("Offset point map not found for tileset (map ref not found)");
				LoadDefaultOffsetPoint();
				return;
			}

			if (_mMapDrawTileOriginal.ContainsKey(tilesetName) == false)
			{
				Utils.OeConsole.LogMessage("Offset point map not found for tileset (original size not found)");
				LoadDefaultOffsetPoint();
				return;
			}

			int size = Utils.OeConfigFile.ENGINE_TILE_SIZE;
			int sheetWidth = _mMapDrawTileOriginal[tilesetName].x / size;
			// Converts the pixel point to a row-major slot index. With a tile size of 16 and an
			// original width of 128, there are 8 columns, so point (32, 48) gives 2 + 3 * 8 = 26.
			int targetField = (_mPoint.x / size) + ((_mPoint.y / size) * sheetWidth);

			// Check to see if mismatch.
			if (targetField > map.Count() - 1)
			{
				Utils.OeConsole.LogMessage("Offset point location mismatch.");
				LoadDefaultOffsetPoint();
				return;
			}

			// Get key.
			Utils.OePoint refKey = map[targetField];

			if (refKey != null)
			{
				// Clone.
				_mOffsetPoint = new Utils.OePoint(refKey.x, refKey.y);
			}
			else
			{
				LoadDefaultOffsetPoint();
			}
		}
		#endregion

		/// <summary>
		/// Sets the point to (-1, -1) so that IsSheet is false and Draw takes the animation path.
		/// </summary>
		public void LoadAnimation(string animation)
		{
			_mAnimation = animation;
			_mPoint = new Utils.OePoint(-1, -1);
		}

		// Middle point of the tile.
		public void Draw(Utils.OeSpriteBatch spriteBatch, Utils.OeTextureWrapper texture, Utils.OeColor color,
			float depth, int x, int y)
		{
			// A named animation takes precedence. A name that the manager cannot resolve is drawn
			// as a red square instead of falling back to the sheet point.
			if (_mAnimation.Length != 0)
			{
				OeAnimTile animTile = Resources.OeAnimTileManager.Instance().GetAnimatedTile(_mAnimation);

				if (animTile != null)
				{
					animTile.Draw(spriteBatch, color, depth, x, y, mRotation, mFlipX, mFlipY);
				}
				else
				{
					int size = Utils.OeConfigFile.ENGINE_TILE_SIZE;

					Globals.OeDrawTool.DrawRectangle(spriteBatch, Utils.OeColor.RED, 1.0f,
						x, y, size, size, 0.0f, false);
				}
			}
			else
			{
				if (_mPoint.x != -1 || _mPoint.y != -1)
				{
					int size = Utils.OeConfigFile.ENGINE_TILE_SIZE;

					Utils.OePoint point = GetCorrectPoint();

					// Copies a size-by-size square from the chosen source point, either the
					// original or the generated-sheet position.
					spriteBatch.Draw(texture, color, depth, false, false, null, x, y, size, size, point.x,
						point.y, size, size, 1.0f, 1.0f, mRotation, mFlipX, mFlipY);
				}
			}
		}

		/// <summary>
		/// In debug mode, or when forced to use the normal tileset, the untouched original-sheet
		/// point is drawn. Otherwise the generated-sheet offset is used.
		/// </summary>
		private Utils.OePoint GetCorrectPoint()
		{
			// Debug Force(s) can mess with us here.

			if (Globals.OeGlobals.IS_DEBUG == true ||
				Globals.OeGlobals.FORCE_USE_OF_NORMAL_TILESET == true)
			{
				return _mPoint;
			}

			return _mOffsetPoint;
		}

		/// <summary>
		/// Does the same as the Draw above, but writes straight to an XNA SpriteBatch. The tile is
		/// drawn at position + origin and rotated about origin, with rotation converted from
		/// degrees.
		/// </summary>
		public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch,
			Microsoft.Xna.Framework.Color color, int tileSize, Utils.OeTextureWrapper texture,
			Microsoft.Xna.Framework.Vector2 position, Microsoft.Xna.Framework.Vector2 origin,
			Utils.OeSpriteBatch master)
		{
			if (_mAnimation.Length != 0)
			{
				OeAnimTile animTile = Resources.OeAnimTileManager.Instance().GetAnimatedTile(_mAnimation);

				if (animTile != null)
				{
					animTile.Draw(spriteBatch, color, position, origin, mRotation, mFlipX, mFlipY, master);
				}
				else
				{
					spriteBatch.Draw(Globals.OeDrawTool.GetSinglePixel().GetTexture(),
						new Microsoft.Xna.Framework.Rectangle((int) position.X, (int) position.Y, tileSize, tileSize),
						Microsoft.Xna.Framework.Color.Red);
				}
			}
			else
			{
				if (_mPoint.x != -1 || _mPoint.y != -1)
				{
					Utils.OePoint point = GetCorrectPoint();

					Microsoft.Xna.Framework.Graphics.SpriteEffects effect =
						Utils.OeDrawInstance.GetEffects(mFlipX, mFlipY);

					// Uses only this tile's flips. The animated branch above additionally combines
					// them with the tile data's own flips.
					spriteBatch.Draw(texture.GetTexture(),
						position + origin,
						new Microsoft.Xna.Framework.Rectangle(point.x, point.y, tileSize, tileSize), color,
						Utils.OeMath.ToRadians(mRotation), origin,
						1.0f, effect, 1.0f);
				}
			}
		}

		public bool IsZero()
		{
			if (_mAnimation.Equals("") && _mPoint.x == -1 && _mPoint.y == -1)
			{
				return true;
			}

			return false;
		}

		public bool IsAnimation()
		{
			if (_mAnimation.Equals(""))
			{
				return false;
			}

			return true;
		}

		public bool IsSheet()
		{
			if (_mPoint.x == -1 && _mPoint.y == -1)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Clears the tile to blank. The offset point and point object are kept, and the point's
		/// fields are overwritten in place.
		/// </summary>
		public void Reset()
		{
			_mAnimation = "";
			_mPoint.x = -1;
			_mPoint.y = -1;

			mFlipX = false;
			mFlipY = false;
			mRotation = 0.0f;
		}

		public OeDrawTile GetClone()
		{
			OeDrawTile tile = new OeDrawTile();
			tile.CopyFrom(this);
			return tile;
		}

		public void CopyFrom(OeDrawTile tile)
		{
			_mAnimation = tile._mAnimation;
			_mPoint = tile._mPoint.GetClone();

			mFlipX = tile.mFlipX;
			mFlipY = tile.mFlipY;
			mRotation = tile.mRotation;

			_mOffsetPoint = tile._mOffsetPoint.GetClone();
		}

		/// <summary>
		/// The argument must be an OeDrawTile, or the cast throws. The offset point is left out of
		/// the comparison, so two cells with the same source point count as equal.
		/// </summary>
		public bool IsEqualTo(object o)
		{
			OeDrawTile tile = (OeDrawTile) o;

			if (_mPoint.IsEqualTo(tile._mPoint) == true && _mAnimation.Equals(tile._mAnimation) == true
				&& mFlipX == tile.mFlipX && mFlipY == tile.mFlipY && mRotation == tile.mRotation)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the tile's own point object, not a copy.
		/// </summary>
		public Utils.OePoint GetPoint()
		{
			return _mPoint;
		}

		/// <summary>
		/// Only animation cells have textures to prepare. Sheet cells draw from a texture that the
		/// caller supplies.
		/// </summary>
		public void InitTextures()
		{
			if (_mAnimation.Length != 0)
			{
				Resources.OeAnimTileManager.Instance().InitTextures(_mAnimation);
			}
		}
	}
}
