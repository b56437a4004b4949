/*
 * Checks that OeService.CreateService returns the Steam service only when SteamAPI reports Steam
 * running, and otherwise the dummy. It then drives leaderboards, lobbies and achievements through
 * the service. Each test gets a new temp working directory from the constructor, and Dispose shuts
 * SteamAPI down and restores everything, so later tests start without Steam. Results arrive only
 * when Update is called, so tests call RunFrames between making a request and checking it. The
 * "cwd" collection makes xUnit run these tests serially with other classes that change the current
 * directory.
 */
using System;
using System.IO;
using OrangeService;
using Steamworks;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs OeServiceSteam on the Steamworks stand-in, in a temp folder holding steam_appid.txt.
    /// </summary>
    [Collection("cwd")]
    public class OeServiceSteamTests : IDisposable
    {
        string _mOldDir;
        string _mDir;

        public OeServiceSteamTests()
        {
            // Discards the service's log output for these tests.
            OeService.LogMessage = delegate (string message) { };
            _mOldDir = Directory.GetCurrentDirectory();
            _mDir = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(_mDir, "steam_appid.txt"), "0");
            Directory.SetCurrentDirectory(_mDir);
        }

        public void Dispose()
        {
            // Clearing IsSteamRunning makes the next CreateService return the dummy unless a test
            // sets it again.
            SteamAPI.Shutdown();
            SteamAPI.IsSteamRunning = false;
            // The old directory is restored before the temp folder is deleted, so the process is
            // no longer inside it.
            Directory.SetCurrentDirectory(_mOldDir);
            Directory.Delete(_mDir, true);
        }

        static OeService StartSteam(bool resetAchievements)
        {
            // Must be set before CreateService; without it the dummy comes back, as
            // WithoutSteamRunningCreateServiceReturnsDummy shows.
            SteamAPI.IsSteamRunning = true;
            OeService service = OeService.CreateService(false, true, resetAchievements);
            Assert.IsType<OeServiceSteam>(service);
            return service;
        }

        /// <summary>
        /// Each call result is handed out on the frame after its call.
        /// </summary>
        static void RunFrames(OeService service)
        {
            // Three updates of 0.05 seconds each, which is more than the one frame a single call
            // result needs.
            for (int i = 0; i < 3; i++)
            {
                service.Update(0.05d);
            }
        }

        [Fact]
        public void WithoutSteamRunningCreateServiceReturnsDummy()
        {
            OeService service = OeService.CreateService(false, true, false);
            Assert.IsType<OeServiceDummy>(service);
        }

        [Fact]
        public void BestScoreIsSentThenRetrievedWithRank()
        {
            OeService service = StartSteam(false);
            // A fresh board name per run keeps scores from earlier runs out of the ranking.
            string board = "ARCADE_SCORE_" + Guid.NewGuid().ToString("N");

            service.UpdateScoreKeepBest(board, 500, false, false);
            // Right after the call, before any Update, the status is still sending.
            Assert.Equal(OeService.LEADERBOARD_SEND_STATUS_SENDING, service.CheckLeaderboardSendStatus(true));
            RunFrames(service);
            Assert.Equal(OeService.LEADERBOARD_SEND_STATUS_SENT, service.CheckLeaderboardSendStatus(true));
            // 300 is below the kept 500, so the later retrievals still see 500.
            service.UpdateScoreKeepBest(board, 300, false, false);
            RunFrames(service);

            service.RetrieveLeaderboardEntries(board, OeService.LEADERBOARD_SCOPE_GLOBAL, 1, 11);
            Assert.False(service.IsLeaderboardReady());
            RunFrames(service);
            OeLeaderboardEntry entry = Assert.Single(service.GetLeaderboardEntries());
            Assert.Equal(1, entry.mGlobalRank);
            Assert.Equal(500, entry.mScore);
            Assert.True(entry.mIsCurrentUser);

            // A user-centred range still yields only this user's entry on a board with one score.
            service.RetrieveLeaderboardEntries(board, OeService.LEADERBOARD_SCOPE_USER, -4, 6);
            RunFrames(service);
            Assert.Equal(500, Assert.Single(service.GetLeaderboardEntries()).mScore);
            Assert.False(service.IsLeaderboardRetrievalInProgress());
        }

        [Fact]
        public void MissingBoardEndsRetrievalWithNoEntries()
        {
            OeService service = StartSteam(false);
            service.RetrieveLeaderboardEntries("NO_BOARD_" + Guid.NewGuid().ToString("N"), OeService.LEADERBOARD_SCOPE_GLOBAL, 1, 11);
            RunFrames(service);
            Assert.False(service.IsLeaderboardRetrievalInProgress());
            Assert.Empty(service.GetLeaderboardEntries());
        }

        [Fact]
        public void LobbyUserNamesAreTheMembersNames()
        {
            SteamAPI.IsSteamRunning = true;
            OeService service = OeService.CreateService(false, false, false);
            service.CreateLobby();
            RunFrames(service);
            Assert.True(service.IsInLobby());
            // Each member name is followed by a comma, so a lobby with only its creator gives that
            // one name and a comma.
            Assert.Equal(Environment.UserName + ",", service.GetLobbyUserNames());
            service.LeaveLobby();
        }

        [Fact]
        public void SetAchievementReachesSteamUntilReset()
        {
            OeService service = StartSteam(false);
            service.HandleSetAchievement(0, "FIRST");
            bool achieved;
            SteamUserStats.GetAchievement("1", out achieved);
            Assert.True(achieved);

            // Ends the first session; a restart with resetAchievements true must clear the
            // achievement that was set.
            service.HandleApplicationExit();
            StartSteam(true);
            SteamUserStats.GetAchievement("1", out achieved);
            Assert.False(achieved);
        }
    }
}
