/*
 * Holds the game state and acts as a singleton. Awake warms shaders and claims the instance. Start
 * initializes translations and input and, for a loaded save, restores which transient objects are
 * active. SetState stores a new state, pauses or resumes the Clock, broadcasts the change and
 * turns player controls on only in Playing. Transient objects are the direct children of
 * transientObjects, keyed by name: SetSaveData writes their active flags to SaveLoadManager when
 * the save event fires, and SetTransientStates reads them back. The machinima helpers wrap
 * SetState with UI fades, and the end-game event loads the Cinematic scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public enum States
    {
        StartMenu = 0,
        Loading,
        Cutscene,
        Playing,
        Paused,
        Placement,
        Titela,
        Dialogue,
        DoingAction,
        MachinimaAction,
        Sleep,
        Chest,
        Stair,
        ConsumingItem,
        StartLoad,
        END_GAME,
        StartFirstDialogue,
        QUEST_MENU,
        MAP_MENU,
        CRAFT_MENU,
        INVENTORY_MENU,
        TUTORIAL_UI,
        DEATH_MENU,
        COLLECTABLES_MENU,
        WaitingAction,
        CONFIRM_EXIT_POPUP,
        HELP_MENU,
        SETTINGS_MENU,
        CREDITS,
        CONFIRM_RESET_POPUP,
        COLLECTABLE_NOTIFICATION,
        CONFIRM_RESOLUTION_POPUP,
        TOOLTIP,
        QUEST_COMPLETE,
        CINEMATIC_EVENT,
        DEATH_EVENT,
        GOD_CONSOLE
    }

    //SINGLETON
    public static GameManager instance;
    
    public States state;

    /// <summary>
    /// Parent whose direct children are saved and restored by name, so their names must be unique.
    /// </summary>
    public GameObject transientObjects;	
    
    private int mapZone;
    
    public static CameraControlBradenor mainCameraController;
    public GameObject canvas;
    public Camera cameraUI;
    public RectTransform canvasRect;

    public MatrixNavigation matrixNavigation;

    void Awake()
    {
        Shader.WarmupAllShaders();
        //SINGLETON
        if (instance == null)
        {
            // The first instance wins; any later copy destroys its own GameObject, so instance
            // keeps pointing at the first one.
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        InteractionsTranslations.Initialize();        
        InputController.Initialize();

        // A new game keeps the scene's authored active flags; only loaded saves overwrite them.
        if (!SaveLoadManager.IsCurrentGameNew())
        {
            SetTransientStates();
        }
    }

    private void OnEnable()
    {
        // While enabled, saving captures the transient flags and the end-game event loads the
        // cinematic; OnDisable removes both handlers.
        GameEvents.OnSetSaveData += SetSaveData;
        GameEvents.EndGameEvent += EndGame;
    }

    private void OnDisable()
    {
        GameEvents.OnSetSaveData -= SetSaveData;
        GameEvents.EndGameEvent -= EndGame;
    }

    public Camera GetCameraUI()
    {
        return cameraUI;
    }

    public RectTransform GetCanvasRect()
    {
        return canvasRect;
    }

    //State

    public States GetState()
    {
        return state;
    }

    public void SetState(States state)
    {
        // The field is set before ShouldBePaused runs, because that method reads this.state rather
        // than the argument.
        this.state = state;
        PlayFx(state);

        if (ShouldBePaused())
        {
            Clock.instance.Pause();
        } else
        {
            Clock.instance.UnPause();
        }

        GameEvents.ChangeState(state);

        // Controls are on only in Playing; every other state, including Paused and the menus,
        // turns them off.
        if (state == States.Playing)
        {          
            GameEvents.ControllsOffOn(true);
        } else
        {
            GameEvents.ControllsOffOn(false);
        }

    }

    bool ShouldBePaused()
    {
        // Only these five states stop the Clock; for example, Paused or MachinimaAction leave it
        // running.
        return state == States.CRAFT_MENU || state == States.INVENTORY_MENU ||
            state == States.QUEST_MENU || state == States.StartMenu || state == States.Dialogue; 
    }

    public void PlayFx(States s)
    {

    }

    //Transient States

    public void SetTransientStates()
    {
        Dictionary<string, bool> transientStates = SaveLoadManager.GetTransientsStates();

        foreach (Transform child in transientObjects.transform)
        {
            // Children missing from the saved dictionary are logged and keep their current active
            // flag.
            if (transientStates.ContainsKey(child.gameObject.name))
            {
                child.gameObject.SetActive(transientStates[child.gameObject.name]);
            }  else
            {
                Debug.Log("Key " + child.gameObject.name + " not found in dictionary!");
            }
        }
    }

    void SetSaveData(bool fromAutoSave = false)
    {
        Dictionary<string, bool> transientStates = new Dictionary<string, bool>();

        foreach (Transform child in transientObjects.transform)
        {
            // Dictionary.Add throws if two children share a name.
            transientStates.Add(child.gameObject.name, child.gameObject.activeSelf);
        }

        SaveLoadManager.SetTransientsStates(transientStates);
    }

    public GameObject GetTransientObject(string name)
    {
        // Searches direct children only and returns the first match, or null when no child has
        // that name.
        foreach (Transform child in transientObjects.transform)
        {
            if (child.gameObject.name == name)
            {
                return child.gameObject;
            }
        }

        return null;
    }

    void EndGame()
    {
        SceneManager.LoadScene("Cinematic");
    }

    public void GameOver()
    {
        Clock.instance.Pause();
    }


    public void StartMachinima(bool fade = true)
    {
        // MachinimaAction turns controls off but does not pause the Clock; fade chooses a gradual
        // UI fade-out over an immediate hide.
        SetState(States.MachinimaAction);
        if (fade)
        {
            EffectsManager.instance.FadeUI(false);
        } else
        {
            EffectsManager.instance.HideUI();
        }
        
    }

    public void EndMachinima()
    {
        // Returning to Playing turns controls back on before the UI fades in.
        SetState(States.Playing);
        EffectsManager.instance.FadeUI(true);
    }

    public int GetZone()
    {
        return mapZone;
    }


}
