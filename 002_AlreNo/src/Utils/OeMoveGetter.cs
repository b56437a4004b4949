using AlreNo.Collections;
using AlreNo.Globals;
using AlreNo.Gui;

namespace AlreNo.Utils
{
    /// <summary>
    /// Picks a boss's next move at random from its named moves. A move picked within the last
    /// few picks, or constrained for this pick, is left out. When that leaves nothing, the
    /// remembered picks are forgotten first, then the constraints are ignored.
    /// </summary>
    public class OeMoveGetter
    {
        /// <summary>
        /// Move index forced from the debug window, -1 for none. Shared by every getter.
        /// </summary>
        public static int FORCED_MOVE = -1;

        public string mName;
        public OePoint mFirstWindowPosition;
        public bool mDoNotUseMoveForcedByTool;
        public int mTotalMovesCounter;

        private int _mMemory;
        private int _mMemoryStart;
        private OeList<string> _mArrayMoves;
        // The value of mTotalMovesCounter when each move was last picked, -1 for never.
        private OeListInt _mArrayLastPick;
        private OeListInt _mArrayConstraints;

        /// <summary>
        /// Memory is how many of the latest picks a move must not be among to be picked again.
        /// </summary>
        public OeMoveGetter(string name, int memory)
        {
            mName = name;
            _mMemory = memory;
            mFirstWindowPosition = new OePoint();
            _mArrayMoves = new OeList<string>();
            _mArrayLastPick = new OeListInt();
            _mArrayConstraints = new OeListInt();
        }

        public void AddMove(string name)
        {
            _mArrayMoves.Add(name);
            _mArrayLastPick.Add(-1);
        }

        /// <summary>
        /// Leaves the move out of the next pick only.
        /// </summary>
        public void AddConstraint(int move)
        {
            _mArrayConstraints.Add(move);
        }

        public void Reset()
        {
            mTotalMovesCounter = 0;
            _mMemoryStart = 0;
            _mArrayConstraints.Clear();
            for (int i = 0; i < _mArrayLastPick.Count; i++)
            {
                _mArrayLastPick[i] = -1;
            }
        }

        public int GetMove(OeRandom random)
        {
            int move = Pick(random, true);
            if (move == -1)
            {
                _mMemoryStart = mTotalMovesCounter;
                move = Pick(random, true);
            }
            if (move == -1)
            {
                move = Pick(random, false);
            }
            // The random pick is made even when a move is forced, so seeded sequences stay the same.
            if (FORCED_MOVE != -1 && !mDoNotUseMoveForcedByTool && FORCED_MOVE < _mArrayMoves.Count)
            {
                move = FORCED_MOVE;
            }
            if (move != -1)
            {
                _mArrayLastPick[move] = mTotalMovesCounter;
            }
            mTotalMovesCounter++;
            _mArrayConstraints.Clear();
            return move;
        }

        private bool IsRemembered(int move)
        {
            int last = _mArrayLastPick[move];
            return last >= _mMemoryStart && mTotalMovesCounter - last <= _mMemory;
        }

        /// <summary>
        /// Picks uniformly among the moves left in, or returns -1 when none is.
        /// </summary>
        private int Pick(OeRandom random, bool isFiltered)
        {
            int count = 0;
            for (int i = 0; i < _mArrayMoves.Count; i++)
            {
                if (!isFiltered || !IsRemembered(i) && !_mArrayConstraints.Contains(i))
                {
                    count++;
                }
            }
            if (count == 0)
            {
                return -1;
            }
            int n = random.NextInt(count);
            for (int i = 0; i < _mArrayMoves.Count; i++)
            {
                if (!isFiltered || !IsRemembered(i) && !_mArrayConstraints.Contains(i))
                {
                    if (n == 0)
                    {
                        return i;
                    }
                    n--;
                }
            }
            return -1;
        }

        /// <summary>
        /// In debug with the info shown, a window lists the moves. Clicking one forces it, and
        /// clicking it again stops forcing.
        /// </summary>
        public void Update()
        {
            if (!OeGlobals.IS_DEBUG || !OeGlobals.DEBUG_SHOW_INFO)
            {
                return;
            }
            if (OeGui.StartWindow("Moves " + mName, 200, 60 + 25 * _mArrayMoves.Count, false, true, mFirstWindowPosition.x, mFirstWindowPosition.y))
            {
                return;
            }
            OeGui.Label("Moves picked: " + mTotalMovesCounter, 0, 0);
            for (int i = 0; i < _mArrayMoves.Count; i++)
            {
                string text = (i == FORCED_MOVE ? "> " : "") + i + " " + _mArrayMoves[i];
                if (OeGui.Button(text, 0, 25 + 25 * i, 180, 20))
                {
                    FORCED_MOVE = (FORCED_MOVE == i) ? -1 : i;
                }
            }
            OeGui.EndWindow();
        }
    }
}
