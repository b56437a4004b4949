/*
 * Counts frames per second. Update adds each delta, and once the sum reaches 1 it publishes the
 * frame count and returns true.
 */
using Microsoft.Xna.Framework;
using System;

namespace AlreNo.Utils
{
	internal class OeFpsTool
	{
		private int _mCurrentFps;
		private int _mFrames;
		private Double _mTime;
		public OeFpsTool()
		{
			_mCurrentFps = 0;
			_mFrames = 0;
			_mTime = 0;
		}
		public int GetFps()
		{
			return _mCurrentFps;
		}
		public Boolean Update(Double delta)
		{
			_mTime += delta;
			_mFrames++;
			if (_mTime >= 1)
			{
				_mCurrentFps = _mFrames;
				_mFrames = 0;
				// Subtracting 1 instead of zeroing keeps the leftover time, so 1.02 becomes 0.02.
				_mTime--;
				return true;
			}
			return false;
		}
	}
}
