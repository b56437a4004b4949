// Stand-in for the Steamworks API of Steam, a store and platform service: only the members that
// OeServiceSteam calls. Steam counts as running only after code sets SteamAPI.IsSteamRunning.
using System.Collections.Generic;

namespace Steamworks
{
    /// <summary>
    /// Start-up and the callback pump. Results of calls wait in a queue until RunCallbacks hands
    /// them to the CallResult and Callback objects.
    /// </summary>
    public static class SteamAPI
    {
        /// <summary>
        /// False unless code sets it; Init succeeds only while it is true.
        /// </summary>
        public static bool IsSteamRunning = false;

        static bool _mIsInit;
        static ulong _mLastCall;
        static List<KeyValuePair<ulong, object>> _mPending = new List<KeyValuePair<ulong, object>>();
        static List<ISteamDispatch> _mListeners = new List<ISteamDispatch>();

        public static bool Init()
        {
            _mIsInit = IsSteamRunning;
            return _mIsInit;
        }

        /// <summary>
        /// Hands out the results queued before this call; results queued by the handlers wait for
        /// the next call.
        /// </summary>
        public static void RunCallbacks()
        {
            if (!_mIsInit)
            {
                return;
            }
            KeyValuePair<ulong, object>[] pending = _mPending.ToArray();
            _mPending.Clear();
            foreach (KeyValuePair<ulong, object> result in pending)
            {
                foreach (ISteamDispatch listener in _mListeners.ToArray())
                {
                    listener.Dispatch(result.Key, result.Value);
                }
            }
        }

        /// <summary>
        /// Drops the pending results and every registered CallResult and Callback.
        /// </summary>
        public static void Shutdown()
        {
            _mIsInit = false;
            _mPending.Clear();
            _mListeners.Clear();
        }

        /// <summary>
        /// Queues the result of an asynchronous call and returns its handle.
        /// </summary>
        internal static SteamAPICall_t PostCallResult(object result)
        {
            _mLastCall++;
            _mPending.Add(new KeyValuePair<ulong, object>(_mLastCall, result));
            return new SteamAPICall_t(_mLastCall);
        }

        /// <summary>
        /// Queues a callback for every Callback of its type.
        /// </summary>
        internal static void PostCallback(object callback)
        {
            _mPending.Add(new KeyValuePair<ulong, object>(0, callback));
        }

        internal static void AddListener(ISteamDispatch listener)
        {
            if (!_mListeners.Contains(listener))
            {
                _mListeners.Add(listener);
            }
        }

        internal static void RemoveListener(ISteamDispatch listener)
        {
            _mListeners.Remove(listener);
        }
    }

    /// <summary>
    /// Handle of an asynchronous call; 0 is never handed out.
    /// </summary>
    public struct SteamAPICall_t
    {
        internal ulong mHandle;

        internal SteamAPICall_t(ulong handle)
        {
            mHandle = handle;
        }
    }

    interface ISteamDispatch
    {
        /// <summary>
        /// call is the handle of a call result, or 0 for a callback.
        /// </summary>
        void Dispatch(ulong call, object result);
    }

    /// <summary>
    /// Receives the result of one call, once, after Set.
    /// </summary>
    public sealed class CallResult<T> : ISteamDispatch
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        APIDispatchDelegate _mFunc;
        ulong _mCall;

        public static CallResult<T> Create(APIDispatchDelegate func)
        {
            CallResult<T> callResult = new CallResult<T>();
            callResult._mFunc = func;
            return callResult;
        }

        /// <summary>
        /// Waits for the result of hAPICall; a result of an earlier Set is no longer delivered.
        /// </summary>
        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null)
            {
                _mFunc = func;
            }
            _mCall = hAPICall.mHandle;
            SteamAPI.AddListener(this);
        }

        void ISteamDispatch.Dispatch(ulong call, object result)
        {
            if (call != 0 && call == _mCall && result is T)
            {
                _mCall = 0;
                SteamAPI.RemoveListener(this);
                _mFunc((T) result, false);
            }
        }
    }

    /// <summary>
    /// Receives every callback of type T from Create until Shutdown.
    /// </summary>
    public sealed class Callback<T> : ISteamDispatch
    {
        public delegate void DispatchDelegate(T param);

        DispatchDelegate _mFunc;

        public static Callback<T> Create(DispatchDelegate func)
        {
            Callback<T> callback = new Callback<T>();
            callback._mFunc = func;
            SteamAPI.AddListener(callback);
            return callback;
        }

        void ISteamDispatch.Dispatch(ulong call, object result)
        {
            if (call == 0 && result is T)
            {
                _mFunc((T) result);
            }
        }
    }
}
