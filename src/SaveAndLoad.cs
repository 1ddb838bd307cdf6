/*
 * Saves and restores player progress through DataManager and PlayerPrefs. SaveManager is a
 * singleton that saves roughly once per minute of play and on quit; each save collects hunger,
 * hydration, inventory, scene, clock and variables, then flushes PlayerPrefs. SceneLoader waits
 * for the crafting-XML load event and, only when a save key exists for the current slot, loads
 * DataManager and pushes its values back into the player, inventory and clock in that order.
 * GameData is a serializable container whose constructor starts its collections empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// GameData is a class to be used by the game DataManager.
[Serializable]
public class GameData
{
	public float cameraYRotation;
	/// <summary>
	/// Stored as three floats each.
	/// </summary>
	public float[] playerPosition = new float[3];
	public float[] cameraPosition = new float[3];
	public float hungerAmount;
	public float thirstAmount;
	public bool statEnabled;
	public bool hungerUIVisible;
	public bool thirstUIVisible;
	public PlayerData.EnviromentModifiers currentEnviroment;
	public Dictionary<int, int> items;
	public Dictionary<string, string> variablesList;
	public Dictionary<int, bool> recipesAvailability;
	public List<QuestManager.QuestStruct> questsData;
	public bool isTracking;
	public Dictionary<string, bool> blockStatus;
	public Dictionary<string, PlacementEventManager.FirecampData> firecampData;
	public Dictionary<string, PlacementEventManager.TrapData> trapData;
	public int placementIdMod;
	public Dictionary<string, int> NPCAnimatorStates;
	public Dictionary<string, string[]> NPCPositionStates;
	public Dictionary<string, float> NPCRotationStates;
	public Dictionary<string, bool> toolTipsData;
	public Dictionary<string, bool> itemToolTipsData;
	public bool equipEnabled;
	public int currentEquipIndex;
	public bool[] enables;
	public int hoeFill;
	public int knifeFill;
	public Dictionary<string, int> collectablesQuantities;
	public Dictionary<string, int> collectablesSpawnIDs;
	public Dictionary<string, bool> cacimbaSpotStates;
	public Dictionary<string, bool> gateStates;
	public Dictionary<string, Canastra.CanastraInfo> canastraData;
	public Dictionary<string, List<ChestInteractable.DropInfo>> cacuasData;
    public bool[] availabilityMenus;
	public Dictionary<int, bool> tutorialsStates;
	public Dictionary<int, Dictionary<AreasManager.PossibleAssets, List<string>>> areasCurrentIDs;
	public Dictionary<int, LoadSpawnXML.SpawnList> areasAvailableAssets;
	public Dictionary<int, float> areasRespawnTimers;
	public Dictionary<int, int> areasQuantities;
	public string activeSaveSpotID;
	public bool hasPrayed;
	public Dictionary<int, bool> collectablesStatus;
	public Dictionary<int, bool> standardsStatus;
	public bool saidFeedbackHunger;
	public bool saidFeedbackThirst;
	public List<int>  feedbacksSpoken;
	public Dictionary<string, bool> transientsStates;
	public Dictionary<string, bool> bools;
	public Dictionary<string, int> ints;
	public Dictionary<string, bool> benchsLightActivated;
	public Dictionary<string, bool[]> interactableProperties;
	public Dictionary<string, string> cameraEffectVignette;
	public List<int> placesFound;
	public Dictionary<string, int> walkersTargets;
	public Dictionary<string, QuestGoatBehavior.GoatState> goatsState;
	public Dictionary<string, float[]> goatsPositions;
	/// <summary>
	/// Starts at -1, while the other int fields start at 0.
	/// </summary>
	public int currentTracked = -1;
	public int currentPlaceFound;
	public Lighting.LightingData lightingData;
	public Dictionary<string, float> AreasTimers;
	public Dictionary<string, int> Respawnables;
	public List<string> hoe_interactions, knife_interactions, benches_before, benches_after;

    /// <summary>
    /// Collections are allocated empty here, so a fresh GameData can be filled without null checks.
    /// </summary>
    public GameData()
	{
		Debug.Log("Creating game data...");

		// Both flag arrays have a fixed length of three.
		enables = new bool[3];
        availabilityMenus = new bool[3];
		items = new Dictionary<int, int>();
		variablesList = new Dictionary<string, string>();
		recipesAvailability = new Dictionary<int, bool>();
		firecampData = new Dictionary<string, PlacementEventManager.FirecampData>();
		trapData = new Dictionary<string, PlacementEventManager.TrapData>();
		NPCAnimatorStates = new Dictionary<string, int>();
		NPCPositionStates = new Dictionary<string, string[]>();
		NPCRotationStates = new Dictionary<string, float>();
		questsData = new List<QuestManager.QuestStruct>();
		toolTipsData = new Dictionary<string, bool>();
		itemToolTipsData = new Dictionary<string, bool>();
		collectablesQuantities = new Dictionary<string, int>();
		collectablesSpawnIDs = new Dictionary<string, int>();
		cacimbaSpotStates = new Dictionary<string, bool>();
		gateStates = new Dictionary<string, bool>();
		canastraData = new Dictionary<string, Canastra.CanastraInfo>();
		cacuasData = new Dictionary<string, List<ChestInteractable.DropInfo>>();
		blockStatus = new Dictionary<string, bool>();
		tutorialsStates = new Dictionary<int, bool>();
		areasCurrentIDs = new Dictionary<int, Dictionary<AreasManager.PossibleAssets, List<string>>>();
		areasAvailableAssets = new Dictionary<int, LoadSpawnXML.SpawnList>();
		areasQuantities = new Dictionary<int, int>();
		areasRespawnTimers = new Dictionary<int, float>();
		activeSaveSpotID = string.Empty;
		hasPrayed = false;
		collectablesStatus = new Dictionary<int, bool>();
		standardsStatus = new Dictionary<int, bool>();
		saidFeedbackHunger = false;
		saidFeedbackThirst = false;
		feedbacksSpoken = new List<int>();
		transientsStates = new Dictionary<string, bool>();
		bools = new Dictionary<string, bool>();
		ints = new Dictionary<string, int>();
		benchsLightActivated = new Dictionary<string, bool>();
		interactableProperties = new Dictionary<string, bool[]>();
		cameraEffectVignette = new Dictionary<string, string>();
		placesFound = new List<int>();
		walkersTargets = new Dictionary<string, int>();
		goatsState = new Dictionary<string, QuestGoatBehavior.GoatState>();
		goatsPositions = new Dictionary<string, float[]>();
		currentPlaceFound = 0;
		lightingData = new Lighting.LightingData();
		AreasTimers = new Dictionary<string, float>();  
		Respawnables = new Dictionary<string, int>();      
		hoe_interactions = new List<string>();
		knife_interactions = new List<string>();
		benches_before = new List<string>();
		benches_after = new List<string>();
	}
}

/*
	This class is used to save and load the game throughout the whole execution.
*/
public class SaveManager : MonoBehaviour
{

