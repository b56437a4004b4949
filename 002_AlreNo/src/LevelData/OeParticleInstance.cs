/*
 * Simulates one pooled particle: Setup draws random motion, offset, flicker and lifetime values
 * from the ranges in an OeParticle's data, and Update then moves the particle each frame. Movement
 * combines a steady constant velocity with a curve velocity that builds up toward a capped
 * maximum. Either part can be re-rolled when its fluctuation timer fires. PostPhysicsUpdate can
 * then snap the position to an attached thing. Draw interpolates between the last render position
 * and the current one, so UpdateLastRenderPosition has to be called each frame before the position
 * changes. Reset clears the instance so the pool can hand it out again, and Setup must run before
 * Update or Draw, since both read the particle data it stores.
 */
using Microsoft.Xna.Framework.Graphics;
using AlreNo.Globals;
using AlreNo.Resources;
using AlreNo.Thing;
using AlreNo.Utils;


namespace AlreNo.LevelData
{
	public class OeParticleInstance : OePoolable
	{
		public OeColor mInfluencedColor;
		public bool mIsFlickering;

		//Graphics information
		public bool mIsShaderSet;
		public bool mFlipX;
		public bool mFlipY;
		/// <summary>
		/// Number of Update calls since Reset; it is compared with mFlickerStart to decide when
		/// flickering begins.
		/// </summary>
		public int mCounter;
		public int mFlickerStart;
		/// <summary>
		/// Multiplies both the constant and curve movement per axis; Setup sets it to (1, 1), so a
		/// value of -1 on an axis mirrors that axis.
		/// </summary>
		public OePoint mInfluencedDirection;
		public float mInfluencedRotation;
		/// <summary>
		/// The value -1 means "use the texture depth from the particle data"; see GetDepth.
		/// </summary>
		public float mInfluencedDepth;
		
		public OeVector2 mCurveMaximum;
		/// <summary>
		/// Curve velocity accumulated so far; it grows by mCurveRate each Update until it reaches
		/// mCurveMaximum.
		/// </summary>
		public OeVector2 mCurrentCurveRate;
		public OeVector2 mCurveRate;
		public OeVector2 mOffset;
		/// <summary>
		/// Position at the previous render, including offset, which Draw uses as the start point of
		/// interpolation.
		/// </summary>
		private OeVector2 _mLastRenderPosition;

		
		public OeVector2 mPosition;
		public OeVector2 mConstant;
		public OeFrameTimer mTimerConstantFluctuate;
		public OeFrameTimer mTimerCurveFluctuate;
		public OeFrameTimer mTimerTimeToLive;
		public OeFrameTimer mTimerFlicker;
		
		private OeParticle _mParticleData;
		private OeThing _mAttachedThing;
		private OePoint _mAttachedThingOffset;
		private bool _mAttachedThingFollowFlipX;
		/// <summary>
		/// Static, so every particle instance draws from the same random sequence.
		/// </summary>
		private static OeRandom _mRandom= new OeRandom();
		private OeSheet _mSheet;
		private OeAnimation _mAnimation;
		public bool _mIsComplete=false;
		private OeShaderProgram _mShaderProgram;

		public OeParticleInstance()
		{
			mInfluencedColor = OeColor.WHITE;
			mTimerConstantFluctuate = new OeFrameTimer();
			mTimerCurveFluctuate = new OeFrameTimer();
			mTimerTimeToLive = new OeFrameTimer();
			mTimerFlicker = new OeFrameTimer();
			_mAnimation = new OeAnimation();

			mInfluencedDepth = -1;
			_mLastRenderPosition = new OeVector2();
        	mOffset = new OeVector2();
        	mPosition = new OeVector2();
          	mCurveRate = new OeVector2();
        	mCurrentCurveRate = new OeVector2();
        	mCurveMaximum = new OeVector2();
        	mConstant = new OeVector2();
        	_mAttachedThingOffset = new OePoint();
        	mInfluencedDirection = new OePoint();
		}

		public void UpdateLastRenderPosition()
		{
			// The offset is added here so the stored value matches the position Draw computes,
			// which is mPosition + mOffset.
			_mLastRenderPosition.x = mPosition.x+mOffset.x;
			_mLastRenderPosition.y = mPosition.y+mOffset.y;
		}

