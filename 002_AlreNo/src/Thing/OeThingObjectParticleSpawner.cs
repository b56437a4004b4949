/*
 * Emits particles at the object's initial position plus an offset, either plain or physics
 * particles, and can mark the object complete after a time limit. Do_JustReset clears every field
 * and, when settings are present, configures from them through the five-argument Setup. Do_Action
 * then advances the interval timer on each call and spawns when it fires. The Setup overloads
 * chain: the physics forms set the flag, the time-limit form enables the limit timer, and all end
 * in the five-argument form.
 */
using AlreNo.Collections;
using AlreNo.Utils;

namespace AlreNo.Thing {
    public class OeThingObjectParticleSpawner : OeThing {
        const string SETTING_STR_NAME = "STR_NAME";
        const string SETTING_INT_OFFSET_X = "INT_OFFSET_X";
        const string SETTING_INT_OFFSET_Y = "INT_OFFSET_Y";
        const string SETTING_INT_RATE = "INT_RATE";
        const string SETTING_INT_INTERVAL = "INT_INTERVAL";

        /// <summary>
        /// Default settings held in one static list, filled once by the static constructor; every
        /// instance returns this same list from Get_InitialSettings.
        /// </summary>
        static OeList<OeStringPair> _mSettings;


        bool _mIsPhysics;

        int _mOffsetX;
        int _mOffsetY;
        int _mRate;

        bool _mIsLimited;
        string _mName;

        OeFrameTimer _mTimerInterval;
        OeFrameTimer _mTimerLimit;

        static OeThingObjectParticleSpawner() {
            _mSettings = new OeList<OeStringPair>();

            _mSettings.Add(new OeStringPair(SETTING_STR_NAME, "WHATEVER"));
            _mSettings.Add(new OeStringPair(SETTING_INT_OFFSET_X, "0"));
            _mSettings.Add(new OeStringPair(SETTING_INT_OFFSET_Y, "0"));
            _mSettings.Add(new OeStringPair(SETTING_INT_RATE, "0"));
            _mSettings.Add(new OeStringPair(SETTING_INT_INTERVAL, "0"));
        }

        public OeThingObjectParticleSpawner() {
            _mTimerInterval = new OeFrameTimer();
            _mTimerLimit = new OeFrameTimer(0);
        }

        public override void Do_JustReset() {
            _mIsPhysics = false;
            _mOffsetX = 0;
            _mOffsetY = 0;
            _mRate = 0;
            _mIsLimited = false;
            _mName = null;

            // This path never enables the time limit or physics, since both flags were just
            // cleared and the five-argument Setup leaves them alone.
            if(Is_SettingsPresent()) {
                Setup(
                    Get_Setting(SETTING_STR_NAME),
                    Get_SettingToInt(SETTING_INT_OFFSET_X),
                    Get_SettingToInt(SETTING_INT_OFFSET_Y),
                    Get_SettingToInt(SETTING_INT_RATE),
                    Get_SettingToInt(SETTING_INT_INTERVAL)
                );
            }
        }

        public override void Do_Action() {
            if(_mTimerInterval.Update()) {
                if(!_mIsPhysics) {
                    // The argument order differs between the two calls: rate comes before the
                    // coordinates here and after them for physics particles.
                    Do_AddParticles(_mName, _mRate, Get_InitialX() + _mOffsetX, Get_InitialY() + _mOffsetY);
                } else {
                    Do_AddPhysicsParticles(_mName, Get_InitialX() + _mOffsetX, Get_InitialY() + _mOffsetY, _mRate);
                }
            }

            // The limit timer only advances while limited.
            if(_mIsLimited && _mTimerLimit.Update()) {
                Do_SetComplete();
            }
        }

        public void Setup(string name, int offsetX, int offsetY, int rate, int interval, int timeLimit) {
            _mIsLimited = true;
            Do_ResetFrameTimer(_mTimerLimit, timeLimit);
            Setup(name, offsetX, offsetY, rate, interval);
        }

        /// <summary>
        /// Only the overloads taking isPhysics change the flag; the others keep whatever value
        /// reset or an earlier call left.
        /// </summary>
        public void Setup(string name, int offsetX, int offsetY, int rate, int interval, int timeLimit, bool isPhysics) {
            _mIsPhysics = isPhysics;
            Setup(name, offsetX, offsetY, rate, interval, timeLimit);
        }

        public void Setup(string name, int offsetX, int offsetY, int rate, int interval) {
            _mName = name;
            _mOffsetX = offsetX;
            _mOffsetY = offsetY;
            _mRate = rate;

            Do_ResetFrameTimer(_mTimerInterval, interval);
        }

        public void Setup(string name, int offsetX, int offsetY, int rate, int interval, bool isPhysics) {
            _mIsPhysics = isPhysics;
            Setup(name, offsetX, offsetY, rate, interval);
        }

        public override OeList<OeStringPair> Get_InitialSettings() {
            return _mSettings;
        }
    }
}
