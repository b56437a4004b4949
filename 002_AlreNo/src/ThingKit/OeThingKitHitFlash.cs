using AlreNo.Resources;
using AlreNo.Thing;
using AlreNo.Utils;

namespace AlreNo.ThingKit
{
    /// <summary>
    /// Flashes one draw state of a thing white for a set number of updates after a hit.
    /// </summary>
    public class OeThingKitHitFlash : OeThingKitBase
    {
        /// <summary>
        /// The draw state that flashes.
        /// </summary>
        public int mState;

        public bool mShowHitFlash;

        private OeFrameTimer _mTimerFlash;

        public OeThingKitHitFlash(OeThing thing) : base(thing)
        {
            _mTimerFlash = new OeFrameTimer();
        }

        public void SetupKit(int frames)
        {
            _mTimerFlash.mFrameLimit = frames;
        }

        /// <summary>
        /// Starts the flash, or starts it over if it is showing.
        /// </summary>
        public void Activate()
        {
            mShowHitFlash = true;
            _mTimerFlash.Reset();
            _mThing.Do_SetShader(mState, OeShaderManager.Instance().GetShaderWhiteHitFlash());
        }

        /// <summary>
        /// Only the flash's end clears the state's shader, so other shaders are left alone.
        /// </summary>
        public void UpdateHitFlashKit()
        {
            if (mShowHitFlash && _mTimerFlash.Update())
            {
                mShowHitFlash = false;
                _mThing.Do_SetShader(mState, null);
            }
        }

        /// <summary>
        /// Stops the flash without touching the shader.
        /// </summary>
        public override void Reset()
        {
            mShowHitFlash = false;
            _mTimerFlash.Reset();
        }
    }
}
