// Stand-in for the Steamworks API of Steam, a store and platform service: achievements and
// leaderboards, held in memory for the life of the process.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public enum ELeaderboardSortMethod
    {
        k_ELeaderboardSortMethodAscending,
        k_ELeaderboardSortMethodDescending
    }

    public enum ELeaderboardDisplayType
    {
        k_ELeaderboardDisplayTypeNumeric,
        k_ELeaderboardDisplayTypeTimeMilliSeconds
    }

    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodKeepBest
    }

    public enum ELeaderboardDataRequest
    {
        k_ELeaderboardDataRequestGlobal,
        k_ELeaderboardDataRequestGlobalAroundUser,
        k_ELeaderboardDataRequestFriends
    }

    public struct LeaderboardFindResult_t
    {
        public ulong m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public byte m_bSuccess;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public ulong m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
    }

    public static class SteamUserStats
    {
        /// <summary>
        /// One board: its sort order and the score of each user on it.
        /// </summary>
        class Leaderboard
        {
            public string mName;
            public bool mIsAscending;
            public Dictionary<ulong, int> mScores = new Dictionary<ulong, int>();
        }

        static HashSet<string> _mAchievements = new HashSet<string>();
        // A leaderboard handle is its index + 1, and so is a handle of downloaded entries.
        static List<Leaderboard> _mLeaderboards = new List<Leaderboard>();
        static List<LeaderboardEntry_t[]> _mDownloads = new List<LeaderboardEntry_t[]>();

        public static void SetAchievement(string pchName)
        {
            _mAchievements.Add(pchName);
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = _mAchievements.Contains(pchName);
            return true;
        }

        /// <summary>
        /// Achievements are kept as soon as they are set, so there is nothing left to commit.
        /// </summary>
        public static void StoreStats()
        {
        }

        /// <summary>
        /// There are no stats besides achievements, which are cleared when bAchievementsToo is
        /// true.
        /// </summary>
        public static void ResetAllStats(bool bAchievementsToo)
        {
            if (bAchievementsToo)
            {
                _mAchievements.Clear();
            }
        }

        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            return PostFindResult(_mLeaderboards.FindIndex(board => board.mName == pchLeaderboardName));
        }

        /// <summary>
        /// The sort method applies only to a new board. The display type only affects how Steam
        /// shows scores, so it is not kept.
        /// </summary>
        public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
        {
            int index = _mLeaderboards.FindIndex(board => board.mName == pchLeaderboardName);
            if (index < 0)
            {
                Leaderboard board = new Leaderboard();
                board.mName = pchLeaderboardName;
                board.mIsAscending = eLeaderboardSortMethod == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending;
                _mLeaderboards.Add(board);
                index = _mLeaderboards.Count - 1;
            }
            return PostFindResult(index);
        }

        static SteamAPICall_t PostFindResult(int index)
        {
            LeaderboardFindResult_t result = new LeaderboardFindResult_t();
            if (index >= 0)
            {
                result.m_hSteamLeaderboard = (ulong) index + 1;
                result.m_bLeaderboardFound = 1;
            }
            return SteamAPI.PostCallResult(result);
        }

        /// <summary>
        /// Keeps the local user's new score only if it beats the stored one in the board's sort
        /// order. Score details are not kept.
        /// </summary>
        public static SteamAPICall_t UploadLeaderboardScore(ulong hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            Leaderboard board = _mLeaderboards[(int) hSteamLeaderboard - 1];
            ulong user = SteamUser.GetSteamID().m_SteamID;
            int best;
            if (!board.mScores.TryGetValue(user, out best) || (board.mIsAscending ? nScore < best : nScore > best))
            {
                board.mScores[user] = nScore;
            }
            LeaderboardScoreUploaded_t result = new LeaderboardScoreUploaded_t();
            result.m_bSuccess = 1;
            return SteamAPI.PostCallResult(result);
        }

        /// <summary>
        /// Global takes ranks nRangeStart to nRangeEnd (1-based). Around-user takes the rows at
        /// the offsets nRangeStart to nRangeEnd from the user's row, and none if the user has no
        /// score. Friends does the same over the rows of the user and their friends, who here are
        /// none. Rows keep their global rank; ranges are cut at the board's ends.
        /// </summary>
        public static SteamAPICall_t DownloadLeaderboardEntries(ulong hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            Leaderboard board = _mLeaderboards[(int) hSteamLeaderboard - 1];
            List<LeaderboardEntry_t> rows = new List<LeaderboardEntry_t>();
            foreach (KeyValuePair<ulong, int> score in board.mScores)
            {
                LeaderboardEntry_t entry = new LeaderboardEntry_t();
                entry.m_steamIDUser = new CSteamID(score.Key);
                entry.m_nScore = score.Value;
                rows.Add(entry);
            }
            rows.Sort((a, b) => board.mIsAscending ? a.m_nScore.CompareTo(b.m_nScore) : b.m_nScore.CompareTo(a.m_nScore));
            LeaderboardEntry_t[] ranked = rows.ToArray();
            for (int i = 0; i < ranked.Length; i++)
            {
                ranked[i].m_nGlobalRank = i + 1;
            }

            CSteamID user = SteamUser.GetSteamID();
            rows = new List<LeaderboardEntry_t>(ranked);
            int first = nRangeStart - 1;
            int last = nRangeEnd - 1;
            if (eLeaderboardDataRequest != ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal)
            {
                if (eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends)
                {
                    rows = rows.FindAll(entry => entry.m_steamIDUser == user);
                }
                int own = rows.FindIndex(entry => entry.m_steamIDUser == user);
                first = own < 0 ? rows.Count : own + nRangeStart;
                last = own + nRangeEnd;
            }

            List<LeaderboardEntry_t> download = new List<LeaderboardEntry_t>();
            for (int i = Math.Max(first, 0); i <= last && i < rows.Count; i++)
            {
                download.Add(rows[i]);
            }
            _mDownloads.Add(download.ToArray());

            LeaderboardScoresDownloaded_t result = new LeaderboardScoresDownloaded_t();
            result.m_hSteamLeaderboardEntries = (ulong) _mDownloads.Count;
            result.m_cEntryCount = download.Count;
            return SteamAPI.PostCallResult(result);
        }

        /// <summary>
        /// Score details are not kept, so pDetails is left untouched.
        /// </summary>
        public static void GetDownloadedLeaderboardEntry(ulong hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            pLeaderboardEntry = _mDownloads[(int) hSteamLeaderboardEntries - 1][index];
        }
    }
}
