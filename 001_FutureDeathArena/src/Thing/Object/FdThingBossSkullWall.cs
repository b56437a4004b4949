/*
 * A wall that switches between an inactive and an active state in response to broadcasts addressed
 * to its own position. Do_ReceiveBroadcast starts a change: type 4 starts activation and type 5
 * starts deactivation. Each sets an animation and mStep. Do_Action then waits for that animation
 * to finish before setting the final image, imprinting a tile and returning to STEP_IDLE.
 * mIsActive makes repeats harmless, so a type 4 while already active, or a type 5 while inactive,
 * changes nothing.
 */
using System;
using Microsoft.Xna.Framework;
using AlreNo;
using OrangeService;
using AlreNo.Collision;
using AlreNo.Globals;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Object {
    class FdThingBossSkullWall : FdThing {

        public const int STEP_IDLE = 0;
        public const int STEP_ACTIVATING = 100;
        public const int STEP_DEACTIVATING = 200;

        /// <summary>
        /// STEP_ACTIVATING or STEP_DEACTIVATING while a transition animation plays, otherwise
        /// STEP_IDLE; Do_Action only acts on the first two.
        /// </summary>
        public int mStep;
        public bool mIsActive;

        public FdThingBossSkullWall() {
        }

        #region OTA Event Methods

        public override void Do_JustStarted() {
            base.Do_JustStarted();

            mStep = STEP_IDLE;
            mIsActive = false;

            // Flipped when placed left of the room's center. For example, a room center X of 160
            // and a wall X of 16 gives a flipped wall, which later imprints tile 5 instead of 3.
            if (Get_RoomRectangle().GetCenterX() > Get_X()) {
                Do_SetFlipX(true);
            }

            Do_SetIgnoringTransitionsJustDraw(true);
        }

        public override void Do_Action() {
            base.Do_Action();

            switch (mStep) {
                case STEP_ACTIVATING:
                    if (Is_AnimationComplete(0, 1)) {
                        Do_PlaySound("bossSkullWallSolidify");
                        Do_SetImage(0, 2);
                        // The imprinted tile value depends on the flip chosen in Do_JustStarted: 5
                        // when flipped, 3 otherwise.
                        if (Is_FlipX()) {
                            Do_ImprintTile(5);
                        } else {
                            Do_ImprintTile(3);
                        }

                        mStep = STEP_IDLE;
                    }
                    break;

                case STEP_DEACTIVATING:
                    if (Is_AnimationComplete(0,3)) {
                        Do_SetImage(0, 0);
                        mIsActive = false;
                        Do_ImprintTile(0);
                        mStep = STEP_IDLE;
                    }
                    break;
            }
        }

        public override void Do_ReceiveBroadcast(int type, int packet1, int packet2, int packet3) {
            base.Do_ReceiveBroadcast(type, packet1, packet2, packet3);

            int x = (int)Get_X();
            int y = (int)Get_Y();

            // The match is on exact integer position, so a fractional X or Y is truncated before
            // it is compared with packet1 and packet2.
            if (packet1 == x && packet2 == y) {
                if (type == 4) {
                    if (mIsActive == false) {
                        mIsActive = true;
                        Do_SetImage(0, 1);
                        mStep = STEP_ACTIVATING;
                    }
                } else if (type == 5) {
                    if (mIsActive == true) {
                        mIsActive = false;
                        Do_SetImage(0, 3);
                        Do_ImprintTile(0);
                        mStep = STEP_DEACTIVATING;
                    }
                }
            }
        }

        #endregion
    }
}
