/*
 * Turns one image data record into something that can be drawn each frame. The constructor
 * resolves the record to either an animation or a single sheet, and records whether that
 * resolution succeeded and whether a custom origin is set. Draw combines the record's offset,
 * rotation, depth and scaler with the caller's position, scale and flips, then hands the result to
 * the current sheet's draw, returning the draw instance or null. GetCurrentSheet, GetSheet and
 * InitTextures choose between the animation and the sheet with the same can-animate test the
 * constructor used.
 */
using AlreNo.Utils;
using AlreNo.Resources;

namespace AlreNo.LevelData
{
    public class OeImageDataRender
    {
        /// <summary>
        /// Draw reads this record's offset, depth, rotation, scaler and additive flag on every
        /// call, so edits to them show on the next draw.
        /// </summary>
        public OeImageData mData;
        public OeSheet mSheet;
        public OeAnimation mAnimation;

        /// <summary>
        /// Set in the constructor only when the animation's sheet array or the single sheet
        /// resolved to non-null; Draw returns null at once while it is false.
        /// </summary>
        private bool _mCanDraw;
        /// <summary>
        /// Cached from IsOriginSet at construction, so a later edit to the origin changes which
        /// draw overload is used only after a new renderer is built.
        /// </summary>
        private bool _mOriginSet;

        public OeImageDataRender(OeImageData data)
        {
            mData = data;

            if (data.mCanAnimate)
            {
                mAnimation = new OeAnimation(data.mImage, data.mFlipSpeed);
                // Either the stop flag or the blank flag disables looping: the stop flag is
                // applied first, then looping is forced off when blanking is on.
                mAnimation.SetIsLoopingDisabled(data.mAnimationStops);
                if (data.mAnimationBlanks == true)
                {
                    mAnimation.SetIsLoopingDisabled(true);
                }
                mAnimation.SetLoopingPoint(data.mAnimationLoopPoint);
                if (mAnimation.GetSheetArray() != null)
                {
                    _mCanDraw = true;
                }
            }
            else
            {
                mSheet = OeSheetManager.Instance().GetSheet(data.mImage);
                if (mSheet != null)
                {
                    _mCanDraw = true;
                }
            }

            _mOriginSet = data.IsOriginSet();
        }

        public OeDrawInstance Draw(OeSpriteBatch spriteBatch, double delta,
            OeColor color, bool isCenter, OeShaderProgram program, float positionX,
            float positionY, float scaleX, float scaleY, float rotation, bool flipX,
            bool flipY, float overrideDepth)
        {
            // Convenience overload with no temporary offset.
            return Draw(spriteBatch, delta, color, isCenter, program, positionX,
                positionY, scaleX, scaleY, rotation, flipX, flipY, overrideDepth, 0, 0);
        }

        public OeDrawInstance Draw(OeSpriteBatch spriteBatch, double delta,
            OeColor color, bool isCenter, OeShaderProgram program, float positionX,
            float positionY, float scaleX, float scaleY, float rotation, bool flipX,
            bool flipY, float overrideDepth, float tempOffsetX, float tempOffsetY)
        {
            if (!_mCanDraw)
            {
                return null;
            }

            OeSheet currentSheet = GetCurrentSheet();
            if (currentSheet != null)
            {
                // Offsets are negated on a flip before scaling, so they mirror with the image. For
                // example, an offset of 4 plus a temporary offset of 2, flipped on X at scale 2,
                // gives -12.
                float workOffsetX = mData.mOffsetX + tempOffsetX;
                if (flipX)
                {
                    workOffsetX = -workOffsetX;
                }
                workOffsetX *= scaleX;

                float workOffsetY = mData.mOffsetY + tempOffsetY;
                if (flipY)
                {
                    workOffsetY = -workOffsetY;
                }
                workOffsetY *= scaleY;

                float workRotation = mData.mInitialRotation + rotation;

                // An override depth of -1 means keep the record's depth; any other value replaces
                // it.
                float workDepth = mData.mDepth;
                // In the editor, we are render props actually BEHIND everything else.
                if (overrideDepth != -1)
                {
                    workDepth = overrideDepth;
                }

                float renderPositionX = workOffsetX + positionX;
                float renderPositionY = workOffsetY + positionY;

                // The record's integer scaler multiplies the caller's scale, so a scaler of 2 at
                // scale 1.5 draws at 3.
                float renderScaleX = scaleX * mData.mScaler;
                float renderScaleY = scaleY * mData.mScaler;

                OeDrawInstance ins = null;
                // Without a custom origin the sheet's own default origin applies; otherwise the
                // record's origin is passed on.
                if (_mOriginSet == false)
                {
                    ins = currentSheet.Draw(spriteBatch,
                        color, workDepth, isCenter, isCenter,
                        program, renderPositionX, renderPositionY,
                        renderScaleX, renderScaleY, workRotation, flipX, flipY);
                }
                else
                {
                    ins = currentSheet.Draw(spriteBatch,
                        color, workDepth, isCenter, isCenter,
                        program, renderPositionX, renderPositionY,
                        renderScaleX, renderScaleY, workRotation, flipX, flipY,
                        mData.mOriginX, mData.mOriginY);
                }
                // Additive blending is set on the returned instance after the sheet draws it, so
                // it applies only when an instance was actually produced.
                if (ins != null)
                {
                    if (mData.mIsAdditive == true)
                    {
                        ins.mBlendState = Microsoft.Xna.Framework.Graphics.BlendState.Additive;
                    }
                }
                return ins;
            }
            return null;
        }

        /// <summary>
        /// Animated records ask the animation for its current frame; others return the one sheet.
        /// </summary>
        public OeSheet GetCurrentSheet()
        {
            if (mData.mCanAnimate)
            {
                return mAnimation.GetCurrentSheet();
            }
            return mSheet;
        }

        /// <summary>
        /// For a single sheet the index is ignored and the same sheet is returned.
        /// </summary>
        public OeSheet GetSheet(int i)
        {
            if (mData.mCanAnimate)
            {
                return mAnimation.GetSheet(i);
            }
            return mSheet;
        }

        /// <summary>
        /// The null checks cover resolution failures in the constructor.
        /// </summary>
        public void InitTextures(bool doNotDispose)
        {
            if (mData.mCanAnimate)
            {
                if (mAnimation != null)
                {
                    mAnimation.InitTextures(doNotDispose);
                }
            }
            else
            {
                if (mSheet != null)
                {
                    mSheet.InitTexture(doNotDispose);
                }
            }
        }
    }
}
