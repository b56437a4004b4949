/*
 * Holds one object's collision body, with its size, position, velocity and behaviour flags, all
 * kept internally in units 100 times finer than pixels. Callers pass and receive pixel values:
 * each setter multiplies by PHYSICS_SCALER and each getter divides by it, so 12.5 pixels is stored
 * as 1250. Velocity is added at once with Move, or gathered with QueueMove and folded in later by
 * CommitOnNextUpdateMove. Besides the current position, the body keeps a last logical position and
 * a last render position, and the Force methods move all three together. Collision responses are
 * delegates that Reset restores to defaults which return true or do nothing.
 */
using AlreNo.Thing;
using AlreNo.Utils;
using AlreNo.Collections;

namespace AlreNo.Collision
{
	public class OeBody
	{
		/// <summary>
		/// Factor between pixels and internal units; width 16 is stored as 1600, and reading it
		/// back divides with integer truncation, so an internal 1650 reads as 16.
		/// </summary>
		public const int PHYSICS_SCALER = 100;
		public OeListInt mLastCollisionsTouched;
		public OeVector2 mImpulse;
		public OePoint mDirection;
		public int mIntTag;
		public int mSpecialTag;
		public int mType;
		public int mDamage;
		public int mHitStun;
		public int mBodyPushAmount;
		public OeVector2 mHackIceAccel;
		public bool mUsesBulletCollisionEngine;
		public bool mUsesSmallerHurtbox;
		public bool mCollideWithBulletsNoMatterWhat;
		public bool mIsExtraBody;
		public bool mIsDisplayingHitSuccess;
		public bool mIgnorePlatforms;
		public bool mIsReverseYGravity;
		public bool mIsHighPriorityBody;
		public bool mIsMovingPlatform;
		public bool mIsOneWayPlatform;
		public bool mIgnoreBodies;
		public bool mIgnorePlayer;
		public bool mIgnoreBakedCollision;
		public bool mIgnoreAllCollision;
		public bool mIgnoreEverythingExceptPlayer;
		public bool mIgnoreGravityX;
		public bool mIgnoreGravityY;
		public bool mHackTouchedWind;
		public bool mIsDisabled;
		public bool mIsBullet;
		public bool mCannotBePushed;
		public bool mPushes;
		public bool mCollideWithBulletsOnly;
		public bool mIgnoreBullets;
		public bool mIsStatic;
		public bool mTouchedBody;
		public bool mTouchedCollision;
		public bool mTouchedIce;
		public bool mWasPushedByOneWayCollision;
		public OeBody.BeforeColliderBody mBeforeCollideWithBody;
		public OeBody.ColliderBody mCollideWithBody;
		public OeBody.ColliderCollision mCollideWithCollision;
		public OeListInt mIgnore;
		public OeList<OeBody> mContact;
		public OeBody mMovingPlatformBody;
		/// <summary>
		/// Internal physics state in scaled units; read and write it through the pixel accessors
		/// below so the scaling stays consistent.
		/// </summary>
		public int _mInternalResolverCounter;
		public int _mPhysicsOriginalWidth;
		public int _mPhysicsOriginalHeight;
		public int _mPhysicsWidth;
		public int _mPhysicsHeight;
		public OePoint _mLastDirection;
		public OeVector2 _mPhysicsVelocity;
		public OeVector2 _mPhysicsPosition;
		public OeVector2 _mPhysicsLastLogicalPosition;
		public OeVector2 _mPhysicsLastRenderPosition;
		public OeVector2 _mPhysicsQueuedVelocity;
		public bool _mIsParticle;
		public OeRectangle _mTempRect;
		public OeRectangleF _mTempRectF;
		/// <summary>
		/// Owner passed to the constructor; Reset keeps it, and keeps _mIsParticle, so a reset body
		/// stays bound to the same thing.
		/// </summary>
		public OeThing _mThing;

		public OeBody(OeThing thing, int width, int height) : this(thing, width, height, false)
		{
		}

