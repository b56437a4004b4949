/*
 * Stores a prop's settings and saves and loads them in INI form, with each field tied to a fixed
 * tag. Write and read use the same tags, so a renamed tag stops the stored value from being read
 * back. The plain-text helpers are empty, and IsFormatIni selects INI.
 */
using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.LevelData
{
	public class OePropData : OeSaverData
	{
		public const int VERSION=2;
		
		public bool mIsAdditive;
		public int mScaler;
		public int mFlipSpeed;
		public bool mIsAnimation;
		public string mTextureName;
		public string mTilesetFilter;
		
		private const string TAG_IS_ADDITIVE="is_additive";
		private const string TAG_SCALER="scaler";
		private const string TAG_FLIP_SPEED="flip_speed";
		private const string TAG_IS_ANIMATION="is_animation";
		private const string TAG_TEXTURE_NAME="texture_name";
		private const string TAG_TILESET_FILTER="tileset_filter";

		public OePropData()
		{
			// Placeholder names until a file is read; mScaler starts at 1 so an unloaded prop
			// draws at unscaled size.
			mTextureName = "NOT_SET";
			mTilesetFilter = "NOT_SET";
			mScaler = 1;
		}

		protected override void WriteHelperText(OeTextWriter writer)
		{

		}

		protected override void WriteHelperIni(OeIniWriter writer)
		{
			writer.WriteBoolean(TAG_IS_ADDITIVE, mIsAdditive);
			writer.WriteInt(TAG_SCALER, mScaler);
			writer.WriteInt(TAG_FLIP_SPEED, mFlipSpeed);
			writer.WriteBoolean(TAG_IS_ANIMATION, mIsAnimation);
			writer.WriteString(TAG_TEXTURE_NAME, mTextureName);
			writer.WriteString(TAG_TILESET_FILTER, mTilesetFilter);
			// The end marker comes after the last field.
			writer.WriteEOF();
		}

		protected override void ReadHelperText(OeTextReader reader)
		{

		}

		protected override void ReadHelperIni(OeIniReader reader)
		{
			mIsAdditive = reader.ReadBoolean(TAG_IS_ADDITIVE);
			mScaler = reader.ReadInt(TAG_SCALER);
			mFlipSpeed = reader.ReadInt(TAG_FLIP_SPEED);
			mIsAnimation = reader.ReadBoolean(TAG_IS_ANIMATION);
			mTextureName = reader.ReadString(TAG_TEXTURE_NAME);
			mTilesetFilter = reader.ReadString(TAG_TILESET_FILTER);
		}

		public override bool IsFormatIni()
		{
			return true;
		}

		public override OeSaverData CreateNewInstance()
		{
			return new OePropData();
		}
	}
}
