/*
 * A static block that, on reset, imprints tile 1, shows image phase 0 and stores its
 * INT_WHAT_LEVEL setting (default 0) in mWhatLevel.
 */
using System;
using AlreNo;
using AlreNo.Collision;
using AlreNo.Globals;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Object {
    class FdThingObjectBlock : FdThing {

        public int mWhatLevel;

        protected const string SETTINGS_INT_WHAT_LEVELL = "INT_WHAT_LEVEL";

        public FdThingObjectBlock() {
            Do_InitSetting(SETTINGS_INT_WHAT_LEVELL, "0");
        }

        public override void Do_JustReset() {
            base.Do_JustReset();

            Do_ImprintTile(1);

            mWhatLevel = Get_SettingToInt(SETTINGS_INT_WHAT_LEVELL);

            Do_SetImage(0, 0);
        }

    }
}