		public OeBody(OeThing thing, int width, int height, bool isParticle)
		{
			// The original size must be set before Reset runs, because Reset copies it into the
			// current physics size.
			_mThing = thing;
			_mPhysicsOriginalHeight = height * PHYSICS_SCALER;
			_mPhysicsOriginalWidth = width * PHYSICS_SCALER;
			_mIsParticle = isParticle;
			// Every reference member is allocated here first, because Reset calls Reset or Clear
			// on each of them and would fail on null.
			mDirection = new OePoint();
			mImpulse = new OeVector2();
			_mTempRect = new OeRectangle();
			_mTempRectF = new OeRectangleF();
			mContact = new OeList<OeBody>();
			mIgnore = new OeListInt();
			mHackIceAccel = new OeVector2();
			_mLastDirection = new OePoint();
			_mPhysicsVelocity = new OeVector2();
			_mPhysicsPosition = new OeVector2();
			_mPhysicsLastLogicalPosition = new OeVector2();
			_mPhysicsLastRenderPosition = new OeVector2();
			_mPhysicsQueuedVelocity = new OeVector2();
			mLastCollisionsTouched = new OeListInt();
			Reset();
		}

		/// <summary>
		/// Returns the body to its freshly built state so it can be reused: flags off, counters
		/// zero, lists cleared, vectors zeroed and size back to the original, which undoes any
		/// Resize, SetWidth, SetHeight or FlipBody.
		/// </summary>
		public void Reset()
		{
			mImpulse.Reset();
			mDirection.Reset();
			mLastCollisionsTouched.Clear();
			mIntTag = 0;
			mSpecialTag = 0;
			mType = -127;
			mDamage = 0;
			mHitStun = 0;
			mBodyPushAmount = 0;
			_mInternalResolverCounter = 0;
			mUsesBulletCollisionEngine = false;
			mUsesSmallerHurtbox = false;
			mCollideWithBulletsNoMatterWhat = false;
			mIsExtraBody = false;
			mIsDisplayingHitSuccess = false;
			mIgnorePlatforms = false;
			mIsReverseYGravity = false;
			mIsHighPriorityBody = false;
			mIsMovingPlatform = false;
			mIsOneWayPlatform = false;
			mIgnoreBodies = false;
			mIgnorePlayer = false;
			mIgnoreBakedCollision = false;
			mIgnoreAllCollision = false;
			mIgnoreEverythingExceptPlayer = false;
			mIgnoreGravityX = false;
			mIgnoreGravityY = false;
			mHackTouchedWind = false;
			mIsDisabled = false;
			mIsBullet = false;
			mCannotBePushed = false;
			mPushes = false;
			mCollideWithBulletsOnly = false;
			mIgnoreBullets = false;
			mIsStatic = false;
			mTouchedBody = false;
			mTouchedCollision = false;
			mTouchedIce = false;
			mWasPushedByOneWayCollision = false;
			// Drops any attached collision handlers and reinstalls the defaults below.
			ResetCollideWithCollision();
			ResetCollideWithBody();
			ResetBeforeCollideWithBody();
			mIgnore.Clear();
			mContact.Clear();
			mMovingPlatformBody = null;
			_mPhysicsWidth = _mPhysicsOriginalWidth;
			_mPhysicsHeight = _mPhysicsOriginalHeight;
			mHackIceAccel.Reset();
			_mPhysicsVelocity.Reset();
			_mPhysicsPosition.Reset();
			_mPhysicsLastLogicalPosition.Reset();
			_mPhysicsLastRenderPosition.Reset();
			_mPhysicsQueuedVelocity.Reset();
			_mLastDirection.Reset();
			_mTempRect.Reset();
			_mTempRectF.Reset();
		}

		/// <summary>
		/// Draws the outline of the pixel rectangle from GetRect.
		/// </summary>
		public void DrawBody(OeSpriteBatch spriteBatch, double delta, float depth, OeColor color)
		{
			AlreNo.Globals.OeDrawTool.DrawRectangle(spriteBatch, color, depth, GetRect(), 0f, false);
		}

		/// <summary>
		/// Default pre-contact check; it returns true for every pair of bodies.
		/// </summary>
		public bool DefaultBeforeColliderBody(OeBody myBody, OeBody otherBody, int myDirectionX, int myDirectionY, int otherDirectionX, int otherDirectionY, bool isVertical)
		{
			return true;
		}

		public void DefaultColliderBody(OeBody myBody, OeBody otherBody, int myDirectionX, int myDirectionY, int otherDirectionX, int otherDirectionY, bool isVertical)
		{
		}

