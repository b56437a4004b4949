/*
 * Holds the settings for one drawable image (sheet or animation name, origin, offset, animation
 * flags, flip speed, depth, rotation and integer scale) and moves them to and from two storage
 * forms. Write and Read use a positional text stream, so both must list the fields in the same
 * order. Read skips the additive flag for data older than version 3. WriteIni and ReadIni use
 * named keys built from a caller prefix plus a tag, so their order does not matter. InitTextures
 * preloads either the animation's textures or a single sheet, chosen by the can-animate flag.
 */
using System;
using AlreNo.Utils;
using AlreNo.Resources;

namespace AlreNo.LevelData
{
    public class OeImageData
    {
        /// <summary>
        /// Key suffixes for the ini form; WriteIni and ReadIni append each one to a caller prefix,
        /// so a prefix such as "bg_" gives keys like "bg_image".
        /// </summary>
        private const string TAG_IMAGE = "image";
        private const string TAG_IS_ADDITIVE = "is_additive";
        private const string TAG_ORIGIN_X = "origin_x";
        private const string TAG_ORIGIN_Y = "origin_y";
        private const string TAG_OFFSET_X = "offset_x";
        private const string TAG_OFFSET_Y = "offset_y";
        private const string TAG_ANIMATION_LOOP_POINT = "animation_loop_point";
        private const string TAG_CAN_ANIMATE = "can_animate";
        private const string TAG_ANIMATION_STOPS = "animation_stops";
        private const string TAG_ANIMATION_BLANKS = "animation_blanks";
        private const string TAG_FLIP_SPEED = "flip_speed";
        private const string TAG_DEPTH = "depth";
        private const string TAG_INITIAL_ROTATION = "initial_rotation";
        private const string TAG_SCALER = "scaler";

        public bool mIsAdditive;
        public float mOriginX;
        public float mOriginY;
        public int mOffsetX;
        public int mOffsetY;
        public int mAnimationLoopPoint;
        public bool mCanAnimate;
        public bool mAnimationStops;
        public bool mAnimationBlanks;
        public int mFlipSpeed;
        public float mDepth;
        public float mInitialRotation;
        public string mImage;
        public int mScaler;

        /// <summary>
        /// Defaults used when nothing is read: depth 0.8, scaler 1, and both origin coordinates -1,
        /// which IsOriginSet treats as no origin. Other fields keep the language defaults of false,
        /// 0 and null.
        /// </summary>
        public OeImageData()
        {
            mDepth = 0.8f;
            mOriginX = -1;
            mOriginY = -1;
            mScaler = 1;
        }

        /// <summary>
        /// Positional output with no keys, so the field order here is the format. It must stay
        /// identical to Read, or every later field is read into the wrong slot.
        /// </summary>
        public void Write(OeTextWriter writer)
        {
            writer.WriteBoolean(mIsAdditive);
            writer.WriteFloat(mOriginX);
            writer.WriteFloat(mOriginY);
            writer.WriteInt(mOffsetX);
            writer.WriteInt(mOffsetY);
            writer.WriteInt(mAnimationLoopPoint);
            writer.WriteBoolean(mCanAnimate);
            writer.WriteBoolean(mAnimationStops);
            writer.WriteBoolean(mAnimationBlanks);
            writer.WriteInt(mFlipSpeed);
            writer.WriteFloat(mDepth);
            writer.WriteFloat(mInitialRotation);
            writer.WriteString(mImage);
            writer.WriteInt(mScaler);
        }

