using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.LevelData
{
    /// <summary>
    /// Data instance for OE particles
    /// 3/25/18 - revised particle saving and loading, as well as the data itself
    /// </summary>
    public class OeParticleData : OeSaverData
    {
        /// <summary>
        /// Format version of the particle settings this class writes; a change to the tag set or to
        /// the meaning of a stored value is what would call for raising it.
        /// </summary>
        public const int VERSION = 5;

        #region Tags

        /// <summary>
        /// Each tag is the key of one ini entry, so renaming a tag string leaves that field
        /// unreadable in files saved before the rename. Existing tags should keep their text even
        /// when the field they belong to is renamed.
        /// </summary>
        private const string TAG_IS_BLEND_STATE_ADDITIVE = "is_blend_state_additive";

        private const string TAG_EXTRA_PASSES = "extra_passes";

        // Misc tags
        private const string TAG_MISC_TTL_MIN = "misc_ttl_min";
        private const string TAG_MISC_TTL_MAX = "misc_ttl_max";
        private const string TAG_MISC_DOES_DIE_OFFSCREEN = "misc_does_die_offscreen";

        // Field tags
        private const string TAG_OFFSET_MINIMUM_X = "offset_minimum_x";
        private const string TAG_OFFSET_MINIMUM_Y = "offset_minimum_y";
        private const string TAG_OFFSET_MAXIMUM_X = "offset_maximum_x";
        private const string TAG_OFFSET_MAXIMUM_Y = "offset_maximum_y";
        private const string TAG_OFFSET_IS_NEGATIVE_X = "offset_is_negative_x";
        private const string TAG_OFFSET_IS_NEGATIVE_Y = "offset_is_negative_y";

        // Transparancy flicker tags
        private const string TAG_FLICKER_IS_FLICKER = "flicker_is_flicker";
        private const string TAG_FLICKER_MINIMUM_START = "flicker_minimum_start";
        private const string TAG_FLICKER_MAXIMUM_START = "flicker_maximum_start";
        private const string TAG_FLICKER_MINIMUM_SPEED = "flicker_minimum_speed";
        private const string TAG_FLICKER_MAXIMUM_SPEED = "flicker_maximum_speed";

        // Constant mode tags
        private const string TAG_CONSTANT_MINIMUM_X = "constant_minimum_x";
        private const string TAG_CONSTANT_MINIMUM_Y = "constant_minimum_y";
        private const string TAG_CONSTANT_MAXIMUM_X = "constant_maximum_x";
        private const string TAG_CONSTANT_MAXIMUM_Y = "constant_maximum_y";
        private const string TAG_CONSTANT_IS_NEGATIVE_X = "constant_is_negative_x";
        private const string TAG_CONSTANT_IS_NEGATIVE_Y = "constant_is_negative_y";
        private const string TAG_CONSTANT_IS_FLUCTUATING = "constant_is_fluctuating";
        private const string TAG_CONSTANT_FLUCTUATE_INTERVAL_MIN = "constant_fluctuate_interval_min";
        private const string TAG_CONSTANT_FLUCTUATE_INTERVAL_MAX = "constant_fluctuate_interval_max";

        // Curve mode tags
        private const string TAG_CURVE_TOTAL_MINIMUM_X = "curve_total_minimum_x";
        private const string TAG_CURVE_TOTAL_MINIMUM_Y = "curve_total_minimum_y";
        private const string TAG_CURVE_TOTAL_MAXIMUM_X = "curve_total_maximum_x";
        private const string TAG_CURVE_TOTAL_MAXIMUM_Y = "curve_total_maximum_y";
        private const string TAG_CURVE_MINIMUM_INCREASE_RATE_X = "curve_minimum_increase_rate_x";
        private const string TAG_CURVE_MINIMUM_INCREASE_RATE_Y = "curve_minimum_increase_rate_y";
        private const string TAG_CURVE_MAXIMUM_INCREASE_RATE_X = "curve_maximum_increase_rate_x";
        private const string TAG_CURVE_MAXIMUM_INCREASE_RATE_Y = "curve_maximum_increase_rate_y";
        private const string TAG_CURVE_IS_OPPOSITE_X = "curve_is_opposite_x";
        private const string TAG_CURVE_IS_OPPOSITE_Y = "curve_is_opposite_y";
        private const string TAG_CURVE_IS_NEGATIVE_X = "curve_is_negative_x";
        private const string TAG_CURVE_IS_NEGATIVE_Y = "curve_is_negative_y";
        private const string TAG_CURVE_IS_FLUCTUATING = "curve_is_fluctuating";
        private const string TAG_CURVE_FLUCTUATE_KEEP_SPEED = "curve_fluctuate_keep_speed";
        private const string TAG_CURVE_FLUCTUATE_RESET_RATE = "curve_fluctuate_reset_rate";
        private const string TAG_CURVE_FLUCTUATE_RESET_TOTAL = "curve_fluctuate_reset_total";
        private const string TAG_CURVE_FLUCTUATE_INTERVAL_MIN = "curve_fluctuate_interval_min";
        private const string TAG_CURVE_FLUCTUATE_INTERVAL_MAX = "curve_fluctuate_interval_max";

        // Texture tags
        private const string TAG_TEXTURE_DEPTH = "texture_depth";
        private const string TAG_TEXTURE_NAME = "texture_name";
        private const string TAG_TEXTURE_FLIP_SPEED = "texture_flip_speed";
        private const string TAG_TEXTURE_IS_ANIMATION = "texture_is_animation";
        private const string TAG_SCALER = "scaler";
        private const string TAG_TEXTURE_LOOP_POINT = "texture_loop_point";
        private const string TAG_TEXTURE_DOES_ANIMATION_STOP = "texture_does_animation_stop";

        // Preview tags
        private const string TAG_PREVIEW_AMOUNT = "preview_amount";
        private const string TAG_PREVIEW_INTERVAL = "preview_interval";

        #endregion

        public bool mIsBlendStateAdditive; ///< Whether to use additive or alpha blending

        public int mExtraPasses; ///< The number of extra passes to render along with the basic one.

        public int mMiscTTLMin; ///< Lowest possible time to live
        public int mMiscTTLMax; ///< Highest possible time to live
        public bool mMiscDoesDieOffscreen; ///< Whether or not to die offscreen

        // before 12/2/16, the vector2's below were storeed as individual floating pairs for easier ini reading/writing

        public float mOffsetMinimumX; ///< Lowest X offset from base position
        public float mOffsetMinimumY; ///< Lowest Y offset from base position
        public float mOffsetMaximumX; ///< Highest X offset from base position
        public float mOffsetMaximumY; ///< Highest Y offset from base position

        public bool mOffsetIsNegativeX; ///< If 1, * X offset by -1
        public bool mOffsetIsNegativeY; ///< If 1, * Y offset by -1

        public bool mFlickerIsFlicker; ///< If 1, flicker


        /// <summary>
        /// Flicker is based on frames, not ticks
        /// </summary>
        public int mFlickerMinimumStart; ///< Minimum level of fade for frame-based fade (FRAMES)

        public int mFlickerMaximumStart; ///< Maximum level of fade for frame-based fade (FRAMES)

        public int mFlickerMinimumSpeed; ///< Minimum amount to lower alpha per frame (FRAMES)

        public int mFlickerMaximumSpeed; ///< Maximum amount to lower alpha per frame (FRAMES)

        // Constant mode

        public float mConstantMinimumX; ///< For constant mode, lowest X constant value
        public float mConstantMinimumY; ///< For constant mode, lowest Y constant value
        public float mConstantMaximumX; ///< For constant mode, highest X constant value
        public float mConstantMaximumY; ///< For constant mode, highest Y constant value

        public bool mConstantIsNegativeX; ///< For constant mode, if 1, * X value by -1
        public bool mConstantIsNegativeY; ///< For constant mode, if 1, * Y value by -1

        public bool mConstantIsFluctuating; ///< For constant mode, if 1, fluctuate randomly
        public int mConstantFluctuateIntervalMin; ///< The min interval at which to change velocity
        public int mConstantFluctuateIntervalMax; ///< The max interval at which to change velocity

        // Curve mode

        public float mCurveTotalMinimumX; ///< Lowest possible total X distance for value curving
        public float mCurveTotalMinimumY; ///< Lowest possible total Y distance for value curving
        public float mCurveTotalMaximumX; ///< Highest possible total X distance for value curving
        public float mCurveTotalMaximumY; ///< Highest possible total Y distance for value curving

        public float mCurveMinimumIncreaseRateX; ///< The lowest possible increase in X value per frame
        public float mCurveMinimumIncreaseRateY; ///< The lowest possible increase in Y value per frame
        public float mCurveMaximumIncreaseRateX; ///< The highest possible increase in X value per frame
        public float mCurveMaximumIncreaseRateY; ///< The highest possible increase in Y value per frame

        public bool mCurveIsOppositeX; ///< If 1, the X value curve will be unreliable, fluctuating between extremes 
        public bool mCurveIsOppositeY; ///< If 1, the Y value curve will be unreliable, fluctuating between extremes 

        public bool mCurveIsNegativeX; ///< If 1, initial velocity will be negated
        public bool mCurveIsNegativeY; ///< If 1, initial velocity will be negated

        public bool mCurveIsFluctuating; ///< Whether or not to fluctuate the properties randomly

        public bool mCurveFluctuateKeepSpeed; ///< Whether or not to keep the speed the same while fluctuating the vectors
        public bool mCurveFluctuateResetRate; ///< Whether or not to fluctuate the increase rate
        public bool mCurveFluctuateResetTotal; ///< Whether or not to fluctuate the max total

        public int mCurveFluctuateIntervalMin; ///< Min possible interval between fluctuations
        public int mCurveFluctuateIntervalMax; ///< Max possible interval between fluctuations

        // texture info

        public float mTextureDepth; ///< The depth of the particle's texture (front to back)

        public string mTextureName; ///< A string of the name of the particle's texture

        public int mTextureFlipSpeed; ///< How many ticks to wait before switching to the next frame of animation in MULTIPLE FILE animations

        public bool mTextureIsAnimation; ///< Whether or not to animate the particle's texture, or select a single image

        public int mScaler; /// Size in % for textures

        /// <summary>
        /// Only used for SINGLE FILE animations.
        /// Even though the above (texture_depth) and below (texture_flip_speed)items for sure aren't the most streamlined,
        /// I put the texture's stuff after the actual texture, because this single value almost won't be used outside of the particle editor.
        /// </summary>
        public int mTextureLoopPoint;

        public bool mTextureDoesAnimationStop; ///< Whether or not to stop the animation after reaching the loop point, forever

        // preview info

        public int mPreviewAmount; ///< How many particles to generate per emission

        public int mPreviewInterval; ///< Ticks to wait before generating particle (-1 if emit every tick)

        /// <summary>
        /// Empty constructor for OeParticleData
        /// </summary>
        public OeParticleData()
        {
            // The defaults below are what a fresh particle starts with in an editor; loading from
            // an ini file overwrites every one of them, so they only matter for particles built in
            // code.
            mTextureDepth = 0.85f;

            // Infinite = -1
            mMiscTTLMin = mMiscTTLMax = -1;

            // No fluctuations
            mConstantFluctuateIntervalMax =
                mCurveFluctuateIntervalMax = 1;

            // One per tick
            mPreviewInterval = -1;
            mPreviewAmount = 1;

            // The name starts empty rather than null so that it can be written to the ini file
            // without a null check.
            mTextureName = "";
            // The scaler is an integer percentage, yet it starts at 1 and not 100, so a new
            // particle begins at one percent size until the value is set.
            mScaler = 1;

        }

        // Override writer helper for text. No preview, so no WriteEOF
        protected override void WriteHelperText(OeTextWriter writer)
        {

        }

        // Override writer helper for ini.
        protected override void WriteHelperIni(OeIniWriter writer)
        {

            // Extra passes and the blend mode come first, ahead of the group markers that follow.
            writer.WriteInt(TAG_EXTRA_PASSES, mExtraPasses);

            writer.WriteBoolean(TAG_IS_BLEND_STATE_ADDITIVE, mIsBlendStateAdditive);

            // MISC
            writer.WriteInt(TAG_MISC_TTL_MIN, mMiscTTLMin);
            writer.WriteInt(TAG_MISC_TTL_MAX, mMiscTTLMax);
            writer.WriteBoolean(TAG_MISC_DOES_DIE_OFFSCREEN, mMiscDoesDieOffscreen);

            // FIELDS
            writer.WriteFloat(TAG_OFFSET_MINIMUM_X, mOffsetMinimumX);
            writer.WriteFloat(TAG_OFFSET_MINIMUM_Y, mOffsetMinimumY);
            writer.WriteFloat(TAG_OFFSET_MAXIMUM_X, mOffsetMaximumX);
            writer.WriteFloat(TAG_OFFSET_MAXIMUM_Y, mOffsetMaximumY);

            writer.WriteBoolean(TAG_OFFSET_IS_NEGATIVE_X, mOffsetIsNegativeX);
            writer.WriteBoolean(TAG_OFFSET_IS_NEGATIVE_Y, mOffsetIsNegativeY);

            // FLICKER
            writer.WriteBoolean(TAG_FLICKER_IS_FLICKER, mFlickerIsFlicker);

            // Flicker values are whole frame counts, not ticks, and so they are written as
            // integers while the movement values are written as floats.
            writer.WriteInt(TAG_FLICKER_MINIMUM_START, mFlickerMinimumStart);
            writer.WriteInt(TAG_FLICKER_MAXIMUM_START, mFlickerMaximumStart);
            writer.WriteInt(TAG_FLICKER_MINIMUM_SPEED, mFlickerMinimumSpeed);
            writer.WriteInt(TAG_FLICKER_MAXIMUM_SPEED, mFlickerMaximumSpeed);

            // CONSTANT
            writer.WriteFloat(TAG_CONSTANT_MINIMUM_X, mConstantMinimumX);
            writer.WriteFloat(TAG_CONSTANT_MINIMUM_Y, mConstantMinimumY);
            writer.WriteFloat(TAG_CONSTANT_MAXIMUM_X, mConstantMaximumX);
            writer.WriteFloat(TAG_CONSTANT_MAXIMUM_Y, mConstantMaximumY);
            writer.WriteBoolean(TAG_CONSTANT_IS_NEGATIVE_X, mConstantIsNegativeX);
            writer.WriteBoolean(TAG_CONSTANT_IS_NEGATIVE_Y, mConstantIsNegativeY);
            writer.WriteBoolean(TAG_CONSTANT_IS_FLUCTUATING, mConstantIsFluctuating);
            writer.WriteInt(TAG_CONSTANT_FLUCTUATE_INTERVAL_MIN, mConstantFluctuateIntervalMin);
            writer.WriteInt(TAG_CONSTANT_FLUCTUATE_INTERVAL_MAX, mConstantFluctuateIntervalMax);

            // CURVE
            writer.WriteFloat(TAG_CURVE_TOTAL_MINIMUM_X, mCurveTotalMinimumX);
            writer.WriteFloat(TAG_CURVE_TOTAL_MINIMUM_Y, mCurveTotalMinimumY);
            writer.WriteFloat(TAG_CURVE_TOTAL_MAXIMUM_X, mCurveTotalMaximumX);
            writer.WriteFloat(TAG_CURVE_TOTAL_MAXIMUM_Y, mCurveTotalMaximumY);
            writer.WriteFloat(TAG_CURVE_MINIMUM_INCREASE_RATE_X, mCurveMinimumIncreaseRateX);
            writer.WriteFloat(TAG_CURVE_MINIMUM_INCREASE_RATE_Y, mCurveMinimumIncreaseRateY);
            writer.WriteFloat(TAG_CURVE_MAXIMUM_INCREASE_RATE_X, mCurveMaximumIncreaseRateX);
            writer.WriteFloat(TAG_CURVE_MAXIMUM_INCREASE_RATE_Y, mCurveMaximumIncreaseRateY);
            writer.WriteBoolean(TAG_CURVE_IS_OPPOSITE_X, mCurveIsOppositeX);
            writer.WriteBoolean(TAG_CURVE_IS_OPPOSITE_Y, mCurveIsOppositeY);
            writer.WriteBoolean(TAG_CURVE_IS_NEGATIVE_X, mCurveIsNegativeX);
            writer.WriteBoolean(TAG_CURVE_IS_NEGATIVE_Y, mCurveIsNegativeY);
            writer.WriteBoolean(TAG_CURVE_IS_FLUCTUATING, mCurveIsFluctuating);
            writer.WriteBoolean(TAG_CURVE_FLUCTUATE_KEEP_SPEED, mCurveFluctuateKeepSpeed);
            writer.WriteBoolean(TAG_CURVE_FLUCTUATE_RESET_RATE, mCurveFluctuateResetRate);
            writer.WriteBoolean(TAG_CURVE_FLUCTUATE_RESET_TOTAL, mCurveFluctuateResetTotal);
            writer.WriteInt(TAG_CURVE_FLUCTUATE_INTERVAL_MIN, mCurveFluctuateIntervalMin);
            writer.WriteInt(TAG_CURVE_FLUCTUATE_INTERVAL_MAX, mCurveFluctuateIntervalMax);

            // Texture info

            writer.WriteFloat(TAG_TEXTURE_DEPTH, mTextureDepth);

            // The texture name is written as it stands; an empty name is kept as empty.
            writer.WriteString(TAG_TEXTURE_NAME, mTextureName);

            writer.WriteInt(TAG_TEXTURE_FLIP_SPEED, mTextureFlipSpeed);

            writer.WriteBoolean(TAG_TEXTURE_IS_ANIMATION, mTextureIsAnimation);

            // The scaler is written as an integer percentage.
            writer.WriteInt(TAG_SCALER, mScaler);
            writer.WriteInt(TAG_TEXTURE_LOOP_POINT, mTextureLoopPoint);
            writer.WriteBoolean(TAG_TEXTURE_DOES_ANIMATION_STOP, mTextureDoesAnimationStop);

            // Preview
            writer.WriteInt(TAG_PREVIEW_AMOUNT, mPreviewAmount);
            // -1 is kept as it stands, so the one-per-tick preview setting still holds after a
            // reload.
            writer.WriteInt(TAG_PREVIEW_INTERVAL, mPreviewInterval);

            // Marks the end of the ini data. It has to stay after the last entry, or any field
            // written after it could be lost to readers that stop here.
            writer.WriteEOF();

        }

        // Override reader helper for text.
        protected override void ReadHelperText(OeTextReader reader)
        {

        }

        // Override reader helper for ini.
        protected override void ReadHelperIni(OeIniReader reader)
        {
            // Each read is matched by its tag, so the order here mirrors the writer's only to keep
            // the two lists easy to compare.
            mExtraPasses = reader.ReadInt(TAG_EXTRA_PASSES);

            mIsBlendStateAdditive = reader.ReadBoolean(TAG_IS_BLEND_STATE_ADDITIVE);

            // MISC
            mMiscTTLMin = reader.ReadInt(TAG_MISC_TTL_MIN);
            // No check is made that the minimum stays at or below the maximum; the pair is stored
            // exactly as the file holds it.
            mMiscTTLMax = reader.ReadInt(TAG_MISC_TTL_MAX);
            mMiscDoesDieOffscreen = reader.ReadBoolean(TAG_MISC_DOES_DIE_OFFSCREEN);

            // FIELDS
            mOffsetMinimumX = reader.ReadFloat(TAG_OFFSET_MINIMUM_X);
            mOffsetMinimumY = reader.ReadFloat(TAG_OFFSET_MINIMUM_Y);
            mOffsetMaximumX = reader.ReadFloat(TAG_OFFSET_MAXIMUM_X);
            mOffsetMaximumY = reader.ReadFloat(TAG_OFFSET_MAXIMUM_Y);

            mOffsetIsNegativeX = reader.ReadBoolean(TAG_OFFSET_IS_NEGATIVE_X);
            mOffsetIsNegativeY = reader.ReadBoolean(TAG_OFFSET_IS_NEGATIVE_Y);

            // FLICKER
            mFlickerIsFlicker = reader.ReadBoolean(TAG_FLICKER_IS_FLICKER);

            mFlickerMinimumStart = reader.ReadInt(TAG_FLICKER_MINIMUM_START);
            mFlickerMaximumStart = reader.ReadInt(TAG_FLICKER_MAXIMUM_START);
            mFlickerMinimumSpeed = reader.ReadInt(TAG_FLICKER_MINIMUM_SPEED);
            mFlickerMaximumSpeed = reader.ReadInt(TAG_FLICKER_MAXIMUM_SPEED);

            // CONSTANT
            mConstantMinimumX = reader.ReadFloat(TAG_CONSTANT_MINIMUM_X);
            mConstantMinimumY = reader.ReadFloat(TAG_CONSTANT_MINIMUM_Y);
            mConstantMaximumX = reader.ReadFloat(TAG_CONSTANT_MAXIMUM_X);
            mConstantMaximumY = reader.ReadFloat(TAG_CONSTANT_MAXIMUM_Y);
            mConstantIsNegativeX = reader.ReadBoolean(TAG_CONSTANT_IS_NEGATIVE_X);
            mConstantIsNegativeY = reader.ReadBoolean(TAG_CONSTANT_IS_NEGATIVE_Y);
            mConstantIsFluctuating = reader.ReadBoolean(TAG_CONSTANT_IS_FLUCTUATING);
            mConstantFluctuateIntervalMin = reader.ReadInt(TAG_CONSTANT_FLUCTUATE_INTERVAL_MIN);
            mConstantFluctuateIntervalMax = reader.ReadInt(TAG_CONSTANT_FLUCTUATE_INTERVAL_MAX);

            // CURVE
            mCurveTotalMinimumX = reader.ReadFloat(TAG_CURVE_TOTAL_MINIMUM_X);
            mCurveTotalMinimumY = reader.ReadFloat(TAG_CURVE_TOTAL_MINIMUM_Y);
            mCurveTotalMaximumX = reader.ReadFloat(TAG_CURVE_TOTAL_MAXIMUM_X);
            mCurveTotalMaximumY = reader.ReadFloat(TAG_CURVE_TOTAL_MAXIMUM_Y);
            mCurveMinimumIncreaseRateX = reader.ReadFloat(TAG_CURVE_MINIMUM_INCREASE_RATE_X);
            mCurveMinimumIncreaseRateY = reader.ReadFloat(TAG_CURVE_MINIMUM_INCREASE_RATE_Y);
            mCurveMaximumIncreaseRateX = reader.ReadFloat(TAG_CURVE_MAXIMUM_INCREASE_RATE_X);
            mCurveMaximumIncreaseRateY = reader.ReadFloat(TAG_CURVE_MAXIMUM_INCREASE_RATE_Y);
            mCurveIsOppositeX = reader.ReadBoolean(TAG_CURVE_IS_OPPOSITE_X);
            mCurveIsOppositeY = reader.ReadBoolean(TAG_CURVE_IS_OPPOSITE_Y);
            mCurveIsNegativeX = reader.ReadBoolean(TAG_CURVE_IS_NEGATIVE_X);
            mCurveIsNegativeY = reader.ReadBoolean(TAG_CURVE_IS_NEGATIVE_Y);
            mCurveIsFluctuating = reader.ReadBoolean(TAG_CURVE_IS_FLUCTUATING);
            mCurveFluctuateKeepSpeed = reader.ReadBoolean(TAG_CURVE_FLUCTUATE_KEEP_SPEED);
            mCurveFluctuateResetRate = reader.ReadBoolean(TAG_CURVE_FLUCTUATE_RESET_RATE);
            mCurveFluctuateResetTotal = reader.ReadBoolean(TAG_CURVE_FLUCTUATE_RESET_TOTAL);
            // Interval bounds are read without validation, so a file can store a minimum above its
            // maximum or a 0 to 0 range.
            mCurveFluctuateIntervalMin = reader.ReadInt(TAG_CURVE_FLUCTUATE_INTERVAL_MIN);
            mCurveFluctuateIntervalMax = reader.ReadInt(TAG_CURVE_FLUCTUATE_INTERVAL_MAX);

            // Texture info

            mTextureDepth = reader.ReadFloat(TAG_TEXTURE_DEPTH);

            // Whatever the reader returns for the texture name replaces the empty default.
            mTextureName = reader.ReadString(TAG_TEXTURE_NAME);

            mTextureFlipSpeed = reader.ReadInt(TAG_TEXTURE_FLIP_SPEED);

            mTextureIsAnimation = reader.ReadBoolean(TAG_TEXTURE_IS_ANIMATION);

            // The scaler is not checked when read, so a stored 0 or a negative value reaches
            // callers unchanged.
            mScaler = reader.ReadInt(TAG_SCALER);
            mTextureLoopPoint = reader.ReadInt(TAG_TEXTURE_LOOP_POINT);
            mTextureDoesAnimationStop = reader.ReadBoolean(TAG_TEXTURE_DOES_ANIMATION_STOP);

            // Preview
            mPreviewAmount = reader.ReadInt(TAG_PREVIEW_AMOUNT);
            // The preview interval may come back as -1, meaning one emission every tick, so users
            // of this value must treat -1 as a mode and not as a delay.
            mPreviewInterval = reader.ReadInt(TAG_PREVIEW_INTERVAL);

        }

        // Override for which file types are supported.
        public override bool IsFormatIni()
        {
            return true;
        }

        // Override for saver helper
        public override OeSaverData CreateNewInstance()
        {
            // Returns a new instance with the constructor defaults, to be filled by a later read;
            // no state is copied from this object.
            return new OeParticleData();
        }
    }

}
