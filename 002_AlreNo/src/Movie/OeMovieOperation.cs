using AlreNo.Utils;

namespace AlreNo.Movie
{
    /// <summary>
    /// One step of a movie. It runs until it marks itself complete.
    /// </summary>
    public abstract class OeMovieOperation
    {
        private bool _mIsComplete;

        public abstract void Update();

        /// <summary>
        /// Hurries the operation towards its end.
        /// </summary>
        public abstract void SpeedUp();

        /// <summary>
        /// True if later operations may not start until this one is complete.
        /// </summary>
        public virtual bool ForcesWait()
        {
            return false;
        }

        public virtual void DrawHud(OeSpriteBatch spriteBatch)
        {
        }

        public bool IsComplete()
        {
            return _mIsComplete;
        }

        public void SetAsComplete()
        {
            _mIsComplete = true;
        }
    }
}
