/*
 * Implements the service on Steamworks: the constructor starts the API and registers callbacks,
 * and Update must be called each frame because it both advances queued leaderboard sessions and
 * pumps SteamAPI.RunCallbacks, which is when every On handler runs. Lobby state flows from those
 * handlers into fields (_mLobby, the masks, the chat text list, the join and overlay flags) that
 * the public methods read or consume. Leaderboard work is queued as SteamSession objects that
 * chain two asynchronous call results and write their outcome into the base class's static fields.
 * Packets go peer-to-peer to each other lobby member and are read one per ReadPacket call into a
 * shared buffer.
 */
using Steamworks;
using System;
using System.Collections.Generic;
using System.Text;

namespace OrangeService
{
    public class OeServiceSteam : OeService
    {
        /// <summary>
        /// Upper bound on lobby members: used as the lobby size, the mask lengths and the number of
        /// member slots scanned when sending or listing names.
        /// </summary>
        public const int NETWORK_PLAYER_LIMIT = 4;

        /// <summary>
        /// CSteamID.Nil while not in a lobby; set only when a lobby is entered and reset by
        /// LeaveLobby.
        /// </summary>
        CSteamID _mLobby;
        /// <summary>
        /// Call result and callback objects are kept in fields so their registrations stay
        /// referenced for the service's lifetime.
        /// </summary>
        CallResult<LobbyCreated_t> _mCallResultLobbyCreated;
        Callback<P2PSessionConnectFail_t> _mCallbackP2PSessionConnectFail;
        Callback<P2PSessionRequest_t> _mCallbackP2PSessionRequest;
        Callback<GameLobbyJoinRequested_t> _mCallbackGameLobbyJoinRequested;
        Callback<LobbyChatMsg_t> _mCallbackLobbyChatMsg;
        Callback<LobbyChatUpdate_t> _mCallbackLobbyChatUpdate;
        Callback<GameOverlayActivated_t> _mCallbackOverlayActivated;
        Callback<LobbyEnter_t> _mCallbackLobbyEnter;
        Callback<LobbyDataUpdate_t> _mCallbackLobbyDataUpdate;
        /// <summary>
        /// Pending leaderboard operations, advanced and pruned by Update.
        /// </summary>
        List<SteamSession> _mSteamSessions;
        List<string> _mLobbyText;
        /// <summary>
        /// Receive buffer reused by every ReadPacket call, so a returned array is overwritten by
        /// the next read.
        /// </summary>
        byte[] _mBuffer;
        /// <summary>
        /// One-shot flag set when a join request is accepted and consumed by GoToLobby.
        /// </summary>
        bool _mJustJoinedLobby;

        /// <summary>
        /// One byte per member slot, filled by UpdateMasks: MY marks the local player's slot,
        /// ACTIVE marks every other slot.
        /// </summary>
        public byte[] MY_NETWORK_MASK;
        public byte[] ACTIVE_NETWORK_MASK;

        /// <summary>
        /// Static, so callback pacing carries over between instances.
        /// </summary>
        static double _mSteamTickDeltaAccumulator = 0d;
        bool _mHasSteamInit;
        bool _mOverlayFired;
        bool _mOverlayEnabled;
        /// <summary>
        /// Delta accumulated since the overlay opened, used by Update to clear an unread fired flag
        /// after 0.25.
        /// </summary>
        double _mOverlayFiredCounter;

