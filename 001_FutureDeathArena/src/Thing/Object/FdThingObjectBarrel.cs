/*
 * A falling barrel that, after a 15 frame grace period, lands on its first collision with
 * directionY 1 and then slides sideways at a random speed until it goes under the camera.
 * Do_JustStarted registers CollidedWithCollision as the body's collision callback and arms the
 * grace timer. Do_Action counts the grace timer down, applies the sideways move once landed, and
 * updates the gravity kit each frame.
 */
using System;
using Microsoft.Xna.Framework;
using AlreNo;
using AlreNo.Collision;
using AlreNo.Globals;
using AlreNo.Thing;
using AlreNo.ThingKit;
using AlreNo.Utils;

namespace FutureDeathArena.Thing.Object {
    class FdThingObjectBarrel : FdThing {

        public float mMove;
        public bool mGraced;
        public bool mIsComplete;
        public OeFrameTimer mTimerGrace;
        public OeThingKitGravity mGravityKit;

        public FdThingObjectBarrel() {

            mTimerGrace = new OeFrameTimer();
            mGravityKit = new OeThingKitGravity(this, 7);
        }

        #region Body Collider Methods

        public bool CollidedWithCollision(int x, int y, int width, int height, int directionX, int directionY, int collisionBit, bool isVertical) {
            // Landing is accepted only after the grace period and only once; other collisions
            // still return true without changing state.
            if (directionY == 1 && mIsComplete == false && mGraced) {
                mGravityKit.mIsOnGround = true;
                // After landing, the body ignores all collision and the barrel is tinted gray.
                Get_Body().mIgnoreAllCollision = true;
                Do_SetColor(OeColor.GRAY);
                mIsComplete = true;
                // The slide speed is a seeded random float scaled by 2, with its sign chosen by
                // Get_RandomBinaryDirection.
                mMove = Get_SeededRandom().NextFloat() * 2 * Get_RandomBinaryDirection();
            }

            return true;
        }

        #endregion

        #region OTA Event Methods

        public override void Do_JustStarted() {
            base.Do_JustStarted();

            mMove = 0;
            mGraced = false;
            mIsComplete = false;
            Do_ResetFrameTimer(mTimerGrace, 15);
            mGravityKit.Reset();

            Get_Body().mType = 70;
            Get_Body().mCollideWithCollision = CollidedWithCollision;
        }


        public override void Do_Action() {
            base.Do_Action();

            // Set every frame, so any value assigned elsewhere is overwritten on the next
            // Do_Action.
            mGravityKit.mDecelerationY = 0.08f;

            // Checked before everything else; a barrel under the camera completes and skips this
            // frame's movement.
            if (Is_UnderCamera() == true) {
                Do_SetComplete();
                return;
            }

            if (mGraced == false) {
                if (mTimerGrace.Update()) {
                    mGraced = true;
                }
            }

            if (mIsComplete) {
                Do_Move(mMove, 0.0f);
            }

            mGravityKit.UpdateGravityKit();
        }

        #endregion
    }
}