		public void Reset()
		{
			mInfluencedColor = OeColor.WHITE;
			_mAttachedThing = null;
			_mAttachedThingOffset.Reset();
			_mAttachedThingFollowFlipX = false;
			_mShaderProgram = null;
			mIsFlickering = false;
			mIsShaderSet = false;
			mFlipX = false;
			mFlipY = false;
			_mIsComplete = false;
			mCounter = 0;
			mFlickerStart = 0;
			mInfluencedDirection.Reset();
			mInfluencedRotation = 0;
			mInfluencedDepth = -1;
			
			mCurveMaximum.Reset();
        	mCurrentCurveRate.Reset();
        	mCurveRate.Reset();
        	mOffset.Reset();
        	_mLastRenderPosition.Reset();
        	mPosition.Reset();
        	mConstant.Reset();
			// Each frame limit is zeroed before its timer is reset, so a reused instance keeps no
			// interval from its previous setup.
			mTimerConstantFluctuate.mFrameLimit = 0;
			mTimerConstantFluctuate.Reset();
			mTimerCurveFluctuate.mFrameLimit = 0;
			mTimerCurveFluctuate.Reset();
			mTimerTimeToLive.mFrameLimit = 0;
			mTimerTimeToLive.Reset();
			_mSheet = null;
			_mAnimation.ResetToInitialState();
		}

		public OeParticle GetParticleData()
		{
			return _mParticleData;
		}

		/// <summary>
		/// Places the particle at (x, y) and rolls every random property from the data ranges. The
		/// curve maximum must be generated before the curve rate, because with a negative flag the
		/// rate takes the sign of the maximum. The constant must exist before the opposite-sign
		/// step, which compares against it.
		/// </summary>
		public void Setup(OeParticle particleData, float x, float y)
		{

			mFlipX = false;
			mFlipY = false;
			mInfluencedDirection.x = 1;
			mInfluencedDirection.y = 1;
			
			_mParticleData = particleData;
			
			mPosition.x = x;
			mPosition.y = y;

			// An animated texture gets a looping animation, while a static one takes its sheet
			// from the sheet manager; Draw picks between them with the same flag.
			if(_mParticleData.mData.mTextureIsAnimation)
			{
				_mAnimation.SetupAnimation(_mParticleData.mData.mTextureName, _mParticleData.mData.mTextureFlipSpeed);
				_mAnimation.SetLoopingPoint(_mParticleData.mData.mTextureLoopPoint);
				_mAnimation.SetIsLoopingDisabled(_mParticleData.mData.mTextureDoesAnimationStop);
			}
			else
			{
				_mSheet = OeSheetManager.Instance().GetSheet(_mParticleData.mData.mTextureName);
			}

			GenerateNewCurveMax();
			GenerateNewConstant();
			GenerateNewOffset();
			GenerateNewFlicker();
			GenerateNewCurveRate();

            // Points the curve against the constant velocity. For example, constant.x 2 and curve
            // max 5 give a curve max of -5, so the particle slows down and can then reverse.
            if (_mParticleData.mData.mCurveIsOppositeX)
            {
                mCurveMaximum.x = ReturnOppositeSign(mCurveMaximum.x, mConstant.x);
                mCurveRate.x = ReturnOppositeSign(mCurveRate.x, mConstant.x);
            }
            if (_mParticleData.mData.mCurveIsOppositeY)
            {
                mCurveMaximum.y = ReturnOppositeSign(mCurveMaximum.y, mConstant.y);
                mCurveRate.y = ReturnOppositeSign(mCurveRate.y, mConstant.y);
            }
			if(_mParticleData.mData.mConstantIsFluctuating)
				SetConstantFluctuateTimeLimit();
			if(_mParticleData.mData.mCurveIsFluctuating)
				SetCurveFluctuateTimeLimit();

			// A min or max of -1 turns off the lifetime; the particle then only completes when
			// SetComplete is called from outside.
			if(_mParticleData.mData.mMiscTTLMin != -1 && _mParticleData.mData.mMiscTTLMax != -1)
			{
			    mTimerTimeToLive.mFrameLimit = GetValueInt(_mParticleData.mData.mMiscTTLMin,_mParticleData.mData.mMiscTTLMax);
			}
			
			// Seeds the last render position so the first Draw interpolates from the spawn point.
			UpdateLastRenderPosition();
		}

        private float ReturnOppositeSign(float newValue, float oldValue)
        {
            return - ReturnSameSign(newValue, oldValue);
        }

