/*
 * Plays a looping preview of the particle being edited, and starts out stopped. While running, it
 * counts Update calls. Each time the count reaches the particle's preview interval and a texture
 * name is set, it spawns the preview amount of particles at the component centre. Every frame, all
 * live particles are updated and finished ones are removed. Drawing happens only while the parent
 * particle editor has focus. StartReset and Stop both hand the current particles back to the
 * particle manager.
 */
using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Input;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Utils;

namespace AlreNo.Editor
{
    class OeEditorWindowComponentPreviewParticles : OeEditorWindowComponent
    {
        private OeEditorWindowParticleEditor _mParent;
        private OeList<OeParticleInstance> _mParticles;

        private int _mCounterInterval;
        private bool _mStopped;

        public OeEditorWindowComponentPreviewParticles(OeEditorWindowParticleEditor parent, int x, int y, int width, int height) 
            : base(parent, x, y, width, height)
        {
            _mParticles = new OeList<OeParticleInstance>();
            _mParent = parent;
            _mStopped = true;
        }

        public override void Update()
        {
            // Stop all
            if (_mStopped)
            {
                return;
            }

            OeParticle particle = _mParent.GetParticleData();
            // Count to reach new interval
            {
                _mCounterInterval++;
                // If no texture name is set, the counter is not reset, so it keeps growing and a
                // burst fires on the first Update after a texture is set.
                if (_mCounterInterval >= particle.mData.mPreviewInterval)
                {
                    // Is there something to show?
                    if (particle.mData.mTextureName.Equals("") == false)
                    {
                        // Generate particles
                        for (int i = 0; i < particle.mData.mPreviewAmount; i++)
                        {
                            OeParticleInstance p = new OeParticleInstance();
                            // New particles are placed at the centre of the component in drawn
                            // coordinates.
                            p.Setup(particle, this.GetDrawnX() + this.GetWidth() / 2, this.GetDrawnY() + this.GetHeight() / 2);
                            _mParticles.Add(p);
                        }
                        _mCounterInterval = 0;
                    }
                }
            }
            // Update particles
            for (int i = 0; i < _mParticles.Count; i++)
            {
                _mParticles[i].Update();
            }

            // Clear done particles
            for (int i = 0; i < _mParticles.Count; i++)
            {
                if (_mParticles[i].IsComplete())
                {
                    _mParticles.RemoveAt(i);
                    // Stepping back after RemoveAt stops the element that shifted into slot i from
                    // being skipped.
                    i--;
                }
            }
        }

        public void Stop()
        {
            this.Clear(); // Immediately get rid of some of the particles.
            _mStopped = true;
        }

        public void StartReset()
        { 
            this.Clear();
            // Set the particle to start on the next little interval.
            _mCounterInterval = _mParent.GetParticleData().mData.mPreviewInterval;
            _mStopped = false;
        }

        public void Clear()
        {
            for (int i = 0; i < _mParticles.Count; i++)
            {
                OeParticleManager.Instance().FreeParticle(_mParticles[i]);
            }
            _mParticles.Clear();
        }

        public override void DrawEditorHUD(float depth, OeSpriteBatch spriteBatch)
        {
            base.DrawEditorHUD(depth, spriteBatch);

            if (_mParent.IsInFocus() == false)
            {
                return;
            }

            // Draw a backdrop
            OeDrawTool.DrawRectangle(spriteBatch, OeColor.CORNFLOWER_BLUE, depth,
                this.GetDrawnX(), this.GetDrawnY(), this.GetWidth(), this.GetHeight());

            for (int i = 0; i < _mParticles.Count; i++)
            {
                OeParticleInstance p = _mParticles[i];
                // Each particle's depth is forced to 1 before drawing, whatever the component
                // depth is.
                p.mInfluencedDepth = 1.0f;
                p.Draw(spriteBatch, OeGlobals.GetStepLength());
            }
        }
    }
}
