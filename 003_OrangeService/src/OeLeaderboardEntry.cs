/*
 * Holds one downloaded leaderboard row: rank, score, display name and whether it is the local
 * player.
 */
namespace OrangeService
{
    public class OeLeaderboardEntry
    {
        public int mGlobalRank;
        public int mScore;
        public bool mIsCurrentUser;
        public string mName;

        public OeLeaderboardEntry()
        {
        }
    }
}
