using AlreNo.Globals;

namespace AlreNo.Utils
{
    /// <summary>
    /// A rectangle kept as two corner points, as camera volumes are stored. A point of (-1, -1)
    /// is not set.
    /// </summary>
    public class OePointRectangle
    {
        private const int POINT_SIZE = 4;

        public OePoint mPointOne;
        public OePoint mPointTwo;

        private OeRectangle _mRectangle;

        /// <summary>
        /// With isNegativeOne both points start unset, otherwise at (0, 0).
        /// </summary>
        public OePointRectangle(bool isNegativeOne)
        {
            mPointOne = new OePoint();
            mPointTwo = new OePoint();
            _mRectangle = new OeRectangle();
            if (isNegativeOne)
            {
                SetToNegativeOne();
            }
        }

        public void SetToNegativeOne()
        {
            mPointOne.Set(-1, -1);
            mPointTwo.Set(-1, -1);
        }

        /// <summary>
        /// True while either point is unset.
        /// </summary>
        public bool IsNegativeOne()
        {
            return mPointOne.IsNegativeOne() || mPointTwo.IsNegativeOne();
        }

        public void Add(int x, int y)
        {
            mPointOne.Add(x, y);
            mPointTwo.Add(x, y);
        }

        /// <summary>
        /// The rectangle spanned by the two points, in either order. The same instance is
        /// returned on every call, so its values last only until the next call.
        /// </summary>
        public OeRectangle GetRectangle()
        {
            _mRectangle.x = OeMath.Min(mPointOne.x, mPointTwo.x);
            _mRectangle.y = OeMath.Min(mPointOne.y, mPointTwo.y);
            _mRectangle.width = OeMath.Abs(mPointTwo.x - mPointOne.x);
            _mRectangle.height = OeMath.Abs(mPointTwo.y - mPointOne.y);
            return _mRectangle;
        }

        public void Write(OeTextWriter writer)
        {
            mPointOne.Write(writer);
            mPointTwo.Write(writer);
        }

        public void Read(OeTextReader reader)
        {
            mPointOne.Read(reader);
            mPointTwo.Read(reader);
        }

        /// <summary>
        /// Draws the area, filled or as an outline, and a small square on each point in its own
        /// colour. Nothing is drawn while a point is unset.
        /// </summary>
        public void Draw(OeSpriteBatch spriteBatch, OeColor color, OeColor colorPointOne, OeColor colorPointTwo, bool isFilled)
        {
            if (IsNegativeOne())
            {
                return;
            }
            OeRectangle rect = GetRectangle();
            if (isFilled)
            {
                OeDrawTool.DrawRectangle(spriteBatch, color, 1f, rect.x, rect.y, rect.width, rect.height, 0f, false);
            }
            else
            {
                OeDrawTool.DrawRectangleHollow(spriteBatch, color, 1f, rect.x, rect.y, rect.width, rect.height, 0f, false, 2);
            }
            OeDrawTool.DrawRectangle(spriteBatch, colorPointOne, 1f, mPointOne.x, mPointOne.y, POINT_SIZE, POINT_SIZE, 0f, true);
            OeDrawTool.DrawRectangle(spriteBatch, colorPointTwo, 1f, mPointTwo.x, mPointTwo.y, POINT_SIZE, POINT_SIZE, 0f, true);
        }
    }
}
