/*
 * Tracks a 2D view over a world: callers set a target position, Update steps the current position
 * toward it, and GetInterpCamera turns the interpolated position, shake and zoom into a draw
 * matrix. In hinged mode the target is clamped inside optional gate edges, and each axis may move
 * only in its hinge direction, with a speed cap after a hinge setting changes. Shake requests go
 * into a pending slot that UpdateShake promotes, so they apply from the next update. Edge, centre
 * and tile-range helpers are computed from the current position, world size and zoom. Snapshot
 * methods copy state to and from spare camera instances.
 */
using Microsoft.Xna.Framework;
using AlreNo.Globals;
using AlreNo.LevelData;
using AlreNo.Utils;
using AlreNo.Thing;
using Microsoft.Xna.Framework.Graphics;

namespace AlreNo.Core
{
    public class OeCamera
    {
        /// <summary>
        /// Per-axis direction the hinged camera may move in; a step whose sign differs is dropped
        /// unless that axis's dual-direction flag is set.
        /// </summary>
        public OePoint mHingeDirection;
        /// <summary>
        /// World-space edges the hinged view may not pass; -1 turns a gate off. Only Update reads
        /// them, and only when mIsHingedCamera is set.
        /// </summary>
        public int mHingeGateLeft, mHingeGateRight, mHingeGateTop, mHingeGateBottom;

        public static float EXTENDED_CAMERA = 1.333f;

        /// <summary>
        /// Shake is double-buffered: ShakeCamera fills the new pair, and UpdateShake moves it into
        /// the current pair that GetInterpCamera adds to the drawn position.
        /// </summary>
        private float _mNewShakeMul, _mCurrentShakeMul;
        private OePoint _mNewShake, _mCurrentShake;

        /// <summary>
        /// Unzoomed view size; the size getters multiply it by mWorldZoom, so zoom 2 with width 320
        /// covers 640 world units.
        /// </summary>
        public int mWorldWidth, mWorldHeight;
        /// <summary>
        /// mLastDifference is the step Update computed on its last run, stored even when the hinge
        /// rule kept it from being applied.
        /// </summary>
        public OeVector2 mLastDifference, mCurrentPosition, mLastRenderedPosition, mTargetPosition;
        /// <summary>
        /// Fraction of the remaining distance covered per Update: 1 snaps to the target in one
        /// step, and 0.25 with 100 left moves 25.
        /// </summary>
        public float mCameraSpeed;
        public OeVector2 mHingeSpeedLimit;
        public float mWorldZoom, mWorldRotation;

        public bool mIsHingedCamera,
            mHingeDualDirectionX,
            mHingeDualDirectionY;

        public bool mChangedCameraHingeX,
            mChangedCameraHingeY;

        public bool mIsCameraLocked, mIsCameraHalted;
        /// <summary>
        /// The four slots exist only on cameras built with isClone false; on clones this array and
        /// mDefaultCamera stay null.
        /// </summary>
        public OeCamera[] mCameraSnapShots;
        public OeCamera mDefaultCamera;

         public OeCamera(bool isClone)
        {
            mHingeDirection = new OePoint();
            _mNewShake = new OePoint();
            _mCurrentShake = new OePoint();
            mLastDifference = new OeVector2();
            mCurrentPosition = new OeVector2();
            mLastRenderedPosition = new OeVector2();
            mTargetPosition = new OeVector2();
            mHingeSpeedLimit = new OeVector2();

            _mCurrentShakeMul = 1.0f;

            mHingeSpeedLimit.x = 3.0f;
            mHingeSpeedLimit.y = 3.0f;

            mHingeGateLeft = -1;
            mHingeGateRight = -1;
            mHingeGateTop = -1;
            mHingeGateBottom = -1;

            // Size starts at the engine's internal resolution; speed and zoom start at 1.
            Resize(OeConfigFile.ENGINE_INTERNAL_WIDTH, OeConfigFile.ENGINE_INTERNAL_HEIGHT);

            mCameraSpeed = 1.0f;
            mWorldZoom = 1.0f;

            // Clones skip creating their own snapshots; without this flag every new camera would
            // build more cameras and the constructor would recurse without end.
            if (!isClone)
            {
                mCameraSnapShots = new OeCamera[4];

                for (var i = 0; i < mCameraSnapShots.Length; i++)
                {
                    mCameraSnapShots[i] = new OeCamera(true);
                }

                // Holds constructor values so ResetToDefault can copy them back.
                mDefaultCamera = new OeCamera(true);
            }
        }

