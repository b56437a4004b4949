/*
 * Defines the platform-service contract the game talks to and picks an implementation at start-up:
 * CreateService tries Steamworks when steam_appid.txt exists and falls back to a do-nothing
 * service otherwise. Leaderboard results and upload status live in static fields, so every
 * instance and the nested Steam sessions share one copy; subclasses write them and the game polls
 * them through the non-virtual accessors here. LogMessage is called without a null check, so it
 * must be assigned before CreateService runs.
 */
using System;
using System.Collections.Generic;

namespace OrangeService
{
    public abstract class OeService
    {
        public delegate void DebugLogger(string message);
        public const int LEADERBOARD_SCOPE_GLOBAL = 0;
        public const int LEADERBOARD_SCOPE_USER = 1;
        public const int LEADERBOARD_SCOPE_FRIENDS = 2;
        public const int LEADERBOARD_SEND_STATUS_NOTHING = -1;
        public const int LEADERBOARD_SEND_STATUS_SENDING = 0;
        public const int LEADERBOARD_SEND_STATUS_SENT = 1;
        public const int LEADERBOARD_SEND_STATUS_FAILED = 2;

        protected static int _mLeaderboardSendStatus = LEADERBOARD_SEND_STATUS_NOTHING;
        protected static int _mLeaderboardSendStatusFrames = 0;
        protected static bool _mIsLeaderboardRetrievalInProgress = false;
        /// <summary>
        /// Null means no result yet or a retrieval still pending; an empty list means a finished
        /// lookup that found no entries.
        /// </summary>
        protected static List<OeLeaderboardEntry> _mLeaderboardEntries = null;
        /// <summary>
        /// Logging sink used here and inside the Steam constructor and sessions; it is invoked
        /// directly, so a null value throws.
        /// </summary>
        public static DebugLogger LogMessage;

        public abstract bool IsOverlayFired();
        public abstract bool IsOverlayEnabled();
        public abstract void Create();
        public abstract void Update(double delta);
        public abstract void Resize(int width, int height);
        public abstract void Pause();
        public abstract void Resume();
        public abstract void Dispose();
        public abstract void HandleException(Exception e);
        public abstract void HandleSetAchievement(int i, string achievement);
        public abstract void HandleApplicationExit();
        public abstract void CreateLobby();
        public abstract void ActivateInviteDialog();
        public abstract string GetLobbyUserNames();
        public abstract void LeaveLobby();
        public abstract void SendLobbyMessage(string text);
        public abstract string GetLobbyInfo();
        public abstract List<string> GetLobbyText();
        public abstract bool IsInLobby();
        public abstract bool GoToLobby();
        public abstract void SendPacket(byte[] bytes);
        public abstract byte[] ReadPacket();
        public abstract byte[] GetMyNetworkMask();
        public abstract byte[] GetActiveNetworkMask();
        public abstract bool HasServiceInit();
        public abstract void UpdateScoreKeepBest(string leaderboard, int score, bool isAscending, bool isMilliseconds);
        public abstract void RetrieveLeaderboardEntries(string leaderboard, int type, int rangeStart, int rangeEnd);

        /// <summary>
        /// Counts a status down by one per call when update is true and resets it to NOTHING once
        /// the count reaches zero; calls with update false peek without consuming a frame. Example:
        /// after a successful upload sets SENT with 60 frames, sixty calls with update true return
        /// SENT and the sixty-first returns NOTHING.
        /// </summary>
        public int CheckLeaderboardSendStatus(bool update)
        {
            if (_mLeaderboardSendStatusFrames > 0)
            {
                if (update)
                {
                    _mLeaderboardSendStatusFrames--;
                }
            }
            else
            {
                _mLeaderboardSendStatus = LEADERBOARD_SEND_STATUS_NOTHING;
            }
            return _mLeaderboardSendStatus;
        }

        public void SimulateSendingLeaderboardStatus(int frames, int status)
        {
            _mLeaderboardSendStatusFrames = frames;
            _mLeaderboardSendStatus = status;
        }

        public bool IsLeaderboardRetrievalInProgress()
        {
            return _mIsLeaderboardRetrievalInProgress;
        }

        public List<OeLeaderboardEntry> GetLeaderboardEntries()
        {
            return _mLeaderboardEntries;
        }

        /// <summary>
        /// Throws while entries are null or when i is out of range, so check IsLeaderboardReady and
        /// GetLeaderboardEntryCount first.
        /// </summary>
        public OeLeaderboardEntry GetLeaderboardEntry(int i)
        {
            return _mLeaderboardEntries[i];
        }

        public void NullLeaderboardEntries()
        {
            _mLeaderboardEntries = null;
        }

        public bool IsLeaderboardReady()
        {
            if (_mLeaderboardEntries == null)
            {
                return false;
            }
            return true;
        }

        public int GetLeaderboardEntryCount()
        {
            return _mLeaderboardEntries.Count;
        }

        /// <summary>
        /// A relative FileInfo path resolves against the current working directory, so Steam is
        /// only tried when the game runs from the folder holding steam_appid.txt.
        /// </summary>
        public static OeService CreateService(bool isServiceDisabled, bool disableNetworking, bool resetAchievements)
        {
            OeService service = null;

            System.IO.FileInfo file = new System.IO.FileInfo("steam_appid.txt");
            bool forceNoService = true;
            if (file.Exists && !isServiceDisabled)
            {
                LogMessage("Using Steamworks");
                service = new OeServiceSteam(disableNetworking, resetAchievements);
                // A Steam instance whose SteamAPI.Init failed is discarded and forceNoService
                // stays true, so the dummy is returned and the result is never null.
                if (!service.HasServiceInit())
                {
                    service = null;
                }
                else
                {
                    forceNoService = false;
                }
            }

            if (forceNoService)
            {
                LogMessage("Using no service");
                service = new OeServiceDummy();
            }

            return service;
        }

        protected OeService()
        {
        }
    }
}
