/*
 * Leaves a trail of up to five afterimages behind a thing. While the effect is on, each time the
 * frame timer fires the thing's position and rotation are pushed to the front of three parallel
 * lists, and the oldest entry is dropped once the limit is passed. While it is off, each firing
 * removes the oldest entry, so the trail shrinks until it is empty. Draw redraws the thing through
 * its draw helper at each stored pose, in a fixed color and at stepped depths.
 */
#region

using AlreNo.Collections;
using AlreNo.Utils;

#endregion

namespace AlreNo.Thing
{
    public class OeThingHelperMirrorEffect
    {

        /// <summary>
        /// The lists are sized EFFECT_LIMIT+1 because insertion happens before trimming, so they
        /// briefly hold six entries.
        /// </summary>
        private const int EFFECT_LIMIT = 5;
        private OeThing _mThing;
        private OeListFloat _mListPositionsX;
        private OeListFloat _mListPositionsY;
        private OeListFloat _mListRotations;
        private OeFrameTimer _mTimer;
        private OeColor _mColor;
        private bool _mIsOn;
        private float _mDepth;

        public OeThingHelperMirrorEffect(OeThing thing, OeColor color, float depth)
        {
            _mThing = thing;
            _mListPositionsX = new OeListFloat(EFFECT_LIMIT + 1);
            _mListPositionsY = new OeListFloat(EFFECT_LIMIT + 1);
            _mListRotations = new OeListFloat(EFFECT_LIMIT + 1);
            _mTimer = new OeFrameTimer(4);
            _mColor = color;
            _mIsOn = false;
            _mDepth = depth;
        }

        public void Update()
        {
            if (_mIsOn)
            {
                if (_mTimer.Update())
                {
                    // The three lists stay index-aligned because entries are always inserted and
                    // removed together.
                    _mListPositionsX.Insert(0, _mThing.Get_X());
                    _mListPositionsY.Insert(0, _mThing.Get_Y());
                    _mListRotations.Insert(0, _mThing.Rotation);
                    // After trimming, the count is back to five and the entry removed is the
                    // oldest.
                    if (_mListPositionsX.Count > EFFECT_LIMIT)
                    {
                        _mListPositionsX.RemoveAt(EFFECT_LIMIT);
                        _mListPositionsY.RemoveAt(EFFECT_LIMIT);
                        _mListRotations.RemoveAt(EFFECT_LIMIT);
                    }
                }
            }
            else
            {
                if (_mTimer.Update())
                {
                    // When off, the oldest entry is removed on each firing; empty lists are left
                    // alone.
                    if (_mListPositionsX.Count != 0)
                    {
                        _mListPositionsX.RemoveAt(_mListPositionsX.Count - 1);
                        _mListPositionsY.RemoveAt(_mListPositionsY.Count - 1);
                        _mListRotations.RemoveAt(_mListRotations.Count - 1);
                    }
                }
            }
        }

        public void Draw(OeSpriteBatch spriteBatch, double delta)
        {
            for (var i = 0; i < _mListPositionsX.Count; i++)
            {
                var cx = _mListPositionsX[i];
                var cy = _mListPositionsY[i];
                // The same pose is passed as both the current and last position, so no
                // interpolation applies. Depth steps down by 0.01 per older copy: i=0 draws at
                // _mDepth and i=4 at _mDepth-0.04.
                _mThing.Get_Drawer()
                    .Draw(spriteBatch, delta, _mColor, cx, cy, cx, cy, _mListRotations[i], _mThing.ScaleX, _mThing.ScaleY, _mDepth - (0.01f * i));
            }
        }

        public void Reset()
        {
            // Reset clears the trail and timer but leaves the on or off state unchanged.
            _mListPositionsX.Clear();
            _mListPositionsY.Clear();
            _mListRotations.Clear();
            _mTimer.Reset();
        }

        public void SetOn()
        {
            if (!_mIsOn)
            {
                // The timer restarts only on an actual switch, so repeated SetOn or SetOff calls
                // do not delay it.
                _mTimer.Reset();
                _mIsOn = true;
            }
        }

        public void SetOff()
        {
            if (_mIsOn)
            {
                _mTimer.Reset();
                _mIsOn = false;
            }
        }

        public bool IsOn()
        {
            return _mIsOn;
        }
    }
}