        /// <summary>
        /// On init failure nothing else is set up, including _mSteamSessions, and HasServiceInit
        /// stays false so CreateService discards the instance. With networking disabled the buffer,
        /// masks, lobby text and lobby callbacks stay unset, so ReadPacket has no buffer and
        /// GetLobbyText and the mask getters return null.
        /// </summary>
        public OeServiceSteam(bool disableNetworking, bool resetSteamAchievements)
        {
            if (SteamAPI.Init())
            {
                if (!disableNetworking)
                {
                    _mBuffer = new byte[2048];
                    _mLobbyText = new List<string>();

                    MY_NETWORK_MASK = new byte[NETWORK_PLAYER_LIMIT];
                    ACTIVE_NETWORK_MASK = new byte[NETWORK_PLAYER_LIMIT];

                    _mLobby = CSteamID.Nil;
                    _mCallResultLobbyCreated = CallResult<LobbyCreated_t>.Create(OnLobbyCreated);
                    _mCallbackP2PSessionConnectFail = Callback<P2PSessionConnectFail_t>.Create(OnP2PSessionConnectFail);
                    _mCallbackP2PSessionRequest = Callback<P2PSessionRequest_t>.Create(OnP2PSessionRequest);
                    _mCallbackGameLobbyJoinRequested = Callback<GameLobbyJoinRequested_t>.Create(OnGameLobbyJoinRequested);
                    _mCallbackLobbyChatMsg = Callback<LobbyChatMsg_t>.Create(OnLobbyChatMsg);
                    _mCallbackLobbyChatUpdate = Callback<LobbyChatUpdate_t>.Create(OnLobbyChatUpdate);
                    _mCallbackLobbyEnter = Callback<LobbyEnter_t>.Create(OnLobbyEnter);
                    _mCallbackLobbyDataUpdate = Callback<LobbyDataUpdate_t>.Create(OnLobbyDataUpdate);

                    LogMessage("SteamAPI networking started");
                }

                _mSteamSessions = new List<SteamSession>();
                _mCallbackOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
                LogMessage("SteamAPI successfully init");

                // ResetAllStats(true) clears achievements as well as stats, and StoreStats commits
                // the reset to Steam.
                if (resetSteamAchievements)
                {
                    SteamUserStats.ResetAllStats(true);
                    SteamUserStats.StoreStats();
                    LogMessage("Steamworks achievements have been reset");
                }

                _mHasSteamInit = true;
            }
            else
            {
                LogMessage("SteamAPI failed to init");
            }
        }

        /// <summary>
        /// Runs from RunCallbacks; _mOverlayFired latches an opening until it is read or times out,
        /// while _mOverlayEnabled follows the current open state.
        /// </summary>
        void OnGameOverlayActivated(GameOverlayActivated_t callback)
        {
            if (callback.m_bActive != 0)
            {
                _mOverlayFired = true;
                _mOverlayEnabled = true;
                LogMessage("Steamworks game overlay on");
            }
            else
            {
                _mOverlayEnabled = false;
                LogMessage("Steamworks game overlay off");
            }
        }

        public override void Create()
        {
        }

        public override void Dispose()
        {
        }

        public override void HandleApplicationExit()
        {
            SteamAPI.Shutdown();
        }
        
        /// <summary>
        /// Achievement API names are the one-based index as text, e.g. i = 0 sets "1"; the
        /// achievement argument only feeds the log line.
        /// </summary>
        public override void HandleSetAchievement(int i, string achievement)
        {
            int stat = i + 1;
            SteamUserStats.SetAchievement(stat.ToString());
            SteamUserStats.StoreStats();
            LogMessage("Achievement " + stat + " (" + achievement + ") has been set in Steamworks");
        }

        public override void HandleException(Exception e)
        {
        }

        public override bool IsOverlayEnabled()
        {
            return _mOverlayEnabled;
        }

        /// <summary>
        /// Read-and-clear: returns true once per overlay opening, then false until the overlay
        /// opens again.
        /// </summary>
        public override bool IsOverlayFired()
        {
            if (_mOverlayFired)
            {
                _mOverlayFired = false;
                _mOverlayFiredCounter = 0;
                return true;
            }
            return false;
        }

        public override void Pause()
        {
        }

        /// <summary>
        /// Sessions are updated before callbacks run, so a timeout check happens ahead of any
        /// result arriving in the same call.
        /// </summary>
        public override void Update(double delta)
        {
            for (int i = 0; i < _mSteamSessions.Count; i++)
            {
                SteamSession session = _mSteamSessions[i];
                session.Update(delta);
                if (session.IsComplete())
                {
                    // Stepping i back keeps the element that shifted into slot i from being
                    // skipped.
                    _mSteamSessions.RemoveAt(i);
                    i--;
                }
            }

            // Callbacks run at most once per Update, once at least 1/60 of delta has built up, and
            // the remainder carries over. Example: with delta 0.01 the first call leaves 0.01 and
            // runs nothing; the second reaches 0.02, runs callbacks and keeps about 0.0033.
            _mSteamTickDeltaAccumulator += delta;
            double updateTime = 1d / 60d;
            if (_mSteamTickDeltaAccumulator >= updateTime)
            {
                SteamAPI.RunCallbacks();
                _mSteamTickDeltaAccumulator -= updateTime;
            }

            // Clears a fired flag nobody read within 0.25 of delta. Example: with delta 0.1 the
            // counter reads 0.1, 0.2, 0.3 after three calls, and the fourth call clears the flag.
            if (_mOverlayFired)
            {
                if (_mOverlayFiredCounter >= 0.25d)
                {
                    _mOverlayFired = false;
                    _mOverlayFiredCounter = 0d;
                }
                else
                {
                    _mOverlayFiredCounter += delta;
                }
            }
        }

