using System;

namespace AlreNo.Utils
{
    /// <summary>
    /// Maths helpers with float and int overloads, so callers need fewer casts.
    /// </summary>
    public static class OeMath
    {
        private const float DEGREES_TO_RADIANS = (float)(Math.PI / 180.0);
        private const float RADIANS_TO_DEGREES = (float)(180.0 / Math.PI);

        public static int Abs(int value)
        {
            return Math.Abs(value);
        }

        public static float Abs(float value)
        {
            return Math.Abs(value);
        }

        public static int Min(int a, int b)
        {
            return Math.Min(a, b);
        }

        public static float Min(float a, float b)
        {
            return Math.Min(a, b);
        }

        public static double Min(double a, double b)
        {
            return Math.Min(a, b);
        }

        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }

        public static float Max(float a, float b)
        {
            return Math.Max(a, b);
        }

        public static double Max(double a, double b)
        {
            return Math.Max(a, b);
        }

        /// <summary>
        /// Clamps value to the range -limit to limit.
        /// </summary>
        public static float MinMax(float value, float limit)
        {
            return Math.Max(-limit, Math.Min(value, limit));
        }

        /// <summary>
        /// -1, 0 or 1.
        /// </summary>
        public static int Signum(float value)
        {
            return Math.Sign(value);
        }

        /// <summary>
        /// Nearest int; halves round away from zero.
        /// </summary>
        public static int Round(float value)
        {
            return (int)Math.Round(value, MidpointRounding.AwayFromZero);
        }

        public static float RoundToTenths(float value)
        {
            return (float)Math.Round(value * 10f, MidpointRounding.AwayFromZero) / 10f;
        }

        public static float RoundToHundredths(float value)
        {
            return (float)Math.Round(value * 100f, MidpointRounding.AwayFromZero) / 100f;
        }

        public static double Floor(double value)
        {
            return Math.Floor(value);
        }

        public static double Ceil(double value)
        {
            return Math.Ceiling(value);
        }

        public static double Pow(double value, double power)
        {
            return Math.Pow(value, power);
        }

        public static double Sqrt(double value)
        {
            return Math.Sqrt(value);
        }

        public static double Sin(double radians)
        {
            return Math.Sin(radians);
        }

        public static double Cos(double radians)
        {
            return Math.Cos(radians);
        }

        public static double Atan2(double y, double x)
        {
            return Math.Atan2(y, x);
        }

        public static float ToRadians(float degrees)
        {
            return degrees * DEGREES_TO_RADIANS;
        }

        public static float ToDegrees(float radians)
        {
            return radians * RADIANS_TO_DEGREES;
        }

        /// <summary>
        /// Slope of the line through the two points; a vertical line gives infinity.
        /// </summary>
        public static float GetSlope(float x1, float y1, float x2, float y2)
        {
            return (y2 - y1) / (x2 - x1);
        }

        /// <summary>
        /// Where the line through the point with the given slope crosses x = 0.
        /// </summary>
        public static float GetIntercept(float x, float y, float slope)
        {
            return y - slope * x;
        }

        public static float GetLineDistance(float x1, float y1, float x2, float y2)
        {
            float dx = x2 - x1;
            float dy = y2 - y1;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// A new vector holding (x, y) turned by degrees, clockwise on screen as sprites turn.
        /// </summary>
        public static OeVector2 ReturnRotatedOrangeVector2(float x, float y, float degrees)
        {
            double radians = ToRadians(degrees);
            double cos = Math.Cos(radians);
            double sin = Math.Sin(radians);
            return new OeVector2((float)(x * cos - y * sin), (float)(x * sin + y * cos));
        }
    }
}
