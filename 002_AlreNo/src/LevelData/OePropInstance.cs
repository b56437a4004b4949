/*
 * One placement of a named prop in a level, with its offset, scale, depth, rotation, speed and
 * flip settings. Write and Read use a positional text format, so both must list the fields in the
 * same order. The prop itself is looked up by name in OePropManager on each call, so a name with
 * no match draws a blue tile square and makes InitTextures log an error. IsEqualTo and getClone
 * cover the same ten fields, which lets the editor compare and copy placements.
 */
using System;
using AlreNo.Editor;
using AlreNo.Globals;
using AlreNo.Resources;
using AlreNo.Utils;

namespace AlreNo.LevelData
{
	public class OePropInstance : OeEqual
	{
		private static OeColor HITBOX_COLOR = new OeColor(0, 0, 255, 76);
		private static OeColor HITBOX_COLOR_OFF = new OeColor(0, 255, 0, 153);

		public float mOffsetX;
		public float mOffsetY;
		public float mScale;
		public float mDepth;
		public float mRotation;
		public float mSpeedX;
		public float mSpeedY;
		public bool mFlipX;
		public bool mFlipY;

		public string mName;

		public OePropInstance()
		{
			mDepth = 1;
			mScale = 1;
			mSpeedX = 1;
			mSpeedY = 1;
		}

		/// <summary>
		/// The field order here must match Read exactly, since values are read back by position and
		/// not by tag.
		/// </summary>
		public void Write(OeTextWriter writer)
		{
			writer.WriteFloat(mOffsetX);
			writer.WriteFloat(mOffsetY);
			writer.WriteFloat(mScale);
			writer.WriteFloat(mDepth);
			writer.WriteFloat(mRotation);
			writer.WriteFloat(mSpeedX);
			writer.WriteFloat(mSpeedY);
			writer.WriteBoolean(mFlipX);
			writer.WriteBoolean(mFlipY);
			writer.WriteString(mName);
		}

		public void Read(OeTextReader reader)
		{
			mOffsetX = reader.ReadFloat();
			mOffsetY = reader.ReadFloat();
			mScale = reader.ReadFloat();
			mDepth = reader.ReadFloat();
			mRotation = reader.ReadFloat();
			mSpeedX = reader.ReadFloat();
			mSpeedY = reader.ReadFloat();
			mFlipX = reader.ReadBoolean();
			mFlipY = reader.ReadBoolean();
			mName = reader.ReadString();
		}
      
		public void DrawInfo(OeSpriteBatch spriteBatch, float x, float y)
		{
			spriteBatch.DrawString("editor", mDepth.ToString(), OeColor.YELLOW, 1f, x - 20f, y - 20f);
		}

		/// <summary>
		/// Draws at the instance's own depth; the overload below lets the caller override that
		/// depth.
		/// </summary>
		public void Draw(OeSpriteBatch spriteBatch, float x, float y)
		{
			Draw(spriteBatch, this.mDepth, x, y);
		}

		public void Draw(OeSpriteBatch spriteBatch, float depth, float x, float y)
		{
			OeProp oeProp = this.GetProp();
			if (oeProp == null)
			{
			    // The fallback square sits at (x, y) without the instance offset.
			    int tileSize = OeConfigFile.ENGINE_TILE_SIZE;
                OeDrawTool.DrawRectangle(spriteBatch, OeColor.BLUE, 1f, (int)x, (int)y, tileSize, tileSize, 0f, false);
				return;
			}

			float x2 = x + this.mOffsetX;
			float y2 = y + this.mOffsetY;
			oeProp.Draw(spriteBatch, depth, (int)x2, (int)y2, this.mScale, this.mRotation, this.mFlipX, this.mFlipY);
			// In editor select mode, the tile-sized hitbox is drawn over the prop.
			if (OeGlobals.IS_EDITOR_MODE && OeEditorPartProp.IsSelectMode())
			{
				this.DrawCollision(spriteBatch, x, y);
			}
		}

		public bool IsPropValid()
		{
			if (this.GetProp() == null)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The hitbox uses only the offset, not scale or rotation, so it is always one tile at the
		/// prop's offset origin.
		/// </summary>
		public void DrawCollision(OeSpriteBatch spriteBatch, float x, float y)
		{
			OeDrawTool.DrawRectangle(spriteBatch, HITBOX_COLOR, 1f, this.GetRectangleLeft(x), this.GetRectangleTop(y), this.GetWidth(), this.GetHeight(), 0f, false);
			OeDrawTool.DrawRectangleHollow(spriteBatch, HITBOX_COLOR_OFF, 1f, this.GetRectangleLeft(x), this.GetRectangleTop(y), this.GetWidth(), this.GetHeight(), 0f, false, 3);
		}

		public bool IsEqualTo(object o)
		{
            // The cast throws if o is not an OePropInstance. Floats are compared exactly, so
            // values that differ only by rounding count as unequal.
            OePropInstance snap = (OePropInstance)o;
			if (snap.mOffsetX == this.mOffsetX
				&& snap.mOffsetY == this.mOffsetY
				&& snap.mScale == this.mScale
				&& snap.mDepth == this.mDepth
                && snap.mRotation == this.mRotation
                && snap.mSpeedX == this.mSpeedX
                && snap.mSpeedY == this.mSpeedY
                && snap.mFlipX == this.mFlipX
                && snap.mFlipY == this.mFlipY
				&& snap.mName.Equals(this.mName))
			{
				return true;
			}
			return false;
		}

		public OePropInstance getClone()
		{
            OePropInstance result = new OePropInstance();
			result.mOffsetX = this.mOffsetX;
			result.mOffsetY = this.mOffsetY;
			result.mScale = this.mScale;
			result.mDepth = this.mDepth;
            result.mRotation = this.mRotation;
            result.mSpeedX = this.mSpeedX;
            result.mSpeedY = this.mSpeedY;
            result.mFlipX = this.mFlipX;
            result.mFlipY = this.mFlipY;
			result.mName = this.mName;
			return result;
		}

		public int GetRectangleLeft(float x)
		{
			return (int)(x + this.mOffsetX);
		}

		public int GetRectangleTop(float y)
		{
			return (int)(y + this.mOffsetY);
		}

		public int GetWidth()
		{
			return OeConfigFile.ENGINE_TILE_SIZE;
		}

		public int GetHeight()
		{
			return OeConfigFile.ENGINE_TILE_SIZE;
		}

		public OeProp GetProp()
		{
			return OePropManager.Instance().GetProp(this.mName);
		}

		public void InitTextures()
		{
			OeProp prop = this.GetProp();
			if (prop == null)
			{
				OeConsole.LogError("Prop unable to init textures: " + this.mName);
				return;
			}
			prop.InitTextures();
		}
	}
}
