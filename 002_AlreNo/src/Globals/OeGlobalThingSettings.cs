/*
 * Builds one shared list of string pairs the first time GetSettings is called, filled by
 * OeGame.GameHelper.AddDefaultThingSettings, and returns that same list object on every call.
 */
using AlreNo.Utils;
using AlreNo.Collections;

namespace AlreNo.Globals
{
    public class OeGlobalThingSettings
    {
        private static OeList<OeStringPair> _mPairs;

        private static void Build()
        {
            _mPairs = new OeList<OeStringPair>();
            OeGame.GameHelper.AddDefaultThingSettings(_mPairs);
        }

        public static OeList<OeStringPair> GetSettings()
        {
            if (_mPairs == null) { Build(); }
            // Each caller gets the same list instance, so a change made through one caller is seen
            // by all the others.
            return _mPairs;
        }
    }
}
