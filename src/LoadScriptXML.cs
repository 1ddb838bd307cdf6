/*
 * Runs scripted sequences ("guides") defined in an XML text asset. On the first Awake the document
 * is parsed, and each guide element's children are stored under its id attribute. DoActions starts
 * a coroutine that walks one guide's child elements in order and dispatches each one on its type
 * attribute to game managers, static GameEvents calls and save data. Actions run back to back in
 * the same frame, except wait_seconds, which suspends the routine. Prefabs created by
 * instantiate_prefab are tracked by resource path in a dictionary that all running guides share,
 * so destroy_prefab can remove them later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using UnityEngine.UI;
using System.Globalization;


public class LoadScriptXML : MonoBehaviour
{
    /// <summary>
    /// XML source whose guide elements, at any depth, define the sequences; it must be assigned
    /// before Awake runs.
    /// </summary>
    public TextAsset sceneScript;

    /// <summary>
    /// Maps a guide id to that guide's child nodes; it is filled only by ReadAllXmlData, so
    /// DoActions needs that to have run first.
    /// </summary>
    private Dictionary<string, XmlNodeList> guides;
    /// <summary>
    /// Maps a resource path to the object instantiate_prefab created from it; there is at most one
    /// live object per path.
    /// </summary>
    private Dictionary<string, GameObject> createdObjects;

    public static LoadScriptXML instance = null;

    void Awake()
    {
        // Created before the singleton check, so even a duplicate instance has a non-null
        // dictionary until it is destroyed.
        createdObjects = new Dictionary<string, GameObject>();
        // Only the first instance parses the XML and becomes the shared instance; any later copy
        // destroys its whole GameObject.
        if (instance == null)
        {
            ReadAllXmlData();
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }



    /// <summary>
    /// Parses the text asset and replaces the whole guide table; calling it again leaves
    /// createdObjects untouched.
    /// </summary>
    public void ReadAllXmlData()
    {
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.LoadXml(sceneScript.text);

        // GetElementsByTagName collects guide elements at any depth, in document order.
        XmlNodeList guidesNodes = xmldoc.GetElementsByTagName("guide");

        LoadGuides(guidesNodes);
    }

    private void LoadGuides(XmlNodeList guidesNodes)
    {
        guides = new Dictionary<string, XmlNodeList>();
        foreach (XmlNode levelInfo in guidesNodes)
        {
            // Every guide needs an id attribute: a missing one throws NullReferenceException, and
            // a repeated one makes Dictionary.Add throw ArgumentException, which stops the load.
            guides.Add(levelInfo.Attributes["id"].Value, levelInfo.ChildNodes);
        }
    }

    /// <summary>
    /// Unknown ids are ignored silently. Each call starts its own coroutine on this component, so
    /// two guides can run at the same time and interleave at their waits.
    /// </summary>
    public void DoActions(string scriptId)
    {
        if (guides.ContainsKey(scriptId))
        {
            XmlNodeList actions = guides[scriptId];
            StartCoroutine(DoActionRoutine(actions));
        }
    }

    /// <summary>
    /// A missing attribute or unparsable value throws inside the coroutine, which ends it and skips
    /// the rest of that guide, while earlier actions stay applied. A type with no matching case
    /// does nothing.
    /// </summary>
    private IEnumerator DoActionRoutine(XmlNodeList actions)
    {
        foreach (XmlNode action in actions)
        {
            
                        
            // Comment nodes have no attributes, so they must be skipped before type is read.
            if (action.NodeType == XmlNodeType.Comment)
            {
                continue;
            }

            string actionType = action.Attributes["type"].Value;
            
            switch (actionType)
            {
                case "show_equips":
                    // values holds two comma-separated booleans, left then right. A side is shown
                    // only if the script asks for it and EquipsManager reports that slot enabled,
                    // so "true,true" with slot 1 disabled gives ShowEquips(true, false).
                    string[] equipsEnable = action.Attributes["values"].Value.Split(new char[] { ',' });
                    {
                        bool isLeftEquipEnabled = bool.Parse(equipsEnable[0]) && EquipsManager.instance.IsEquipEnabled(0);
                        bool isRightEquipEnabled = bool.Parse(equipsEnable[1]) && EquipsManager.instance.IsEquipEnabled(1);

                        PlayerControls.instance.ShowEquips(isLeftEquipEnabled, isRightEquipEnabled);
                    }
                    break;
                case "change_mesh":
                    GameEvents.ChangeObject(action.Attributes["name"].Value, int.Parse(action.Attributes["index"].Value));
                    break;

                case "enable_veil":
                    GameEvents.EnableVeil();
                    break;

                case "start_dialogue":
                    LoadDialoguesXML.instance.DoAction(action.Attributes["npcName"].Value, string.Empty);
                    break;

                case "activate_benchs":
                    GameEvents.ActivateBenchs();
                    break;

                case "enable_menu":
                    // The id attribute is an integer cast directly to a MenusManagerUI.MenuStates
                    // value; enable is parsed with bool.Parse, so letter case does not matter.
                    MenusManagerUI.instance.EnableMenu((MenusManagerUI.MenuStates)int.Parse(action.Attributes["id"].Value), bool.Parse(action.Attributes["enable"].Value));
                    break;

                case "start_quest":
                    QuestManager.instance.AwakeQuest(int.Parse(action.Attributes["id"].Value));
                    break;

                case "change_observable_variable":
                    // Objects are looked up by name among GameManager's transient objects; a name
                    // that is not found only writes a log message.
                    GameObject obj = GameManager.instance.GetTransientObject(action.Attributes["name"].Value);
                    if (obj != null)
                    {
                      
                        Debug.Log("Achou transiente! Mudando seu id de observacao. " + obj.name);
                        ObservableItem observableObj = obj.GetComponent<ObservableItem>();
                        if (observableObj != null)
                        {
                            // Skipped without any message when the object has no ObservableItem
                            // component.
                            observableObj.SetObservationIndex(int.Parse(action.Attributes["value"].Value));
                        }
                    }
                    else 
                    {
                        Debug.Log("<change_observable_variable> Nao achou transiente! " + action.Attributes["name"].Value);
                    }
                    break;

                case "enable_object":
                    GameObject objTransient = GameManager.instance.GetTransientObject(action.Attributes["name"].Value);
                    // value is parsed before the lookup, so a malformed value throws even when the
                    // object is missing.
                    bool value = bool.Parse(action.Attributes["value"].Value);
                    if (objTransient != null)
                    {
                        Debug.Log("Achou transiente! Desabilitando / habilitando. " + objTransient.name);
                        objTransient.SetActive(value);
                        InteractableITEM itemClass = objTransient.GetComponent<InteractableITEM>();
                        // When an object with an InteractableITEM is hidden, that item is also
                        // cleared from InteractBox.
                        if (!value)
                        {
                            if (itemClass != null)
                            {
                                InteractBox.instance.Clear(itemClass);
                            }
                        }
                    }
                    else
                    {
                        Debug.Log("<enable_object> Nao achou transiente! " + action.Attributes["name"].Value);
                    }
                    break;

                case "set_feedback_default_index":
                    GameObject obj2 = GameManager.instance.GetTransientObject(action.Attributes["name"].Value);
                    // A missing object or component is skipped without any log.
                    if (obj2 != null)
                    {
                        InteractableITEM observableObj = obj2.GetComponent<InteractableITEM>();
                        if (observableObj != null)
                        {
                            observableObj.SetFeedbackIDDefault(int.Parse(action.Attributes["index"].Value));
                        }
                    }
                    break;
                    
                case "set_bool":
                    // Stores a named boolean through SaveLoadManager; the variable case below
                    // stores the raw string instead.
                    SaveLoadManager.SetBool(action.Attributes["name"].Value, bool.Parse(action.Attributes["value"].Value));
                    break;
                
                case "enable_interaction":
                    GameObject objComInteracao = GameManager.instance.GetTransientObject(action.Attributes["name"].Value);
                    bool enterInteractive = bool.Parse(action.Attributes["value"].Value);
                    if (objComInteracao != null)
                    {
                        InteractableITEM interactableClass = objComInteracao.GetComponent<InteractableITEM>();
                        if (interactableClass != null)
                        {
                            // The flag is inverted: value="true" calls WaitToBeEnabled(false), and
                            // value="false" calls WaitToBeEnabled(true).
                            interactableClass.WaitToBeEnabled(!enterInteractive);
                        }
                        else
                        {
                            Debug.Log("Nao achou a classe interactable.");
                        }
                    }
                    else
                    {
                        print("<enable_interaction> Nao achou transiente! " + action.Attributes["name"].Value);
                    }
                    break;
                
                case "enable_collider_interaction":
                    GameObject objComInteracao2 = GameManager.instance.GetTransientObject(action.Attributes["name"].Value);
                    if (objComInteracao2 != null)
                    {
                        // Unlike enable_interaction, value is parsed only after the object has
                        // been found.
                        bool enableCol = bool.Parse(action.Attributes["value"].Value);
                        InteractableITEM itemClass2 = objComInteracao2.GetComponent<InteractableITEM>();
                        if (itemClass2 != null)
                        {
                            itemClass2.SetInteractable(enableCol);
                        }
                        else
                        {
                            print("GameObject sem classe InteractableITEM: " + action.Attributes["name"].Value);
                        }
                    }
                    else
                    {
                        print("[enable_collider_interaction]: GameObject não encontrado -> " + action.Attributes["name"].Value); 
                    }
                    
                    
                    break;
                
                
                case "variable":
                    SaveLoadManager.SetVariable(action.Attributes["name"].Value, action.Attributes["value"].Value);
                    break;

                case "fade_in":
                    // Only the exact string "true" selects 1.0; anything else, including "True",
                    // fades to 0.0. Both calls pass 1.0 as the second argument.
                    if (action.Attributes["value"].Value == "true")
                    {
                        EffectsManager.instance.FadeScreen(1.0f, 1.0f);
                    }
                    else
                    {
                        EffectsManager.instance.FadeScreen(0.0f, 1.0f);
                    }
                    break;
                
                
                case "instantiate_prefab":
                    // The prefab attribute is a Resources path, and the same string is the key in
                    // createdObjects.
                    GameObject createdObj = GameObject.Instantiate(Resources.Load(action.Attributes["prefab"].Value) as GameObject);
                    if (createdObj == null)
                    {
                        Debug.Log("Obj is null!");
                    }
                    // Dictionary.Add throws if this path is already tracked, so a prefab can be
                    // created again only after destroy_prefab has removed it.
                    createdObjects.Add(action.Attributes["prefab"].Value, createdObj);
                    break;
                
                case "destroy_prefab":
                    string prefabName = action.Attributes["prefab"].Value;
                    // Unknown paths are ignored; removing the key lets the same prefab be
                    // instantiated again. Unity's Destroy takes effect at the end of the frame.
                    if (createdObjects.ContainsKey(prefabName))
                    {
                        Destroy(createdObjects[prefabName]);
                        createdObjects.Remove(prefabName);
                    }
                    break;
                
                case "wait_seconds":
                    // The only case that suspends the routine. time is parsed as a whole number of
                    // seconds, so "1.5" throws; WaitForSeconds counts scaled time, so it depends
                    // on Time.timeScale.
                    yield return new WaitForSeconds(int.Parse(action.Attributes["time"].Value));
                    break;
                
                case "set_mark_find":
                    // All four attributes are passed as raw strings, with a fixed "no" as the last
                    // argument.
                    MinimapMarker.instance.SetMarkFind(action.Attributes["id"].Value, action.Attributes["image"].Value, action.Attributes["obj"].Value, action.Attributes["order"].Value, "no");
                    break;
                
                case "hide_mark":
                    MinimapMarker.instance.HideMark(action.Attributes["id"].Value);
                    break;
                
                case "show_mark":
                    MinimapMarker.instance.ShowMark(action.Attributes["id"].Value);
                    break;

                case "toolTip":
                    // stop is true only for the exact string "true".
                    ToolTipSystem.instance.NotifyToolTip( action.Attributes["id"].Value, action.Attributes["stop"].Value == "true" ? true : false );
                    break;
                
                case "itemToolTip":
                    // Always passes false as the second argument.
                    ItemToolTip.instance.NotifyItemTooltip(action.Attributes["id"].Value, false);
                                break;
                
                
                case "end_game":
                    GameEvents.EndGame();
                    break;
                
                case "enable_stat":
                    PlayerData.instance.EnableDecayingStats();
                    break;

                case "enable_next_phrase":
                    GameEvents.EndPhrase(true);
                    break;
                
                case "enable_equipments":
                    // Exact "true" enables and exact "false" disables the equipment UI; any other
                    // value does nothing.
                    if (action.Attributes["enable"].Value == "true")
                    {
                        EquipsManager.instance.EnableEquipsUI();
                    }
                    else if (action.Attributes["enable"].Value == "false")
                    {
                        EquipsManager.instance.DisableEquipsUI();
                    }
                    break;
                
                case "camera_pos_dialogue":
                    // position and focus are each "x|y|z", parsed with the invariant culture, so
                    // decimals use a dot whatever the device locale: "1.5|2|-3" becomes (1.5, 2,
                    // -3). Fewer than three parts throws IndexOutOfRangeException.
                    string[] pos = action.Attributes["position"].Value.Split(new char[] { '|' });
                    string[] focusPos = action.Attributes["focus"].Value.Split(new char[] { '|' });

                    Vector3 pos2 = new Vector3(float.Parse(pos[0], CultureInfo.InvariantCulture), float.Parse(pos[1], CultureInfo.InvariantCulture), float.Parse(pos[2], CultureInfo.InvariantCulture));
                    Vector3 focus = new Vector3(float.Parse(focusPos[0], CultureInfo.InvariantCulture), float.Parse(focusPos[1], CultureInfo.InvariantCulture), float.Parse(focusPos[2], CultureInfo.InvariantCulture));

                    CameraControlBradenor.instance.SetPosition(pos2);
                    CameraControlBradenor.instance.LookAt(focus);
                    break;
                
                case "cinematic_camera":
                    // An empty id is skipped, but a missing id attribute throws.
                    if (action.Attributes["id"].Value != string.Empty)
                    {
                        GameEvents.StartCinematic(action.Attributes["id"].Value);
                    }
                    break;

                case "animate_npc":
                    if(action.Attributes["id"].Value != string.Empty && action.Attributes["state"].Value != string.Empty)
                    {
                        GameEvents.ChangeNPCAnimationState(action.Attributes["id"].Value, int.Parse(action.Attributes["state"].Value));
                    }
                    break;

                case "move_npc":
                    if (action.Attributes["id"].Value != string.Empty && action.Attributes["positionAndRotation"].Value != string.Empty)
                    {
                        // positionAndRotation is "x|y|z|rotationY": "10|0|5.5|90" gives position
                        // (10, 0, 5.5) and a Y rotation of 90. Parts past the fourth are ignored,
                        // and fewer than four throws.
                        string[] values = action.Attributes["positionAndRotation"].Value.Split(new char[] { '|' });
                        Vector3 position = new Vector3(float.Parse(values[0], CultureInfo.InvariantCulture), float.Parse(values[1], CultureInfo.InvariantCulture), float.Parse(values[2], CultureInfo.InvariantCulture));
                        float rotationY = float.Parse(values[3], CultureInfo.InvariantCulture);
                        GameEvents.ChangeNPCPosition(action.Attributes["id"].Value, position, rotationY);
                    }
                    break;

                case "follow_player":
                    if (action.Attributes["id"].Value != string.Empty)
                    {
                        // Always passes false as the second argument.
                        GameEvents.StartFollowingPlayer(action.Attributes["id"].Value, false);
                    }
                    break;

                case "show_tutorial":
                    // playState "true" passes GameManager.States.Playing to Show; otherwise the
                    // overload without a state is used.
                    if (bool.Parse(action.Attributes["playState"].Value))
                    {
                        TutorialSystem.instance.Show(int.Parse(action.Attributes["id"].Value), GameManager.States.Playing);
                    }
                    else
                    {
                        TutorialSystem.instance.Show(int.Parse(action.Attributes["id"].Value));
                    }
                    break;
                
                case "camera_focus_object":
                    string objName = action.Attributes["object"].Value;
                    bool state = bool.Parse(action.Attributes["willFocus"].Value);

                    GameEvents.CameraFocusObj(objName, state);

                    
                    break;



                case "end_cinematic_camera":
                    // The flag is cleared before the EndCinematic event is raised, so handlers of
                    // that event already see it as false.
                    CinematicCamera.instance.isPerformingCinematic = false;
                    GameEvents.EndCinematic();
                    break;
                
                case "set_camera_effect":
                    string effect = action.Attributes["effect"].Value;
                    string property = action.Attributes["property"].Value;
                    string value3 = action.Attributes["value"].Value;
                    
                    // All three attributes are forwarded as raw strings.
                    GameEvents.SetCameraEffectProperty(effect, property, value3);
                    
                    break;
                
                case "setPlayerPos":
                    if (action.Attributes["positionAndRotationY"].Value != string.Empty)
                    {
                        // Uses the same "x|y|z|rotationY" format as move_npc.
                        string[] values = action.Attributes["positionAndRotationY"].Value.Split(new char[] { '|' });
                        Vector3 position = new Vector3(float.Parse(values[0], CultureInfo.InvariantCulture), float.Parse(values[1], CultureInfo.InvariantCulture), float.Parse(values[2], CultureInfo.InvariantCulture));
                        float rotationY = float.Parse(values[3], CultureInfo.InvariantCulture);
                        GameEvents.SetPlayerPos(position, rotationY);
                    }
                    break;
                
                case "setCameraStateCinematic":
                    // Starts the cinematic with a fixed id instead of reading one from the action.
                    GameEvents.StartCinematic("cinematic_for_camera_state");
                    break;


                case "set_enviroment_modifier":
                    // The integer id is cast directly to PlayerData.EnviromentModifiers.
                    PlayerData.instance.SetCurrentEnviroment((PlayerData.EnviromentModifiers)int.Parse(action.Attributes["id"].Value));
                    break;


                case "save_game":
                    // Saves with false, whereas LoadSpawnXML.ForcedSave passes
                    // SaveLoadManager.GetHasPrayed().
                    SaveLoadManager.Save(false);
                    break;
                
                
                case "enable_collectable":
                    // Always passes true, so this action can enable a collectable but never
                    // disable one.
                    GameEvents.EnableCollectableTreasure(int.Parse(action.Attributes["id"].Value), true);

                    break;
                
                
                case "add_to_stat":
                    // hunger and thirst are each optional and checked for absence, so either, both
                    // or neither can be given: hunger="10" alone calls only AddHunger(10, true).
                    if (action.Attributes["hunger"] != null && action.Attributes["hunger"].Value != string.Empty)
                    {
                        PlayerData.instance.AddHunger(float.Parse(action.Attributes["hunger"].Value, CultureInfo.InvariantCulture), true);
                    }
                    
                    if (action.Attributes["thirst"] != null && action.Attributes["thirst"].Value != string.Empty)
                    {
                        PlayerData.instance.AddHydration(float.Parse(action.Attributes["thirst"].Value, CultureInfo.InvariantCulture), true);
                    }
                    break;
                
                case "call_cutscene":
                                    
                    // Skipped when id is missing or empty; when id is present, setPlayingState
                    // must also be given.
                    if (action.Attributes["id"] != null && action.Attributes["id"].Value != string.Empty)
                    {
                        GameEvents.CallCutscene(int.Parse(action.Attributes["id"].Value), bool.Parse(action.Attributes["setPlayingState"].Value));
                    }
                    break;
            }
            
            
        }
        // After the last action the routine yields one more frame before it ends.
        yield return null;
    }
}
