namespace AlreNo.Utils
{
    /// <summary>
    /// A mutable int rectangle: x and y are the top-left corner. It covers x up to but not
    /// including x + width, so GetRight and GetBottom are the first column and row outside it.
    /// Intersects and Contains exclude the edges: rectangles that only touch do not intersect,
    /// and a point on an edge is not contained.
    /// </summary>
    public class OeRectangle
    {
        public int x;
        public int y;
        public int width;
        public int height;

        public OeRectangle()
        {
        }

        public OeRectangle(int x, int y, int width, int height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public void Reset()
        {
            x = 0;
            y = 0;
            width = 0;
            height = 0;
        }

        /// <summary>
        /// True when all four fields are zero, as Reset leaves them.
        /// </summary>
        public bool IsZero()
        {
            return x == 0 && y == 0 && width == 0 && height == 0;
        }

        public bool AreEqual(OeRectangle other)
        {
            return x == other.x && y == other.y && width == other.width && height == other.height;
        }

        public int GetLeft()
        {
            return x;
        }

        public int GetTop()
        {
            return y;
        }

        public int GetRight()
        {
            return x + width;
        }

        public int GetBottom()
        {
            return y + height;
        }

        public int GetCenterX()
        {
            return x + width / 2;
        }

        public int GetCenterY()
        {
            return y + height / 2;
        }

        /// <summary>
        /// Multiplies the position and/or the size by amount; keepCenter then moves the
        /// rectangle back to its old centre.
        /// </summary>
        public void Mul(float amount, bool mulPosition, bool mulSize, bool keepCenter)
        {
            int centerX = GetCenterX();
            int centerY = GetCenterY();
            if (mulPosition)
            {
                x = (int)(x * amount);
                y = (int)(y * amount);
            }
            if (mulSize)
            {
                width = (int)(width * amount);
                height = (int)(height * amount);
            }
            if (keepCenter)
            {
                x = centerX - width / 2;
                y = centerY - height / 2;
            }
        }

        public bool Intersects(OeRectangle other)
        {
            return Intersects(x, y, width, height, other.x, other.y, other.width, other.height);
        }

        public static bool Intersects(OeRectangle rect, int x, int y, int width, int height)
        {
            return Intersects(rect.x, rect.y, rect.width, rect.height, x, y, width, height);
        }

        /// <summary>
        /// True when the two rectangles share at least one unit; touching edges do not count.
        /// </summary>
        public static bool Intersects(int x1, int y1, int width1, int height1, int x2, int y2, int width2, int height2)
        {
            return x1 < x2 + width2 && x2 < x1 + width1 && y1 < y2 + height2 && y2 < y1 + height1;
        }

        public bool Contains(int pointX, int pointY)
        {
            return Contains(x, y, width, height, pointX, pointY);
        }

        public static bool Contains(OeRectangle rect, int pointX, int pointY)
        {
            return Contains(rect.x, rect.y, rect.width, rect.height, pointX, pointY);
        }

        /// <summary>
        /// True only for points strictly inside; a point on any edge is outside.
        /// </summary>
        public static bool Contains(int x, int y, int width, int height, int pointX, int pointY)
        {
            return pointX > x && pointX < x + width && pointY > y && pointY < y + height;
        }

        /// <summary>
        /// As Contains, but the left and top edges count as inside.
        /// </summary>
        public static bool ContainsInclusiveUpperLeft(int x, int y, int width, int height, int pointX, int pointY)
        {
            return pointX >= x && pointX < x + width && pointY >= y && pointY < y + height;
        }
    }
}
