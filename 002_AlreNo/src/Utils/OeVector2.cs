using System;

namespace AlreNo.Utils
{
    /// <summary>
    /// A mutable two-component float vector.
    /// </summary>
    public class OeVector2
    {
        public float x;
        public float y;

        public OeVector2()
        {
        }

        public OeVector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public void Reset()
        {
            x = 0;
            y = 0;
        }

        public void CopyFrom(OeVector2 other)
        {
            x = other.x;
            y = other.y;
        }

        public bool IsZero()
        {
            return x == 0 && y == 0;
        }

        public bool IsNegativeOne()
        {
            return x == -1 && y == -1;
        }

        public float Length()
        {
            return (float)Math.Sqrt(x * x + y * y);
        }

        /// <summary>
        /// Scales to length 1; a zero vector stays zero.
        /// </summary>
        public void Normalize()
        {
            NormalizeTo(this);
        }

        /// <summary>
        /// Writes this vector scaled to length 1 into target and leaves this one unchanged.
        /// </summary>
        public void NormalizeTo(OeVector2 target)
        {
            float length = Length();
            if (length == 0)
            {
                target.Reset();
                return;
            }
            target.x = x / length;
            target.y = y / length;
        }

        /// <summary>
        /// Multiplies each component by the matching component of other.
        /// </summary>
        public void Mul(OeVector2 other)
        {
            x *= other.x;
            y *= other.y;
        }

        /// <summary>
        /// Radian angle of the vector, as OeThing.Get_VectorToAngle gives it: 0 points right.
        /// </summary>
        public double GetAngle()
        {
            return Math.Atan2(y, x);
        }
    }
}
