using AlreNo.Thing;
using AlreNo.Utils;

namespace AlreNo.ThingKit
{
    /// <summary>
    /// Moves a thing from node to node along its path nodes, waiting at each one. After the last
    /// node it goes back to the first, or turns round when set to go back and forth.
    /// </summary>
    public class OeThingKitNodeMoving : OeThingKitBase
    {
        private bool _mIsBackAndForth;
        private int _mNode;
        private int _mDirection;
        private bool _mIsWaiting;
        private OeFrameTimer _mTimerWait;

        public OeThingKitNodeMoving(OeThing thing) : base(thing)
        {
            _mTimerWait = new OeFrameTimer();
            Reset();
        }

        /// <summary>
        /// waitFrames is how long the thing stays at a node; 1 leaves on the next update.
        /// </summary>
        public void SetupKit(int waitFrames, bool isBackAndForth)
        {
            _mTimerWait.mFrameLimit = waitFrames;
            _mIsBackAndForth = isBackAndForth;
        }

        public override void Reset()
        {
            _mNode = 0;
            _mDirection = 1;
            _mIsWaiting = false;
            _mTimerWait.Reset();
        }

        /// <summary>
        /// The thing must have at least one node.
        /// </summary>
        public void UpdateAiKitNodeMoving(float speed)
        {
            if (_mIsWaiting)
            {
                if (!_mTimerWait.Update())
                {
                    return;
                }
                _mIsWaiting = false;
                int count = _mThing.Get_Nodes().Count;
                if (_mIsBackAndForth && (_mNode + _mDirection < 0 || _mNode + _mDirection >= count))
                {
                    _mDirection = -_mDirection;
                }
                _mNode = (_mNode + _mDirection + count) % count;
            }
            OePoint node = _mThing.Get_Node(_mNode);
            _mIsWaiting = _mThing.Do_MoveSomewhere(node.x, node.y, speed);
        }
    }
}
