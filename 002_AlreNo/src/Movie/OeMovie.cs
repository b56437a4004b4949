using System.IO;

using AlreNo.Collections;
using AlreNo.Core;
using AlreNo.Utils;

namespace AlreNo.Movie
{
    /// <summary>
    /// Plays a movie script, one operation per line with fields split by '|', in the order of
    /// the operation's constructor:
    /// <code>
    /// TEXT|string|font|x|y|speed|rate|wait|color
    /// WAIT|frames
    /// </code>
    /// Operations start in script order. A running operation that forces a wait holds back the
    /// ones after it; text does not, so text keeps running beside later operations. Other lines
    /// are skipped.
    /// </summary>
    public class OeMovie
    {
        private OeList<OeMovieOperation> _mOperations;

        /// <summary>
        /// Operations below this index have started.
        /// </summary>
        private int _mStarted;

        /// <summary>
        /// Text and wait operations need nothing from the map manager.
        /// </summary>
        public OeMovie(FileInfo file, OeMapManager mapManager)
        {
            _mOperations = new OeList<OeMovieOperation>();
            foreach (string line in File.ReadAllLines(file.FullName))
            {
                string[] fields = line.Split('|');
                if (fields[0].Equals("TEXT"))
                {
                    _mOperations.Add(new OeMovieOperationText(fields[1], fields[2],
                        OeUtils.TryParseInt(fields[3]), OeUtils.TryParseInt(fields[4]),
                        OeUtils.TryParseInt(fields[5]), OeUtils.TryParseInt(fields[6]),
                        OeUtils.TryParseInt(fields[7]), fields[8]));
                }
                else if (fields[0].Equals("WAIT"))
                {
                    _mOperations.Add(new OeMovieOperationWait(OeUtils.TryParseInt(fields[1])));
                }
            }
        }

        public void Update()
        {
            while (_mStarted < _mOperations.Count && !IsHeld())
            {
                _mStarted++;
            }
            for (int i = 0; i < _mStarted; i++)
            {
                if (!_mOperations[i].IsComplete())
                {
                    _mOperations[i].Update();
                }
            }
        }

        private bool IsHeld()
        {
            for (int i = 0; i < _mStarted; i++)
            {
                if (!_mOperations[i].IsComplete() && _mOperations[i].ForcesWait())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True once every operation has started and completed.
        /// </summary>
        public bool IsComplete()
        {
            if (_mStarted < _mOperations.Count)
            {
                return false;
            }
            for (int i = 0; i < _mOperations.Count; i++)
            {
                if (!_mOperations[i].IsComplete())
                {
                    return false;
                }
            }
            return true;
        }

        public void DrawHud(OeSpriteBatch spriteBatch)
        {
            for (int i = 0; i < _mStarted; i++)
            {
                _mOperations[i].DrawHud(spriteBatch);
            }
        }
    }
}
