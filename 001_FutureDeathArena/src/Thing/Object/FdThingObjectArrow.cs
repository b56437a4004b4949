/*
 * An object that moves in a small idle circle, blinks near the end of its life and then completes,
 * optionally staying hidden until certain broadcasts arrive. Do_JustReset turns the direction
 * setting into an image phase and reads two flags. If either flag is set, drawing is disabled and
 * Do_Action returns early, so neither the idle motion nor the lifetime timer runs.
 * Do_ReceiveBroadcast clears the kill-all flag on type 22 and the get-keys flag on type 23. Once
 * both are clear, drawing is re-enabled and the 360 frame countdown armed in Do_JustStarted
 * begins.
 */
using System;
using FutureDeathArena;
using AlreNo;
using AlreNo.Collision;
using AlreNo.Globals;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Object {
    class FdThingObjectArrow : FdThing {

        public const int STEP_ACTIVE = 0;
        public const int STEP_DONE = 1;

        public int mStep;
        public bool mIsKillAll;
        public bool mIsGetKeys;
        /// <summary>
        /// Lifetime timer of 360 frames, with blinking during the frames after 240.
        /// </summary>
        public OeFrameTimer mTimerAction;

        protected const string SETTINGS_INT_DIRECTION = "INT_DIRECTION";
        protected const string SETTINGS_BLN_IS_KILL_ALL = "BLN_IS_KILL_ALL";
        protected const string SETTINGS_BLN_IS_GET_KEYS = "BLN_IS_GET_KEYS";

        public FdThingObjectArrow() {

            // Defaults are direction 0 and both flags false ("F").
            Do_InitSetting(SETTINGS_INT_DIRECTION, "0");
            Do_InitSetting(SETTINGS_BLN_IS_KILL_ALL, "F");
            Do_InitSetting(SETTINGS_BLN_IS_GET_KEYS, "F");

            mTimerAction = new OeFrameTimer();
        }

        public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3) {
            base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);

                // Broadcasts only matter while hidden; once neither flag is set they are ignored.
                if (mIsGetKeys || mIsKillAll) {

                    if (type == 22)
                        mIsKillAll = false;

                    if (type == 23)
                        mIsGetKeys = false;

                    // Drawing returns only when both flags are cleared. For example, an arrow with
                    // both flags set needs a type 22 and a type 23 broadcast, in either order.
                    if (!mIsGetKeys && !mIsKillAll) {
                        Do_SetDrawDisabled(false);
                        Do_SetDrawUpdateDisabled(false);

                    }
                }
        }

        #region OTA Event Methods

        //Guaranteed to only occur when thing is spawned for first time
        public override void Do_JustReset() {
            base.Do_JustReset();

            // Direction values 0 to 3 map to image phases 0 to 3; any other value leaves the image
            // as it was.
            switch (Get_SettingToInt(SETTINGS_INT_DIRECTION)) {
                case 0:
                    Do_SetImage(0, 0);
                    break;

                case 1:
                    Do_SetImage(0, 1);
                    break;

                case 2:
                    Do_SetImage(0, 2);
                    break;

                case 3:
                    Do_SetImage(0, 3);
                    break;
            }

            mIsKillAll = Get_SettingToBoolean(SETTINGS_BLN_IS_KILL_ALL);
            mIsGetKeys = Get_SettingToBoolean(SETTINGS_BLN_IS_GET_KEYS);

            if (mIsKillAll || mIsGetKeys) {
                Do_SetDrawDisabled(true);
                Do_SetDrawUpdateDisabled(true);
            }
        }

        public override void Do_JustStarted() {
            base.Do_JustStarted();

            mStep = STEP_ACTIVE;
            Do_ResetFrameTimer(mTimerAction, 240 + 120);

            //DO NOT PUT THIS IS SETTINGS
            Get_Body().mCannotBePushed = true;

            Get_Body().mIgnoreAllCollision = true;
        }

        public override void Do_Action() {
            base.Do_Action();

            // While hidden, the timer is not updated, so the 360 frames count from when the arrow
            // becomes visible.
            if (mIsGetKeys || mIsKillAll) {
                return;
            }

            Do_IdleCircle(0.1f, false, true, 3);

            switch (mStep) {
                case STEP_ACTIVE:
                    // Once the timer passes frame 240, Do_SetDrawDisabledByModuloOverHalf(15) is
                    // called on every frame until the end.
                    if (mTimerAction.mCurrentFrame > 240)
                        Do_SetDrawDisabledByModuloOverHalf(15);

                    // When the timer reports done, only the step changes; completion happens on
                    // the next frame in STEP_DONE.
                    if (mTimerAction.Update()) {
                        mStep = STEP_DONE;
                    }

                    break;

                case STEP_DONE:
                    Do_SetComplete();

                    break;
            }
        }

        #endregion
    }
}