        /// <summary>
        /// True only when the last Update computed a zero step on both axes; a hinged step that was
        /// blocked still counts as movement.
        /// </summary>
        public bool Is_CameraAtTargetPosition()
        {
            if (mLastDifference.IsZero())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the draw matrix from the interpolated position plus the active shake. offsetX and
        /// offsetY shift the viewed point, and scale multiplies both the zoom and the output size
        /// used to centre the view.
        /// </summary>
        public Microsoft.Xna.Framework.Matrix GetInterpCamera(float offsetX, float offsetY, double delta, int scale)
        {
            float x = GetRenderedInterpolatedX(delta);
            float y = GetRenderedInterpolatedY(delta);

            x += _mCurrentShake.x * _mCurrentShakeMul;
            y += _mCurrentShake.y * _mCurrentShakeMul;

            // Casting truncates toward zero, so 12.7 draws at 12 and -3.4 at -3.
            if (OeConfigFileEditor.EDITOR_STRICT_CAMERA)
            {
                x = (int)x;
                y = (int)y;
            }

            // Zoom is inverted: mWorldZoom 2 at scale 1 gives 0.5, showing twice as much world,
            // which matches GetWidthFloat doubling.
            return GetTranslation(offsetX + x, offsetY + y, mWorldRotation, 1.0f / mWorldZoom * scale, mWorldWidth * scale, mWorldHeight * scale);
        }

        /// <summary>
        /// Returns the stored value when the last rendered and current X match; otherwise returns
        /// what OeGlobals.GetInterpolated gives for delta with the current and last rendered X.
        /// </summary>
        public float GetRenderedInterpolatedX(double delta)
        {
            var x = 0.0f;

            if (mLastRenderedPosition.x == mCurrentPosition.x)
            {
                x = mLastRenderedPosition.x;
            }
            else
            {
                x = (float)OeGlobals.GetInterpolated(delta, mCurrentPosition.x, mLastRenderedPosition.x);
            }

            return x;
        }

        public float GetRenderedInterpolatedY(double delta)
        {
            var y = 0.0f;

            if (mLastRenderedPosition.y == mCurrentPosition.y)
            {
                y = mLastRenderedPosition.y;
            }
            else
            {
                y = (float)OeGlobals.GetInterpolated(delta, mCurrentPosition.y, mLastRenderedPosition.y);
            }

            return y;
        }

        /// <summary>
        /// With XNA's row-vector order, the point is first moved so (x, y) sits at the origin, then
        /// rotated, then scaled, and finally shifted to the centre of a width by height target. The
        /// Z scale is 0, which flattens depth.
        /// </summary>
        public static Microsoft.Xna.Framework.Matrix GetTranslation(float x, float y, float rotation, float zoom, float width, float height)
        {
            return Microsoft.Xna.Framework.Matrix.CreateTranslation(new Vector3(-x, -y, 0)) *
                    Microsoft.Xna.Framework.Matrix.CreateRotationZ(rotation) *
                    Microsoft.Xna.Framework.Matrix.CreateScale(new Vector3(zoom, zoom, 0)) *
                    Microsoft.Xna.Framework.Matrix.CreateTranslation(new Vector3(width * 0.5f, height * 0.5f, 0));
        }

        public void Resize(int width, int height)
        {
            mWorldWidth = width;
            mWorldHeight = height;
        }

        /// <summary>
        /// Stores the current position as the other end of the range the GetRenderedInterpolated
        /// methods read.
        /// </summary>
        public void UpdateLastRenderPosition()
        {
            mLastRenderedPosition.CopyFrom(mCurrentPosition);
        }

        /// <summary>
        /// Promotes the pending shake and clears the slot, so a shake lasts one update unless
        /// ShakeCamera is called again before the next.
        /// </summary>
        public void UpdateShake()
        {
            _mCurrentShake.CopyFrom(_mNewShake);
            _mCurrentShakeMul = _mNewShakeMul;

            _mNewShake.x = 0;
            _mNewShake.y = 0;
            _mNewShakeMul = 1.0f;
        }

        public void Update()
        {
            Update(true);
        }

        /// <summary>
        /// Shake is handled before the halt check, so a halted camera still shakes while its
        /// position stays fixed.
        /// </summary>
        public void Update(bool handleShake)
        {
            if (handleShake)
            {
                UpdateShake();
            }

            if (mIsCameraHalted)
            {
                return;
            }

            float finalMoveX, finalMoveY;

            // Gates clamp the target, not the current position, using half the view size. Example:
            // view width 320 gives 160; with gate left 100 and target x 200, 40 < 100, so the
            // target becomes 260 and the left view edge sits on the gate.
            if (mIsHingedCamera)
            {
                int screenWidth = GetWidth() / 2;
                int screenHeight = GetHeight() / 2;

                if (mHingeGateLeft != -1 && mTargetPosition.x - screenWidth < mHingeGateLeft)
                {
                    mTargetPosition.x = mHingeGateLeft + screenWidth;
                }

                if (mHingeGateRight != -1 && mTargetPosition.x + screenWidth > mHingeGateRight)
                {
                    mTargetPosition.x = mHingeGateRight - screenWidth;
                }

                if (mHingeGateTop != -1 && mTargetPosition.y - screenHeight < mHingeGateTop)
                {
                    mTargetPosition.y = mHingeGateTop + screenHeight;
                }

                if (mHingeGateBottom != -1 && mTargetPosition.y + screenHeight > mHingeGateBottom)
                {
                    mTargetPosition.y = mHingeGateBottom - screenHeight;
                }
            }

            // Proportional step: with current 0, target 100 and speed 0.1, the camera moves 10 now
            // and 9 on the next update, slowing as it nears the target.
            finalMoveX = (mTargetPosition.x - mCurrentPosition.x) * mCameraSpeed;

            // After a hinge change the step is capped at mHingeSpeedLimit; with the default limit
            // a step of 10 becomes 3. The flag clears only when a step lands exactly on the
            // target.
            if (mChangedCameraHingeX)
            {
                if (OeMath.Abs(finalMoveX) > mHingeSpeedLimit.x)
                {
                    finalMoveX = mHingeSpeedLimit.x * OeMath.Signum(finalMoveX);
                }

                if (mCurrentPosition.x + finalMoveX == mTargetPosition.x)
                {
                    mChangedCameraHingeX = false;
                }
            }

            finalMoveY = (mTargetPosition.y - mCurrentPosition.y) * mCameraSpeed;

            if (mChangedCameraHingeY)
            {
                if (OeMath.Abs(finalMoveY) > mHingeSpeedLimit.y)
                {
                    finalMoveY = mHingeSpeedLimit.y * OeMath.Signum(finalMoveY);
                }

                if (mCurrentPosition.y + finalMoveY == mTargetPosition.y)
                {
                    mChangedCameraHingeY = false;
                }
            }

            // The step is applied only when the camera isn't hinged, when its sign matches the
            // hinge direction, or when both directions are allowed on this axis.
            if (finalMoveX != 0.0f)
            {
                if (!mIsHingedCamera
                    || (OeMath.Signum(finalMoveX) == OeMath.Signum(mHingeDirection.x) || mHingeDualDirectionX))
                {
                    mCurrentPosition.x += finalMoveX;
                }
            }

            if (finalMoveY != 0.0f)
            {
                if (!mIsHingedCamera
                    || (OeMath.Signum(finalMoveY) == OeMath.Signum(mHingeDirection.y) || mHingeDualDirectionY))
                {
                    mCurrentPosition.y += finalMoveY;
                }
            }

            // Recorded whether or not the step was applied; Is_CameraAtTargetPosition reads it.
            mLastDifference.x = finalMoveX;
            mLastDifference.y = finalMoveY;
        }

        /// <summary>
        /// Moves the current position directly by speed along the angle to (targetX, targetY),
        /// ignoring the target position, lock and halt. Returns false while the camera is farther
        /// away than speed. Once within it, snaps both axes onto the target regardless of the
        /// nullify flags and returns true.
        /// </summary>
        public bool MoveSomewhere(float targetX, float targetY, float speed, bool nullifyX, bool nullifyY)
        {
            float changeX, changeY, finalMoveX, finalMoveY;

            if (OeThing.Get_Distance(mCurrentPosition.x, mCurrentPosition.y, targetX, targetY) > speed)
            {
                var angle = OeThing.Get_Angle(mCurrentPosition.x, mCurrentPosition.y, targetX, targetY);

                changeX = (float)(OeThing.Get_VectorFromRadianAngleX(angle) * speed);
                changeY = (float)(OeThing.Get_VectorFromRadianAngleY(angle) * speed);

                // Nullified axes don't move, but the distance and angle still use both axes, so
                // the other axis gets only its own component of the step.
                finalMoveX = nullifyX ? 0.0f : changeX;
                finalMoveY = nullifyY ? 0.0f : changeY;

                mCurrentPosition.x += finalMoveX;
                mCurrentPosition.y += finalMoveY;

                return false;
            }
            else
            {
                float moveX, moveY;

                moveX = (targetX - mCurrentPosition.x);
                moveY = (targetY - mCurrentPosition.y);

                mCurrentPosition.x += moveX;
                mCurrentPosition.y += moveY;

                return true;
            }
        }

        public float GetCurrentPositionY()
        {
            return mCurrentPosition.y;
        }

        public float GetCurrentPositionX()
        {
            return mCurrentPosition.x;
        }

        /// <summary>
        /// Integer getters truncate the float result toward zero; mul scales the zoomed view size.
        /// </summary>
        public int GetWidth(float mul)
        {
            return (int)GetWidthFloat(mul);
        }

        public int GetWidth()
        {
            return GetWidth(1.0f);
        }

        public float GetWidthFloat(float mul)
        {
            return (mWorldWidth * mWorldZoom) * mul;
        }

        public float GetWidthFloat()
        {
            return GetWidthFloat(1.0f);
        }

        public int GetHeight(float mul)
        {
            return (int)GetHeightFloat(mul);
        }

        public int GetHeight()
        {
            return GetHeight(1.0f);
        }

        public float GetHeightFloat(float mul)
        {
            return (mWorldHeight * mWorldZoom) * mul;
        }

        public float GetHeightFloat()
        {
            return GetHeightFloat(1.0f);
        }

        public int GetLeft(float mul)
        {
            return (int)GetLeftFloat(mul);
        }

        public int GetLeft()
        {
            return GetLeft(1.0f);
        }

        /// <summary>
        /// The left edge is the current centre minus half the zoomed width: centre x 100.7 and
        /// width 320 give -59.3, which GetLeft truncates to -59.
        /// </summary>
        public float GetLeftFloat(float mul)
        {
            return GetCurrentPositionX() - GetWidthFloat(mul) / 2;
        }

        public float GetLeftFloat()
        {
            return GetLeftFloat(1.0f);
        }

        public int GetTop(float mul)
        {
            return (int)GetTopFloat(mul);
        }

        public int GetTop()
        {
            return GetTop(1.0f);
        }

        public float GetTopFloat(float mul)
        {
            return GetCurrentPositionY() - GetHeightFloat(mul) / 2;
        }

        public float GetTopFloat()
        {
            return GetTopFloat(1.0f);
        }

        /// <summary>
        /// Built from a left edge and a width that are each truncated, so it can differ from
        /// GetRightFloat: 261 against 260.7 in the GetLeftFloat example.
        /// </summary>
        public int GetRight()
        {
            return GetLeft() + GetWidth();
        }

        public int GetRight(float mul)
        {
            return GetLeft(mul) + GetWidth(mul);
        }

        public float GetRightFloat(float mul)
        {
            return GetLeftFloat(mul) + GetWidthFloat(mul);
        }

        public float GetRightFloat()
        {
            return GetRightFloat(1.0f);
        }

        public int GetBottom()
        {
            return GetTop() + GetHeight();
        }

        public int GetBottom(float mul)
        {
            return GetTop(mul) + GetHeight(mul);
        }

        public float GetBottomFloat(float mul)
        {
            return GetTopFloat(mul) + GetHeightFloat(mul);
        }

        public float GetBottomFloat()
        {
            return GetBottomFloat(1.0f);
        }

        /// <summary>
        /// Left already subtracts half the width, so this gives back the current X up to float
        /// rounding; the int version adds truncated parts.
        /// </summary>
        public float GetCenterXFloat()
        {
            return GetLeftFloat() + GetWidthFloat() / 2;
        }

        public int GetCenterX()
        {
            return GetLeft() + GetWidth() / 2;
        }

        public float GetCenterYFloat()
        {
            return GetTopFloat() + GetHeightFloat() / 2;
        }

        public int GetCenterY()
        {
            return GetTop() + GetHeight() / 2;
        }

        /// <summary>
        /// First tile column, padded one tile outward and clamped at 0. With tile size 16, left 40
        /// gives 40/16 - 1 = 1; left -59 gives -3 - 1 = -4, clamped to 0.
        /// </summary>
        public int GetX1(float mul)
        {
            return OeMath.Max(GetLeft(mul) / OeConfigFile.ENGINE_TILE_SIZE - 1, 0);
        }

        public int GetX1()
        {
            return GetX1(1.0f);
        }

        public int GetY1(float mul)
        {
            return OeMath.Max(GetTop(mul) / OeConfigFile.ENGINE_TILE_SIZE - 1, 0);
        }

        public int GetY1()
        {
            return GetY1(1.0f);
        }

        /// <summary>
        /// Starts from X1 and adds the view width in whole tiles plus 3, capped at the level's grid
        /// width. With tile 16, X1 1 and width 320: 1 + 20 + 3 = 24.
        /// </summary>
        public int GetX2(OeLevel data, float mul)
        {
            return OeMath.Min(GetX1(mul) + GetWidth(mul) / OeConfigFile.ENGINE_TILE_SIZE + 2 + 1, data.GetGridSizeX());
        }

        public int GetX2(OeLevel data)
        {
            return GetX2(data, 1.0f);
        }

        public int GetY2(OeLevel data, float mul)
        {
            return OeMath.Min(GetY1(mul) + GetHeight(mul) / OeConfigFile.ENGINE_TILE_SIZE + 2 + 1, data.GetGridSizeY());
        }

        public int GetY2(OeLevel data)
        {
            return GetY2(data, 1.0f);
        }

        public bool IntersectsCamera(OeRectangle rect, float mul)
        {
            return IntersectsCamera(rect.x, rect.y, rect.width, rect.height, mul);
        }

        /// <summary>
        /// Tests against the truncated integer view rectangle, scaled by mul.
        /// </summary>
        public bool IntersectsCamera(int x, int y, int width, int height, float mul)
        {
            return OeRectangle.Intersects(x, y, width, height, GetLeft(mul), GetTop(mul), GetWidth(mul), GetHeight(mul));
        }

        /// <summary>
        /// Counts whole tiles only: width 330 with tile size 16 gives 20.
        /// </summary>
        public int GetScreenWidthInTiles()
        {
            return GetWidth() / OeConfigFile.ENGINE_TILE_SIZE;
        }

        public int GetScreenHeightInTiles()
        {
            return GetHeight() / OeConfigFile.ENGINE_TILE_SIZE;
        }

        /// <summary>
        /// Move and the MoveTo methods change only the target, which Update then approaches; they
        /// do nothing while the camera is locked or halted.
        /// </summary>
        public void Move(float x, float y)
        {
            if (mIsCameraLocked || mIsCameraHalted)
            {
                return;
            }

            mTargetPosition.x += x;
            mTargetPosition.y += y;
        }

        public void MoveTo(float x, float y)
        {
            if (mIsCameraLocked || mIsCameraHalted)
            {
                return;
            }

            MoveToX(x);
            MoveToY(y);
        }

        public void MoveToX(float x)
        {
            if (mIsCameraLocked || mIsCameraHalted)
            {
                return;
            }

            mTargetPosition.x = x;
        }

        public void MoveToY(float y)
        {
            if (mIsCameraLocked || mIsCameraHalted)
            {
                return;
            }

            mTargetPosition.y = y;
        }

        /// <summary>
        /// Bypasses the lock and runs a full Update, so hinge gates can clamp the target before the
        /// current and last rendered positions jump to it, leaving nothing to interpolate. A halted
        /// Update skips the clamp, and this call also advances the shake buffers.
        /// </summary>
        public void SetPosition(float x, float y)
        {
            mTargetPosition.x = x;
            mTargetPosition.y = y;

            Update();

            mCurrentPosition.CopyFrom(mTargetPosition);
            mLastRenderedPosition.CopyFrom(mCurrentPosition);
        }

        /// <summary>
        /// i must be 0 to 3, and this must be a non-clone camera, because clones have no snapshot
        /// array.
        /// </summary>
        public void UseCameraSnapshot(int i)
        {
            var snapshot = mCameraSnapShots[i];

            UseCameraSnapshot(snapshot);
        }

        /// <summary>
        /// Copies state from camera into this one. The pending shake offset comes across, but the
        /// active shake and both shake multipliers keep their current values.
        /// </summary>
        public void UseCameraSnapshot(OeCamera camera)
        {
            mHingeDirection.CopyFrom(camera.mHingeDirection);
            mHingeGateLeft = camera.mHingeGateLeft;
            mHingeGateRight = camera.mHingeGateRight;
            mHingeGateTop = camera.mHingeGateTop;
            mHingeGateBottom = camera.mHingeGateBottom;

            _mNewShake.CopyFrom(camera._mNewShake);

            mLastDifference.CopyFrom(camera.mLastDifference);

            mCurrentPosition.CopyFrom(camera.mCurrentPosition);
            mLastRenderedPosition.CopyFrom(camera.mLastRenderedPosition);
            mTargetPosition.CopyFrom(camera.mTargetPosition);

            mCameraSpeed = camera.mCameraSpeed;

            mHingeSpeedLimit.CopyFrom(camera.mHingeSpeedLimit);

            mIsHingedCamera = camera.mIsHingedCamera;

            mHingeDualDirectionX = camera.mHingeDualDirectionX;
            mHingeDualDirectionY = camera.mHingeDualDirectionY;

            mChangedCameraHingeX = camera.mChangedCameraHingeX;
            mChangedCameraHingeY = camera.mChangedCameraHingeY;

            mIsCameraLocked = camera.mIsCameraLocked;
            mIsCameraHalted = camera.mIsCameraHalted;

            mWorldWidth = camera.mWorldWidth;
            mWorldHeight = camera.mWorldHeight;
            mWorldZoom = camera.mWorldZoom;
            mWorldRotation = camera.mWorldRotation;
        }

        public void SetCameraSnapshot(int i)
        {
            var snapshot = mCameraSnapShots[i];

            SetCameraSnapshot(snapshot);
        }

        /// <summary>
        /// Mirror of UseCameraSnapshot: writes the same fields from this camera into camera.
        /// </summary>
        private void SetCameraSnapshot(OeCamera camera)
        {
            camera.mHingeDirection.CopyFrom(mHingeDirection);
            camera.mHingeGateLeft = mHingeGateLeft;
            camera.mHingeGateRight = mHingeGateRight;
            camera.mHingeGateTop = mHingeGateTop;
            camera.mHingeGateBottom = mHingeGateBottom;

            camera._mNewShake.CopyFrom(_mNewShake);

            camera.mLastDifference.CopyFrom(mLastDifference);

            camera.mCurrentPosition.CopyFrom(mCurrentPosition);
            camera.mLastRenderedPosition.CopyFrom(mLastRenderedPosition);
            camera.mTargetPosition.CopyFrom(mTargetPosition);

            camera.mCameraSpeed = mCameraSpeed;

            camera.mHingeSpeedLimit.CopyFrom(mHingeSpeedLimit);

            camera.mIsHingedCamera = mIsHingedCamera;

            camera.mHingeDualDirectionX = mHingeDualDirectionX;
            camera.mHingeDualDirectionY = mHingeDualDirectionY;

            camera.mChangedCameraHingeX = mChangedCameraHingeX;
            camera.mChangedCameraHingeY = mChangedCameraHingeY;

            camera.mIsCameraLocked = mIsCameraLocked;
            camera.mIsCameraHalted = mIsCameraHalted;

            camera.mWorldWidth = mWorldWidth;
            camera.mWorldHeight = mWorldHeight;
            camera.mWorldZoom = mWorldZoom;
            camera.mWorldRotation = mWorldRotation;
        }

        public void SetCameraSpeed(float speed)
        {
            mCameraSpeed = speed;
        }

        /// <summary>
        /// Raises the changed flag only when the value actually changes, which makes the next
        /// Updates cap the step at the hinge speed limit.
        /// </summary>
        public void SetHingeDirectionX(int hingeDirectionX)
        {
            if (hingeDirectionX != mHingeDirection.x)
            {
                mChangedCameraHingeX = true;
            }

            mHingeDirection.x = hingeDirectionX;
        }

        public void SetHingeDirectionY(int hingeDirectionY)
        {
            if (hingeDirectionY != mHingeDirection.y)
            {
                mChangedCameraHingeY = true;
            }

            mHingeDirection.y = hingeDirectionY;
        }

        public void SetHingeDualDirectionX(bool hingeDualDirectionX)
        {
            if (hingeDualDirectionX != mHingeDualDirectionX)
            {
                mChangedCameraHingeX = true;
            }

            mHingeDualDirectionX = hingeDualDirectionX;
        }

        public void SetHingeDualDirectionY(bool hingeDualDirectionY)
        {
            if (hingeDualDirectionY != mHingeDualDirectionY)
            {
                mChangedCameraHingeY = true;
            }

            mHingeDualDirectionY = hingeDualDirectionY;
        }

        public bool GetHingeDualDirectionX()
        {
            return mHingeDualDirectionX;
        }

        public bool GetHingeDualDirectionY()
        {
            return mHingeDualDirectionY;
        }

        public void SetIsHingedCamera(bool isHingedCamera)
        {
            mIsHingedCamera = isHingedCamera;
        }

        public void SetHingeSpeedLimit(float hingeLimitX, float hingeLimitY)
        {
            mHingeSpeedLimit.x = hingeLimitX;
            mHingeSpeedLimit.y = hingeLimitY;
        }

        /// <summary>
        /// Any value other than -1 raises the changed flag, even one equal to the current gate; -1
        /// clears the gate without raising it.
        /// </summary>
        public void SetHingeGateLeft(int value)
        {
            if (value != -1)
            {
                mChangedCameraHingeX = true;
            }

            mHingeGateLeft = value;
        }

        public void SetHingeGateRight(int value)
        {
            if (value != -1)
            {
                mChangedCameraHingeX = true;
            }

            mHingeGateRight = value;
        }

        public int GetHingeGateRight()
        {
            return mHingeGateRight;
        }

        public void SetHingeGateTop(int value)
        {
            if (value != -1)
            {
                mChangedCameraHingeY = true;
            }

            mHingeGateTop = value;
        }

        public void SetHingeGateBottom(int value)
        {
            if (value != -1)
            {
                mChangedCameraHingeY = true;
            }

            mHingeGateBottom = value;
        }

        /// <summary>
        /// Returns without touching the pending shake when the user has disabled screen shake.
        /// Otherwise each axis gets its min plus a random draw bounded by max - min + 1, with a
        /// random sign.
        /// </summary>
        public void ShakeCamera(float mul, int minX, int maxX, int minY, int maxY)
        {
            if (OeConfigFileUser.USER_IS_SCREENSHAKE_DISABLED)
            {
                return;
            }

            _mNewShakeMul = mul;

            var shakeX = OeGlobals.SHARED_RANDOM.NextInt((maxX - minX) + 1);
            var shakeY = OeGlobals.SHARED_RANDOM.NextInt((maxY - minY) + 1);

            var signX = OeGlobals.SHARED_RANDOM.NextBoolean() ? 1 : -1;
            var signY = OeGlobals.SHARED_RANDOM.NextBoolean() ? 1 : -1;

            _mNewShake.x = (minX + shakeX) * signX;
            _mNewShake.y = (minY + shakeY) * signY;
        }

        public void ShakeCamera(int minX, int maxX, int minY, int maxY)
        {
            ShakeCamera(1.0f, minX, maxX, minY, maxY);
        }

        /// <summary>
        /// Works only on non-clone cameras, where mDefaultCamera exists.
        /// </summary>
        public void ResetToDefault()
        {
            UseCameraSnapshot(mDefaultCamera);
        }
    }
}
