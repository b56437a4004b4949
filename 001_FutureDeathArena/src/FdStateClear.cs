using AlreNo.Utils;

namespace FutureDeathArena
{
	/// <summary>
	/// Stage clear. Particles settle for a moment, then mission grading starts; when grading hands
	/// back to this state it finishes and the next level loads.
	/// </summary>
	class FdStateClear
	{
		private FdMapExtension _mExtension;
		private OeFrameTimer _mTimerWait;
		private bool _mIsGraded;

		public FdStateClear(FdMapExtension extension)
		{
			_mExtension = extension;
			_mTimerWait = new OeFrameTimer(60);
		}

		/// <summary>
		/// Returns true on the first update after grading is over.
		/// </summary>
		public bool Update()
		{
			if (_mIsGraded)
			{
				_mIsGraded = false;
				return true;
			}
			// Only particles move; things stay frozen so nothing can hurt the player now.
			_mExtension.GetMap().UpdateParticles();
			if (!_mTimerWait.Update())
			{
				return false;
			}
			_mIsGraded = true;
			_mExtension.GoToGradingState();
			return false;
		}

		public void DrawHud(OeSpriteBatch spriteBatch)
		{
			_mExtension.GetMap().DrawThingsHud(spriteBatch);
		}
	}
}
