/*
 * Holds the saved settings of an animated tile and reads and writes them as INI key/value pairs.
 * The text-format hooks are empty, and IsFormatIni reports INI as the format. WriteHelperIni and
 * ReadHelperIni use the same tags in the same order, so a new field needs a tag, a write line and
 * a read line to survive a save and reload.
 */
namespace AlreNo.LevelData
{
    public class OeAnimTileData : Globals.OeSaverData
    {
        private const string TAG_IS_ADDITIVE = "is_additive";
        private const string TAG_SCALER = "scaler";
        private const string TAG_IS_FLIP_X = "is_flip_x";
        private const string TAG_IS_FLIP_Y = "is_flip_y";
        private const string TAG_FLIP_SPEED = "flip_speed";
        private const string TAG_ROTATION = "rotation";
        private const string TAG_TEXTURE_NAME = "texture_name";
        private const string TAG_TILESET_FILTER = "tileset_filter";

        private const string TAG_IS_WRAP = "is_wrap";
        private const string TAG_WRAP_TEXTURE_NAME = "wrap_texture_name";
        private const string TAG_IS_WRAP_X = "is_wrap_x";
        private const string TAG_WRAP_SPEED_X = "wrap_speed_x";
        private const string TAG_IS_WRAP_Y = "is_wrap_y";
        private const string TAG_WRAP_SPEED_Y = "wrap_speed_y";
        private const string TAG_WRAP_SPEED_DELAY = "wrap_speed_delay";

        /// <summary>
        /// Declared here, but neither the read nor the write code in this class uses it.
        /// </summary>
        public const int VERSION = 3;

        public bool mIsAdditive;
        /// <summary>
        /// Scale factor applied to the tile when it is drawn. The constructor sets it to 1 so a
        /// fresh tile draws at native size.
        /// </summary>
        public int mScaler;
        public bool mIsFlipX;
        public bool mIsFlipY;
        /// <summary>
        /// Frame timing passed to the animation's SetupAnimation when the tile is not in wrap mode.
        /// </summary>
        public int mFlipSpeed;
        public float mRotation;
        public string mTextureName;
        /// <summary>
        /// Written and read with the other settings, but not used by OeAnimTile.
        /// </summary>
        public string mTilesetFilter;

        public bool mIsWrap;
        public string mWrapTextureName;
        public bool mIsWrapX;
        public int mWrapSpeedX;
        public bool mIsWrapY;
        public int mWrapSpeedY;
        /// <summary>
        /// Number of Update calls OeAnimTile waits between scroll steps. It steps on every (delay +
        /// 1)th call.
        /// </summary>
        public int mWrapSpeedDelay;

        /// <summary>
        /// The other fields keep their C# defaults (false, 0, null). OeAnimTile's constructor
        /// replaces the null names with "NOT_SET".
        /// </summary>
        public OeAnimTileData()
        {
            mScaler = 1;
        }

        protected override void WriteHelperText(Utils.OeTextWriter writer)
        {
            // NOPE!
        }

        protected override void WriteHelperIni(Utils.OeIniWriter writer)
        {
            writer.WriteBoolean(TAG_IS_ADDITIVE, mIsAdditive);
            writer.WriteInt(TAG_SCALER, mScaler);
            writer.WriteBoolean(TAG_IS_FLIP_X, mIsFlipX);
            writer.WriteBoolean(TAG_IS_FLIP_Y, mIsFlipY);
            writer.WriteInt(TAG_FLIP_SPEED, mFlipSpeed);
            writer.WriteFloat(TAG_ROTATION, mRotation);
            writer.WriteString(TAG_TEXTURE_NAME, mTextureName);
            writer.WriteString(TAG_TILESET_FILTER, mTilesetFilter);

            writer.WriteBoolean(TAG_IS_WRAP, mIsWrap);
            writer.WriteString(TAG_WRAP_TEXTURE_NAME, mWrapTextureName);
            writer.WriteBoolean(TAG_IS_WRAP_X, mIsWrapX);
            writer.WriteInt(TAG_WRAP_SPEED_X, mWrapSpeedX);
            writer.WriteBoolean(TAG_IS_WRAP_Y, mIsWrapY);
            writer.WriteInt(TAG_WRAP_SPEED_Y, mWrapSpeedY);
            writer.WriteInt(TAG_WRAP_SPEED_DELAY, mWrapSpeedDelay);

            // Marks the end of the entry after the last key.
            writer.WriteEOF();
        }

        protected override void ReadHelperText(Utils.OeTextReader reader)
        {
            // NOPE!
        }

        /// <summary>
        /// Every tag is read unconditionally, so a file missing a key gets whatever the INI reader
        /// returns for that key.
        /// </summary>
        protected override void ReadHelperIni(Utils.OeIniReader reader)
        {
            mIsAdditive = reader.ReadBoolean(TAG_IS_ADDITIVE);
            mScaler = reader.ReadInt(TAG_SCALER);
            mIsFlipX = reader.ReadBoolean(TAG_IS_FLIP_X);
            mIsFlipY = reader.ReadBoolean(TAG_IS_FLIP_Y);
            mFlipSpeed = reader.ReadInt(TAG_FLIP_SPEED);
            mRotation = reader.ReadFloat(TAG_ROTATION);
            mTextureName = reader.ReadString(TAG_TEXTURE_NAME);
            mTilesetFilter = reader.ReadString(TAG_TILESET_FILTER);

            mIsWrap = reader.ReadBoolean(TAG_IS_WRAP);
            mWrapTextureName = reader.ReadString(TAG_WRAP_TEXTURE_NAME);
            mIsWrapX = reader.ReadBoolean(TAG_IS_WRAP_X);
            mWrapSpeedX = reader.ReadInt(TAG_WRAP_SPEED_X);
            mIsWrapY = reader.ReadBoolean(TAG_IS_WRAP_Y);
            mWrapSpeedY = reader.ReadInt(TAG_WRAP_SPEED_Y);
            mWrapSpeedDelay = reader.ReadInt(TAG_WRAP_SPEED_DELAY);
        }

        public override bool IsFormatIni()
        {
            return true;
        }

        public override Globals.OeSaverData CreateNewInstance()
        {
            return new OeAnimTileData();
        }
    }
}