        public override void Resize(int width, int height)
        {
        }

        public override void Resume()
        {
        }

        public override bool HasServiceInit()
        {
            return _mHasSteamInit;
        }

        /// <summary>
        /// Sends an unreliable copy to each other lobby member; slots that yield Nil and the local
        /// user are skipped, and a failed send to one member is logged without stopping the rest.
        /// </summary>
        public override void SendPacket(byte[] bytes)
        {
            for (int i = 0; i < NETWORK_PLAYER_LIMIT; i++)
            {
                CSteamID id = SteamMatchmaking.GetLobbyMemberByIndex(_mLobby, i);
                if (id != CSteamID.Nil && id != SteamUser.GetSteamID())
                {
                    bool success = SteamNetworking.SendP2PPacket(id, bytes, (uint) bytes.Length, EP2PSend.k_EP2PSendUnreliable);
                    if (!success)
                    {
                        LogMessage("Failed to send packet");
                    }
                }
            }
        }

        /// <summary>
        /// Reads at most one packet per call, so draining the queue takes repeated calls until null
        /// comes back.
        /// </summary>
        public override byte[] ReadPacket()
        {
            uint size = 0;
            bool success = SteamNetworking.IsP2PPacketAvailable(out size);
            if (success)
            {
                uint bytesRead = 0;
                CSteamID remoteID = CSteamID.Nil;
                // Oversized packets are still read, into a throwaway array, so they leave the
                // queue instead of sitting ahead of later packets.
                if (size > (uint) _mBuffer.Length)
                {
                    byte[] discard = new byte[size];
                    SteamNetworking.ReadP2PPacket(discard, size, out bytesRead, out remoteID);
                    LogMessage("Dropped oversized packet");
                    return null;
                }
                // Zero-filling first means bytes past the packet's length are 0, e.g. a 100-byte
                // packet leaves positions 100 to 2047 zero; the array returned is the full shared
                // buffer.
                for (int i = _mBuffer.Length, j = 0; j < i; j++)
                {
                    _mBuffer[j] = 0;
                }
                success = SteamNetworking.ReadP2PPacket(_mBuffer, size, out bytesRead, out remoteID);
                return _mBuffer;
            }
            return null;
        }

