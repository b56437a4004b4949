using System;

namespace AlreNo.Utils
{
    /// <summary>
    /// Random numbers from the Mersenne Twister, so that one seed always gives the same run.
    /// Before SetSeed the generator's default seed is used.
    /// </summary>
    public class OeRandom
    {
        private OeRandomNumberGenerator _mGenerator;

        public OeRandom()
        {
            _mGenerator = new OeRandomNumberGenerator();
        }

        public OeRandom(ulong seed) : this()
        {
            _mGenerator.InitGenrand(seed);
        }

        public void SetSeed(long seed)
        {
            _mGenerator.InitGenrand((ulong)seed);
        }

        /// <summary>
        /// From 0 up to but not including max.
        /// </summary>
        public int NextInt(int max)
        {
            return (int)(_mGenerator.GenrandReal2() * max);
        }

        /// <summary>
        /// From 0 up to but not including 1.
        /// </summary>
        public float NextFloat()
        {
            // 24 random bits fill a float's mantissa exactly, so the result never rounds up to 1.
            return (_mGenerator.GenrandInt32() >> 8) * (1f / 16777216f);
        }

        public bool NextBoolean()
        {
            return (_mGenerator.GenrandInt32() >> 31) == 1;
        }
    }
}