	public GameObject saveIcon;
	public const float SAVE_RATE = 1;
	public static SaveManager instance = null;

	private Transform player;
	/// <summary>
	/// Seconds and minutes form the autosave timer that Update advances.
	/// </summary>
	float seconds;
	int minutes;
	
	void Start()
	{

		// Destroy this one if a SaveManager already exists.
		if (SaveManager.instance == null)
		{
			SaveManager.instance = this;
		}
		else if (SaveManager.instance != this)
		{
			Destroy(gameObject);
		}

		// Requires an object tagged "Player" in the scene; otherwise .transform throws here.
		player = GameObject.FindGameObjectWithTag("Player").transform;
		
	}

    /// <summary>
    /// After 60 seconds of deltaTime, minutes becomes 1, which meets the ≥ 1 check at once, so Save
    /// runs about once a minute. Time past 60 is discarded when seconds resets to 0.
    /// </summary>
    private void Update()
    {
		seconds += Time.deltaTime;
		if(seconds >= 60)
		{
			seconds = 0;
			minutes += 1;
			
			if (minutes >= 1)
			{
				minutes = 0;
				Save();
				
			}
		}
		
		
    }

	/// <summary>
	/// The save icon is turned on here and never turned off in this method.
	/// </summary>
	public void Save()
	{

		saveIcon.SetActive(true);

		// Save all the necessary data
		SavePlayerData();
		SaveInventory();
		SaveSceneState();
		SaveWeather();
		SaveVariables();

		// Flushing PlayerPrefs comes last, so every value written above goes to disk in that one
		// flush.
		UserManager.Save();
	}

