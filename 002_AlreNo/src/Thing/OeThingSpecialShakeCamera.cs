/*
 * Shakes the camera from Get_Camera on every tick with the stored X and Y ranges until its frame
 * timer runs out, then completes itself.
 */
using AlreNo.Utils;

namespace AlreNo.Thing
{
    public class OeThingSpecialShakeCamera : OeThing
    {
        public const string SPECIAL_NAME = "SPECIAL777_SHAKE_CAMERA";

        private int _mMinX;
        private int _mMaxX;
        private int _mMinY;
        private int _mMaxY;
        protected OeFrameTimer _mTimer;

        public OeThingSpecialShakeCamera()
        {
            _mTimer = new OeFrameTimer();
        }

        public override void Do_JustStarted()
        {
            base.Do_JustStarted();

            // The ranges are zeroed here and set only by Setup, which Create calls right after
            // building the summon.
            _mMinX = 0;
            _mMaxX = 0;
            _mMinY = 0;
            _mMaxY = 0;
            _mTimer.Reset();
        }

        /// <summary>
        /// Shared by normal and stunned ticks, so the shake keeps going while the thing is stunned.
        /// </summary>
        private void Action()
        {
            Get_Camera().ShakeCamera(_mMinX, _mMaxX, _mMinY, _mMaxY);
            if (_mTimer.Update())
            {
                Do_SetComplete();
            }
        }

        public override void Do_Action()
        {
            base.Do_Action();
            Action();
        }

        public override void Do_ActionWhenStunned()
        {
            base.Do_ActionWhenStunned();
            Action();
        }

        private void Setup(int timerLimit, int minX, int maxX, int minY, int maxY)
        {
            _mTimer.mFrameLimit = timerLimit;
            _mMinX = minX;
            _mMaxX = maxX;
            _mMinY = minY;
            _mMaxY = maxY;
        }


        public static void Create(OeThing master, int timerLimit, int minX, int maxX, int minY, int maxY)
        {
            // The summon is spawned at the master's current position, and Setup runs before
            // Do_AddSummon hands it over.
            OeThingSpecialShakeCamera thing = (OeThingSpecialShakeCamera)master.Do_BuildSummon(master.Get_X(),
                master.Get_Y(), true, null, SPECIAL_NAME);
            thing.Setup(timerLimit, minX, maxX, minY, maxY);
            master.Do_AddSummon(thing);
        }
    }
}
