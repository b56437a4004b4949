// Stand-in for the Steamworks API of Steam, a store and platform service: the local user, lobbies
// and P2P. A lobby holds only the local user, and no packets arrive from anyone else.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public enum ELobbyType
    {
        k_ELobbyTypeFriendsOnly
    }

    public enum EChatEntryType
    {
        k_EChatEntryTypeChatMsg
    }

    public enum EP2PSend
    {
        k_EP2PSendUnreliable
    }

    /// <summary>
    /// A user or lobby ID; 0 is Nil.
    /// </summary>
    public struct CSteamID
    {
        /// <summary>
        /// Set in lobby IDs only.
        /// </summary>
        internal const ulong LOBBY_BIT = 1UL << 62;

        public static readonly CSteamID Nil = new CSteamID(0);

        public ulong m_SteamID;

        public CSteamID(ulong id)
        {
            m_SteamID = id;
        }

        public bool IsLobby()
        {
            return (m_SteamID & LOBBY_BIT) != 0;
        }

        public static bool operator ==(CSteamID a, CSteamID b)
        {
            return a.m_SteamID == b.m_SteamID;
        }

        public static bool operator !=(CSteamID a, CSteamID b)
        {
            return a.m_SteamID != b.m_SteamID;
        }

        public override bool Equals(object other)
        {
            return other is CSteamID && (CSteamID) other == this;
        }

        public override int GetHashCode()
        {
            return m_SteamID.GetHashCode();
        }

        public override string ToString()
        {
            return m_SteamID.ToString();
        }
    }

    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }

    public struct GameLobbyJoinRequested_t
    {
        public CSteamID m_steamIDLobby;
    }

    public struct LobbyCreated_t
    {
    }

    public struct LobbyEnter_t
    {
        public ulong m_ulSteamIDLobby;
    }

    public struct LobbyChatMsg_t
    {
        public ulong m_ulSteamIDLobby;
        public ulong m_ulSteamIDUser;
        public uint m_iChatID;
    }

    public struct LobbyChatUpdate_t
    {
    }

    public struct LobbyDataUpdate_t
    {
    }

    public struct P2PSessionRequest_t
    {
        public CSteamID m_steamIDRemote;
    }

    public struct P2PSessionConnectFail_t
    {
        public CSteamID m_steamIDRemote;
    }

    public static class SteamUser
    {
        const ulong LOCAL_USER_ID = 1;

        public static CSteamID GetSteamID()
        {
            return new CSteamID(LOCAL_USER_ID);
        }
    }

    public static class SteamFriends
    {
        /// <summary>
        /// The local user's persona name is the system user name; no other user is known.
        /// </summary>
        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            if (steamIDFriend == SteamUser.GetSteamID())
            {
                return Environment.UserName;
            }
            return "";
        }

        /// <summary>
        /// There is no overlay, so no dialog opens.
        /// </summary>
        public static void ActivateGameOverlayInviteDialog(CSteamID steamIDLobby)
        {
        }
    }

    public static class SteamMatchmaking
    {
        static CSteamID _mLobby = CSteamID.Nil;
        static ulong _mLastLobby;
        // Chat messages of every lobby, indexed by chat ID.
        static List<byte[]> _mChat = new List<byte[]>();

        /// <summary>
        /// Queues LobbyCreated_t as the call result and enters the new lobby.
        /// </summary>
        public static SteamAPICall_t CreateLobby(ELobbyType eLobbyType, int cMaxMembers)
        {
            _mLastLobby++;
            SteamAPICall_t call = SteamAPI.PostCallResult(new LobbyCreated_t());
            JoinLobby(new CSteamID(CSteamID.LOBBY_BIT | _mLastLobby));
            return call;
        }

        /// <summary>
        /// The local user enters at once and LobbyEnter_t is queued.
        /// </summary>
        public static void JoinLobby(CSteamID steamIDLobby)
        {
            _mLobby = steamIDLobby;
            LobbyEnter_t enter = new LobbyEnter_t();
            enter.m_ulSteamIDLobby = steamIDLobby.m_SteamID;
            SteamAPI.PostCallback(enter);
        }

        public static void LeaveLobby(CSteamID steamIDLobby)
        {
            if (steamIDLobby == _mLobby)
            {
                _mLobby = CSteamID.Nil;
            }
        }

        /// <summary>
        /// Index 0 of the entered lobby is the local user; every other slot is Nil.
        /// </summary>
        public static CSteamID GetLobbyMemberByIndex(CSteamID steamIDLobby, int iMember)
        {
            if (iMember == 0 && steamIDLobby.IsLobby() && steamIDLobby == _mLobby)
            {
                return SteamUser.GetSteamID();
            }
            return CSteamID.Nil;
        }

        /// <summary>
        /// Only the local user is a member, so the message comes back to them as LobbyChatMsg_t.
        /// Nothing is sent to a lobby the user is not in.
        /// </summary>
        public static void SendLobbyChatMsg(CSteamID steamIDLobby, byte[] pvMsgBody, int cubMsgBody)
        {
            if (!steamIDLobby.IsLobby() || steamIDLobby != _mLobby)
            {
                return;
            }
            byte[] message = new byte[cubMsgBody];
            Array.Copy(pvMsgBody, message, cubMsgBody);
            _mChat.Add(message);
            LobbyChatMsg_t chat = new LobbyChatMsg_t();
            chat.m_ulSteamIDLobby = steamIDLobby.m_SteamID;
            chat.m_ulSteamIDUser = SteamUser.GetSteamID().m_SteamID;
            chat.m_iChatID = (uint) (_mChat.Count - 1);
            SteamAPI.PostCallback(chat);
        }

        /// <summary>
        /// Copies up to cubData bytes of the message into pvData and returns how many were copied.
        /// </summary>
        public static int GetLobbyChatEntry(CSteamID steamIDLobby, int iChatID, out CSteamID pSteamIDUser, byte[] pvData, int cubData, out EChatEntryType peChatEntryType)
        {
            byte[] message = _mChat[iChatID];
            int count = Math.Min(message.Length, cubData);
            Array.Copy(message, pvData, count);
            pSteamIDUser = SteamUser.GetSteamID();
            peChatEntryType = EChatEntryType.k_EChatEntryTypeChatMsg;
            return count;
        }
    }

    /// <summary>
    /// No other user exists, so nothing can be sent and no packet or session request arrives.
    /// </summary>
    public static class SteamNetworking
    {
        public static bool SendP2PPacket(CSteamID steamIDRemote, byte[] pubData, uint cubData, EP2PSend eP2PSendType)
        {
            return false;
        }

        public static bool IsP2PPacketAvailable(out uint pcubMsgSize)
        {
            pcubMsgSize = 0;
            return false;
        }

        public static bool ReadP2PPacket(byte[] pubDest, uint cubDest, out uint pcubMsgSize, out CSteamID psteamIDRemote)
        {
            pcubMsgSize = 0;
            psteamIDRemote = CSteamID.Nil;
            return false;
        }

        public static void AcceptP2PSessionWithUser(CSteamID steamIDRemote)
        {
        }
    }
}
