/*
 * Previews the images of a thing being edited, grouped by state name and centred in the component
 * at the parent editor's scale. LoadArray replaces one state's images with fresh render wrappers
 * and keeps the other states as they are. Update advances the animations of images that can
 * animate. Drawing happens only while the parent editor is in focus, and can add a translucent
 * collision box. Clear drops every state.
 */
using System;
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.LevelData;
using AlreNo.Utils;

namespace AlreNo.Editor
{
    class OeEditorWindowComponentPreviewImageData : OeEditorWindowComponent
    {
        private OeEditorWindowThingEditor _mParent;
        /// <summary>
        /// Maps a state name to the render wrappers for its images. Every state stays drawn until
        /// Clear.
        /// </summary>
        private OeDictionaryStringObject<OeList<OeImageDataRender>> _mImages;
        private bool _mShowCollision;

        private OeColor _mColor;

        public OeEditorWindowComponentPreviewImageData(OeEditorWindowThingEditor parent, int x, int y, int width, int height)
            :
            base(parent, x, y, width, height)
        {
            _mImages = new OeDictionaryStringObject<OeList<OeImageDataRender>>();
            _mParent = parent;
            // Red at half opacity: 255 * 0.5 is truncated to an alpha of 127.
            _mColor = new OeColor(OeColor.RED, (byte)(255f * .5f));
        }

        public override void Update()
        {
            for (int i = 0; i < _mImages.Count(); i++)
            {
                OeList<OeImageDataRender> stateImages = _mImages.Values[i];
                for (int j = 0; j < stateImages.Count; j++)
                {
                    OeImageDataRender data = stateImages[j];

                    if (data.mData.mCanAnimate)
                    {
                        data.mAnimation.Update();
                    }
                }
            }
        }

        public void SetShowCollision(bool value)
        {
            _mShowCollision = value;
        }

        public bool IsShowCollision()
        {
            return _mShowCollision;
        }

        public void Clear()
        {
            _mImages.Clear();
        }

        public void LoadArray(string state, OeList<OeImageData> images)
        { 
            // Before loading, every animated image in every state is rewound, so all previews
            // restart together and not only the state being reloaded.
            for (int i = 0; i < _mImages.Count(); i++)
            {
                OeList<OeImageDataRender> stateImages = _mImages.Values[i];
                for (int j = 0; j < stateImages.Count; j++)
                {
                    OeImageDataRender data = stateImages[j];

                    if (data.mData.mCanAnimate)
                    {
                        // Reset animation
                        if (data.mAnimation != null)
                        {
                            data.mAnimation.ResetAnimation();
                        }
                    }
                }
            }

            // Add a new state that stores images.
            if (_mImages.ContainsKey(state) == false)
            {
                _mImages.Add(state, new OeList<OeImageDataRender>());
            }
            // Clear existing state images.
            _mImages[state].Clear();
            // Copy images into state.
            for (int i = 0; i < images.Count; i++)
            {
                // Each OeImageData gets a new render wrapper, and the state's old wrappers were
                // cleared just above, so loading the same state twice replaces its images rather
                // than adding to them.
                _mImages[state].Add(new OeImageDataRender(images[i]));
            }
        }

        public override void DrawEditorHUD(float depth, OeSpriteBatch spriteBatch)
        {
            base.DrawEditorHUD(depth, spriteBatch);

            // Nothing, not even the backdrop, is drawn unless the parent editor has focus.
            if (this._mParent.IsInFocus() == false)
            {
               return;
            }

            // Draw a backdrop
            OeDrawTool.DrawRectangle(spriteBatch, OeColor.CORNFLOWER_BLUE, depth,
                this.GetDrawnX(), this.GetDrawnY(), this.GetWidth(), this.GetHeight());

            for (int i = 0; i < _mImages.Count(); i++)
            {
                OeList<OeImageDataRender> stateImages = _mImages.Values[i];
                for (int j = 0; j < stateImages.Count; j++)
                {
                    OeImageDataRender data = stateImages[j];

                    // Every image uses the same anchor: the window position plus the component
                    // position plus half the component size, which is the component's centre.
                    int x = _mWindow.GetX() + this.GetX() + this.GetWidth() / 2;
                    int y = _mWindow.GetY() + this.GetY() + this.GetHeight() / 2;
                    
                    // The collision size is the parent's settings value times its scale, truncated
                    // to whole pixels; for example, 10 * 1.5 gives 15. It is drawn at
                    // float.MaxValue depth rather than at the component depth.
                    if (_mShowCollision)
                    {
                        // Draw collision box on image
                        float w = _mParent.GetSettings().mData.mCollisionWidth * _mParent.GetScale();
                        float h = _mParent.GetSettings().mData.mCollisionHeight * _mParent.GetScale();
                        
                        int newWidth = (int)w;
                        int newHeight = (int)h;

                        OeDrawTool.DrawRectangle(spriteBatch, _mColor, float.MaxValue,
                            x, y, newWidth, newHeight, 0, true);
                    }

                    // Each image's own depth is added to the component depth plus 0.01, so images
                    // keep their relative order and sit above the backdrop.
                    data.Draw(spriteBatch, 0.0, OeColor.WHITE, true, null, x, y,
                        _mParent.GetScale(), _mParent.GetScale(), 0.0f, false, false,
                        data.mData.mDepth + depth + .01f);
                }
            }
        }
    }
}
