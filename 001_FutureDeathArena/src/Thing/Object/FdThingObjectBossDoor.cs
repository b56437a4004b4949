/*
 * A boss door that opens after taking 400 damage and closes later on a broadcast. While
 * STEP_CLOSED it runs the basic enemy kit with 99999 health. When health falls 400 below max, it
 * stops colliding, records which side of the screen it is on, and plays the opening animation on
 * image layer 8. From STEP_OPENING or STEP_OPEN, broadcast 32 forces it fully open and broadcast
 * 28 starts the closing animation, which ends in STEP_DONE. Every frame after leaving STEP_CLOSED,
 * it imprints tiles placed by the recorded side and clears hit flash and the layer 8 shader.
 */
using System;
using AlreNo;
using AlreNo.Collision;
using AlreNo.Globals;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Object {
    class FdThingObjectBossDoor : FdThing {

        public const int STEP_CLOSED = 0;
        public const int STEP_OPENING = 1;
        public const int STEP_OPEN = 2;
        public const int STEP_CLOSING = 3;
        public const int STEP_DONE = 4;

        public int mStep;
        /// <summary>
        /// Sampled once, when opening starts, so the tile placement stays fixed afterwards.
        /// </summary>
        public bool mIsOnRightSideOfScreen;

        public FdThingObjectBossDoor() {
            Do_InitKit();

            Get_Kit().mPermIsIgnoringGravity = true;
            Get_Kit().mPermIsPushingDisabled = true;
        }

        #region OTA Event Methods

        public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3) {
            base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);

            if (mStep == STEP_OPENING || mStep == STEP_OPEN) {
                // Type 32 while still opening skips the rest of the opening animation.
                if (type == 32) {
                    OpenDoor();
                }

                // Closing is only accepted from the opening or open steps, so a closed or already
                // closing door ignores type 28.
                if (type == 28) {
                    Do_SetDepthOverride(0.5f);
                    mStep = STEP_CLOSING;
                    Do_SetImage(8, 3);
                }
            }
        }

        //Guaranteed to only occur when thing is spawned for first time
        public override void Do_JustReset() {
            base.Do_JustReset();

            Get_Body().ForceMove(8, 0);
        }

        public override void Do_JustStarted() {
            base.Do_JustStarted();

            mStep = STEP_CLOSED;
            mIsOnRightSideOfScreen = false;

            Get_Body().mIgnoreBakedCollision = true;
            Get_Body().mType = 1;
            Get_Body().mCannotBePushed = true;
            Get_Body().mPushes = true;

            // Opening is driven by a drop of 400 from this maximum rather than by reaching zero.
            Get_Kit().mMaxHealth = 99999;
            Get_Kit().mCurrentHealth = Get_Kit().mMaxHealth;
            Get_Kit().mHitFlashKit.mState = 8;

            Do_SetImage(0, 0);
            Do_SetImage(8, 0);

            Do_SetIgnoringTransitions(true);
            Do_DestroyIfDuplicate();
        }

        private void OpenDoor() {
            mStep = STEP_OPEN;
            Do_SetImage(8, 2);
        }

        public override void Do_Action() {
            base.Do_Action();

            // Three tiles at Y offsets -16, 0 and 16. On the right side there are two columns, at
            // X offsets 8 and 24; on the left there is one column, at X offset -16.
            if (mStep > STEP_CLOSED) {
                if (mIsOnRightSideOfScreen) {
                    for (int i = 0; i < 3; i++) {
                        Do_ImprintTile(1, 8, -16 + (i * 16));
                        Do_ImprintTile(1, 24, -16 + (i * 16));
                    }
                } else {
                    for (int i = 0; i < 3; i++) {
                        Do_ImprintTile(1, -16, -16 + (i * 16));
                    }

                }
            }

            switch (mStep) {
                case STEP_CLOSED:
                    // For example, with a max of 99999 the door opens once current health is 99599
                    // or lower.
                    if (Get_Kit().mCurrentHealth <= (Get_Kit().mMaxHealth - 400)) {
                        Get_Body().mIgnoreAllCollision = true;

                        mStep = STEP_OPENING;
                        mIsOnRightSideOfScreen = Is_OnRightSideOfScreen();

                        Do_SetImage(8, 1);
                        Do_PlaySound("genBossDoorOpen");
                    } else {
                        // The basic enemy kit only runs while closed.
                        Get_Kit().UpdateBasicEnemyKit();
                    }
                    break;

                case STEP_OPENING:
                    if (Is_AnimationComplete(8, 1)) {
                        OpenDoor();
                    }
                    break;

                case STEP_CLOSING:
                    if (Is_AnimationComplete(8, 3)) {
                        mStep = STEP_DONE;
                        Do_SetImage(8, 4);
                        Do_PlaySound("genBossDoorClose");
                    }
                    break;

                case STEP_DONE:
                    break;
            }

            // After opening, hit flash is reset and the layer 8 shader cleared every frame, so no
            // damage feedback shows.
            if (mStep != STEP_CLOSED) {
                Get_Kit().mHitFlashKit.Reset();
                Do_SetShader(8, null);
            }
        }

        #endregion
    }
}
