/*
 * Grows a size value by 0.05 per Update, capped at 60, and records completion once the thing
 * reports complete. Draw renders nothing.
 */
#region

using AlreNo.Utils;

#endregion

namespace AlreNo.Thing
{
    public class OeThingHelperNdFinalBossEffect
    {
        private const int SIZE_LIMIT = 60;
        private OeThing _mThing;
        private float _mSize;
        private bool _mIsComplete;

        public OeThingHelperNdFinalBossEffect(OeThing thing)
        {
            _mThing = thing;
        }

        public void Update()
        {
            if (_mThing.Is_Complete())
            {
                // After completion, the size stops growing and the flag stays set until Reset.
                _mIsComplete = true;
                return;
            }
            _mSize += 0.05f;

            if (_mSize > SIZE_LIMIT)
            {
                // Starting from 0, the cap is reached after about 1200 updates (60 / 0.05).
                _mSize = SIZE_LIMIT;
            }
        }

        public void Draw(OeSpriteBatch spriteBatch, double delta)
        {
        }

        public void Reset()
        {
            _mIsComplete = false;
            _mSize = 0;
        }

        public bool IsComplete()
        {
            return _mIsComplete;
        }
    }
}
