/*
 * Holds one broadcast code; the comment below sets aside 100,000 to 200,000 for anchors.
 */
using AlreNo;
using OrangeService;
using AlreNo.Collections;
using AlreNo.Utils;

namespace AlreNo.Globals
{
    internal class OeBroadcast
    {
        public const int ANCHOR_LOADED = 100000;
        //Anchors 100,000 - 200,000

        public OeBroadcast()
        {
        }
    }
}
