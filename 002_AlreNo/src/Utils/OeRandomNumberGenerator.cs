using System;
using AlreNo.Globals;

namespace AlreNo.Utils
{
    /// <summary>
    /// The state is held in UInt64 words, but every stored word is masked to 32 bits, so the
    /// outputs follow the 32 bit Mersenne Twister.
    /// </summary>
    class OeRandomNumberGenerator
    {
        public UInt64 mSeed;
        public UInt64[] mt;
        public UInt64 mti;

        /* Period parameters */
        public const UInt64 N = 624;
        public const UInt64 M = 397;
        public const UInt64 MATRIX_A = 0x9908b0dfUL;	/* constant vector a */
        public const UInt64 UPPER_MASK = 0x80000000UL; /* most significant w-r bits */
        public const UInt64 LOWER_MASK = 0x7fffffffUL; /* least significant r bits */

        public OeRandomNumberGenerator()
        {
            // mt has N = 624 entries; Reset marks it unseeded so that the first draw seeds it with
            // 5489.
            mt = new UInt64[N];
            Reset();
        }

        /* clears mt[N] */
        void Reset()
        {
            for (int i = 0; i < mt.Length; i++)
                mt[i] = 0;
            /* mti==N+1 means mt[N] is not initialized */
            mti = N + 1;
        }

        /* initializes mt[N] with a seed */
        public void InitGenrand(UInt64 s)
        {
            mSeed = s;
            Reset();
            // Only the low 32 bits of the seed are used, so seeds that differ only above bit 31
            // give the same sequence; mSeed still keeps the full value.
            mt[0] = s & 0xffffffffUL;
            for (mti = 1; mti < N; mti++)
            {
                // The product can go above 32 bits; the unchecked ulong multiplication wraps, and
                // the mask below keeps the low 32 bits, as the 32 bit algorithm needs.
                mt[mti] = (1812433253UL * (mt[mti - 1] ^ (mt[mti - 1] >> 30)) + mti);
                /* See Knuth TAOCP Vol2. 3rd Ed. P.106 for multiplier. */
                /* In the previous versions, MSBs of the seed affect   */
                /* only MSBs of the array mt[].                        */
                /* for >32 bit machines */
                mt[mti] &= 0xffffffffUL;
            }
        }

        /* initialize by an array with array-length */
        public void InitByArray(ulong[] init_key, UInt64 key_length)
        {
            /* init_key is the array for initializing keys */
            /* key_length is its length */
            InitGenrand(19650218UL);
            UInt64 i = 1;
            UInt64 j = 0;
            // The loop runs max(624, key_length) times, so every key word is mixed in at least
            // once and every state word is touched.
            var k = N > key_length ? N : key_length;
            for (; k > 0; k--)
            {
                // init_key must hold at least key_length entries; a key_length of 0 throws on the
                // first read of init_key[0].
                mt[i] = (mt[i] ^ ((mt[i - 1] ^ (mt[i - 1] >> 30)) * 1664525UL))
                  + init_key[j] + j; /* non linear */
                mt[i] &= 0xffffffffUL; /* for WORDSIZE > 32 machines */
                i++;
                j++;
                if (i >= N)
                {
                    // When i wraps, the last word is carried into mt[0] so that the next step at i
                    // = 1 chains from it.
                    mt[0] = mt[N - 1];
                    i = 1;
                }
                if (j >= key_length) j = 0;
            }
            for (k = N - 1; k > 0; k--)
            {
                mt[i] = (mt[i] ^ ((mt[i - 1] ^ (mt[i - 1] >> 30)) * 1566083941UL))
                  - i; /* non linear */
                mt[i] &= 0xffffffffUL; /* for WORDSIZE > 32 machines */
                i++;
                if (i >= N)
                {
                    mt[0] = mt[N - 1];
                    i = 1;
                }
            }

            // Setting the top bit stops the state from being all zero, which would make the
            // generator give only zeros.
            mt[0] = 0x80000000UL; /* MSB is 1; assuring non-zero initial array */
        }

        /* generates a random number on [0,0xffffffff]-interval */
        public UInt64 GenrandInt32()
        {
            UInt64 y;
            // This two entry table picks 0 or MATRIX_A from the low bit of y, so the twist needs
            // no branch.
            UInt64[] mag01 = new UInt64[2] { 0x0, MATRIX_A };
            /* mag01[x] = x * MATRIX_A  for x=0,1 */

            if (mti >= N)
            { /* generate N words at one time */
                // mti equals N + 1 only after Reset with no seed, so an unseeded generator behaves
                // as if seeded with 5489.
                if (mti == N + 1)   /* if init_genrand() has not been called, */
                    InitGenrand(5489UL); /* a default initial seed is used */

                UInt64 kk = 0;
                // The first 227 (N - M) words read ahead to mt[kk + 397]; the next loop wraps back
                // by N - M so the index stays inside the array.
                for (; kk < N - M; kk++)
                {
                    y = (mt[kk] & UPPER_MASK) | (mt[kk + 1UL] & LOWER_MASK);
                    mt[kk] = mt[kk + M] ^ (y >> 1) ^ mag01[y & 0x1UL];
                }
                for (; kk < N - 1; kk++)
                {
                    y = (mt[kk] & UPPER_MASK) | (mt[kk + 1UL] & LOWER_MASK);
                    mt[kk] = mt[kk - (N - M)] ^ (y >> 1) ^ mag01[y & 0x1UL];
                }
                y = (mt[N - 1] & UPPER_MASK) | (mt[0] & LOWER_MASK);
                mt[N - 1] = mt[M - 1] ^ (y >> 1) ^ mag01[y & 0x1UL];

                mti = 0;
            }

            // mti counts up to N, and the next call after that runs the twist again.
            y = mt[mti++];

            /* Tempering */
            y ^= (y >> 11);
            // Masks are 32 bit, and y is below 2^32 before the shifts, so the result stays in [0,
            // 0xffffffff].
            y ^= (y << 7) & 0x9d2c5680UL;
            y ^= (y << 15) & 0xefc60000UL;
            y ^= (y >> 18);

            return y;
        }

        /* generates a random number on [0,0x7fffffff]-interval */
        public Int64 GenrandInt31()
        {
            // The input is below 2^32, so the cast to Int64 is never negative, and the shift gives
            // [0, 0x7fffffff].
            return ((Int64)GenrandInt32() >> 1);
        }

        /* generates a random number on [0,1]-real-interval */
        public double GenrandReal1()
        {
            return GenrandInt32() * (1.0 / 4294967295.0);
            /* divided by 2^32-1 */
        }

        /* generates a random number on [0,1)-real-interval */
        public double GenrandReal2()
        {
            return GenrandInt32() * (1.0 / 4294967296.0);
            /* divided by 2^32 */
        }

        /* generates a random number on (0,1)-real-interval */
        public double GenrandReal3()
        {
            return (((double)GenrandInt32()) + 0.5) * (1.0 / 4294967296.0);
            /* divided by 2^32 */
        }

        /* generates a random number on [0,1) with 53-bit resolution*/
        public double GenrandRes53()
        {
            UInt64 a = GenrandInt32() >> 5, b = GenrandInt32() >> 6;
            // This joins 27 bits (a) and 26 bits (b) into 53 bits and divides by 2^53; for example
            // a = 2^27 - 1 and b = 2^26 - 1 give (2^53 - 1) / 2^53, just below 1.
            return (a * 67108864.0 + b) * (1.0 / 9007199254740992.0);
        }
    }
}
