namespace AlreNo.Utils
{
    /// <summary>
    /// A mutable float rectangle: x and y are the top-left corner.
    /// </summary>
    public class OeRectangleF
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public void Reset()
        {
            x = 0;
            y = 0;
            width = 0;
            height = 0;
        }
    }
}