		/// <summary>
		/// Default response to collision geometry; it returns true for every contact.
		/// </summary>
		public bool DefaultColliderCollision(int x, int y, int width, int height, int myDirectionX, int myDirectionY, int collisionBit, bool isVertical)
		{
			return true;
		}

		public bool IsPhysicsParticle()
		{
			return _mIsParticle;
		}

		/// <summary>
		/// Copies the current position to the render snapshot on both axes; the logical snapshot is
		/// left alone.
		/// </summary>
		public void UpdateLastRenderPosition()
		{
			_mPhysicsLastRenderPosition.x = _mPhysicsPosition.x;
			_mPhysicsLastRenderPosition.y = _mPhysicsPosition.y;
		}

		public OeThing GetThing()
		{
			return _mThing;
		}

		/// <summary>
		/// Replaces whatever handler was assigned with the default, so a handler set earlier no
		/// longer runs.
		/// </summary>
		public void ResetCollideWithCollision()
		{
			mCollideWithCollision = null;
			mCollideWithCollision = DefaultColliderCollision;
		}

		public void ResetCollideWithBody()
		{
			mCollideWithBody = null;
			mCollideWithBody = DefaultColliderBody;
		}

		public void ResetBeforeCollideWithBody()
		{
			mBeforeCollideWithBody = null;
			mBeforeCollideWithBody = DefaultBeforeColliderBody;
		}

		/// <summary>
		/// Changes only the current size; the original stays so that Reset can restore it.
		/// </summary>
		public void Resize(int width, int height)
		{
			_mPhysicsWidth = width * PHYSICS_SCALER;
			_mPhysicsHeight = height * PHYSICS_SCALER;
		}

		/// <summary>
		/// Swaps the current width and height, for example 16x32 becomes 32x16; the original size
		/// is not swapped.
		/// </summary>
		public void FlipBody()
		{
			int oldWidth = _mPhysicsWidth;
			_mPhysicsWidth = _mPhysicsHeight;
			_mPhysicsHeight = oldWidth;
		}

		/// <summary>
		/// Adds to velocity instead of setting it. Disabled or static bodies ignore the call,
		/// unlike ForceVelocity.
		/// </summary>
		public void Move(float pixelX, float pixelY)
		{
			if ((!mIsDisabled) && (!mIsStatic))
			{
				_mPhysicsVelocity.x += pixelX * PHYSICS_SCALER;
				_mPhysicsVelocity.y += pixelY * PHYSICS_SCALER;
			}
		}

		public float GetPositionX()
		{
			return _mPhysicsPosition.x / PHYSICS_SCALER;
		}

		public float GetPositionY()
		{
			return _mPhysicsPosition.y / PHYSICS_SCALER;
		}

		/// <summary>
		/// Pixel bounds centred on the position. Width 16 and centre x 10.5 give left 10.5 - 8 =
		/// 2.5, which the int cast truncates toward zero to 2. GetRect and GetPhysicsRect return
		/// the same shared _mTempRect, so a later call to either one overwrites a rectangle still
		/// held by a caller.
		/// </summary>
		public OeRectangle GetRect()
		{
			_mTempRect.width = GetWidth();
			_mTempRect.height = GetHeight();
			float left = GetPositionX() - (_mTempRect.width / 2);
			float top = GetPositionY() - (_mTempRect.height / 2);
			_mTempRect.x = (int)left;
			_mTempRect.y = (int)top;
			return _mTempRect;
		}

		/// <summary>
		/// Same as GetRect but keeps fractions; it also returns one shared instance that later
		/// calls overwrite.
		/// </summary>
		public OeRectangleF GetRectF()
		{
			_mTempRectF.width = GetWidth();
			_mTempRectF.height = GetHeight();
			float left = GetPositionX() - (_mTempRectF.width / 2f);
			float top = GetPositionY() - (_mTempRectF.height / 2f);
			_mTempRectF.x = left;
			_mTempRectF.y = top;
			return _mTempRectF;
		}

		/// <summary>
		/// Bounds in scaled units straight from physics state; dividing by 2 here is integer
		/// division on the physics size.
		/// </summary>
		public OeRectangle GetPhysicsRect()
		{
			float left = _mPhysicsPosition.x - (_mPhysicsWidth / 2);
			float top = _mPhysicsPosition.y - (_mPhysicsHeight / 2);
			_mTempRect.x = (int)left;
			_mTempRect.y = (int)top;
			_mTempRect.width = _mPhysicsWidth;
			_mTempRect.height = _mPhysicsHeight;
			return _mTempRect;
		}

