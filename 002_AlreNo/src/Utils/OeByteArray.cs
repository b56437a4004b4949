/*
 * Packs booleans into an int one bit at a time, lowest bit first, and reads single bits back from
 * it.
 */
namespace AlreNo.Utils
{
    public class OeByteArray
    {
        private int _mValue;
        private int _mPosition;

        public OeByteArray()
        {
            _mValue = 0;
            _mPosition = 0;
        }

        public OeByteArray(byte value)
        {
            _mValue = value;
            _mPosition = 0;
        }

        public int GetValue()
        {
            return _mValue;
        }

        public bool GetBit(int position)
        {
            return GetBit(_mValue, position);
        }
        
        public static bool GetBit(int value, int position)
        {
            // Masks out the bit and shifts it down, so the comparison sees 0 or 1.
            return ((value & (1 << position)) >> position) == 1;
        }

        public void AddBit(bool boolValue)
        {
            _mValue = AddBit(_mValue, boolValue, _mPosition);
            _mPosition = _mPosition + 1;
        }

        /// <summary>
        /// Adds 1 &lt;&lt; position when true. From zero, AddBit(true), AddBit(false), AddBit(true)
        /// gives 1, then 1, then 5.
        /// </summary>
        public static int AddBit(int value, bool boolValue, int position)
        {
            if (boolValue)
            {
                value += 1 << position;
            }

            return value;
        }

    }
}
