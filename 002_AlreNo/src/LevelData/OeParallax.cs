/*
 * Describes one parallax background layer: its sheet, depth, position, spacing, scroll speed, axis
 * locks, flips and animation settings. Load and Save exchange these as named INI keys tagged with
 * a float version. Load resolves the sheet object through OeSheetManager as soon as it reads the
 * name. SetupParallax stores the camera and the interpolation flag separately from the file data.
 */
using AlreNo.Utils;
using AlreNo.Core;
using AlreNo.Resources;

namespace AlreNo.LevelData
{
    class OeParallax
    {
        /// <summary>
        /// Save writes this version; Load compares the stored one against 1.01 and 1.02 to decide
        /// which keys exist.
        /// </summary>
        private static float CURRENT_VERSION = 1.02f;
        public static OeColor mParallaxColor = OeColor.WHITE;

        public int mAnimatedFrames;
        public float mDepth;
        public float mSpeedX;
        public float mSpeedY;
        public float mFlipSpeed;
        public float mPositionX;
        public float mPositionY;
        public float mSpacingX;
        public float mSpacingY;
        public bool mIsRepeatY;
        public bool mIsLockedX;
        public bool mIsLockedY;
        public bool mIsFlippedX;
        public bool mIsFlippedY;
        public bool mIsAnimation;
        public OeSheet mSheetReference;
        public string mSheetName;
        float _mVersion;
        bool _mIsInterp;
        OeCamera _mCamera;

        public OeParallax() { }

        public void Draw(OeSpriteBatch spriteBatch, double delta)
        {

        }

        public void SetupParallax(OeCamera camera, bool interp)
        {
            _mCamera = camera;
            _mIsInterp = interp;
        }

        /// <summary>
        /// The sheet is fetched by name right after that name is read, so the manager must be able
        /// to supply it at load time. Keys absent in older versions leave their fields unchanged,
        /// which is false or zero on a new instance.
        /// </summary>
        public void Load(OeIniReader reader)
        {
            _mVersion = reader.ReadFloat("VERSION");
            mSheetName = reader.ReadString("SHEET_NAME");
            mSheetReference = OeSheetManager.Instance().GetSheet(mSheetName);
            
            mDepth = reader.ReadFloat("DEPTH");
            mPositionX = reader.ReadFloat("POSITION_X");
            mPositionY = reader.ReadFloat("POSITION_Y");
            mSpacingX = reader.ReadFloat("SPACING_X");
            // SPACING_Y exists only from 1.02, and IS_REPEAT_Y only from 1.01.
            if (_mVersion >= 1.02f)
            {
                mSpacingY = reader.ReadFloat("SPACING_Y");
            }
            mSpeedX = reader.ReadFloat("SPEED_X");
            mSpeedY = reader.ReadFloat("SPEED_Y");
            if (_mVersion >= 1.01f)
            {
                mIsRepeatY = reader.ReadBoolean("IS_REPEAT_Y");
            }
            mIsLockedX = reader.ReadBoolean("IS_LOCKED_X");
            mIsLockedY = reader.ReadBoolean("IS_LOCKED_Y");
            mIsFlippedX = reader.ReadBoolean("IS_FLIPPED_X");
            mIsFlippedY = reader.ReadBoolean("IS_FLIPPED_Y");
            mIsAnimation = reader.ReadBoolean("IS_ANIMATION");
            mAnimatedFrames = reader.ReadInt("ANIMATED_FRAMES");
            mFlipSpeed = reader.ReadFloat("FLIP_SPEED");
        }

        /// <summary>
        /// Always writes every key, including the newer ones, under CURRENT_VERSION so that Load
        /// reads them all back.
        /// </summary>
        public void Save(OeIniWriter writer)
        {
            writer.WriteFloat("VERSION", CURRENT_VERSION);
            writer.WriteString("SHEET_NAME", mSheetName);
            writer.WriteFloat("DEPTH", mDepth);
            writer.WriteFloat("POSITION_X", mPositionX);
            writer.WriteFloat("POSITION_Y", mPositionY);
            writer.WriteFloat("SPACING_X", mSpacingX);
            writer.WriteFloat("SPACING_Y", mSpacingY);
            writer.WriteFloat("SPEED_X", mSpeedX);
            writer.WriteFloat("SPEED_Y", mSpeedY);
            writer.WriteBoolean("IS_REPEAT_Y", mIsRepeatY);
            writer.WriteBoolean("IS_LOCKED_X", mIsLockedX);
            writer.WriteBoolean("IS_LOCKED_Y", mIsLockedY);
            writer.WriteBoolean("IS_FLIPPED_X", mIsFlippedX);
            writer.WriteBoolean("IS_FLIPPED_Y", mIsFlippedY);
            writer.WriteBoolean("IS_ANIMATION", mIsAnimation);
            writer.WriteInt("ANIMATED_FRAMES", mAnimatedFrames);
            writer.WriteFloat("FLIP_SPEED", mFlipSpeed);
        }
    }
}
