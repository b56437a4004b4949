using AlreNo.Thing;
using AlreNo.Utils;

namespace AlreNo.ThingKit
{
    /// <summary>
    /// Makes a thing fall: each update adds mDecelerationY to its fall speed, up to a maximum, and
    /// moves it down by that speed. Landing (mIsOnGround, set by the thing's collision) starts the
    /// fall again from zero. A body with mIgnoreGravityY does not fall.
    /// </summary>
    public class OeThingKitGravity : OeThingKitBase
    {
        private const float DEFAULT_DECELERATION_Y = 0.31f;

        /// <summary>
        /// Fall speed added per update, in pixels.
        /// </summary>
        public float mDecelerationY;

        /// <summary>
        /// Set by collision during physics and cleared by the next update.
        /// </summary>
        public bool mIsOnGround;

        private float _mStartDecelerationY;
        private float _mMaxSpeedY;
        private float _mSpeedY;

        public OeThingKitGravity(OeThing thing, float maxSpeedY) : this(thing, maxSpeedY, DEFAULT_DECELERATION_Y)
        {
        }

        public OeThingKitGravity(OeThing thing, float maxSpeedY, float decelerationY) : base(thing)
        {
            _mMaxSpeedY = maxSpeedY;
            _mStartDecelerationY = decelerationY;
            Reset();
        }

        public override void Reset()
        {
            mDecelerationY = _mStartDecelerationY;
            mIsOnGround = false;
            _mSpeedY = 0;
        }

        public void UpdateGravityKit()
        {
            UpdateGravityKit(_mMaxSpeedY);
        }

        public void UpdateGravityKit(float maxSpeedY)
        {
            if (_mThing.Get_Body().mIgnoreGravityY)
            {
                return;
            }
            if (mIsOnGround)
            {
                _mSpeedY = 0;
            }
            // A landed thing still presses down by one step, so it keeps touching the ground.
            _mSpeedY = OeMath.Min(_mSpeedY + mDecelerationY, maxSpeedY);
            _mThing.Do_Move(0, _mSpeedY);
            mIsOnGround = false;
        }
    }
}
