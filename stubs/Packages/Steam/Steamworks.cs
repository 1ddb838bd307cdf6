// Stand-in of Steamworks.NET (Steamworks): a local Steam with no sign-in service; achievements are logged and kept in
// steam_achievements.txt under Application.persistentDataPath (one name a line, read at Init, written at StoreStats),
// callbacks are queued and delivered by SteamAPI.RunCallbacks.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Steamworks
{
    public enum EResult { k_EResultOK = 1, k_EResultFail = 2, k_EResultInvalidParam = 8 }

    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
        public static explicit operator uint(AppId_t v) => v.m_AppId;
    }
    public struct CGameID
    {
        public ulong m_GameID;
        public CGameID(AppId_t appId) { m_GameID = appId.m_AppId; }
        public CGameID(ulong id) { m_GameID = id; }
        public static explicit operator ulong(CGameID id) => id.m_GameID;
    }

    public struct UserStatsReceived_t { public ulong m_nGameID; public EResult m_eResult; }
    public struct UserStatsStored_t { public ulong m_nGameID; public EResult m_eResult; }
    public struct UserAchievementStored_t { public ulong m_nGameID; public bool m_bGroupAchievement; public string m_rgchAchievementName; public uint m_nCurProgress, m_nMaxProgress; }
    public struct GameOverlayActivated_t { public byte m_bActive; }
    public struct NumberOfCurrentPlayers_t { public byte m_bSuccess; public int m_cPlayers; }

    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);
        /// <summary>
        /// The handler lasts until Reset and is dropped once func's target is a destroyed Unity
        /// Object; Steamworks.NET keeps it until Unregister or Dispose.
        /// </summary>
        public static Callback<T> Create(DispatchDelegate func) { SteamAPI.handlers.Add((typeof(T), func.Target, o => func((T)o))); return new Callback<T>(); }
    }
    public sealed class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);
        APIDispatchDelegate func;
        /// <summary>
        /// func is kept but never called, and there is no Set, so no call result is ever delivered.
        /// </summary>
        public static CallResult<T> Create(APIDispatchDelegate func = null) => new CallResult<T> { func = func };
    }

    public static class SteamAPI
    {
        internal const uint AppId = 480;
        internal static readonly List<(Type type, object owner, Action<object> call)> handlers = new();
        static readonly Queue<object> pending = new();
        internal static void Post(object data) => pending.Enqueue(data);
        internal static void Log(string msg) => Debug.Log("[Steam] " + msg);
        internal static void Reset() { handlers.Clear(); pending.Clear(); SteamUserStats.Reset(); }

        /// <summary>
        /// Always returns true; Steamworks.NET returns false when the Steam client is not running.
        /// </summary>
        public static bool Init() { SteamUserStats.Load(); Log("started (local stand-in, no sign-in)"); return true; }
        public static void Shutdown() { }
        // Delivers the queued callbacks; handlers whose owner Object was destroyed are dropped.
        public static void RunCallbacks()
        {
            handlers.RemoveAll(h => h.owner is UnityEngine.Object o && o == null);
            for (int n = pending.Count; n > 0; n--)
            {
                var data = pending.Dequeue();
                foreach (var h in handlers.ToArray())
                    if (h.type == data.GetType())
                        try { h.call(data); } catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    public static class SteamUtils { public static AppId_t GetAppID() => new AppId_t(SteamAPI.AppId); }
    /// <summary>
    /// A fixed name; Steam gives the signed-in user's name.
    /// </summary>
    public static class SteamFriends { public static string GetPersonaName() => "Player"; }
    public static class SteamApps
    {
        public static string GetCurrentGameLanguage()
        {
            var lang = Environment.GetEnvironmentVariable("STEAM_LANGUAGE");
            return string.IsNullOrEmpty(lang) ? "english" : lang;
        }
    }

    public static class SteamUserStats
    {
        static readonly HashSet<string> achieved = new();
        static readonly List<string> unstored = new();
        static string FilePath => Path.Combine(Application.persistentDataPath, "steam_achievements.txt");
        internal static void Reset() { achieved.Clear(); unstored.Clear(); }
        internal static void Load() { if (File.Exists(FilePath)) achieved.UnionWith(File.ReadAllLines(FilePath)); }

        public static bool RequestCurrentStats()
        {
            SteamAPI.Post(new UserStatsReceived_t { m_nGameID = SteamAPI.AppId, m_eResult = EResult.k_EResultOK });
            return true;
        }
        /// <summary>
        /// Returns true even for names never set up; Steam returns false for an unknown achievement
        /// name.
        /// </summary>
        public static bool GetAchievement(string pchName, out bool pbAchieved) { pbAchieved = achieved.Contains(pchName); return true; }
        public static bool SetAchievement(string pchName)
        {
            if (achieved.Add(pchName)) unstored.Add(pchName);
            SteamAPI.Log("achievement " + pchName + " set");
            return true;
        }
        public static bool ClearAchievement(string pchName)
        {
            achieved.Remove(pchName);
            SteamAPI.Log("achievement " + pchName + " cleared");
            return true;
        }
        public static string GetAchievementDisplayAttribute(string pchName, string pchKey) => pchKey == "name" ? pchName : "";
        public static bool StoreStats()
        {
            File.WriteAllLines(FilePath, achieved);
            SteamAPI.Log("stats stored (" + achieved.Count + " achievements: " + string.Join(", ", achieved) + ")");
            SteamAPI.Post(new UserStatsStored_t { m_nGameID = SteamAPI.AppId, m_eResult = EResult.k_EResultOK });
            foreach (var a in unstored) SteamAPI.Post(new UserAchievementStored_t { m_nGameID = SteamAPI.AppId, m_rgchAchievementName = a });
            unstored.Clear();
            return true;
        }
    }
}
