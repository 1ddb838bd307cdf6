// Stand-in of the SteamManager script that Steamworks.NET games carry: a self-creating, kept-across-scenes object that starts
// the (local) Steam stand-in and delivers its callbacks every frame.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    static SteamManager instance;
    bool initialized;

    static SteamManager Instance { get { if (instance == null) instance = new GameObject("SteamManager").AddComponent<SteamManager>(); return instance; } }
    public static bool Initialized => Instance.initialized;

    void Awake()
    {
        if (instance != null && instance != this) { Destroy(gameObject); return; }
        instance = this;
        DontDestroyOnLoad(gameObject);
        initialized = SteamAPI.Init();
    }
    void Update() { if (initialized) SteamAPI.RunCallbacks(); }
    void OnDestroy()
    {
        if (instance != this) return;
        instance = null;
        if (initialized) SteamAPI.Shutdown();
    }
}