        /// <summary>
        /// Returns newValue with the sign of oldValue, judged by OeMath.Signum. For example, (3,
        /// -2) gives -3 and (3, 2) gives 3.
        /// </summary>
        private float ReturnSameSign(float newValue, float oldValue)
        {
            int isSameSign = OeMath.Signum(newValue) == OeMath.Signum(oldValue) ? 1 : -1;

            if (isSameSign == -1)
            {
                return -newValue;
            }
            else
            {
                return newValue;
            }
        }

		public bool IsComplete()
		{
			return _mIsComplete;
		}

		public void SetComplete(bool value)
		{
			_mIsComplete = value;
		}

		private void SetConstantFluctuateTimeLimit()
		{
			mTimerConstantFluctuate.mFrameLimit = GetValueInt(_mParticleData.mData.mConstantFluctuateIntervalMin, _mParticleData.mData.mConstantFluctuateIntervalMax);
		}

		private void SetCurveFluctuateTimeLimit()
		{
			mTimerCurveFluctuate.mFrameLimit = GetValueInt(_mParticleData.mData.mCurveFluctuateIntervalMin, _mParticleData.mData.mCurveFluctuateIntervalMax);
		}
		
		/// <summary>
		/// Each axis draws from its total-curve range and may be negated at random when its
		/// negative flag is set.
		/// </summary>
		private void GenerateNewCurveMax()
		{
			mCurveMaximum.x = GetValue(_mParticleData.mData.mCurveTotalMinimumX, _mParticleData.mData.mCurveTotalMaximumX, _mParticleData.mData.mCurveIsNegativeX);
			mCurveMaximum.y = GetValue(_mParticleData.mData.mCurveTotalMinimumY, _mParticleData.mData.mCurveTotalMaximumY, _mParticleData.mData.mCurveIsNegativeY);
		}

		private void GenerateNewCurveRate()
		{
			// The rate is always rolled as a magnitude. With the negative flag it then takes the
			// sign of mCurveMaximum, so the accumulation moves toward the cap and not away from
			// it.
			mCurveRate.x = GetValue(_mParticleData.mData.mCurveMinimumIncreaseRateX, _mParticleData.mData.mCurveMaximumIncreaseRateX, false);
            if (_mParticleData.mData.mCurveIsNegativeX)
                mCurveRate.x = ReturnSameSign(mCurveRate.x, mCurveMaximum.x);

			mCurveRate.y = GetValue(_mParticleData.mData.mCurveMinimumIncreaseRateY, _mParticleData.mData.mCurveMaximumIncreaseRateY, false);
            if (_mParticleData.mData.mCurveIsNegativeY)
                mCurveRate.y = ReturnSameSign(mCurveRate.y, mCurveMaximum.y);
		}
		
		private void GenerateNewOffset()
		{
			mOffset.x = GetValue(_mParticleData.mData.mOffsetMinimumX, _mParticleData.mData.mOffsetMaximumX, _mParticleData.mData.mOffsetIsNegativeX);
			mOffset.y = GetValue(_mParticleData.mData.mOffsetMinimumY, _mParticleData.mData.mOffsetMaximumY, _mParticleData.mData.mOffsetIsNegativeY);
		}

		private void GenerateNewFlicker()
		{
			mFlickerStart = GetValueInt(_mParticleData.mData.mFlickerMinimumStart, _mParticleData.mData.mFlickerMaximumStart);
			mTimerFlicker.mFrameLimit = GetValueInt(_mParticleData.mData.mFlickerMinimumSpeed, _mParticleData.mData.mFlickerMaximumSpeed);
		}
		
		private void GenerateNewConstant()
		{
			mConstant.x = GetValue(_mParticleData.mData.mConstantMinimumX, _mParticleData.mData.mConstantMaximumX, _mParticleData.mData.mConstantIsNegativeX);
			mConstant.y = GetValue(_mParticleData.mData.mConstantMinimumY, _mParticleData.mData.mConstantMaximumY, _mParticleData.mData.mConstantIsNegativeY);
		}

		/// <summary>
		/// Returns 1 when NextInt(2) is anything other than 1, and -1 otherwise.
		/// </summary>
		private int GetDirection()
		{
		    if (_mRandom.NextInt(2) != 1)
		    {
		        return 1;
		    }
		    return -1;
		}
		
		/// <summary>
		/// Scales a random float across the span and shifts it by min. For example, min 2, max 6
		/// and NextFloat 0.5 give 4, or -4 if allowNegative and GetDirection returns -1.
		/// </summary>
		public float GetValue(float min, float max, bool allowNegative)
		{
			float value = (_mRandom.NextFloat() * (max - min)) + min;
			if (allowNegative)
			{
				value *= GetDirection();
			}
			return value;
		}