	public void SaveVariables()
	{
		DataManager.SaveVariables();
	}

	public void SavePlayerData()
	{
		float hunger = PlayerData.instance.GetHunger();
		float hydration = PlayerData.instance.GetHydration();
		DataManager.SavePlayerData(hunger, hydration);
	}

	/// <summary>
	/// Copies the inventory into a plain id→quantity map for DataManager.
	/// </summary>
	public void SaveInventory(bool save=true)
	{
		Dictionary<int, int> items = new Dictionary<int, int>();

		foreach(KeyValuePair<int, ItemUI> element in Inventory.items)
		{
			items.Add(element.Key, element.Value.GetQuantity());
		}

		DataManager.SaveInventory(items);
	}

	public void SaveSceneState()
	{
		// Records the scene name, player position, day count and distance walked.
		DataManager.SaveSceneState(SceneManager.GetActiveScene().name, player.position, Clock.instance.GetDays(), PlayerControls.distWalked);
	}

	public void SaveWeather()
	{
		int hours = Clock.instance.GetHour();
		int minutes = Clock.instance.GetMinutes();
		int seconds = Clock.instance.GetSeconds();
		DataManager.SaveWeather(hours, minutes, seconds);
	}

	private void OnApplicationQuit()
	{
		// A disabled SaveManager doesn't save on quit.
		if (this.enabled)
		{
			Save();
		}
	}
}

/*
	This class is used to load any starting data when the scene is loaded. 
*/
public class SceneLoader : MonoBehaviour
{
	private void OnEnable()
	{
		// Subscribe and unsubscribe are paired so a disabled loader receives no events.
		GameEvents.OnLoadXMLCraft += LoadEverything;
	}

	private void OnDisable()
	{
		GameEvents.OnLoadXMLCraft -= LoadEverything;
	}

	/// <summary>
	/// Runs only in response to the crafting XML load event, and only loads when
	/// DataManager.keys[2] exists for the current slot.
	/// </summary>
	private void LoadEverything()
	{
		Debug.Log("Loading scene!");
		if(UserManager.HasKey(DataManager.keys[2]))
		{
			DataManager.Load();

			LoadPlayerData();
			LoadInventory();
			LoadSceneState();
			LoadWeather();
		}
	}

	private void LoadPlayerData()
	{
		PlayerData.instance.SetHunger(DataManager.hunger);
		PlayerData.instance.SetHydration(DataManager.hydration);
	}

	private void LoadInventory()
	{
		foreach (KeyValuePair<int, int> element in DataManager.items)
		{
			Inventory.AddItem(element.Key, element.Value, true, true, true);
		}
	}

	private void LoadSceneState()
	{
		Clock.instance.SetDays(DataManager.day);		
		// Looks the player up again by tag and moves it to the saved position.
		GameObject.FindGameObjectWithTag("Player").transform.position = DataManager.playerPosition;
	}

	private void LoadWeather()
	{
		// Restores the clock time of day from the saved hours, minutes and seconds.
		Clock.instance.SetHours(DataManager.hours);
		Clock.instance.SetMinutes(DataManager.minutes);
		Clock.instance.SetSeconds(DataManager.seconds);
	}
}
