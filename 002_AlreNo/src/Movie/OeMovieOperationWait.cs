using System;

using AlreNo.Movie;
using AlreNo.Utils;
using AlreNo.Collections;
using AlreNo.Resources;

namespace AlreNo.Movie
{
    /// <summary>
    /// Object for Movie operation manager to handle waiting
    /// </summary>
    public class OeMovieOperationWait : OeMovieOperation
    {
          /// <summary>
          /// Timer that counts down amount of wait time
          /// </summary>
        private OeFrameTimer _mTimerWait;

        /// <summary>
        /// Wait time operation
        /// </summary>
        /// <param name="timeLimit"></param>
        public OeMovieOperationWait(int timeLimit)
        {
            // The wait counts frames through OeFrameTimer, so its length depends on the update
            // rate rather than real time.
            _mTimerWait = new OeFrameTimer(timeLimit);
        }

        /// <summary>
        /// Sets timer to just end
        /// </summary>
        public override void SpeedUp()
        {
            // Setting the current frame to the limit makes the next Update report the timer as
            // done, so the wait ends one update later rather than at once.
            _mTimerWait.mCurrentFrame = _mTimerWait.mFrameLimit;
        }

        /// <summary>
        /// Updates the timer, if complete sets this wait as complete
        /// </summary>
        public override void Update()
        {
            if (_mTimerWait.Update())
            {
                SetAsComplete();
            }
        }

        /// <summary>
        /// Returns true
        /// </summary>
        /// <returns>True</returns>
        public override bool ForcesWait()
        {
            // Returning true marks this operation as one that forces a wait, unlike the text
            // operation, which does not override it.
            return true;
        }

    }
}
