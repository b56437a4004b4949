/*
 * Checks two behaviours of the service layer. Created in an empty temp working folder,
 * CreateService falls back to the dummy service and logs that it is using none. A simulated
 * leaderboard send status is read for exactly its frame count before reading as nothing. The
 * shared "cwd" collection keeps xUnit from running these tests in parallel with others that change
 * the working folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using OrangeService;
using Xunit;

namespace Tests
{
    [Collection("cwd")]
    public class OeServiceTests
    {
        [Fact]
        public void CreateServiceWithoutAppIdUsesDummy()
        {
            string old = Directory.GetCurrentDirectory();
            string dir = Directory.CreateTempSubdirectory().FullName;
            List<string> log = new List<string>();
            try
            {
                Directory.SetCurrentDirectory(dir);
                // Capturing the log in a list lets the test check the fallback message.
                OeService.LogMessage = log.Add;
                OeService service = OeService.CreateService(false, true, false);
                Assert.IsType<OeServiceDummy>(service);
                Assert.Contains("Using no service", log);
            }
            finally
            {
                Directory.SetCurrentDirectory(old);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void SimulatedSendStatusLastsItsFramesThenReadsNothing()
        {
            OeService service = new OeServiceDummy();
            service.SimulateSendingLeaderboardStatus(3, OeService.LEADERBOARD_SEND_STATUS_SENT);
            // The status is expected on each of the 3 frames; the fourth check finds none left.
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(OeService.LEADERBOARD_SEND_STATUS_SENT, service.CheckLeaderboardSendStatus(true));
            }
            Assert.Equal(OeService.LEADERBOARD_SEND_STATUS_NOTHING, service.CheckLeaderboardSendStatus(true));
        }
    }
}
