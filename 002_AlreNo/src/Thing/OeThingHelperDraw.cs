/*
 * Holds a thing's render state: image renderers grouped by an integer draw state and then by
 * phase. Each state keeps its own current phase, so several states can draw at once. The
 * constructor turns the string-keyed state and phase names into ints through the supplied maps,
 * wraps each OeImageData in an OeImageDataRender, and then calls Reset. Update advances the
 * animations of each state's current phase and blanks a state once a blanking animation completes.
 * Draw renders every state that is not blank, combining interpolated positions, per-state and
 * universal nudges, depth, rotation and shader. Setters adjust either per-state maps or
 * whole-thing values read by the next Draw.
 */
#region

using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.LevelData;
using AlreNo.Resources;
using AlreNo.Utils;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace AlreNo.Thing
{
    public class OeThingHelperDraw
    {
        /// <summary>
        /// This is the sentinel phase for a blank state, equal to int.MinValue. Update and Draw
        /// skip any state whose current phase is this value.
        /// </summary>
        public const int NOTHING = -2147483648;
        private const int GET_ERROR = -1;
        /// <summary>
        /// Copied onto each draw instance only when it is nonzero.
        /// </summary>
        private int _mExtraPasses;
        private int _mDefaultDrawState;
        private int _mDefaultDrawPhase;
        private float _mScaleX;
        private float _mScaleY;
        private float _mRotation;
        private bool _mIsFlipX;
        private bool _mIsFlipY;
        private bool _mIsUpdateDisabled;
        private bool _mIsBlendStateAdditive;
        private OePoint _mOffset;
        private OeColor _mTintColor;
        private OeShaderProgram _mShaderProgram;
        /// <summary>
        /// Maps state to phase to list of renderers. Every per-state map below is keyed by the same
        /// states and filled together in the constructor.
        /// </summary>
        private OeDictionaryIntObject<OeDictionaryIntObject<OeList<OeImageDataRender>>> _mMapImageData;
        /// <summary>
        /// Each state's current phase is held in a mutable OeInt, so phase changes update the entry
        /// in place rather than replacing it.
        /// </summary>
        private OeDictionaryIntObject<OeInt> _mMapCurrentPhases;
        private OeDictionaryIntObject<OeFloat> _mMapRotations;
        private OeDictionaryIntObject<OeShaderProgram> _mMapShaderPrograms;
        private OeDictionaryIntObject<OeFloat> _mMapDepths;
        private OeDictionaryIntObject<OeVector2> _mMapNudgeOffset;
        /// <summary>
        /// Added to every state's own nudge in Draw.
        /// </summary>
        private OeVector2 _mUniversalNudge;
        /// <summary>
        /// -1 means no override, and Draw then falls back to each state's own depth.
        /// </summary>
        private float _mUniversalDepthOverride;

        private OeThing _mThing;

        public OeThingHelperDraw(
            string name,
            OeThing thing,
            OeDictionaryStringInt drawStateMap,
            OeDictionaryStringInt drawPhaseMap,
            OeDictionaryStringObject<OeDictionaryStringObject<OeList<OeImageData>>> imageData,
            string defaultDrawState, string defaultDrawPhase)
        {
            _mUniversalDepthOverride = -1;
            _mUniversalNudge = new OeVector2();
            _mOffset = new OePoint();

            _mThing = thing;
            // The default names are resolved to ints once here. Reset reapplies these ints.
            _mDefaultDrawState = drawStateMap[defaultDrawState];
            _mDefaultDrawPhase = drawPhaseMap[defaultDrawPhase];
            _mMapCurrentPhases = new OeDictionaryIntObject<OeInt>();
            _mMapRotations = new OeDictionaryIntObject<OeFloat>();
            _mMapShaderPrograms = new OeDictionaryIntObject<OeShaderProgram>();
            _mMapDepths = new OeDictionaryIntObject<OeFloat>();
            _mMapNudgeOffset = new OeDictionaryIntObject<OeVector2>();

            _mMapImageData = new OeDictionaryIntObject<OeDictionaryIntObject<OeList<OeImageDataRender>>>();
            // Only states present in imageData get entries in the per-state maps. SetImageState
            // logs and returns for any other state.
            OeList<string> states = imageData.Keys;
            for (var i = 0; i < states.Count; i++)
            {
                var state = states[i];
                var isint = drawStateMap[state];
                _mMapImageData.Add(isint, new OeDictionaryIntObject<OeList<OeImageDataRender>>());
                // Every state starts blank, and Reset then sets only the default state to its
                // default phase.
                _mMapCurrentPhases.Add(isint, new OeInt(NOTHING));
                _mMapRotations.Add(isint, new OeFloat());
                _mMapShaderPrograms.Add(isint, null);
                _mMapDepths.Add(isint, new OeFloat());
                _mMapNudgeOffset.Add(isint, new OeVector2());

                OeList<string> phases = imageData[state].Keys;
                for (var j = 0; j < phases.Count; j++)
                {
                    var phase = phases[j];
                    var isintP = drawPhaseMap[phase];
                    var imageDatasRender = new OeList<OeImageDataRender>();

                    OeList<OeImageData> imageDatas = imageData[state][phase];
                    for (var k = 0; k < imageDatas.Count; k++)
                    {
                        // Each source image gets its own renderer, so this helper tracks its own
                        // animation progress.
                        imageDatasRender.Add(new OeImageDataRender(imageDatas[k]));
                    }

                    _mMapImageData[isint].Add(isintP, imageDatasRender);
                }
            }

            // Reset has to run after the maps are built, because it iterates them and sets the
            // default phase.
            Reset();
        }


        public void Reset()
        {
            // SetImageState is called without carry here, so the previous phase's animations are
            // reset. States other than the default keep whatever phase they had; Reset does not
            // blank them.
            SetImageState(_mDefaultDrawState, _mDefaultDrawPhase);
            _mShaderProgram = null;
            _mIsBlendStateAdditive = false;
            _mExtraPasses = 0;
            _mOffset.Reset();

            _mScaleX = 1;
            _mScaleY = 1;
            _mRotation = 0;
            _mIsFlipX = false;
            _mIsFlipY = false;
            _mIsUpdateDisabled = false;
            _mTintColor = OeColor.WHITE;

            for (var i = 0; i < _mMapImageData.Count(); i++)
            {
                var state = _mMapImageData.Keys[i];
                _mMapNudgeOffset[state].Reset();
                _mMapRotations[state].Reset();
                // Per-state depth returns to -1. When the universal override is also -1, Draw
                // passes this -1 on as the depth.
                _mMapDepths[state].mValue = -1;
                _mMapShaderPrograms[state] = null;
            }
            _mUniversalNudge.Reset();
            _mUniversalDepthOverride = -1;
        }


        public void Update()
        {
            // Disabling update freezes all animations, including the blanking that happens on
            // completion. Draw still runs.
            if (_mIsUpdateDisabled) return;

            for (var i = 0; i < _mMapImageData.Count(); i++)
            {
                var state = _mMapImageData.Keys[i];
                var phase = _mMapCurrentPhases[state].mValue;

                if (phase != NOTHING)
                {
                    OeDictionaryIntObject<OeList<OeImageDataRender>> stateImageData = _mMapImageData[state];
                    if (stateImageData.ContainsKey(phase))
                    {
                        var phaseImageData = stateImageData[phase];

                        for (var j = 0; j < phaseImageData.Count; j++)
                        {
                            OeImageDataRender idr = phaseImageData[j];

                            if (idr.mData.mCanAnimate)
                            {
                                idr.mAnimation.Update();

                                // A blanking animation clears its state once complete, and that
                                // state stops drawing from the next Draw. The loop carries on over
                                // the phase list it already fetched. SetImageState also resets
                                // every animation in the old phase.
                                if (idr.mData.mAnimationBlanks)
                                {
                                    if (idr.mAnimation.IsAnimationComplete())
                                    {
                                        SetImageState(state, NOTHING);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // The state's current phase has no image data; this happens when
                        // SetImageState stored a phase the state lacks. The error repeats every
                        // update.
                        OeConsole.LogError("Unable To Update Image Data: " + _mThing.Get_Name() + "," + state + "," +
                                       phase);
                    }
                }
            }
        }

        public void Draw(OeSpriteBatch spriteBatch, double delta)
        {
            // This overload uses the thing's position and last render position, the whole-thing
            // tint, rotation and scale, and the universal depth override as the given depth.
            Draw(spriteBatch, delta, _mTintColor, _mThing.Get_X(), _mThing.Get_Y(), _mThing.Get_LastRenderPositionX(),
                _mThing.Get_LastRenderPositionY(), _mRotation, _mScaleX,
                _mScaleY, _mUniversalDepthOverride);
        }

        public void Draw(OeSpriteBatch spriteBatch,
            double delta,
            OeColor color,
            float currentPositionX,
            float currentPositionY,
            float lastPositionX,
            float lastPositionY,
            float rotation,
            float scaleX, float scaleY,
            float givenDepth)
        {
            for (var i = 0; i < _mMapImageData.Count(); i++)
            {
                var state = _mMapImageData.Keys[i];
                var phase = _mMapCurrentPhases[state].mValue;

                if (phase != NOTHING)
                {
                    OeDictionaryIntObject<OeList<OeImageDataRender>> states = _mMapImageData[state];
                    if (states.ContainsKey(phase))
                    {
                        OeList<OeImageDataRender> phases = states[phase];

                        for (var j = 0; j < phases.Count; j++)
                        {
                            OeImageDataRender idr = phases[j];

                            // A given depth of -1 falls back to the state's depth. For example,
                            // given -1 and a state depth of 0.4, the result is 0.4; given 0.7, the
                            // result is 0.7.
                            var depth = givenDepth;

                            if (depth == -1)
                            {
                                depth = _mMapDepths[state].mValue;
                            }

                            var nudge = _mMapNudgeOffset[state];
                            // The state nudge (2,0) plus the universal nudge (0,-3) gives (2,-3).
                            // The sum is added to both the current and last positions, so the
                            // nudge shifts the sprite without changing the motion between them.
                            var nudgeX = nudge.x + _mUniversalNudge.x;
                            var nudgeY = nudge.y + _mUniversalNudge.y;

                            var lpx = lastPositionX + nudgeX;
                            var lpy = lastPositionY + nudgeY;
                            var cpx = currentPositionX + nudgeX;
                            var cpy = currentPositionY + nudgeY;

                            var x = (float)OeGlobals.GetInterpolated(delta, cpx, lpx);
                            var y = (float)OeGlobals.GetInterpolated(delta, cpy, lpy);

                            var rot = _mMapRotations[state].mValue;

                            // The whole-thing shader takes precedence, and the per-state shader is
                            // used only when it is null.
                            var use = _mShaderProgram;
                            if (use == null)
                            {
                                use = _mMapShaderPrograms[state];
                            }

                            // Per-state rotation is added to the given rotation, so 90 plus a
                            // state rotation of 15 draws at 105.
                            OeDrawInstance di = idr.Draw(spriteBatch, delta, color, true, use, x, y, scaleX, scaleY,
                                rotation + rot, _mIsFlipX, _mIsFlipY, depth, _mOffset.x, _mOffset.y);

                            // Extra passes and additive blending are applied to the returned draw
                            // instance after the call, and only when they differ from their
                            // defaults.
                            if (_mExtraPasses != 0)
                            {
                                di.mExtraPasses = _mExtraPasses;
                            }

                            if (_mIsBlendStateAdditive)
                            {
                                di.mBlendState = BlendState.Additive;
                            }
                        }
                    }
                    else
                    {
                        // When a phase is missing, the debug sheet is drawn at the position
                        // without nudges and an error is logged on every draw.
                        OeSheetManager.Instance().GetDebugSheet().Draw(spriteBatch, OeColor.WHITE, 0.8f, true, true, null, currentPositionX, currentPositionY);
                        OeConsole.LogError("Unable To Draw Image Data: " + _mThing.Get_Name() + "," + state + "," +
                                       phase);
                    }
                }
            }
        }

        // SETTERS/OPERATIONS
        public void SetDepthOverride(int state, float value)
        {
            // This value is read only when Draw's given depth is -1.
            _mMapDepths[state].mValue = value;
        }

        public void SetDepthOverride(float value)
        {
            // Any value other than -1 overrides every state's depth in the parameterless Draw.
            _mUniversalDepthOverride = value;
        }

        public void SetExtraPasses(int passes)
        {
            _mExtraPasses = passes;
        }

        public void SetIsBlendStateAdditive(bool value)
        {
            _mIsBlendStateAdditive = value;
        }

        // NON GENERICS

        public void DrawHud(OeSpriteBatch spriteBatch)
        {
        }

        public void SetImageDataDepth(int state, int phase, float depth)
        {
            // Sets mDepth on each renderer's image data for this state and phase. It does not
            // touch the per-state depth map that Draw reads.
            OeList<OeImageDataRender> things = _mMapImageData[state][phase];
            for (var i = 0; i < things.Count; i++)
            {
                things[i].mData.mDepth = depth;
            }
        }

        public void SetImageState(int state, int phase)
        {
            SetImageState(state, phase, false);
        }

        public void SetImageState(int state, int newPhase, bool carryAnimationState)
        {
            // An unknown state is logged and everything is left unchanged.
            if (!_mMapCurrentPhases.ContainsKey(state))
            {
                OeConsole.LogError("State Not Available: " + _mThing.Get_Name() + "," + state + "," + newPhase);
                return;
            }

            var oldPhase = _mMapCurrentPhases[state].mValue;
            // Moving from blank to blank is a no-op. Moving from blank to a phase skips the
            // capture and reset below, because NOTHING is not a phase key.
            if (oldPhase == NOTHING && newPhase == NOTHING) return;

            OeDictionaryIntObject<OeList<OeImageDataRender>> states = _mMapImageData[state];
            if (states == null)
            {
                OeConsole.LogError("Unable To Set Image Data State: " + _mThing.Get_Name() + "," + state + "," +
                               newPhase);
                return;
            }

            var frame = 0;
            var time = 0;
            var timeLimit = 0;
            var isReverse = false;
            // Animation timing can be carried only from an old phase that has image data;
            // otherwise carrying is turned off.
            if (states.ContainsKey(oldPhase))
            {
                OeList<OeImageDataRender> oldPhits = states[oldPhase];


                if (carryAnimationState)
                {
                    // Only the first renderer's animation is captured, and only if that renderer
                    // has one.
                    OeAnimation anim = oldPhits[0].mAnimation;
                    if (anim != null)
                    {
                        frame = anim.GetCurrentFrame();
                        time = anim.GetCurrentTime();
                        timeLimit = anim.GetTimeLimit();
                        isReverse = anim.IsReverse();
                    }
                }

                // Every animation in the old phase is reset, whether or not its timing was
                // carried, so it restarts from the beginning when the phase is set again.
                for (var i = 0; i < oldPhits.Count; i++)
                {
                    OeImageDataRender idr = oldPhits[i];
                    if (idr.mData.mCanAnimate)
                    {
                        idr.mAnimation.ResetAnimation();
                    }
                }
            }
            else
            {
                carryAnimationState = false;
            }

            // Timing is carried only when the new phase exists and its first renderer has an
            // animation.
            if (carryAnimationState && states.ContainsKey(newPhase) && states[newPhase][0].mAnimation != null)
            {
                var anim = states[newPhase][0].mAnimation;
                anim.SetCurrentFrame(frame);
                var newTimeLimit = anim.GetTimeLimit();
                // Time is copied when the limits match or the old limit is 0. Otherwise it is
                // scaled and truncated: time 5 of limit 12 moved to limit 6 gives a ratio of 0.5
                // and 2.5, which becomes 2.
                if (timeLimit == newTimeLimit || timeLimit == 0) anim.SetCurrentTime(time);
                else
                {
                    float timeRatio = (float)newTimeLimit / (float)timeLimit;
                    float currentTime = (float)time * timeRatio;
                    anim.SetCurrentTime((int)currentTime);
                }

                anim.SetReverse(isReverse);
            }

            // The new phase is stored even if this state has no data for it. Update and Draw then
            // log an error for it on every frame.
            _mMapCurrentPhases[state].mValue = newPhase;
        }


        public void SetStateRotation(int state, float rotation)
        {
            _mMapRotations[state].mValue = rotation;
        }

        /// <summary>
        /// Returns NOTHING while the state is blank.
        /// </summary>
        public int GetCurrentImagePhase(int state)
        {
            return _mMapCurrentPhases[state].mValue;
        }

        public void SetNudge(int state, float x, float y)
        {
            OeVector2 mapState = _mMapNudgeOffset[state];
            mapState.x = x;
            mapState.y = y;
        }

        public void SetNudge(float x, float y)
        {
            _mUniversalNudge.x = x;
            _mUniversalNudge.y = y;
        }

        /// <summary>
        /// Creates one effect per renderer in the phase, each using that renderer's current sheet
        /// at the thing's current position. A type other than 0 or 1 creates nothing.
        /// </summary>
        public void CreateExplosionModules(int state, int phase, int time, int type)
        {
            for (var i = 0; i < _mMapImageData[state][phase].Count; i++)
            {
                OeImageDataRender idr = _mMapImageData[state][phase][i];
                var x = _mThing.Get_X();
                var y = _mThing.Get_Y();
                switch (type)
                {
                    case 0:
                        OeThingSpecialDrawNdDeathEffect.Create(_mThing, time, idr.GetCurrentSheet(), x, y);
                        break;
                    case 1:
                        OeThingSpecialDrawExplosion.Create(_mThing, time, idr.GetCurrentSheet(), x, y);
                        break;
                }
            }
        }

        /// <summary>
        /// Unlike CreateExplosionModules, this uses sheet 0 of each renderer rather than its
        /// current sheet.
        /// </summary>
        public void CreateMcDeathEffect(bool isNewSprites, int state, int phase, int time, OeSheet upperLeft, OeSheet upperRight,
            OeSheet lowerRight, OeSheet lowerLeft, OeSheet noSplit)
        {
            for (var i = 0; i < _mMapImageData[state][phase].Count; i++)
            {
                OeImageDataRender idr = _mMapImageData[state][phase][i];
                var x = _mThing.Get_X();
                var y = _mThing.Get_Y();
                OeThingSpecialMcDeathEffect.Create(isNewSprites, _mThing, time, idr.GetSheet(0), x, y, upperLeft, upperRight,
                    lowerRight, lowerLeft, noSplit);
            }
        }

        public int GetAnimationPosition(int state, int phase)
        {
            OeAnimation anim = GetAnimation(state, phase);
            // Returns -1 when the phase has no animating renderer.
            if (anim == null) return -1;
            return anim.GetCurrentFrame();
        }

        public OeAnimation GetCurrentAnimation(int state)
        {
            return GetAnimation(state, _mMapCurrentPhases[state].mValue);
        }

        /// <summary>
        /// Returns the animation of the first renderer that can animate, or null if none can.
        /// </summary>
        public OeAnimation GetAnimation(int state, int phase)
        {
            OeList<OeImageDataRender> phaseImages = _mMapImageData[state][phase];
            if (phaseImages != null)
            {
                for (var i = 0; i < phaseImages.Count; i++)
                {
                    OeImageDataRender idr = phaseImages[i];
                    if (idr.mData.mCanAnimate) return idr.mAnimation;
                }
            }
            else
            {
                OeConsole.LogError("Unable to get Animation: " + _mThing.Get_Name() + "," + state + "," +
                               phase);
            }
            return null;
        }

        public OeImageDataRender GetCurrentImageDataRender(int state, int phase)
        {
            OeList<OeImageDataRender> phaseImages = _mMapImageData[state][phase];
            if (phaseImages != null)
            {
                // Returns only the first renderer of the phase.
                return phaseImages[0];
            }
            OeConsole.LogError("Unable to get Image Data Render: " + _mThing.Get_Name() + "," + state + "," +
                           phase);
            return null;
        }

        public void ResetCurrentAnimation(int state)
        {
            // Works on the state's current phase and resets every renderer in it that can animate.
            OeList<OeImageDataRender> anims = _mMapImageData[state][_mMapCurrentPhases[state].mValue];
            for (var i = 0; i < anims.Count; i++)
            {
                OeImageDataRender idr = anims[i];
                if (idr.mData.mCanAnimate)
                {
                    idr.mAnimation.ResetAnimation();
                }
            }
        }

        public void SetCurrentAnimationPosition(int state, int position)
        {
            OeList<OeImageDataRender> anims = _mMapImageData[state][_mMapCurrentPhases[state].mValue];
            for (var i = 0; i < anims.Count; i++)
            {
                OeImageDataRender idr = anims[i];
                if (idr.mData.mCanAnimate)
                {
                    // Sets every animating renderer in the current phase, whereas
                    // SetAnimationPosition stops after the first one.
                    idr.mAnimation.SetCurrentFrame(position);
                }
            }
        }

        public void SetAnimationPosition(int state, int phase, int value)
        {
            OeList<OeImageDataRender> anims = _mMapImageData[state][phase];
            for (var i = 0; i < anims.Count; i++)
            {
                OeImageDataRender idr = anims[i];
                if (idr.mData.mCanAnimate)
                {
                    idr.mAnimation.SetCurrentFrame(value);
                    break;
                }
            }
        }

        public void SetShaderProgram(OeShaderProgram shaderProgram)
        {
            // A non-null shader here overrides every per-state shader in Draw. Setting null
            // restores the per-state shaders.
            _mShaderProgram = shaderProgram;
        }

        public void SetShaderProgram(int state, OeShaderProgram shaderProgram)
        {
            _mMapShaderPrograms[state] = shaderProgram;
        }

        public void SetColor(OeColor color)
        {
            _mTintColor = color;
        }

        public OeColor GetColor()
        {
            return _mTintColor;
        }

        public bool IsFlipX()
        {
            return _mIsFlipX;
        }

        public void SetFlipX(bool value)
        {
            _mIsFlipX = value;
        }

        public bool IsFlipY()
        {
            return _mIsFlipY;
        }

        public void SetFlipY(bool value)
        {
            _mIsFlipY = value;
        }

        public void SetRotation(float value)
        {
            _mRotation = value;
        }

        public float GetRotation()
        {
            return _mRotation;
        }

        public float GetScaleX()
        {
            return _mScaleX;
        }

        public void SetScaleX(float value)
        {
            _mScaleX = value;
        }

        public float GetScaleY()
        {
            return _mScaleY;
        }

        public void SetScaleY(float value)
        {
            _mScaleY = value;
        }

        public void SetOffset(int x, int y)
        {
            // The offset is passed to each renderer's Draw separately from the nudges and is not
            // interpolated.
            _mOffset.x = x;
            _mOffset.y = y;
        }

        public void SetUpdateDisabled(bool value)
        {
            // Stops only Update; Draw still renders the current frames.
            _mIsUpdateDisabled = value;
        }
    }
}