		public int GetWidth()
		{
			return _mPhysicsWidth / PHYSICS_SCALER;
		}

		public void SetWidth(int pixelWidth)
		{
			_mPhysicsWidth = pixelWidth * PHYSICS_SCALER;
		}

		public int GetHeight()
		{
			return _mPhysicsHeight / PHYSICS_SCALER;
		}

		public void SetHeight(int pixelHeight)
		{
			_mPhysicsHeight = pixelHeight * PHYSICS_SCALER;
		}

		public int GetOriginalWidth()
		{
			return _mPhysicsOriginalWidth / PHYSICS_SCALER;
		}

		public int GetOriginalHeight()
		{
			return _mPhysicsOriginalHeight / PHYSICS_SCALER;
		}

		/// <summary>
		/// Moves only the current position; both snapshots keep their old values, so
		/// GetMovementDifference reports the jump.
		/// </summary>
		public void SetPosition(float pixelX, float pixelY)
		{
			SetPositionX(pixelX);
			SetPositionY(pixelY);
		}

		public void SetPositionX(float pixelX)
		{
			_mPhysicsPosition.x = pixelX * PHYSICS_SCALER;
		}

		public void SetPositionY(float pixelY)
		{
			_mPhysicsPosition.y = pixelY * PHYSICS_SCALER;
		}

		/// <summary>
		/// Moves the position and updates both snapshots together, so the movement difference
		/// becomes zero and the last render position shows no gap.
		/// </summary>
		public void ForcePosition(float pixelX, float pixelY)
		{
			ForcePositionX(pixelX);
			ForcePositionY(pixelY);
		}

		public void ForcePositionX(float pixelX)
		{
			SetPositionX(pixelX);
			_mPhysicsLastRenderPosition.x = _mPhysicsPosition.x;
			_mPhysicsLastLogicalPosition.x = _mPhysicsPosition.x;
		}

		public void ForcePositionY(float pixelY)
		{
			SetPositionY(pixelY);
			_mPhysicsLastRenderPosition.y = _mPhysicsPosition.y;
			_mPhysicsLastLogicalPosition.y = _mPhysicsPosition.y;
		}

		public void ForceMove(float pixelX, float pixelY)
		{
			ForceMoveX(pixelX);
			ForceMoveY(pixelY);
		}

		/// <summary>
		/// Relative version of ForcePositionX: it shifts by pixelX and syncs both snapshots to the
		/// result.
		/// </summary>
		public void ForceMoveX(float pixelX)
		{
			_mPhysicsPosition.x += pixelX * PHYSICS_SCALER;
			_mPhysicsLastRenderPosition.x = _mPhysicsPosition.x;
			_mPhysicsLastLogicalPosition.x = _mPhysicsPosition.x;
		}

		public void ForceMoveY(float pixelY)
		{
			_mPhysicsPosition.y += pixelY * PHYSICS_SCALER;
			_mPhysicsLastRenderPosition.y = _mPhysicsPosition.y;
			_mPhysicsLastLogicalPosition.y = _mPhysicsPosition.y;
		}

		public float GetLastRenderPositionX()
		{
			return _mPhysicsLastRenderPosition.x / PHYSICS_SCALER;
		}

		public float GetLastRenderPositionY()
		{
			return _mPhysicsLastRenderPosition.y / PHYSICS_SCALER;
		}

		/// <summary>
		/// Gathers velocity without applying it; repeated calls add up, for example 2 then 3 queues
		/// 5 pixels.
		/// </summary>
		public void QueueMove(float pixelX, float pixelY)
		{
			_mPhysicsQueuedVelocity.x += pixelX * PHYSICS_SCALER;
			_mPhysicsQueuedVelocity.y += pixelY * PHYSICS_SCALER;
		}

		public float GetQueuedVelocityX()
		{
			return _mPhysicsQueuedVelocity.x / PHYSICS_SCALER;
		}

		public float GetQueuedVelocityY()
		{
			return _mPhysicsQueuedVelocity.y / PHYSICS_SCALER;
		}