		/// <summary>
		/// When max is not above min, it returns min without using the random generator. Otherwise
		/// the span is passed to NextInt and shifted by min; for example, min 3 and max 7 give
		/// NextInt(4) + 3.
		/// </summary>
		public int GetValueInt(int min, int max)
		{
		    if ((max - min) <= 0)
		    {
		        return min;
		    }
		    else
		    {
		        int value = _mRandom.NextInt(max - min) + min;
		        return value;
		    }
		}

		/// <summary>
		/// The order is motion first (constant, then curve), then flicker, animation and lifetime,
		/// and the frame counter is incremented last. So the first Update sees mCounter 0, and a
		/// flicker start of 0 begins flickering right away.
		/// </summary>
		public void Update()
		{
			HandleConstant();
			HandleCurve();

			if(_mParticleData.mData.mFlickerIsFlicker)
			{
				// Flickering switches on exactly at the start frame. After that the flicker timer
				// toggles it each time the timer fires, which hides and shows the particle in
				// Draw.
				if(mCounter == mFlickerStart)
				{
					mIsFlickering = true;
				}

				if(mCounter > mFlickerStart)
				{
					if(mTimerFlicker.Update())
					{
						mIsFlickering = !mIsFlickering;
					}
				}
			}
			
			if(_mParticleData.mData.mTextureIsAnimation)
			{
				_mAnimation.Update();
			}

			if(_mParticleData.mData.mMiscTTLMin != -1 && _mParticleData.mData.mMiscTTLMax != -1)
			{
			    if(mTimerTimeToLive.Update())
			    {
			        _mIsComplete = true;
			    }
			}
			
			mCounter++;
		}

		public void PostPhysicsUpdate()
		{
			if(_mAttachedThing != null)
			{
				UpdateAttachedPosition();
			}
		}

		/// <summary>
		/// When following flip, and the thing reports it is drawn, the x offset is mirrored by the
		/// facing direction. For example, offset 10 with facing -1 puts the particle at thingX -
		/// 10. Y always uses the plain offset.
		/// </summary>
		private void UpdateAttachedPosition()
		{
			if(_mAttachedThingFollowFlipX && _mAttachedThing.Is_DrawPresent())
			{
				this.mFlipX = _mAttachedThing.Is_FlipX();
				mPosition.x = _mAttachedThing.Get_X() + _mAttachedThingOffset.x * _mAttachedThing.Get_FacingDirection();
			}
			else
			{
				mPosition.x = _mAttachedThing.Get_X() + _mAttachedThingOffset.x;
			}		
			mPosition.y = _mAttachedThing.Get_Y() + _mAttachedThingOffset.y;
		}

		public void AttachThing(OeThing thing, int offsetX, int offsetY, bool followFlipX)
		{
			_mAttachedThing = thing;
			_mAttachedThingOffset.x = offsetX;
			_mAttachedThingOffset.y = offsetY;
			_mAttachedThingFollowFlipX = followFlipX;
			// The last render position is updated after positioning, so the next interpolated Draw
			// does not blend from the pre-attach location.
			UpdateAttachedPosition();
			UpdateLastRenderPosition();
		}
		
		private void HandleConstant()
		{
			mPosition.x += mConstant.x * mInfluencedDirection.x;
			mPosition.y += mConstant.y * mInfluencedDirection.y;

			// When the fluctuation timer fires, both a new interval and a new constant are rolled.
			if(_mParticleData.mData.mConstantIsFluctuating)
			{
				if(mTimerConstantFluctuate.Update())
				{
					SetConstantFluctuateTimeLimit();
					GenerateNewConstant();
				}
			}
		}