        /// <summary>
        /// The text argument is a key prefix, letting several images share one ini file without
        /// clashing; ReadIni must be given the same prefix.
        /// </summary>
        public void WriteIni(OeIniWriter writer, String text)
        {
            writer.WriteString(text + TAG_IMAGE, mImage);
            writer.WriteBoolean(text + TAG_IS_ADDITIVE, mIsAdditive);
            writer.WriteFloat(text + TAG_ORIGIN_X, mOriginX);
            writer.WriteFloat(text + TAG_ORIGIN_Y, mOriginY);
            writer.WriteInt(text + TAG_OFFSET_X, mOffsetX);
            writer.WriteInt(text + TAG_OFFSET_Y, mOffsetY);
            writer.WriteInt(text + TAG_ANIMATION_LOOP_POINT, mAnimationLoopPoint);
            writer.WriteBoolean(text + TAG_CAN_ANIMATE, mCanAnimate);
            writer.WriteBoolean(text + TAG_ANIMATION_STOPS, mAnimationStops);
            writer.WriteBoolean(text + TAG_ANIMATION_BLANKS, mAnimationBlanks);
            writer.WriteInt(text + TAG_FLIP_SPEED, mFlipSpeed);
            writer.WriteFloat(text + TAG_DEPTH, mDepth);
            writer.WriteFloat(text + TAG_INITIAL_ROTATION, mInitialRotation);
            writer.WriteInt(text + TAG_SCALER, mScaler);
        }

        public void Read(int version, OeTextReader reader)
        {
            // Data older than version 3 has no additive flag, so it is not read and the field
            // keeps its value from before the call (false on a fresh object). Reading it anyway
            // would shift every later field by one.
            if (version >= 3)
            {
                mIsAdditive = reader.ReadBoolean();
            }

            mOriginX = reader.ReadFloat();
            mOriginY = reader.ReadFloat();
            mOffsetX = reader.ReadInt();
            mOffsetY = reader.ReadInt();
            mAnimationLoopPoint = reader.ReadInt();
            mCanAnimate = reader.ReadBoolean();
            mAnimationStops = reader.ReadBoolean();
            mAnimationBlanks = reader.ReadBoolean();
            mFlipSpeed = reader.ReadInt();
            mDepth = reader.ReadFloat();
            mInitialRotation = reader.ReadFloat();
            mImage = reader.ReadString();
            mScaler = reader.ReadInt();
        }

        public void ReadIni(OeIniReader reader, String text)
        {
            // Each value is looked up by its prefixed key, so this order need not match WriteIni.
            mImage = reader.ReadString(text + TAG_IMAGE);
            mIsAdditive = reader.ReadBoolean(text + TAG_IS_ADDITIVE);
            mOriginX = reader.ReadFloat(text + TAG_ORIGIN_X);
            mOriginY = reader.ReadFloat(text + TAG_ORIGIN_Y);
            mOffsetX = reader.ReadInt(text + TAG_OFFSET_X);
            mOffsetY = reader.ReadInt(text + TAG_OFFSET_Y);
            mAnimationLoopPoint = reader.ReadInt(text + TAG_ANIMATION_LOOP_POINT);
            mCanAnimate = reader.ReadBoolean(text + TAG_CAN_ANIMATE);
            mAnimationStops = reader.ReadBoolean(text + TAG_ANIMATION_STOPS);
            mAnimationBlanks = reader.ReadBoolean(text + TAG_ANIMATION_BLANKS);
            mFlipSpeed = reader.ReadInt(text + TAG_FLIP_SPEED);
            mDepth = reader.ReadFloat(text + TAG_DEPTH);
            mInitialRotation = reader.ReadFloat(text + TAG_INITIAL_ROTATION);
            mScaler = reader.ReadInt(text + TAG_SCALER);
        }

        public override String ToString()
        {
            return mImage;
        }

        /// <summary>
        /// Only the pair (-1, -1) counts as unset. If just one coordinate is -1, such as (-1, 5),
        /// the origin is treated as set and both values are used.
        /// </summary>
        public bool IsOriginSet()
        {
            if (mOriginX == -1 && mOriginY == -1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Animated images load their textures through OeAnimation using the image name; others
        /// fetch the single sheet from the shared sheet manager. doNotDispose is passed through
        /// either way.
        /// </summary>
        public void InitTextures(bool doNotDispose)
        {
            if (mCanAnimate)
            {
                OeAnimation.InitAnimationTextures(mImage, doNotDispose);
            }
            else
            {
                OeSheetManager.Instance().GetSheet(mImage, true, doNotDispose);
            }
        }
    }
}