        /// <summary>
        /// Returns true once after a join request, letting the caller react to the join exactly
        /// once.
        /// </summary>
        public override bool GoToLobby()
        {
            if (_mJustJoinedLobby)
            {
                _mJustJoinedLobby = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ignored while already in a lobby; the lobby is friends-only with NETWORK_PLAYER_LIMIT
        /// slots, and _mLobby is set later by OnLobbyEnter rather than by OnLobbyCreated.
        /// </summary>
        public override void CreateLobby()
        {
            if (_mLobby == CSteamID.Nil)
            {
                SteamAPICall_t apiCall = SteamMatchmaking.CreateLobby(ELobbyType.k_ELobbyTypeFriendsOnly, NETWORK_PLAYER_LIMIT);
                _mCallResultLobbyCreated.Set(apiCall);
                LogMessage("Called Create Lobby");
            }
        }

        /// <summary>
        /// Resetting _mLobby to Nil is what lets CreateLobby start a new lobby afterwards.
        /// </summary>
        public override void LeaveLobby()
        {
            if (_mLobby != CSteamID.Nil)
            {
                SteamMatchmaking.LeaveLobby(_mLobby);
                _mLobby = CSteamID.Nil;
            }
        }

        public override string GetLobbyInfo()
        {
            if (_mLobby == CSteamID.Nil || !_mLobby.IsLobby())
            {
                return "Not In Lobby";
            }
            return "In Lobby: " + _mLobby.m_SteamID;
        }

        /// <summary>
        /// Always sends the full 2048-byte array, zero-padded after the text; characters outside
        /// ASCII are encoded as '?'.
        /// </summary>
        public override void SendLobbyMessage(string text)
        {
            byte[] bytes = new byte[2048];
            Encoding.ASCII.GetBytes(text, 0, text.Length, bytes, 0);
            SteamMatchmaking.SendLobbyChatMsg(_mLobby, bytes, bytes.Length);
        }

        public override void ActivateInviteDialog()
        {
            SteamFriends.ActivateGameOverlayInviteDialog(_mLobby);
        }

        public override bool IsInLobby()
        {
            return _mLobby.IsLobby();
        }

        /// <summary>
        /// Each name is followed by a comma, including the last, e.g. two members give "A,B,"; no
        /// members give an empty string.
        /// </summary>
        public override string GetLobbyUserNames()
        {
            string text = "";
            for (int i = 0; i < NETWORK_PLAYER_LIMIT; i++)
            {
                CSteamID id = SteamMatchmaking.GetLobbyMemberByIndex(_mLobby, i);
                if (id != CSteamID.Nil)
                {
                    text += SteamFriends.GetFriendPersonaName(id);
                    text += ",";
                }
            }
            return text;
        }

        void OnP2PSessionConnectFail(P2PSessionConnectFail_t callback)
        {
            LogMessage("P2P Session with " + callback.m_steamIDRemote.m_SteamID + " failed");
        }

        /// <summary>
        /// Accepting the session is what lets ReadPacket receive that user's packets.
        /// </summary>
        void OnP2PSessionRequest(P2PSessionRequest_t callback)
        {
            SteamNetworking.AcceptP2PSessionWithUser(callback.m_steamIDRemote);
            LogMessage("P2P Session with " + callback.m_steamIDRemote.m_SteamID + " accepted");
        }

        /// <summary>
        /// Sets the flag GoToLobby consumes; _mLobby itself is only filled once OnLobbyEnter fires.
        /// </summary>
        void OnGameLobbyJoinRequested(GameLobbyJoinRequested_t callback)
        {
            SteamMatchmaking.JoinLobby(callback.m_steamIDLobby);
            _mJustJoinedLobby = true;
            LogMessage("Joining lobby from request");
        }

        void OnLobbyChatUpdate(LobbyChatUpdate_t callback)
        {
            LogMessage("Lobby chat update");
        }

        /// <summary>
        /// Decodes the whole 2048-byte buffer, so the stored string keeps the zero padding as
        /// trailing '\0' characters; messages accumulate in _mLobbyText and nothing here removes
        /// them.
        /// </summary>
        void OnLobbyChatMsg(LobbyChatMsg_t callback)
        {
            byte[] bytes = new byte[2048];
            CSteamID user = new CSteamID(callback.m_ulSteamIDUser);
            EChatEntryType type = EChatEntryType.k_EChatEntryTypeChatMsg;
            SteamMatchmaking.GetLobbyChatEntry(new CSteamID(callback.m_ulSteamIDLobby), (int) callback.m_iChatID, out user, bytes, bytes.Length, out type);
            string text = Encoding.ASCII.GetString(bytes);
            LogMessage("Lobby messages received: " + text);
            _mLobbyText.Add(text);
        }

        /// <summary>
        /// The masks are recomputed only here, on entering a lobby.
        /// </summary>
        void OnLobbyEnter(LobbyEnter_t callback)
        {
            _mLobby = new CSteamID(callback.m_ulSteamIDLobby);
            UpdateMasks();
            LogMessage("Steam lobby entered");
        }

        /// <summary>
        /// Example: with the local player in slot 1, MY becomes [0,1,0,0] and ACTIVE becomes
        /// [1,0,1,1].
        /// </summary>
        void UpdateMasks()
        {
            for (int i = 0; i < MY_NETWORK_MASK.Length; i++)
            {
                MY_NETWORK_MASK[i] = 0;
                ACTIVE_NETWORK_MASK[i] = 1;
            }

            for (int i = 0; i < NETWORK_PLAYER_LIMIT; i++)
            {
                CSteamID id = SteamMatchmaking.GetLobbyMemberByIndex(_mLobby, i);
                if (id != CSteamID.Nil && id == SteamUser.GetSteamID())
                {
                    MY_NETWORK_MASK[i] = 1;
                    ACTIVE_NETWORK_MASK[i] = 0;
                }
            }
        }

        void OnLobbyDataUpdate(LobbyDataUpdate_t callback)
        {
            LogMessage("Steam lobby updated");
        }

        void OnLobbyCreated(LobbyCreated_t callResult, bool bIOFailure)
        {
            LogMessage("Steam lobby created");
        }

        public override List<string> GetLobbyText()
        {
            return _mLobbyText;
        }

        public override byte[] GetMyNetworkMask()
        {
            return MY_NETWORK_MASK;
        }

        public override byte[] GetActiveNetworkMask()
        {
            return ACTIVE_NETWORK_MASK;
        }

        /// <summary>
        /// Queues an upload session whose progress shows through CheckLeaderboardSendStatus.
        /// </summary>
        public override void UpdateScoreKeepBest(string leaderboard, int score, bool isAscending, bool isMilliseconds)
        {
            _mSteamSessions.Add(new SteamSessionUploadToLeaderboard(leaderboard, score, isAscending, isMilliseconds));
        }

        /// <summary>
        /// Entries are nulled and the in-progress flag raised before queueing, so
        /// IsLeaderboardReady is false until this request finishes.
        /// </summary>
        public override void RetrieveLeaderboardEntries(string leaderboard, int type, int rangeStart, int rangeEnd)
        {
            _mIsLeaderboardRetrievalInProgress = true;
            _mLeaderboardEntries = null;
            _mSteamSessions.Add(new SteamSessionRetrieveLeaderboardEntries(leaderboard, type, rangeStart, rangeEnd));
        }

        /// <summary>
        /// Base for queued leaderboard operations: a session completes either from its own result
        /// callback or after more than 60 of accumulated delta, when TimedOut runs first.
        /// </summary>
        private abstract class SteamSession
        {
            protected double _mDelta = 0d;
            protected bool _mIsComplete = false;

            /// <summary>
            /// The limit is checked before adding, so the timeout fires on the first call after the
            /// total passes 60.
            /// </summary>
            public void Update(double delta)
            {
                if (_mDelta > 60d)
                {
                    TimedOut();
                    _mIsComplete = true;
                }
                else
                {
                    _mDelta += delta;
                }
            }

            protected virtual void TimedOut()
            {
            }

            public bool IsComplete()
            {
                return _mIsComplete;
            }

            protected SteamSession()
            {
            }
        }

        /// <summary>
        /// Finds the leaderboard, then downloads the requested range and rebuilds the shared entry
        /// list.
        /// </summary>
        private class SteamSessionRetrieveLeaderboardEntries : SteamSession
        {
            CallResult<LeaderboardFindResult_t> _mCallResultLeaderboardFindResult;
            CallResult<LeaderboardScoresDownloaded_t> _mCallResultLeaderboardScoresDownloaded;
            int _mScope;
            int _mRangeStart;
            int _mRangeEnd;

            /// <summary>
            /// Scope 1 maps to user and 2 to friends; every other value, including 0, is global.
            /// The find request starts here, so the session is live as soon as it is constructed.
            /// </summary>
            public SteamSessionRetrieveLeaderboardEntries(string leaderboard, int scope, int rangeStart, int rangeEnd) : base()
            {
                string text = "global";
                if (scope == LEADERBOARD_SCOPE_USER)
                {
                    text = "user";
                }
                else if (scope == LEADERBOARD_SCOPE_FRIENDS)
                {
                    text = "friends";
                }
                LogMessage("Attempting to retrieve score from leaderboard: " + leaderboard + " from " + rangeStart + " to " + rangeEnd + " with " + text + " scope");
                _mScope = scope;
                _mRangeStart = rangeStart;
                _mRangeEnd = rangeEnd;
                _mCallResultLeaderboardFindResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFind);
                _mCallResultLeaderboardFindResult.Set(SteamUserStats.FindLeaderboard(leaderboard));
            }

            /// <summary>
            /// Clears only the in-progress flag; entries stay null, so IsLeaderboardReady keeps
            /// returning false after a timeout.
            /// </summary>
            protected override void TimedOut()
            {
                _mIsLeaderboardRetrievalInProgress = false;
            }

            void OnLeaderboardFind(LeaderboardFindResult_t callResult, bool bIOFailure)
            {
                if (callResult.m_bLeaderboardFound == 1)
                {
                    LogMessage("Found leaderboard");
                    ELeaderboardDataRequest request = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal;
                    if (_mScope == LEADERBOARD_SCOPE_USER)
                    {
                        request = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser;
                    }
                    else if (_mScope == LEADERBOARD_SCOPE_FRIENDS)
                    {
                        request = ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends;
                    }
                    _mCallResultLeaderboardScoresDownloaded = CallResult<LeaderboardScoresDownloaded_t>.Create(OnLeaderboardDownload);
                    // rangeStart and rangeEnd are passed unchanged; for the around-user request
                    // Steam reads them as offsets from the user's own rank.
                    _mCallResultLeaderboardScoresDownloaded.Set(SteamUserStats.DownloadLeaderboardEntries(callResult.m_hSteamLeaderboard, request, _mRangeStart, _mRangeEnd));
                }
                else
                {
                    LogMessage("Unable to find leaderboard");
                    // A board that does not exist holds no entries.
                    _mLeaderboardEntries = new List<OeLeaderboardEntry>();
                    _mIsLeaderboardRetrievalInProgress = false;
                    _mIsComplete = true;
                }
            }

            void OnLeaderboardDownload(LeaderboardScoresDownloaded_t callResult, bool bIOFailure)
            {
                LogMessage("Successfully retrieved scores");
                // The list is replaced wholesale, so a reference from an earlier
                // GetLeaderboardEntries call keeps the old result.
                _mLeaderboardEntries = new List<OeLeaderboardEntry>();
                for (int i = 0; i < callResult.m_cEntryCount; i++)
                {
                    LeaderboardEntry_t entry = new LeaderboardEntry_t();
                    SteamUserStats.GetDownloadedLeaderboardEntry(callResult.m_hSteamLeaderboardEntries, i, out entry, null, 0);
                    OeLeaderboardEntry newEntry = new OeLeaderboardEntry();
                    newEntry.mGlobalRank = entry.m_nGlobalRank;
                    newEntry.mScore = entry.m_nScore;
                    // Marks the local player's row by comparing Steam IDs.
                    if (SteamUser.GetSteamID() == entry.m_steamIDUser)
                    {
                        newEntry.mIsCurrentUser = true;
                    }
                    newEntry.mName = SteamFriends.GetFriendPersonaName(entry.m_steamIDUser);
                    _mLeaderboardEntries.Add(newEntry);
                }
                _mIsLeaderboardRetrievalInProgress = false;
                _mIsComplete = true;
            }
        }

        /// <summary>
        /// Finds or creates the board with the given sort and display type, then uploads with
        /// keep-best, so Steam only replaces a stored score that the new one beats.
        /// </summary>
        private class SteamSessionUploadToLeaderboard : SteamSession
        {
            CallResult<LeaderboardFindResult_t> _mCallResultLeaderboardFindResult;
            CallResult<LeaderboardScoreUploaded_t> _mCallResultLeaderboardScoreUploaded;
            int _mScore;

            public SteamSessionUploadToLeaderboard(string leaderboard, int score, bool isAscending, bool isMilliseconds) : base()
            {
                LogMessage("Attempting to upload score: " + score + " to leaderboard: " + leaderboard);
                // SENDING is reported for up to 180 frames; if no result arrives in that time,
                // CheckLeaderboardSendStatus falls back to NOTHING.
                _mLeaderboardSendStatus = LEADERBOARD_SEND_STATUS_SENDING;
                _mLeaderboardSendStatusFrames = 180;
                _mScore = score;
                _mCallResultLeaderboardFindResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFind);
                _mCallResultLeaderboardFindResult.Set(SteamUserStats.FindOrCreateLeaderboard(
                    leaderboard,
                    isAscending ? ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending : ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending,
                    isMilliseconds ? ELeaderboardDisplayType.k_ELeaderboardDisplayTypeTimeMilliSeconds : ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric)
                );
            }

            void OnLeaderboardFind(LeaderboardFindResult_t callResult, bool bIOFailure)
            {
                if (callResult.m_bLeaderboardFound == 1)
                {
                    LogMessage("Found leaderboard");
                    _mCallResultLeaderboardScoreUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreUploaded);
                    _mCallResultLeaderboardScoreUploaded.Set(SteamUserStats.UploadLeaderboardScore(callResult.m_hSteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, _mScore, null, 0));
                }
                else
                {
                    // Completes without setting a final status, so the SENDING status simply runs
                    // out.
                    LogMessage("Unable to find leaderboard");
                    _mIsComplete = true;
                }
            }

            void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t callResult, bool bIOFailure)
            {
                if (callResult.m_bSuccess == 1)
                {
                    LogMessage("Successfully uploaded score");
                    _mLeaderboardSendStatus = LEADERBOARD_SEND_STATUS_SENT;
                    // Either outcome is reported for 60 calls of CheckLeaderboardSendStatus(true).
                    _mLeaderboardSendStatusFrames = 60;
                }
                else
                {
                    LogMessage("Failed to upload score");
                    _mLeaderboardSendStatus = LEADERBOARD_SEND_STATUS_FAILED;
                    _mLeaderboardSendStatusFrames = 60;
                }
                _mIsComplete = true;
            }
        }
    }
}
