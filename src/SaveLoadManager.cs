/*
 * Keeps one persistent save manager that holds all changeable game state in a static GameData
 * object. It writes that object to per-slot binary files under the persistent data path, and keeps
 * a short summary string per slot in PlayerPrefs. NewGame builds fresh data, while LoadSlot and
 * Load read a slot file back through a binder that restricts which types may appear; NewGame and a
 * successful Load both raise EndedLoadingSave. During play the static Set and Get methods read and
 * update currentData, and Save (called directly, through OnSaveGame or from AutoSave) first raises
 * SetSaveData and then serializes currentData to the slot chosen last. Player settings live only
 * in PlayerPrefs with fixed defaults, and one shared copy file supports copying a slot and pasting
 * it into another.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary; //pra salvar
using UnityEngine;

/// <summary>
/// Nearly every member is static and works on the shared currentData and slot, so callers need no
/// reference; the instance is used for the singleton, the Inspector settings, the OnSaveGame
/// subscription, the language coroutine and InvokeRepeating.
/// </summary>
public class SaveLoadManager : MonoBehaviour //any methods common to all saving and loading will be here
{
    /// <summary>
    /// LoadSaves reads PlayerPrefs keys Slot0 through Slot3 into the saves array, whose literal
    /// holds exactly four entries, so this count and that literal must change together.
    /// </summary>
    public const int NUM_SLOTS = 4;
    /// <summary>
    /// Set by the first Awake; LoadLanguage starts its coroutine on this object, so it has to exist
    /// before that call.
    /// </summary>
    public static SaveLoadManager instance;
    /// <summary>
    /// Only EnableAutoSaving sets this in code, and the flag itself neither starts nor stops the
    /// repeating AutoSave.
    /// </summary>
    public bool autoSaveEnabled = false; //enabled?  IMPORTANTE
    public bool autoLoad=true;
    /// <summary>
    /// Read once, when EnableAutoSaving passes it to InvokeRepeating, so changing it afterwards
    /// does not alter the interval of a repeat already running.
    /// </summary>
    public float autoSaveTick = 30;
    /// <summary>
    /// Used as the suffix of the file name data&lt;slot&gt;.sav and of the PlayerPrefs key
    /// Slot&lt;slot&gt;; PasteSaveInSlot also parses a slot string as an index into saves, so slot
    /// strings are meant to be the digits 0 to 3.
    /// </summary>
    private static string slot; //slot (index number) of currentData
    public static GameData currentData; //is set after loading scene. Variable that will have ALL changeable data during game
    /// <summary>
    /// Summary string per slot as read from PlayerPrefs, empty for a slot with no key; GetSlotsInfo
    /// hands this array to the slot menu.
    /// </summary>
    private static string[] saves;
    /// <summary>
    /// Set by every Save and cleared by the next AutoSave tick, which then skips its own save.
    /// </summary>
    private static bool justSaved = false;

    public bool overrideLanguage = false;
    public int languageToOverride = 2;
    /// <summary>
    /// Static, so it outlives scene loads and instance replacement; only MarkSceneAsLoaded sets it
    /// and nothing here ever resets it to false.
    /// </summary>
    private static bool hasLoadedASceneBefore;
    /// <summary>
    /// Stays true on the kept instance; a duplicate sets it false before destroying itself so that
    /// its OnDisable leaves the OnSaveGame subscription alone.
    /// </summary>
    private bool clearEvents = true;

    /// <summary>
    /// NewGame sets this true and LoadSlot sets it false, while LoadSelectedSlot, SetSlot and Load
    /// leave it as it is.
    /// </summary>
    private static bool currentGameIsNew = true;
    /// <summary>
    /// currentQuest, currentQuestTitles and questSlotImage are not part of GameData:
    /// SetCurrentQuestName fills them and Save writes them only into the PlayerPrefs slot summary,
    /// so Load never restores them.
    /// </summary>
    private static string currentQuest;
    private static List<string> currentQuestTitles;
    private static string questSlotImage;

    /// <summary>
    /// The first instance becomes a scene-independent singleton. The remaining lines also run for a
    /// duplicate, because Destroy takes effect only later in the frame, so every Awake replaces the
    /// quest title list and rereads the slot summaries.
    /// </summary>
    private void Awake()
    {
        if (SaveLoadManager.instance == null)
        {
            SaveLoadManager.instance = this;
            this.gameObject.name = "New_LoadData";
            DontDestroyOnLoad(this.gameObject);
        }
        else if (SaveLoadManager.instance != this)
        {
            clearEvents = false;
            // Destroy(this) removes only this component; the duplicate's GameObject stays in the
            // scene.
            Destroy(this);
        }

        // A new empty list drops titles set earlier, so a summary written before the next
        // SetCurrentQuestName call lists no titles.
        currentQuestTitles = new List<string>();
        LoadSaves();
    }

    public static void MarkSceneAsLoaded() //this is to detect if is the first time the scene is loaded. It is used in GameManager to avoid double saving
    {
        hasLoadedASceneBefore = true;
    }

    public static bool HasLoadedASceneBefore()
    {
        return hasLoadedASceneBefore;
    }
    public bool IsAutoSaveEnabled()
    {
        return autoSaveEnabled;
    }

    /// <summary>
    /// Builds default data in memory only. An existing file for this slot stays on disk until the
    /// first Save overwrites it, and listeners of EndedLoadingSave run at once, just as they do
    /// after a real load.
    /// </summary>
    public static void NewGame(string slotIndex) //creates a new GameData file (populates it with default information)
    {
        slot = slotIndex;
        currentGameIsNew = true;
        currentData = new GameData();//informacoes default
        GameEvents.EndedLoadingSave();
    }

    // loads the slot. To be called from outside the class
    public static void LoadSlot(string slotIndex)
    {
        // The game counts as loaded even when Load finds no file; in that case currentData keeps
        // whatever it held before this call.
        currentGameIsNew = false;
        slot = slotIndex;
        Load();
    }

    /// <summary>
    /// Removes the slot's PlayerPrefs summary and its file, then rebuilds saves and raises
    /// FillSlots so the slot list redraws; File.Delete does not throw when the file is missing.
    /// </summary>
    public static void DeleteSavedSlot(string slotIndex)
    {
        DebugConsole.Log("Salvando no slot " + slotIndex);
        PlayerPrefs.DeleteKey("Slot" + slotIndex);
        File.Delete(Application.persistentDataPath + "/data" + slotIndex + ".sav");
        LoadSaves();
    }

    /// <summary>
    /// Unlike DeleteSavedSlot, this leaves saves and currentData as they are, so GetSlotsInfo keeps
    /// reporting the old summary until LoadSaves runs again.
    /// </summary>
    public static void DeleteCurrentSave()
    {
        PlayerPrefs.DeleteKey("Slot" + slot);
        File.Delete(Application.persistentDataPath + "/data" + slot + ".sav");
    }

    public void LoadSelectedSlot(string selectedSlot) //loads by the pressing of buttons in the GUI
    {
        slot = selectedSlot;

        Debug.Log("Loading file: " + Application.persistentDataPath + "/data" + slot + ".sav");
        // With no file, fresh data is created but EndedLoadingSave is not raised; with a file,
        // Load does the reading and raises it. currentGameIsNew is left unchanged on both paths.
        if (!File.Exists(Application.persistentDataPath + "/data" + slot + ".sav"))//if there's no file in the save path
        {
            Debug.Log("file does not exist");
            currentData = new GameData();//NEW INFO
        }
        else
        {
            Debug.Log("has a saved file");
            Load();
        }
    }

    /// <summary>
    /// Example: with only Slot2 present, saves ends up as empty, empty, the Slot2 text, empty.
    /// FillSlots is raised only after the whole array is filled, so listeners that call
    /// GetSlotsInfo see a complete set.
    /// </summary>
    private static void LoadSaves()
    {
        saves = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };

        for (int i = 0; i < NUM_SLOTS; i++)
        {
            if (PlayerPrefs.HasKey("Slot" + i))
            {
                saves[i] = PlayerPrefs.GetString("Slot" + i);
            }
        }

        GameEvents.FillSlots();
    }

    /// <summary>
    /// Axis inversion is stored as an int under InvAxisY and InvAxisX and flushed to disk at once.
    /// </summary>
    public static void SaveInvertedYAxis(int value)
    {
        Debug.Log("Saving toggle Y axis with value " + value);
        PlayerPrefs.SetInt("InvAxisY", value);
        PlayerPrefs.Save();
    }
    public static int LoadInvertedYAxis()
    {
        // The default is 1 when no key has been stored.
        int value = 1;
        if (PlayerPrefs.HasKey("InvAxisY"))
        {
            value = PlayerPrefs.GetInt("InvAxisY");
        }
        // Writing the value back means the key exists afterwards even if it was missing; this
        // write is flushed only by a later PlayerPrefs.Save. Every loader below follows the same
        // pattern.
        PlayerPrefs.SetInt("InvAxisY", value);
        return value;
    }

    public static void SaveInvertedXAxis(int value)
    {
        Debug.Log("Saving toggle X axis with value " + value);
        PlayerPrefs.SetInt("InvAxisX", value);
        PlayerPrefs.Save();
    }
    public static int LoadInvertedXAxis()
    {
        int value = 1;
        if (PlayerPrefs.HasKey("InvAxisX"))
        {
            value = PlayerPrefs.GetInt("InvAxisX");
        }
        PlayerPrefs.SetInt("InvAxisX", value);
        return value;
    }

    /// <summary>
    /// Stores the current TranslationManager.language and flushes it.
    /// </summary>
    public static void SaveLanguage()
    {
        PlayerPrefs.SetInt("Language", TranslationManager.language);
        PlayerPrefs.Save();
    }

    public static void LoadLanguage()
    {
        // A stored language wins over the Steam-based choice. The coroutine started first runs
        // only after a one-second wait, so when overrideLanguage is on it replaces whatever this
        // method picked. A static method cannot start a coroutine itself, hence the use of
        // instance.
        instance.StartCoroutine(CheckLanguageOverride());
        if (PlayerPrefs.HasKey("Language"))
        {
            TranslationManager.language = PlayerPrefs.GetInt("Language");
        }
        else
        {
            TranslationManager.SetLanguageFromSteam();
        }
        PlayerPrefs.SetInt("Language", TranslationManager.language);
    }

     static IEnumerator CheckLanguageOverride()
    {
        // WaitForSeconds counts scaled time. After the wait the key is written but
        // PlayerPrefs.Save is not called here.
        yield return new WaitForSeconds(1f);
        if (instance.overrideLanguage)
        {
            TranslationManager.language = instance.languageToOverride;
            PlayerPrefs.SetInt("Language", TranslationManager.language);
        }
    }

    /// <summary>
    /// Volumes are stored as floats; when the key is missing the loaders default to 0.7 for master
    /// and to 0.6 for music and effects.
    /// </summary>
    public static void SaveMasterVolume(float value)
    {
        PlayerPrefs.SetFloat("MasterVolume", value);
        PlayerPrefs.Save();
    }
    public static float LoadMasterVolume()
    {
        float value;
        if (PlayerPrefs.HasKey("MasterVolume"))
        {
            value = PlayerPrefs.GetFloat("MasterVolume");
        }
        else
        {
            value = 0.7f;
        }
        PlayerPrefs.SetFloat("MasterVolume", value);
        return value;
    }

    public static void SaveMusicVolume(float value)
    {
        PlayerPrefs.SetFloat("MusicVolume", value);
        PlayerPrefs.Save();
    }
    public static float LoadMusicVolume()
    {
        float volume;
        if (PlayerPrefs.HasKey("MusicVolume"))
        {
            volume = PlayerPrefs.GetFloat("MusicVolume");
        }
        else
        {
            volume = 0.6f;
        }
        PlayerPrefs.SetFloat("MusicVolume", volume);
        return volume;
    }

    public static void SaveFXVolume(float value)
    {
        PlayerPrefs.SetFloat("FXVolume", value);
        PlayerPrefs.Save();
    }
    public static float LoadFXVolume()
    {
        float value;
        if (PlayerPrefs.HasKey("FXVolume"))
        {
            value = PlayerPrefs.GetFloat("FXVolume");
        }
        else
        {
            value = 0.6f;
        }
        PlayerPrefs.SetFloat("FXVolume", value);
        return value;
    }

    /// <summary>
    /// The camera sensitivity and graphics toggle setters do not call PlayerPrefs.Save, so their
    /// values reach disk at the next flush, such as the one at the end of every Save.
    /// </summary>
    public static void SaveCameraYSensitivity(float value)
    {
        PlayerPrefs.SetFloat("CameraYSensitivity", value);
    }
    public static float LoadCameraYSensitivity()
    {
        // Default Y sensitivity is 1.15, while X defaults to 1.
        float value = 1.15f;
        if (PlayerPrefs.HasKey("CameraYSensitivity"))
        {
            value = PlayerPrefs.GetFloat("CameraYSensitivity");
        }
        PlayerPrefs.SetFloat("CameraYSensitivity", value);
        return value;
    }

    public static void SaveCameraXSensitivity(float value)
    {
        PlayerPrefs.SetFloat("CameraXSensitivity", value);
    }
    public static float LoadCameraXSensitivity()
    {
        float value = 1f;
        if (PlayerPrefs.HasKey("CameraXSensitivity"))
        {
            value = PlayerPrefs.GetFloat("CameraXSensitivity");
        }
        PlayerPrefs.SetFloat("CameraXSensitivity", value);
        return value;
    }

    /// <summary>
    /// Booleans are stored as 1 or 0, and the loaders treat any nonzero int as true. VSync,
    /// LimitFPS and Fullscreen default to on, DisableShadows to off.
    /// </summary>
    public static void SaveVSync(bool value)
    {
        PlayerPrefs.SetInt("VSync", value ? 1 : 0);
    }
    public static bool LoadVSync()
    {
        int value = 1;
        if (PlayerPrefs.HasKey("VSync"))
        {
            value = PlayerPrefs.GetInt("VSync");
        }
        PlayerPrefs.SetInt("VSync", value);
        return value == 0 ? false : true;
    }

    public static void SaveLimitFPS(bool value)
    {
        PlayerPrefs.SetInt("LimitFPS", value ? 1 : 0);
    }
    public static bool LoadLimitFPS()
    {
        int value = 1;
        if (PlayerPrefs.HasKey("LimitFPS"))
        {
            value = PlayerPrefs.GetInt("LimitFPS");
        }
        PlayerPrefs.SetInt("LimitFPS", value);
        return value == 0 ? false : true;
    }

    public static void SaveDisableShadows(bool value)
    {
        PlayerPrefs.SetInt("DisableShadows", value ? 1 : 0);
    }
    public static bool LoadDisableShadows()
    {
        int value = 0;
        if (PlayerPrefs.HasKey("DisableShadows"))
        {
            value = PlayerPrefs.GetInt("DisableShadows");
        }
        PlayerPrefs.SetInt("DisableShadows", value);
        return value == 0 ? false : true;
    }


    public static void SaveFullScreen(bool value)
    {
        PlayerPrefs.SetInt("Fullscreen", value ? 1 : 0);
    }
    public static bool LoadFullScreen()
    {
        int value = 1;
        if (PlayerPrefs.HasKey("Fullscreen"))
        {
            value = PlayerPrefs.GetInt("Fullscreen");
        }
        PlayerPrefs.SetInt("Fullscreen", value);
        return value == 0 ? false : true;
    }

    /// <summary>
    /// Stores the controller kind as an int. LoadController returns -1 when nothing is stored,
    /// including after ClearControllerPreference.
    /// </summary>
    public static void SaveController(int index)
    {
        PlayerPrefs.SetInt("ControllerType", index); //understand based on index
    }

    public static void ClearControllerPreference()
    {
        PlayerPrefs.DeleteKey("ControllerType"); //understand based on index
    }

    public static int LoadController()
    {
        if (PlayerPrefs.HasKey("ControllerType"))
        {
            return PlayerPrefs.GetInt("ControllerType");
        }
        return -1;
    }

    /// <summary>
    /// Hands out the live array: PasteSaveInSlot edits it in place, while LoadSaves replaces it
    /// with a new array that earlier holders of the reference will not see.
    /// </summary>
    public static string[] GetSlotsInfo()//info about all slots. (CALLED FROM LOADBUTTONS.cs)
    {
        return saves;
    }

    public void EnableAutoSaving()//happens in the mid of the game (Start of first scene)
    {
        Debug.Log("auto save is enabled");//Happens whether or not you you have saved the game before.
        autoSaveEnabled = true;
        // The first AutoSave runs without a delay, and later ones follow every autoSaveTick
        // seconds.
        InvokeRepeating("AutoSave", 0, autoSaveTick); //Auto save every X seconds
    }

    /// <summary>
    /// Overwrites the current slot's file with blank data and writes a new summary; hasPrayed is
    /// saved as false.
    /// </summary>
    public static void ClearAll()
    {
        currentData = new GameData();//cria uma info NOVA -> all variables = 0. Nova versao do CurrentData
        Save(false);//salva essa nova data
    }

    /// <summary>
    /// Checks the disk for the current slot, not where currentData came from: after NewGame on a
    /// slot that already has a file, this still returns true.
    /// </summary>
    public static bool HasSavedFile()//whehter or not CurrentData is a file that comes from saved file or is just a blank file for a new game
    {
        if (File.Exists(Application.persistentDataPath + "/data" + slot + ".sav"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void OnEnable()
    {
        // Subscribes the static Save, so raising OnSaveGame writes the current slot and the
        // event's bool argument becomes the prayed flag.
        GameEvents.OnSaveGame += Save;
    }

    private void OnDisable()
    {
        // Only the kept instance unsubscribes, because a duplicate set clearEvents to false in
        // Awake.
        if (clearEvents)
        {
            GameEvents.OnSaveGame -= Save;
        }
    }

    /// <summary>
    /// Changes the target slot for Save and Load without loading anything; currentData stays as it
    /// is, so the next Save writes it under the new slot.
    /// </summary>
    public static void SetSlot(string pSlot)
    {
        slot = pSlot;
    }

    public static bool IsCurrentGameNew()
    {
        return currentGameIsNew;
    }

    public void AutoSave()//called from invoke repeating
    {
        
        // A tick is skipped whenever any Save happened since the previous tick, including one made
        // by this method. With autoSaveTick 30 and no manual saves: at 0 s it saves, at 30 s it
        // only clears the flag, and at 60 s it saves again, so uninterrupted autosaves land every
        // 60 seconds.
        if (justSaved)
        {
            justSaved = false;
            return;
        }

        // Saves only while GameManager reports Playing. The stored hasPrayed value is passed
        // through, so an autosave keeps it instead of resetting it to false.
        if (GameManager.instance.GetState() == GameManager.States.Playing)
        {
            Save(GetHasPrayed());
        }
    }

    /// <summary>
    /// Writes currentData to data&lt;slot&gt;.sav and writes the slot's summary for the menu. Order
    /// matters: prayed is stored on currentData first, then SetSaveData is raised, and only then is
    /// the file written, so updates made by its handlers land in this file.
    /// </summary>
    public static void Save(bool prayed = false)
    {
        EffectsManager.instance.ShowSavingIcon();
        SetHasPrayed(prayed);
        bool needsDelay = false;

        // Set so that the next AutoSave tick skips instead of saving again straight after this
        // one.
        justSaved = true;

        // Raised with false before the file is opened, so whatever it triggers can push state into
        // currentData ahead of serialization.
        GameEvents.SetSaveData(needsDelay);

        BinaryFormatter formatter = new BinaryFormatter();
        FileStream file;

        string path =Application.persistentDataPath + "/data" + slot + ".sav";
        // FileMode.Create truncates an existing slot file, so the previous save is gone as soon as
        // this stream opens.
        file = new FileStream(path, FileMode.Create);//this creates the file and sets it to be opened

        // Joins titles with a trailing separator: titles A and B give A;B;, and an empty list
        // gives an empty string.
        string tmpQuestListTitles= string.Empty;
        foreach (var item in currentQuestTitles)
        {
            tmpQuestListTitles += item + ";";
        }

        // The summary has the form quest|image|time|titles, with local time formatted as
        // dd/MM/yyyy HH:mm. It is set before serialization, but only the PlayerPrefs.Save at the
        // end flushes it.
        PlayerPrefs.SetString("Slot" + slot, currentQuest +"|"+questSlotImage+"|"+ System.DateTime.Now.ToString("dd/MM/yyyy HH:mm") + "|"+tmpQuestListTitles); //placed here

        if (currentData == null)//prevent NullReferenceException
        {
            currentData = new GameData();
        }

        formatter.Serialize(file, currentData);//formatted
        file.Close();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Snapshots the live game (after SetSaveData handlers run) into the single shared file
    /// savecopy.sav, overwriting any earlier copy. The current slot's summary is remembered under
    /// CurrentSlotCopy. No slot file and no justSaved flag is touched.
    /// </summary>
    public static void CopyCurrentSave()
    {
        GameEvents.SetSaveData(false);
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream file;

        string path = Application.persistentDataPath + "/savecopy.sav";
        file = new FileStream(path, FileMode.Create);//this creates the file and sets it to be opened

        if (currentData == null)//prevent NullReferenceException
        {
            currentData = new GameData();
        }

        formatter.Serialize(file, currentData);//formatted
        file.Close();

        PlayerPrefs.SetString("CurrentSlotCopy", PlayerPrefs.GetString("Slot" + slot));
        PlayerPrefs.Save();
        Debug.Log("Copied save!");
    }
    /// <summary>
    /// Copies a stored slot rather than the live game. The file is deserialized through SaveBinder
    /// and serialized again, so a slot holding types outside the allowed set throws instead of
    /// being copied. The summary copied is the one stored for that slot index.
    /// </summary>
    public static void CopyCurrentSlot(string slotIndex)
    {
        string tmppath = Application.persistentDataPath + "/savecopy.sav";
        string path = Application.persistentDataPath + "/data" + slotIndex + ".sav";

        Debug.Log("Copying file: " + path);
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            FileStream file;

            formatter.Binder = new SaveBinder();
            file = new FileStream(path, FileMode.Open);
            GameData data = formatter.Deserialize(file) as GameData;
            file.Close();

            file = new FileStream(tmppath, FileMode.Create);
            formatter.Serialize(file, data);
            file.Close();
            PlayerPrefs.SetString("CurrentSlotCopy", PlayerPrefs.GetString("Slot" + slotIndex));
            PlayerPrefs.Save();
            Debug.Log("Copied save!");
        }
        else
        {
            Debug.Log("Save not found from slot " + slotIndex);
        }
    }

    /// <summary>
    /// Overwrites the target slot's file and summary with the last copy and patches saves in place
    /// without raising FillSlots. When no copy exists it returns false and changes nothing.
    /// int.Parse requires a numeric slot inside the saves array's range.
    /// </summary>
    public static bool PasteSaveInSlot(string slotIndex)
    {
        string tmppath = Application.persistentDataPath + "/savecopy.sav";
        string path = Application.persistentDataPath + "/data" + slotIndex + ".sav";

        Debug.Log("Pasting copied file: " + tmppath);

        if (File.Exists(tmppath))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            FileStream file;

            formatter.Binder = new SaveBinder();
            file = new FileStream(tmppath, FileMode.Open);
            GameData data = formatter.Deserialize(file) as GameData;
            file.Close();

            file = new FileStream(path, FileMode.Create);
            formatter.Serialize(file, data);
            file.Close();

            string tempCurrentNameSlot = PlayerPrefs.GetString("CurrentSlotCopy");

            PlayerPrefs.SetString("Slot" + slotIndex, tempCurrentNameSlot);
            PlayerPrefs.Save();
            saves[int.Parse(slotIndex)] = tempCurrentNameSlot;
            return true;
        }
        Debug.Log("There was no copied data");
        return false;
    }

    #region DATA ASSOCIATION
    /// <summary>
    /// Instance wrappers so the static save and load can be reached through a component reference.
    /// </summary>
    public void NonStaticSave()
    {
        Save(false);
    }

    public void NonStaticLoad()
    {
        Load();
    }

    // loads the slot. To be called from within the class
    public static void Load()
    {
        // With no file the method only logs, leaving currentData as it was and raising nothing.
        if (File.Exists(Application.persistentDataPath + "/data" + slot + ".sav"))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            FileStream file;

            formatter.Binder = new SaveBinder();
            file = new FileStream(Application.persistentDataPath + "/data" + slot + ".sav", FileMode.Open);
            // The as cast yields null if the file's root object is some other allowed type, and in
            // that case currentData becomes null.
            currentData = formatter.Deserialize(file) as GameData;
            file.Close();
            GameEvents.EndedLoadingSave();
        }
        else
        {
            Debug.Log("Save not found from slot " + slot);
        }

    }

    // a save file holds only the game's own types and the lists, dictionaries and arrays of them: any other type in it is refused
    class SaveBinder : System.Runtime.Serialization.SerializationBinder
    {
        /// <summary>
        /// Generic collection definitions accepted by full name; the equality-comparer types are
        /// listed because a serialized Dictionary also stores its comparer.
        /// </summary>
        static readonly string[] collections = { "System.Collections.Generic.List`1", "System.Collections.Generic.Dictionary`2", "System.Collections.Generic.KeyValuePair`2",
            "System.Collections.Generic.GenericEqualityComparer`1", "System.Collections.Generic.EnumEqualityComparer`1", "System.Collections.Generic.ObjectEqualityComparer`1" };

        /// <summary>
        /// Resolves the named type and throws SerializationException for anything IsSaveType
        /// rejects, which aborts the whole Deserialize call; a name that does not resolve gives
        /// null and is rejected the same way.
        /// </summary>
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
            if (!IsSaveType(type))
            {
                throw new System.Runtime.Serialization.SerializationException("Unexpected type in save: " + typeName);
            }
            return type;
        }

        /// <summary>
        /// Checks recursively: arrays by their element type, generics by their definition and every
        /// type argument, and anything else must be primitive, string, or from GameData's own
        /// assembly. Example: Dictionary&lt;string, List&lt;int&gt;&gt; passes, since Dictionary`2
        /// and List`1 are listed and string and int pass; HashSet&lt;int&gt; fails because its
        /// definition is not listed.
        /// </summary>
        static bool IsSaveType(System.Type type)
        {
            if (type == null) return false;
            if (type.IsArray) return IsSaveType(type.GetElementType());
            if (type.IsGenericType) return System.Array.IndexOf(collections, type.GetGenericTypeDefinition().FullName) >= 0 && System.Array.TrueForAll(type.GetGenericArguments(), IsSaveType);
            return type.IsPrimitive || type == typeof(string) || type.Assembly == typeof(GameData).Assembly;
        }
    }
    #endregion

    #region SET SECTION

    /// <summary>
    /// Setters write straight into currentData and assume it is not null, so NewGame or a
    /// successful load must come first; nothing reaches disk until the next Save.
    /// </summary>
    public static void SetLightingData(Lighting.LightingData lightingData)
    {
        currentData.lightingData = lightingData;
    }

    public static void SetPlayerPosition(Vector3 position)
    {
        // Positions are kept as three floats in x, y, z order, and GetPlayerPosition rebuilds the
        // Vector3 from the same indices.
        currentData.playerPosition[0] = position.x;
        currentData.playerPosition[1] = position.y;
        currentData.playerPosition[2] = position.z;
    }

    public static void SetCameraPosition(Vector3 position)
    {
        currentData.cameraPosition[0] = position.x;
        currentData.cameraPosition[1] = position.y;
        currentData.cameraPosition[2] = position.z;
    }

    public static void SetBool(string name, bool value)//Doorway, Rucksack, Hoe, Knife
    {
        // Insert-or-update: a repeated name replaces its value instead of throwing on a duplicate
        // key. Most keyed setters below follow this same pattern.
        if (currentData.bools.ContainsKey(name))
        {
            currentData.bools[name] = value;
        }
        else
        {
            currentData.bools.Add(name, value);
        }
    }

    public static void SetInt(string name, int value)//Doorway, Rucksack, Hoe, Knife
    {
        if (currentData.ints.ContainsKey(name))
        {
            currentData.ints[name] = value;
        }
        else
        {
            currentData.ints.Add(name, value);
        }
    }

    public static void SetCameraYRotation(float yRotation)
    {
        currentData.cameraYRotation = yRotation;
    }

    //ITENS NA MOCHILA
    public static void SaveInventory(Dictionary<int, ItemUI> items)
    {
        // The inventory is rebuilt from scratch on each call, keeping only item key and quantity,
        // so an item missing from the argument disappears from the save.
        currentData.items= new Dictionary<int, int>();
        foreach (KeyValuePair<int, ItemUI> item in items)
        {
            currentData.items.Add(item.Key,item.Value.GetQuantity());
        }
    }

    //RECEITAS DESBLOQUEADAS
    public static void SaveRecipeAvailability(int id, bool enabled)
    {
        // The dictionary is created here on demand when currentData holds none yet.
        if (currentData.recipesAvailability == null)
        {
            currentData.recipesAvailability = new Dictionary<int, bool>();
        }
        if (currentData.recipesAvailability.ContainsKey(id))
        {
            currentData.recipesAvailability[id] = enabled;
        }
        else
        {
            currentData.recipesAvailability.Add(id, enabled);
        }
    }

    public static string GetVariable(string variableName, string variableValue = "")
    {
        if(currentData.variablesList == null)
        {
            currentData.variablesList = new Dictionary<string, string>();
        }
        string value = string.Empty;
        // A missing name is added with an empty value and empty is returned, so reading a variable
        // also creates its entry.
        if (currentData.variablesList.ContainsKey(variableName))
        {
            value = currentData.variablesList[variableName];
        }
        else
        {
            currentData.variablesList.Add(variableName, value);
        }
        return value;
    }

    //variables
    public static void SetVariable(string variableName, string variableValue)
    {
        if (currentData.variablesList == null)
        {
            currentData.variablesList = new Dictionary<string, string>();
        }

        if (currentData.variablesList.ContainsKey(variableName))
        {
            currentData.variablesList[variableName] = variableValue;
        }
        else
        {
            currentData.variablesList.Add(variableName, variableValue);
        }
    }

    public static void SaveStats(float hunger, float thirst, bool statEnabled, PlayerData.EnviromentModifiers currentEnviroment)
    {
        // All four stat values are written together here, but each one is read back by its own
        // getter.
        currentData.hungerAmount = hunger;
        currentData.thirstAmount = thirst;
        currentData.statEnabled = statEnabled;
        currentData.currentEnviroment = currentEnviroment;
    }

    public static void SaveStatsVisibility(bool hungerUIVisible, bool thirstUIVisible)
    {
        currentData.hungerUIVisible = hungerUIVisible;
        currentData.thirstUIVisible = thirstUIVisible;
    }

    public static void AddFirecampToSaveList(PlacementEventManager.FirecampData firecampData)
    {
        // Keyed by placementId, so saving the same placement again replaces its earlier entry.
        if (currentData.firecampData.ContainsKey(firecampData.placementId))
        {
            currentData.firecampData[firecampData.placementId] = firecampData;
        }
        else
        {
            currentData.firecampData.Add(firecampData.placementId, firecampData);
        }
    }

    public static void AddTrapToSaveList(PlacementEventManager.TrapData trapData)
    {
        if (currentData.trapData.ContainsKey(trapData.placementId))
        {
            currentData.trapData[trapData.placementId] = trapData;
        }
        else
        {
            currentData.trapData.Add(trapData.placementId, trapData);
        }
    }

    public static void RemoveFireCampFromSaveList(string fireCampData)
    {
        // Dictionary.Remove returns false for an unknown id and does not throw, so removing twice
        // does nothing the second time.
        if (currentData.firecampData.Remove(fireCampData))
        {
        }
    }

    public static void RemoveTrapOfSaveList(string trapDataId)
    {
        if (currentData.trapData.Remove(trapDataId))
        {
        }
    }

    public static void SetPlacementIdMod(int placementIdMod)
    {
        currentData.placementIdMod = placementIdMod;
    }

    //NPC
    public static void SetNPCAnimationState(string id, int state)
    {
        if (currentData.NPCAnimatorStates.ContainsKey(id))
        {
            currentData.NPCAnimatorStates[id] = state;
        }
        else
        {
            currentData.NPCAnimatorStates.Add(id, state);
        }
    }

    public static void SetNPCPositionState(string id, string[] pos)
    {
        // The position is kept as three strings; GetNPCPositionState parses indices 0 to 2 back
        // into a Vector3.
        if (currentData.NPCPositionStates.ContainsKey(id))
        {
            currentData.NPCPositionStates[id] = pos;
        }
        else
        {
            currentData.NPCPositionStates.Add(id, pos);
        }
    }

    public static void SetNPCRotationState(string id, float yRot)
    {
        if (currentData.NPCRotationStates.ContainsKey(id))
        {
            currentData.NPCRotationStates[id] = yRot;
        }
        else
        {
            currentData.NPCRotationStates.Add(id, yRot);
        }
    }

    //QUESTS
    public static void SetQuestsData(List<QuestManager.QuestStruct> questsData)
    {
        // Stores the caller's list object itself, so later changes to that list are what the next
        // Save writes; the dictionary and array setters below behave the same way.
        currentData.questsData = questsData;
    }

    public static void SetTrackerStatus(bool istracking)
    {
        currentData.isTracking = istracking;
    }

    public static void SetCurrentTracked(int currentTracked)
    {
        currentData.currentTracked = currentTracked;
    }

    public static void SetCurrentQuestName(string pCurrentQuest, string pQuestSlotImage, List<string> questTitles)
    {
        // These go into static fields, not currentData: they appear only in the PlayerPrefs
        // summary written by Save and are never restored by Load.
        currentQuest = pCurrentQuest;
        questSlotImage = pQuestSlotImage;
        currentQuestTitles = questTitles;
    }

    public static void SetToolTipData(Dictionary<string, bool> tips)
    {
        currentData.toolTipsData = tips;
    }

    public static void SetItemToolTipData( Dictionary<string, bool> tips )
    {
        currentData.itemToolTipsData = tips;
    }

    public static void SetAvailabilityMenu(bool[] availabilityMenus)
    {
        currentData.availabilityMenus = availabilityMenus;
    }

    public static void SetTutorialsStates(Dictionary<int, bool> tutorialsStates)
    {
        currentData.tutorialsStates = tutorialsStates;
    }

    public static void SetEquipsEnabled(bool equipEnabled)
    {
        currentData.equipEnabled = equipEnabled;
    }

    public static void SetEquipsEnables(bool[] enables)
    {
        currentData.enables = enables;
    }

    public static void SetHoeFill(int hoeFill)
    {
        currentData.hoeFill = hoeFill;
    }
    public static void SetKnifeFill(int knifeFill)
    {
        currentData.knifeFill = knifeFill;
    }
    //COLLECTABLE SPAWNERS

    public static void RemoveCollectableData(string collectableObjectName)
    {
        // Same effect as RemoveItemFromSave, except that one also reports whether the key was
        // present.
        if (currentData.collectablesQuantities.ContainsKey(collectableObjectName))
        {
            currentData.collectablesQuantities.Remove(collectableObjectName);
        }
    }

    public static bool CheckCollectableDataWasCreated(string collectableObjectName)
    {
        if (currentData.collectablesQuantities.ContainsKey(collectableObjectName))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool RemoveItemFromSave(string collectableObjectName) //remove from save list
    {
        if (currentData.collectablesQuantities.ContainsKey(collectableObjectName))
        {
            currentData.collectablesQuantities.Remove(collectableObjectName);
            return true;
        }
        return false;
    }
    public static void SetCollectableQuantity(string collectableObjectName, int quantity)
    {
        if (currentData.collectablesQuantities.ContainsKey(collectableObjectName))
        {
            currentData.collectablesQuantities[collectableObjectName] = quantity;
        }
        else
        {
            currentData.collectablesQuantities.Add(collectableObjectName, quantity);
        }
    }

    public static bool CheckCollectableSpawnDataWasCreated(string collectableObjectName)
    {
        // A miss stores a zero spawn id, so the first call for a name returns false and every
        // later call returns true; SetCollectableSpawnData then updates that entry.
        if (currentData.collectablesSpawnIDs.ContainsKey(collectableObjectName))
        {
            return true;
        }
        else
        {
            currentData.collectablesSpawnIDs.Add(collectableObjectName, 0);
            return false;
        }
    }

    public static void SetCollectableSpawnData(string collectableObjectName, int spawnID)
    {
        if (currentData.collectablesSpawnIDs.ContainsKey(collectableObjectName))
        {
            // Either branch stores spawnID. showDebug is read from AreasManager.instance, so that
            // instance must exist.
            if (AreasManager.instance.showDebug) Debug.Log("saved collectable spawn data and spawn spot id: " + collectableObjectName + " " + spawnID);
            currentData.collectablesSpawnIDs[collectableObjectName] = spawnID;
        }
        else
        {
            if (AreasManager.instance.showDebug) Debug.Log("couldn't save collectable data: " + collectableObjectName);
            currentData.collectablesSpawnIDs.Add(collectableObjectName, spawnID);
        }
    }

    public static bool CheckGateDataWasCreated(string gateName)
    {
        // Example: the first call for gate G returns false and stores G as closed-false; from then
        // on it returns true, and SetGateData can update G.
        if (currentData.gateStates.ContainsKey(gateName))//found data
        {
            return true;
        }
        else //didn't found data so we create it
        {
            currentData.gateStates.Add(gateName, false);//add initial data
            return false;
        }
    }

    public static void SetGateData(string gateName, bool gateState)
    {
        // Only gates already registered by CheckGateDataWasCreated are updated; an unknown name is
        // ignored.
        if (currentData.gateStates.ContainsKey(gateName))
        {
            currentData.gateStates[gateName] = gateState;
        }
        else
        {

        }
    }

    #region CACIMBAS
    public static bool CheckCacimbaSpotDataWasCreated(string cacimbaName)
    {
        // Same register-on-first-check pattern as the gates: a miss stores false and returns
        // false.
        if (currentData.cacimbaSpotStates.ContainsKey(cacimbaName))
        {
            return true;
        }
        else
        {
            currentData.cacimbaSpotStates.Add(cacimbaName, false);
            return false;
        }
    }

    public static void SetCacimbaSpotData(string cacimbaName, bool cacimbaState)
    {
        // Only spots registered by CheckCacimbaSpotDataWasCreated are updated; unknown names are
        // ignored.
        if (currentData.cacimbaSpotStates.ContainsKey(cacimbaName))
        {
            currentData.cacimbaSpotStates[cacimbaName] = cacimbaState;
        }
        else
        {

        }
    }
    #endregion

    #region CACUAS
    public static bool CheckCacuaDataWasCreated(string cacuaName)
    {
        // Unlike the gate and cacimba checks, this adds nothing on a miss; SetCacuaData is what
        // inserts or replaces. The canastra and block checks below behave the same way.
        if (currentData.cacuasData.ContainsKey(cacuaName))
        {
            return true;
        }
        else //nao possui esse Cacuaname no dicionario
        {
            return false;
        }
    }


    public static void SetCacuaData(string cacuaName, List<ChestInteractable.DropInfo> data)
    {
        if (currentData.cacuasData.ContainsKey(cacuaName))
        {
            currentData.cacuasData[cacuaName] = data;
        }
        else
        {
            currentData.cacuasData.Add(cacuaName, data);
        }
    }
    #endregion

    #region CANASTRAS
    public static bool CheckCanastraDataWasCreated(string canastraName)
    {
        if (currentData.canastraData.ContainsKey(canastraName))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static void SetCanastraData(string canastraName, Canastra.CanastraInfo data)
    {
        if (currentData.canastraData.ContainsKey(canastraName))
        {
            currentData.canastraData[canastraName] = data;
        }
        else
        {
            currentData.canastraData.Add(canastraName, data);
        }
    }
    #endregion

    #region BLOCKS
    public static bool CheckBlockStatus(string blockName)
    {
        // Reports only whether a status was stored; GetBlockStatus returns the stored value
        // itself.
        if (currentData.blockStatus.ContainsKey(blockName))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static void SetBlockStatus(string blockName, bool status)
    {
        if (currentData.blockStatus.ContainsKey(blockName))
        {
            currentData.blockStatus[blockName] = status;
        }
        else
        {
            currentData.blockStatus.Add(blockName, status);
        }
    }
    #endregion

    public static void SetAreaCurrentIDs(int id, Dictionary<AreasManager.PossibleAssets, List<string>> ids)
    {
        // The per-area dictionaries are keyed by int area id, and each setter inserts or replaces
        // the whole entry for that id.
        if (currentData.areasCurrentIDs.ContainsKey(id))
        {
            currentData.areasCurrentIDs[id] = ids;
        }
        else
        {
            currentData.areasCurrentIDs.Add(id, ids);
        }
    }

    public static void SetAreaAvailableAssets(int id, LoadSpawnXML.SpawnList spawnList)
    {
        if (currentData.areasAvailableAssets.ContainsKey(id))
        {
            currentData.areasAvailableAssets[id] = spawnList;
        }
        else
        {
            currentData.areasAvailableAssets.Add(id, spawnList);
        }
    }

    public static void SetAreaQuantity(int areaID, int quantity)
    {
        if (currentData.areasQuantities.ContainsKey(areaID))
        {
            currentData.areasQuantities[areaID] = quantity;
        }
        else
        {
            currentData.areasQuantities.Add(areaID, quantity);
        }
    }

    public static void SetAreaSpawnTimer(int areaID, float spawnTimer)
    {
        if (currentData.areasRespawnTimers.ContainsKey(areaID))
        {
            currentData.areasRespawnTimers[areaID] = spawnTimer;
        }
        else
        {
            currentData.areasRespawnTimers.Add(areaID, spawnTimer);
        }
    }

    public static void SetActiveSaveSpotID(string newSaveSpotID)
    {
        currentData.activeSaveSpotID = newSaveSpotID;
    }
    public static void SetHasPrayed(bool haspr)
    {
        // Save calls this with its prayed argument on every save, so a value set here outside Save
        // is replaced at the next save.
        currentData.hasPrayed = haspr;
    }
    public static void SetCollectablesStatus(Dictionary<int, bool> collectablesStatus)
    {
        currentData.collectablesStatus = collectablesStatus;
    }

    public static void SetStandardStatus(int id, bool value)
    {
        // GetStandardStatus returns false for ids never set here.
        if (currentData.standardsStatus.ContainsKey(id))
        {
            currentData.standardsStatus[id] = value;
        }
        else
        {
            currentData.standardsStatus.Add(id, value);
        }
    }

    public static void SetSaidFeedbackHunger(bool value)
    {
        currentData.saidFeedbackHunger = value;
    }

    public static void SetSaidFeedbackThirst(bool value)
    {
        currentData.saidFeedbackThirst = value;
    }

    public static void AddFeedbackSpoken(int id)
    {
        // Appends without checking, so an id can appear more than once; FeedbakWasSpoken only
        // tests membership, so duplicates do not change its answer.
        currentData.feedbacksSpoken.Add(id);
    }

    public static void SetTransientsStates(Dictionary<string, bool> states)
    {
        currentData.transientsStates = states;
    }

    public static void SetInteractableProperties(string interactableName, bool interactable, bool waitToBeEnabled)
    {
        // Packs the two flags into a new bool[2], with index 0 for interactable and index 1 for
        // waitToBeEnabled; GetInteractableProperties returns that same layout.
        bool[] properties = new bool[2];
        properties[0] = interactable;
        properties[1] = waitToBeEnabled;

        if (currentData.interactableProperties.ContainsKey(interactableName))
        {
            currentData.interactableProperties[interactableName] = properties;
        }
        else
        {
            currentData.interactableProperties.Add(interactableName, properties);
        }
    }

    public static void SetWalkerTarget(string walker, int target)
    {
        if (currentData.walkersTargets.ContainsKey(walker))
        {
            currentData.walkersTargets[walker] = target;
        }
        else
        {
            currentData.walkersTargets.Add(walker, target);
        }
    }

    public static void SetAreaTimer(string areaID, float timer)
    {
        // These timers are keyed by string, separate from the int-keyed respawn timers set by
        // SetAreaSpawnTimer.
        if (currentData.AreasTimers.ContainsKey(areaID))
        {
            currentData.AreasTimers[areaID] = timer;
        }
        else
        {
            currentData.AreasTimers.Add(areaID, timer);
        }
    }

    public static void SetRespawnableStatus(string respawnableID, int status)
    {
        // GetRespawnableStatus returns 0 when no status was stored.
        if (currentData.Respawnables.ContainsKey(respawnableID))
        {
            currentData.Respawnables[respawnableID] = status;
        }
        else
        {
            currentData.Respawnables.Add(respawnableID, status);
        }
    }

    public static int GetWalkerTarget(string walker)
    {
        // An unknown walker gives target 0.
        if (currentData.walkersTargets.ContainsKey(walker))
        {
            return currentData.walkersTargets[walker];
        }
        return 0;
    }

    #region GOAT_search
    public static void SetGoatData( string goat, float[] position, QuestGoatBehavior.GoatState state)
    {
        // Position and state live in two dictionaries keyed by the same goat name, and this method
        // writes both.
        if (currentData.goatsPositions.ContainsKey(goat))
        {
            currentData.goatsPositions[goat] = position;
        }else{
            currentData.goatsPositions.Add(goat, position);
        }

        if(currentData.goatsState.ContainsKey(goat)){
            currentData.goatsState[goat] = state;
        }else{
            currentData.goatsState.Add(goat, state);
        }
    }

    public static float[] GetGoatPosition(string goat)
    {
        // An unknown goat gets a new zeroed three-element array, and GetGoatState returns
        // before_quest for it.
        if (currentData.goatsPositions.ContainsKey(goat))
        {
            return currentData.goatsPositions[goat];
        }
        return new float[3];
    }

    public static QuestGoatBehavior.GoatState GetGoatState(string goat)
    {
        if (currentData.goatsState.ContainsKey(goat))
        {
            return currentData.goatsState[goat];
        }
        return QuestGoatBehavior.GoatState.before_quest;
    }
    #endregion
    #endregion

    #region GET_SECTION

    public static bool DoesBoolExist(string name)
    {
        // Lets callers tell a stored false apart from a missing name, which GetBool cannot do.
        return currentData.bools.ContainsKey(name);
    }

    public static bool GetBool(string name)
    {
        bool value = false;
        // TryGetValue writes false on a miss, so a missing name reads the same as a stored false.
        currentData.bools.TryGetValue(name, out value);
        return value;
    }

    public static int GetInt(string name)
    {
        int value = -1;
        currentData.ints.TryGetValue(name, out value);
        return value;
    }

    public static Lighting.LightingData GetLightingData()
    {
        return currentData.lightingData;
    }

    public static float GetAreaTimer(string areaID)
    {
        // -1 marks a missing timer so callers can tell it apart from a stored 0.
        if (currentData.AreasTimers.ContainsKey(areaID))
        {
            return currentData.AreasTimers[areaID];
        }
        else
        {
            return -1;
        }
    }

    public static int GetRespawnableStatus(string respawnableID)
    {
        if (currentData.Respawnables.ContainsKey(respawnableID))
        {
            return currentData.Respawnables[respawnableID];
        }
        else
        {
            return 0;
        }
    }

    public static void SetVignettePropertyValue(string property, string value)
    {
        // Values are strings per property name; the getter below logs and returns empty for a
        // property never set.
        if (currentData.cameraEffectVignette.ContainsKey(property))
        {
            currentData.cameraEffectVignette[property] = value;
        }
        else
        {
            currentData.cameraEffectVignette.Add(property, value);
        }
    }


    /*Returns the saved value of a vignette property. Returns empty if the key is not found.
    */
    public static string GetVignettePropertyValue(string property)
    {
        if (currentData.cameraEffectVignette.ContainsKey(property))
        {
            return currentData.cameraEffectVignette[property];
        }
        Debug.Log("Key " + property + " not found");
        return string.Empty;
    }

    /*Method that gets current saved player position*/
    public static Vector3 GetPlayerPosition()
    {
        // Reads the three floats written by SetPlayerPosition in x, y, z order.
        Vector3 currentPosition = new Vector3(currentData.playerPosition[0], currentData.playerPosition[1], currentData.playerPosition[2]);
        return currentPosition;
    }

    /*Method that gets current saved player camera position*/
    public static Vector3 GetCameraPosition()
    {
        return new Vector3(currentData.cameraPosition[0], currentData.cameraPosition[1], currentData.cameraPosition[2]);
    }

    /*Method that gets current saved camera's Y rotation*/
    public static float GetCameraYRotation()
    {
        return currentData.cameraYRotation;
    }

    public static float GetHungerAmount()
    {
        return currentData.hungerAmount;
    }

    public static float GetThirstAmount()
    {
        return currentData.thirstAmount;
    }

    public static bool GetStatsAvailability()
    {
        return currentData.statEnabled;
    }

    public static bool GetHungerUIVisibility()
    {
        return currentData.hungerUIVisible;
    }

    public static bool GetThirstUIVisibility()
    {
        return currentData.thirstUIVisible;
    }

    public static PlayerData.EnviromentModifiers GetCurrentEnviromentModifier()
    {
        return currentData.currentEnviroment;
    }

    public static bool GetRecipeAvailability(int id)
    {
        // A missing id reads as false.
        if (currentData.recipesAvailability.ContainsKey(id))
        {
            return currentData.recipesAvailability[id];
        }
        else
        {
            return false;
        }
    }

    public static Dictionary<int, int> GetItems()
    {
        // Item key to quantity, as written by SaveInventory; the stored dictionary itself is
        // returned.
        return currentData.items;
    }

    public static Dictionary<string, PlacementEventManager.FirecampData> GetFirecampsData()
    {
        return currentData.firecampData;
    }

    public static Dictionary<string, PlacementEventManager.TrapData> GetTrapsData()
    {
        return currentData.trapData;
    }

    public static int GetPlacementIdMod()
    {
        return currentData.placementIdMod;
    }

    //NPC
    public static int GetNPCAnimationState(string id)
    {
        if (currentData.NPCAnimatorStates.ContainsKey(id))
        {
            return currentData.NPCAnimatorStates[id];
        }
        else
        {
            return 0;
        }
    }

    public static Vector3 GetNPCPositionState(string id)
    {
        Vector3 vector = Vector3.zero;
        // An unknown id gives Vector3.zero; a known id has its three stored strings parsed with
        // float.Parse.
        if (currentData.NPCPositionStates.ContainsKey(id))
        {
            vector.x = float.Parse(currentData.NPCPositionStates[id][0]);
            vector.y = float.Parse(currentData.NPCPositionStates[id][1]);
            vector.z = float.Parse(currentData.NPCPositionStates[id][2]);
        }
        else
        {

        }
        return vector;
    }

    public static float GetNPCRotationState(string id)
    {
        if (currentData.NPCRotationStates.ContainsKey(id))
        {
            return currentData.NPCRotationStates[id];
        }
        else
        {
            return 0;
        }
    }

    //QUESTS
    public static List<QuestManager.QuestStruct> GetQuestsData()
    {
        // The quest, tooltip, menu, tutorial and equip getters hand back whatever object the
        // matching setter stored, or what the loaded GameData held.
        return currentData.questsData;
    }
    public static bool GetTrackerStatus()
    {
        return currentData.isTracking;
    }
    public static int GetCurrentTracked()
    {
        return currentData.currentTracked;
    }

    public static Dictionary<string, bool> GetToolTipData()
    {
        return currentData.toolTipsData;
    }

    public static Dictionary<string, bool> GetItemToolTipData()
    {
        return currentData.itemToolTipsData;
    }


    public static bool[] GetAvailabilityMenus()
    {
        return currentData.availabilityMenus;
    }

    public static Dictionary<int, bool> GetTutorialsStates()
    {
        return currentData.tutorialsStates;
    }

    public static bool GetEquipsEnabled()
    {
        return currentData.equipEnabled;
    }

    public static bool[] GetEquipsEnables()
    {
        return currentData.enables;
    }

    public static int GetHoeFill()
    {
        return currentData.hoeFill;
    }

    public static int GetKnifeFill()
    {
        return currentData.knifeFill;
    }

    //COLLECTABLE SPAWNERS
    public static int GetCollectableQuantity(string collectableObjectName)
    {
        // Missing names read as 0 quantity; HasCollectableQuantity tells that apart from a stored
        // 0.
        if (currentData.collectablesQuantities.ContainsKey(collectableObjectName))
        {
            return currentData.collectablesQuantities[collectableObjectName];
        }
        else
        {
            return 0;
        }
    }

    public static bool HasCollectableQuantity(string collectableObjectName)
    {
        if (currentData.collectablesQuantities.ContainsKey(collectableObjectName))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static int GetCollectableSpawnSpotID(string collectableObjectName)
    {
        // An unknown name gives spawn id 0, the same value CheckCollectableSpawnDataWasCreated
        // stores on a miss.
        if (currentData.collectablesSpawnIDs.ContainsKey(collectableObjectName))
        {
            if (AreasManager.instance.showDebug) Debug.Log("found collectable spawn data: " + collectableObjectName);
            return currentData.collectablesSpawnIDs[collectableObjectName];
        }
        if (AreasManager.instance.showDebug) Debug.Log("collectable spawn data does not exists: " + collectableObjectName);
        return 0;
    }

    public static bool GetCacimbaSpotData(string cacimbaName)
    {
        if (currentData.cacimbaSpotStates.ContainsKey(cacimbaName))
        {
            return currentData.cacimbaSpotStates[cacimbaName];
        }
        else
        {
            return false;
        }
    }

    public static bool GetGateData(string gateName)
    {
        if (currentData.gateStates.ContainsKey(gateName))
        {
            return currentData.gateStates[gateName];
        }
        else
        {
            return false;
        }
    }

    public static List<ChestInteractable.DropInfo> GetCacuaData(string cacuaName)
    {
        // An unknown chest gets a new empty list, so callers can iterate without a null check. For
        // a known chest the stored list itself is returned, so edits to it change the save data.
        List<ChestInteractable.DropInfo> data = new List<ChestInteractable.DropInfo>();
        if (currentData.cacuasData.ContainsKey(cacuaName))
        {
            data = currentData.cacuasData[cacuaName];
        }
        return data;
    }

    public static Canastra.CanastraInfo GetCanastraData(string canastraName)
    {
        // An unknown name gives a freshly constructed CanastraInfo and a log line; nothing is
        // stored for it.
        Canastra.CanastraInfo data = new Canastra.CanastraInfo();
        if (currentData.canastraData.ContainsKey(canastraName))
        {
            data = currentData.canastraData[canastraName];
        }
        else
        {
            Debug.Log("canastra data does not exists: " + canastraName);
        }
        return data;
    }

    public static bool GetBlockStatus(string blockName)
    {
        if (currentData.blockStatus.ContainsKey(blockName))
        {
            return currentData.blockStatus[blockName];
        }
        else
        {
            return false;
        }
    }

    public static Dictionary<AreasManager.PossibleAssets, List<string>> GetAreaCurrentIDs(int id)
    {
        // An unknown area gets a new empty dictionary that is not added to currentData;
        // GetAreaAvailableAssets does the same with a new SpawnList.
        if (currentData.areasCurrentIDs.ContainsKey(id))
        {
            return currentData.areasCurrentIDs[id];
        }
        return new Dictionary<AreasManager.PossibleAssets, List<string>>();
    }

    public static LoadSpawnXML.SpawnList GetAreaAvailableAssets(int id)
    {
        if (currentData.areasAvailableAssets.ContainsKey(id))
        {
            return currentData.areasAvailableAssets[id];
        }
        return new LoadSpawnXML.SpawnList();
    }

    public static int GetAreaQuantity(int areaID)
    {
        // Missing areas report a quantity of 0 here and a spawn timer of 0 below.
        if (currentData.areasQuantities.ContainsKey(areaID))
        {
            return currentData.areasQuantities[areaID];
        }
        else
        {
            return 0;
        }
    }

    public static float GetAreaSpawnTimer(int areaID)
    {
        if (currentData.areasRespawnTimers.ContainsKey(areaID))
        {
            return currentData.areasRespawnTimers[areaID];
        }
        else
        {
            return 0;
        }
    }

    public static string GetActiveSaveSpotID()
    {
        return currentData.activeSaveSpotID;
    }
    public static bool GetHasPrayed()
    {
        return currentData.hasPrayed;
    }

    public static Dictionary<int, bool> GetCollectablesStatus()
    {
        return currentData.collectablesStatus;
    }

    public static bool GetStandardStatus(int id)
    {
        if (currentData.standardsStatus.ContainsKey(id))
        {
            return currentData.standardsStatus[id];
        }
        else
        {
            return false;
        }
    }

    public static bool GetSaidFeedbackHunger()
    {
        return currentData.saidFeedbackHunger;
    }

    public static bool GetSaidFeedbackThirst()
    {
        return currentData.saidFeedbackThirst;
    }

    public static bool FeedbakWasSpoken(int id)
    {
        // When currentData has no list yet, one is created on first use and the method reports
        // false.
        if (currentData.feedbacksSpoken != null)
        {
            return currentData.feedbacksSpoken.Contains(id);
        }

        currentData.feedbacksSpoken = new List<int>();
        return false;
    }


    public static Dictionary<string, bool> GetTransientsStates()
    {
        return currentData.transientsStates;
    }

    public static bool[] GetInteractableProperties(string interactableName, bool[] defaultValues)
    {
        // An unknown name returns the caller's defaults without storing them.
        if (currentData.interactableProperties.ContainsKey(interactableName))
            return currentData.interactableProperties[interactableName];
        else
            return defaultValues;
    }

    public static bool GetPlaceFoundStatus(int placeId)
    {
        // Membership test on placesFound. SetPlaceFoundStatus adds an id only once, so the list
        // holds no duplicates.
        if (currentData.placesFound.Contains(placeId))
            return true;

        return false;
    }

    public static void SetPlaceFoundStatus(int placeId)
    {
        if (!currentData.placesFound.Contains(placeId))
            currentData.placesFound.Add(placeId);
    }

    public static int GetCurrentPlaceFound()
    {
        return currentData.currentPlaceFound;
    }
    public static void SetCurrentPlaceFound(int placeFoundId)
    {
        currentData.currentPlaceFound = placeFoundId;
    }

    public static bool IsBenchShining(string name)
    {
        // Reading an unknown bench registers it as not shining, so its name is saved from then on.
        if (currentData.benchsLightActivated.ContainsKey(name))
        {
            return currentData.benchsLightActivated[name];
        }
        else
        {
            currentData.benchsLightActivated.Add(name, false);
            return false;
        }
    }

    public static void SetBenchShiningState(string name, bool isShining)
    {
        if (currentData.benchsLightActivated.ContainsKey(name))
        {
            currentData.benchsLightActivated[name] = isShining;
        }
        else
        {
            currentData.benchsLightActivated.Add(name, isShining);
        }
    }

    public static void SetHoeInteractions(List<string> value)
    {
        // These four lists are stored and returned by reference, so a caller editing a returned
        // list changes what the next Save writes.
        currentData.hoe_interactions = value;
    }

    public static List<string> GetHoeInteractions()
    {
        return currentData.hoe_interactions;
    }

    public static void SetKnifeInteractions(List<string> value)
    {
        currentData.knife_interactions = value;
    }

    public static List<string> GetKnifeInteractions()
    {
        return currentData.knife_interactions;
    }

    public static void SetBenchesBefore(List<string> value)
    {
        currentData.benches_before = value;
    }

    public static List<string> GetBenchesBefore()
    {
        return currentData.benches_before;
    }

    public static void SetBenchesAfter(List<string> value)
    {
        currentData.benches_after = value;
    }

    public static List<string> GetBenchesAfter()
    {
        return currentData.benches_after;
    }
    #endregion

}