		/// <summary>
		/// Builds the curve velocity and clamps it toward the sign of its maximum. For example,
		/// rate 0.5 and max 2 give 0.5, 1.0, 1.5, 2.0, 2.0 and so on. A maximum of exactly 0
		/// applies no clamp.
		/// </summary>
		private void HandleCurve()
		{
			mCurrentCurveRate.x += mCurveRate.x;
			mCurrentCurveRate.y += mCurveRate.y;
			
			if(mCurveMaximum.x > 0)
			{
				if(mCurrentCurveRate.x > mCurveMaximum.x)
				{
					mCurrentCurveRate.x = mCurveMaximum.x;
				}
			}
			else if(mCurveMaximum.x < 0)
			{
				if(mCurrentCurveRate.x < mCurveMaximum.x)
				{
					mCurrentCurveRate.x = mCurveMaximum.x;
				}
			}			

			if(mCurveMaximum.y > 0)
			{
				if(mCurrentCurveRate.y > mCurveMaximum.y)
				{
					mCurrentCurveRate.y = mCurveMaximum.y;
				}
			}
			else if(mCurveMaximum.y < 0)
			{
				if(mCurrentCurveRate.y < mCurveMaximum.y)
				{
					mCurrentCurveRate.y = mCurveMaximum.y;
				}
			}
			
			mPosition.x += mCurrentCurveRate.x * mInfluencedDirection.x;
			mPosition.y += mCurrentCurveRate.y * mInfluencedDirection.y;

			if(_mParticleData.mData.mCurveIsFluctuating)
			{
				if(mTimerCurveFluctuate.Update())
				{
					SetCurveFluctuateTimeLimit();
					// Unless KeepSpeed is set, the accumulated curve velocity restarts from zero.
					// The rate is regenerated before the maximum, so a negative-flag rate takes
					// its sign from the previous maximum.
					if(!_mParticleData.mData.mCurveFluctuateKeepSpeed)
					{
						mCurrentCurveRate.x = 0;
						mCurrentCurveRate.y = 0;
					}
					if(_mParticleData.mData.mCurveFluctuateResetRate)
					{
						GenerateNewCurveRate();
					}
					if(_mParticleData.mData.mCurveFluctuateResetTotal)
					{
						GenerateNewCurveMax();
					}
				}
			}
		}

		public void Draw(OeSpriteBatch spriteBatch, double delta)
		{
			if(mIsFlickering)
				return;

			OeSheet sheet = _mParticleData.mData.mTextureIsAnimation ? _mAnimation.GetCurrentSheet() : _mSheet;
            // Interpolates between the last render position and the current one, both including
            // the offset, using the frame delta.
            float x = (float)OeGlobals.GetInterpolated(delta,mPosition.x+mOffset.x,_mLastRenderPosition.x);
            float y = (float)OeGlobals.GetInterpolated(delta,mPosition.y+mOffset.y,_mLastRenderPosition.y);

			float scale = _mParticleData.mData.mScaler;

			OeDrawInstance di = sheet.Draw(spriteBatch, mInfluencedColor, GetDepth(), true, true
				, _mShaderProgram, x, y, scale, scale
				, mInfluencedRotation, mFlipX, mFlipY);

			if (_mParticleData.mData.mIsBlendStateAdditive)
			{
				di.mBlendState = BlendState.Additive;
			}

			di.mExtraPasses = _mParticleData.mData.mExtraPasses;
		}


		/// <summary>
		/// Same drawing as the other overload, but the caller supplies the current and last
		/// coordinates; mOffset and the stored positions are not used.
		/// </summary>
		public void Draw(OeSpriteBatch spriteBatch, double delta, float currentX, float lastX, float currentY, float lastY)
		{
			if(mIsFlickering)
				return;

			OeSheet sheet = _mParticleData.mData.mTextureIsAnimation ? _mAnimation.GetCurrentSheet() : _mSheet;
			float x = (float)OeGlobals.GetInterpolated(delta,currentX,lastX);
			float y = (float)OeGlobals.GetInterpolated(delta,currentY,lastY);

			float scale = _mParticleData.mData.mScaler;

			OeDrawInstance di = sheet.Draw(spriteBatch, mInfluencedColor, GetDepth(), true, true
				, _mShaderProgram, x, y, scale, scale
				, mInfluencedRotation, mFlipX, mFlipY);

			if (_mParticleData.mData.mIsBlendStateAdditive)
			{
				di.mBlendState = BlendState.Additive;
			}

			di.mExtraPasses = _mParticleData.mData.mExtraPasses;
		}

		private float GetDepth()
		{
			if(mInfluencedDepth == -1)
			{
				return _mParticleData.mData.mTextureDepth;
			}
			else
			{
				return mInfluencedDepth;
			}
		}

		/// <summary>
		/// Stores the given shader for use in Draw and marks mIsShaderSet.
		/// </summary>
		public void GetShader(OeShaderProgram shader)
		{
			mIsShaderSet = true;
			_mShaderProgram = shader;
		}

		public OeAnimation GetAnimation()
		{
			return _mAnimation;
		}
	}
}
