/*
 * Stands in when Steam is unavailable: every method does nothing or returns false, an empty string
 * or null, and HasServiceInit reports false. Callers must therefore cope with null from
 * GetLobbyText, ReadPacket and both mask getters.
 */
using System;
using System.Collections.Generic;

namespace OrangeService
{
    public class OeServiceDummy : OeService
    {
        public override void HandleException(Exception e)
        {
        }

        public override void HandleSetAchievement(int i, string achievement)
        {
        }

        public override void HandleApplicationExit()
        {
        }

        public override void Create()
        {
        }

        public override void Update(double delta)
        {
        }

        public override void Resize(int width, int height)
        {
        }

        public override void Pause()
        {
        }

        public override void Resume()
        {
        }

        public override void Dispose()
        {
        }

        /// <summary>
        /// Never reports an overlay opening, so nothing driven by it fires.
        /// </summary>
        public override bool IsOverlayFired()
        {
            return false;
        }

        public override bool IsOverlayEnabled()
        {
            return false;
        }

        public override void CreateLobby()
        {
        }

        public override void ActivateInviteDialog()
        {
        }

        public override string GetLobbyUserNames()
        {
            return "";
        }

        public override void LeaveLobby()
        {
        }

        public override void SendLobbyMessage(string text)
        {
        }

        public override string GetLobbyInfo()
        {
            return "";
        }

        public override List<string> GetLobbyText()
        {
            return null;
        }

        public override bool IsInLobby()
        {
            return false;
        }

        /// <summary>
        /// Always false, so no lobby join is ever signalled.
        /// </summary>
        public override bool GoToLobby()
        {
            return false;
        }

        public override void SendPacket(byte[] bytes)
        {
        }

        /// <summary>
        /// Null here reads the same as an empty packet queue in the Steam version.
        /// </summary>
        public override byte[] ReadPacket()
        {
            return null;
        }

        public override byte[] GetMyNetworkMask()
        {
            return null;
        }

        public override byte[] GetActiveNetworkMask()
        {
            return null;
        }

        public override bool HasServiceInit()
        {
            return false;
        }

        /// <summary>
        /// Records nothing and touches no send status, so CheckLeaderboardSendStatus keeps
        /// returning NOTHING unless SimulateSendingLeaderboardStatus sets one.
        /// </summary>
        public override void UpdateScoreKeepBest(string leaderboard, int score, bool isAscending, bool isMilliseconds)
        {
        }

        /// <summary>
        /// Leaves the shared entries and in-progress flag untouched, so IsLeaderboardReady stays
        /// false unless a list is already held.
        /// </summary>
        public override void RetrieveLeaderboardEntries(string leaderboard, int type, int rangeStart, int rangeEnd)
        {
        }
    }
}
