/*
 * Frame counter for timed effects. Update increments the count and, when it reaches the limit,
 * resets it to zero and returns true. A limit of 3 fires on every third call, and a limit of 0 or
 * 1 fires on every call. The percentage helpers read or set the current frame as a fraction of the
 * limit.
 */
#region Using Statements
using AlreNo.Globals;

#endregion
namespace AlreNo.Utils
{
	public class OeFrameTimer : OePoolable
	{
		public bool mBool;
		public int mCurrentFrame;
		public int mFrameLimit;

		public OeFrameTimer() : this(0) { }
		public OeFrameTimer(int frameLimit)
		{
			mFrameLimit = frameLimit;
			mCurrentFrame = 0;
			mBool = false;
		}
		public float GetPercentage()
		{
			return (mCurrentFrame * 1f / mFrameLimit);
		}
		public float GetInversePercentage()
		{
			return 1.0f - GetPercentage();
		}
		public int GetRemainingTime()
		{
			return mFrameLimit - mCurrentFrame;
		}
		public bool Update(int limit)
		{
			// Overwrites the limit on each call, so a changed limit applies at once.
			mFrameLimit = limit;
			return Update();
		}
		public bool Update()
		{
			Increment();
			if (mCurrentFrame >= mFrameLimit)
			{
				Reset();
				return true;
			}
			return false;
		}
		public void Increment()
		{
			mCurrentFrame++;
		}
		public void Reset()
		{
			mCurrentFrame = 0;
		}
		public override string ToString()
		{
			return mCurrentFrame + "/" + mFrameLimit;
		}
		public void FlipBool()
		{
			mBool = !mBool;
		}
		public bool IsAtPercentage(float percent)
		{
			// Matches only the exact rounded frame: limit 10 and 0.3 give frame 3, and frames
			// skipped over never match.
			var targetFrame = OeMath.Round(mFrameLimit * percent);
			if (mCurrentFrame == targetFrame) return true;
			return false;
		}
		public void SetToTwoFourths()
		{
			SetAsPercentOfLimit(0.50f);
		}
		public void SetToThreeFourths()
		{
			SetAsPercentOfLimit(0.75f);
		}
		public void SetToOneFourths()
		{
			SetAsPercentOfLimit(0.25f);
		}
		public void SetToFourFourths()
		{
			mCurrentFrame = mFrameLimit;
		}
		public void SetAsPercentOfLimit(float percent)
		{
			// The cast truncates: limit 10 at 0.25 gives frame 2.
			mCurrentFrame = (int)(mFrameLimit * percent);
		}
	}
}
