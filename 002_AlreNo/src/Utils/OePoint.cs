namespace AlreNo.Utils
{
    /// <summary>
    /// A mutable int point, also used as a direction: x and y of -1, 0 or 1, with y growing
    /// downwards, so up is (0, -1).
    /// </summary>
    public class OePoint
    {
        // The eight directions clockwise from up. GetDegree is the index times 45.
        private static readonly int[] _mClockwiseX = { 0, 1, 1, 1, 0, -1, -1, -1 };
        private static readonly int[] _mClockwiseY = { -1, -1, 0, 1, 1, 1, 0, -1 };

        // Four-way and eight-way ints as OeThing.THING_DIRECTION_* numbers them: up, right,
        // down, left, then up-right, down-right, down-left, up-left.
        private static readonly int[] _mWayX = { 0, 1, 0, -1, 1, 1, -1, -1 };
        private static readonly int[] _mWayY = { -1, 0, 1, 0, -1, 1, 1, -1 };

        public int x;
        public int y;

        public OePoint()
        {
        }

        public OePoint(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public void Reset()
        {
            x = 0;
            y = 0;
        }

        public void Set(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public void Add(int x, int y)
        {
            this.x += x;
            this.y += y;
        }

        public void CopyFrom(OePoint other)
        {
            x = other.x;
            y = other.y;
        }

        public void CopyTo(OePoint other)
        {
            other.x = x;
            other.y = y;
        }

        public OePoint GetClone()
        {
            return new OePoint(x, y);
        }

        public bool IsEqualTo(OePoint other)
        {
            return x == other.x && y == other.y;
        }

        public bool IsZero()
        {
            return x == 0 && y == 0;
        }

        public bool IsNegativeOne()
        {
            return x == -1 && y == -1;
        }

        public void Write(OeTextWriter writer)
        {
            writer.WriteInt(x);
            writer.WriteInt(y);
        }

        public void Read(OeTextReader reader)
        {
            x = reader.ReadInt();
            y = reader.ReadInt();
        }

        public bool IsUp()
        {
            return x == 0 && y == -1;
        }

        public bool IsUpRight()
        {
            return x == 1 && y == -1;
        }

        public bool IsRight()
        {
            return x == 1 && y == 0;
        }

        public bool IsDownRight()
        {
            return x == 1 && y == 1;
        }

        public bool IsDown()
        {
            return x == 0 && y == 1;
        }

        public bool IsDownLeft()
        {
            return x == -1 && y == 1;
        }

        public bool IsLeft()
        {
            return x == -1 && y == 0;
        }

        public bool IsUpLeft()
        {
            return x == -1 && y == -1;
        }

        public bool IsDiagonal()
        {
            return x != 0 && y != 0;
        }

        /// <summary>
        /// Points the other way: (1, -1) becomes (-1, 1).
        /// </summary>
        public void Reverse()
        {
            x = -x;
            y = -y;
        }

        public void SetUp()
        {
            Set(0, -1);
        }

        public void SetRight()
        {
            Set(1, 0);
        }

        /// <summary>
        /// 0 up, 1 right, 2 down, 3 left.
        /// </summary>
        public void SetDirectionFromFourWayInt(int direction)
        {
            Set(_mWayX[direction], _mWayY[direction]);
        }

        /// <summary>
        /// 0 to 3 as SetDirectionFromFourWayInt, then 4 up-right, 5 down-right, 6 down-left, 7
        /// up-left.
        /// </summary>
        public void SetDirectionFromEightWayInt(int direction)
        {
            Set(_mWayX[direction], _mWayY[direction]);
        }

        /// <summary>
        /// 0 up, 1 right, 2 down, 3 left; -1 for any other direction.
        /// </summary>
        public int GetFourWayInt()
        {
            for (int i = 0; i < 4; i++)
            {
                if (x == _mWayX[i] && y == _mWayY[i])
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Degrees clockwise from up: up 0, right 90, down 180, left 270. Zero gives 0.
        /// </summary>
        public int GetDegree()
        {
            int index = GetClockwiseIndex();
            return index == -1 ? 0 : index * 45;
        }

        /// <summary>
        /// Turns by 45 degrees per step; negative steps turn anticlockwise. Zero stays zero.
        /// </summary>
        public void RotateClockwise(int steps)
        {
            int index = GetClockwiseIndex();
            if (index == -1)
            {
                return;
            }
            index = ((index + steps) % 8 + 8) % 8;
            Set(_mClockwiseX[index], _mClockwiseY[index]);
        }

        private int GetClockwiseIndex()
        {
            int signX = x > 0 ? 1 : (x < 0 ? -1 : 0);
            int signY = y > 0 ? 1 : (y < 0 ? -1 : 0);
            for (int i = 0; i < 8; i++)
            {
                if (signX == _mClockwiseX[i] && signY == _mClockwiseY[i])
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