		/// <summary>
		/// Moves queued velocity into real velocity and clears the queue. For a disabled or static
		/// body nothing happens and the queue is kept for a later call.
		/// </summary>
		public void CommitOnNextUpdateMove()
		{
			if ((!mIsDisabled) && (!mIsStatic))
			{
				_mPhysicsVelocity.x += _mPhysicsQueuedVelocity.x;
				_mPhysicsQueuedVelocity.x = 0f;
				_mPhysicsVelocity.y += _mPhysicsQueuedVelocity.y;
				_mPhysicsQueuedVelocity.y = 0f;
			}
		}

		public void ForceVelocity(float pixelVelocityX, float pixelVelocityY)
		{
			ForceVelocityX(pixelVelocityX);
			ForceVelocityY(pixelVelocityY);
		}

		/// <summary>
		/// Overwrites velocity even when the body is disabled or static.
		/// </summary>
		public void ForceVelocityX(float pixelVelocityX)
		{
			_mPhysicsVelocity.x = pixelVelocityX * PHYSICS_SCALER;
		}

		public void ForceVelocityY(float pixelVelocityY)
		{
			_mPhysicsVelocity.y = pixelVelocityY * PHYSICS_SCALER;
		}

		public float GetVelocityX()
		{
			return _mPhysicsVelocity.x / PHYSICS_SCALER;
		}

		public float GetVelocityY()
		{
			return _mPhysicsVelocity.y / PHYSICS_SCALER;
		}

		/// <summary>
		/// Pixel distance moved on X since the last logical snapshot; internal 1500 against 1200
		/// gives 3.
		/// </summary>
		public float GetMovementDifferenceX()
		{
			return (_mPhysicsPosition.x - _mPhysicsLastLogicalPosition.x) / PHYSICS_SCALER;
		}

		/// <summary>
		/// Stores OeMath.Signum of each velocity component; the stored values stay until the next
		/// call, even if velocity changes.
		/// </summary>
		public void UpdateLastDirection()
		{
			_mLastDirection.x = OeMath.Signum(_mPhysicsVelocity.x);
			_mLastDirection.y = OeMath.Signum(_mPhysicsVelocity.y);
		}

		public int GetLastDirectionX()
		{
			return _mLastDirection.x;
		}

		public int GetLastDirectionY()
		{
			return _mLastDirection.y;
		}

		public float GetMovementDifferenceY()
		{
			return (_mPhysicsPosition.y - _mPhysicsLastLogicalPosition.y) / PHYSICS_SCALER;
		}

		/// <summary>
		/// Sets a new baseline for GetMovementDifferenceX and GetMovementDifferenceY.
		/// </summary>
		public void UpdateLastLogicalPositionToCurrent()
		{
			_mPhysicsLastLogicalPosition.x = _mPhysicsPosition.x;
			_mPhysicsLastLogicalPosition.y = _mPhysicsPosition.y;
		}

		public float GetLastLogicalPositionX()
		{
			return _mPhysicsLastLogicalPosition.x / PHYSICS_SCALER;
		}

		public float GetLastLogicalPositionY()
		{
			return _mPhysicsLastLogicalPosition.y / PHYSICS_SCALER;
		}

		/// <summary>
		/// Handler run before two bodies are resolved; it gets both bodies, each one's direction
		/// and whether the pass is vertical, and returns a bool.
		/// </summary>
		public delegate bool BeforeColliderBody(OeBody myBody, OeBody otherBody, int myDirectionX, int myDirectionY, int otherDirectionX, int otherDirectionY, bool isVertical);

		/// <summary>
		/// Handler run for contact between two bodies, with the same arguments as
		/// BeforeColliderBody and no result.
		/// </summary>
		public delegate void ColliderBody(OeBody myBody, OeBody otherBody, int myDirectionX, int myDirectionY, int otherDirectionX, int otherDirectionY, bool isVertical);

		/// <summary>
		/// Handler run for contact with a collision rectangle, given as x, y, width and height,
		/// plus this body's direction, a collision bit and the pass axis; it returns a bool.
		/// </summary>
		public delegate bool ColliderCollision(int x, int y, int width, int height, int myDirectionX, int myDirectionY, int collisionBit, bool isVertical);
	}
}
