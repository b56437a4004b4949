namespace AlreNo.Utils
{
    /// <summary>
    /// The numbers 0 to count - 1 in an order that GenerateNewSpots shuffles, so each spot is
    /// visited once per round.
    /// </summary>
    public class OeRandomSpots
    {
        public int[] mArray;

        public OeRandomSpots(int count)
        {
            mArray = new int[count];
            Reset();
        }

        /// <summary>
        /// Puts the spots back in order.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < mArray.Length; i++)
            {
                mArray[i] = i;
            }
        }

        /// <summary>
        /// Shuffles the spots with the given random, so a seeded random gives the same order.
        /// </summary>
        public void GenerateNewSpots(OeRandom random)
        {
            Reset();
            for (int i = mArray.Length - 1; i > 0; i--)
            {
                int j = random.NextInt(i + 1);
                int temp = mArray[i];
                mArray[i] = mArray[j];
                mArray[j] = temp;
            }
        }
    }
}
