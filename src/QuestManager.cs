/*
 * Tracks quest progress as one shared scene object: quests are added from parsed quest data, woken
 * by id, and advanced whenever a game event arrives. Each event calls UpdateQuests with an
 * optional trigger string. UpdateQuests walks every awake quest, checks its goals against that
 * trigger and the inventory, and completes goals and quests in order, applying item, recipe and
 * guide-script effects. Goal order rests on a per-goal state array: synchronous goals wait for
 * earlier goals, while asynchronous ones may finish at any time. Progress lives in one list of
 * structs that is handed to SaveLoadManager after changes and can be reloaded from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestManager : MonoBehaviour {

    /// <summary>
    /// trigger and observe take interact's value, so the interact case in UpdateGoal handles all
    /// three.
    /// </summary>
    public enum Categories { interact, collect, trigger = interact, observe = interact }
    public enum QuestStates { sleeping, awake, done }

    /// <summary>
    /// A struct, so reading quests[i] yields a copy: scalar fields such as state must be written
    /// back with quests[i] = qs, while the two arrays are shared references and can be changed in
    /// place.
    /// </summary>
    [System.Serializable]
    public struct QuestStruct {
        public QuestStates state;
        /// <summary>
        /// One counter per goal, counting the matching trigger events seen so far.
        /// </summary>
        public int[] triggerCounts;
        /// <summary>
        /// One state per goal, parallel to data.goals.
        /// </summary>
        public QuestStates[] goalsStates;
        public bool read;
        public NewLoadQuestsXML.QuestData data;
    }

    /// <summary>
    /// Set by the first instance to wake; any later instance destroys its whole GameObject.
    /// </summary>
    public static QuestManager instance = null;
    List<QuestStruct> quests;
    public int currentQuest = 0;
    public int trackedQuest = 0;

    const string PATH_BIG_IMAGES = "QuestImages/BigImages/";
    const string PATH_MINI_IMAGES = "QuestImages/MiniImages/";
    /// <summary>
    /// Keyed by the bare image name and filled once in Start from the quests present at that
    /// moment.
    /// </summary>
    Dictionary<string, Sprite> spritesLoaded;

    void Awake () {
		if (instance == null) { 
			instance = this; 
			// The list is only created for the surviving instance.
			quests = new List<QuestStruct>();
		} else {
			Destroy(this.gameObject);
		}
	}

    void Start() {
        LoadSprites();
    } 

    /// <summary>
    /// Swaps in new quest data for every entry with a matching ID while keeping its progress
    /// (state, counters, goal states, read flag). Because list entries are copies, a fresh struct
    /// is built and stored back.
    /// </summary>
    public void SetQuestData(NewLoadQuestsXML.QuestData data) {
        for (int i = 0; i < quests.Count; i++) {
            if (quests[i].data.ID == data.ID) {
                QuestStruct qs = new QuestStruct();
                qs.data = data;
                qs.state = quests[i].state;
                qs.triggerCounts = quests[i].triggerCounts;
                qs.goalsStates = quests[i].goalsStates;
                qs.read = quests[i].read;
                quests[i] = qs;
            }
        }
    }

    /// <summary>
    /// New quests start sleeping, with one zeroed counter and one sleeping state per goal, and are
    /// pushed to the save data at once.
    /// </summary>
    public void AddQuest(NewLoadQuestsXML.QuestData data) {
        QuestStruct qs = new QuestStruct();
        qs.data = data;
        qs.state = QuestStates.sleeping;
        qs.triggerCounts = new int[data.goals.Count];
        qs.goalsStates = new QuestStates[data.goals.Count];
        for (int i = 0; i < qs.data.goals.Count; i++) {
            qs.goalsStates[i] = QuestStates.sleeping;
            qs.triggerCounts[i] = 0;
        }
        quests.Add(qs);
        SetThisForSave();
    }

    void LoadSprites() {
        spritesLoaded = new Dictionary<string, Sprite>();
        for (int i = 0; i < quests.Count; i++) {
            if (quests[i].data.image != string.Empty) {
                spritesLoaded[quests[i].data.image] = Resources.Load<Sprite>(PATH_BIG_IMAGES + quests[i].data.image);
            }
            if (quests[i].data.miniImage != string.Empty) {
                spritesLoaded[quests[i].data.miniImage] = Resources.Load<Sprite>(PATH_MINI_IMAGES + quests[i].data.miniImage);
            }
        }
    }

    /// <summary>
    /// Returns null for names that were not loaded in Start.
    /// </summary>
    public Sprite GetLoadedSprite(string sprtName) {
        Sprite result = null;
        if (spritesLoaded.ContainsKey(sprtName)) {
            result = spritesLoaded[sprtName];
        }
        return result;
    }

    public void LoadFromSave() {
        quests = SaveLoadManager.GetQuestsData();
    }

    public void SetThisForSave(bool autoSave = false) {
        SaveLoadManager.SetQuestsData(quests);
    }

    /// <summary>
    /// When no quest has the id, the result is a default struct whose state is sleeping, the enum's
    /// zero value.
    /// </summary>
    public QuestStruct GetQuestById(int id) {
        QuestStruct qs = new QuestStruct();
        for (int i = 0; i < quests.Count; i++) {
            if (quests[i].data.ID == id) {
                qs = quests[i];
                break;
            }
        }
        return qs;
    }

    public bool HasActiveQuest() {
        bool result = false;
        foreach (QuestStruct qs in quests) {
            if (qs.state == QuestStates.awake) {
                result = true;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Builds "title,slotSaveImage" for the save slot. The first awake quest of type "main" wins at
    /// once. Otherwise the last awake quest in list order is used, since qs is overwritten on each
    /// match. With none awake the result is empty. titles is indexed by language - 1, so language 1
    /// reads titles[0].
    /// </summary>
    public string GetQuestNameToSave() {
        string result = string.Empty;
        QuestStruct qs = new QuestStruct();
        bool currentQuest = false;
        foreach (QuestStruct q in quests) {
            if (q.state == QuestStates.awake) {
                qs = q;
                currentQuest = true;
                if (q.data.type == "main") {
                    result = q.data.titles[TranslationManager.language - 1];
                    result += "," + q.data.slotSaveImage;
                    return result;
                }
            }
        }
        if (currentQuest) {
            result = qs.data.titles[TranslationManager.language - 1];
            result += "," + qs.data.slotSaveImage;
        }
        return result;
    }

    /// <summary>
    /// Returns the first awake quest. Otherwise it returns a default struct marked sleeping, so
    /// callers should test state.
    /// </summary>
    public QuestStruct GetNextAvailableQuest() {
        QuestStruct qs = new QuestStruct();
        qs.state = QuestStates.sleeping;
        foreach (QuestStruct q in quests) {
            if (q.state == QuestStates.awake) {
                qs = q;
                break;
            }
        }
        return qs;
    }

    /// <summary>
    /// Wakes the quest and all of its goals, applies its start items (without notification),
    /// recipes and start guide, and notifies. It then runs UpdateQuests, which may complete goals
    /// at once if the inventory already meets them, and finally tracks and saves. Returns true only
    /// if some quest had this id; otherwise the menu and quests are still refreshed.
    /// </summary>
    public bool AwakeQuest(int id) {
        bool firstMainQuest = false;
        for (int i = 0; i < quests.Count; i++) {
            if (quests[i].data.ID == id) {
                QuestStruct qs = quests[i];
                qs.state = QuestStates.awake;
                for (int j = 0; j < qs.data.goals.Count; j++) {
                    qs.goalsStates[j] = QuestStates.awake;
                }
                quests[i] = qs;
                if (quests[i].data.startItemAdd.Count > 0) {
                    AddItems(quests[i].data.startItemAdd, false);
                }
                if (quests[i].data.startItemRemoval.Count > 0) {
                    RemoveItems(quests[i].data.startItemRemoval);
                }
                EnableRecipes(quests[i].data.startRecipeAdd, true);
                CallStartGuide(quests[i].data.guides);
                NotificationSystem.instance.NotifyQuest(quests[i]);
                QuestMenu.instance.Refresh();
                UpdateQuests();
                QuestMenu.instance.SaveTracked(id);
                GameEvents.SaveGame();
                firstMainQuest = true;
            }
        }
        if (!firstMainQuest) {
            QuestMenu.instance.Refresh();
            UpdateQuests();
        }
        return firstMainQuest;
    }

    private void TrackQuest(int i) {        
        if (quests[i].state == QuestStates.awake) {
            if (quests[i].data.goals.Count == 0) {
                CallOnTrackGuide(quests[i].data.goals[0].guides);
            } else {
                // Scans from goal index 1 for the first synchronous goal still awake and runs its
                // onTrack guide script.
                for (int j = 1; j < quests[i].data.goals.Count; j++) {
                    if (!quests[i].data.goals[j].isAsynchronous) {
                        if (quests[i].goalsStates[j] == QuestStates.awake) {
                            CallOnTrackGuide(quests[i].data.goals[j].guides);
                            break;
                        }
                    }
                }
            }
        }
} 

    private void UnTrackQuest(int i) {        
        if (quests[i].state == QuestStates.awake) {
            if (quests[i].data.goals.Count == 0) {
                CallOnUnTrackGuide(quests[i].data.goals[0].guides);
            } else {
                // Mirrors TrackQuest, running the onUnTrack script of the first awake synchronous
                // goal from index 1.
                for (int j = 1; j < quests[i].data.goals.Count; j++) {
                    if (!quests[i].data.goals[j].isAsynchronous) {
                        if (quests[i].goalsStates[j] == QuestStates.awake) {
                            CallOnUnTrackGuide(quests[i].data.goals[j].guides);
                            break;
                        }
                    }
                }
            }
        }
    } 

    /// <summary>
    /// Each guide helper looks up one key in the guide map and passes non-empty script text to
    /// LoadScriptXML.DoActions; a missing key or empty text does nothing.
    /// </summary>
    void CallStartGuide(Dictionary<string, string> guide) {
        if (guide.ContainsKey("start") && guide["start"] != string.Empty) {
            LoadScriptXML.instance.DoActions(guide["start"]);
        }
    }

    void CallCompleteGuide(Dictionary<string, string> guide) {
        if (guide.ContainsKey("complete") && guide["complete"] != string.Empty) {
            LoadScriptXML.instance.DoActions(guide["complete"]);
        }
    }

    void CallOnGoalAchievedGuide(Dictionary<string, string> guide) {
        // Logs every guide entry before running the goalAchieved script.
        Debug.Log("Trying to debug goal achieved...");
        foreach (var key in guide) {
            Debug.Log(key.Key + " " + key.Value);
        }
        if (guide.ContainsKey("goalAchieved") && guide["goalAchieved"] != string.Empty) {
            LoadScriptXML.instance.DoActions(guide["goalAchieved"]);
        }
    }

    void CallOnGoalNotAchievedGuide(Dictionary<string, string> guide) {
        if (guide.ContainsKey("goalNotAchieved") && guide["goalNotAchieved"] != string.Empty) {
            LoadScriptXML.instance.DoActions(guide["goalNotAchieved"]);
        }
    }

    void CallOnTrackGuide(Dictionary<string, string> guide) {
        if (guide.ContainsKey("onTrack") && guide["onTrack"] != string.Empty) {
            LoadScriptXML.instance.DoActions(guide["onTrack"]);
        }
    }

    void CallOnUnTrackGuide(Dictionary<string, string> guide) {
        if (guide.ContainsKey("onUnTrack") && guide["onUnTrack"] != string.Empty) {
            LoadScriptXML.instance.DoActions(guide["onUnTrack"]);
        }
    }

    void EnableRecipes(List<int> recipeList, bool notify = true) {
        for (int i = 0; i < recipeList.Count; i++) {
            LoadCraftXML.instance.EnableRecipe(recipeList[i]);
        }
    }

    /// <summary>
    /// Forwards notify to Inventory.AddItem for each id/quantity pair.
    /// </summary>
    void AddItems(Dictionary<int, int> itemsList, bool notify = true) {
        foreach (KeyValuePair<int, int> item in itemsList) {
            Inventory.AddItem(item.Key, item.Value, notify);
        }        
    }

    void RemoveItems(Dictionary<int, int> itemsList) {
        foreach (KeyValuePair<int, int> item in itemsList) {
            Inventory.RemoveItem(item.Key, item.Value);
        }
    }

    /// <summary>
    /// An empty trigger comes from inventory changes, and it only lets item-based checks progress,
    /// since no goal trigger can match it. State is refreshed and saved even when no quest is
    /// awake.
    /// </summary>
    void UpdateQuests(string trigger = "") {
        for (int i = 0; i < quests.Count; i++) {
            if (quests[i].state == QuestStates.awake) {
                UpdateQuest(i, quests[i], trigger);
            }
        }
        QuestTracker.instance.Refresh();
        SetThisForSave();
    }

    /// <summary>
    /// Decides whether one goal is complete now, bumping its trigger counter when the trigger
    /// matches. A goal with no trigger completes as soon as the inventory holds every necessary
    /// item; an empty item map completes at once.
    /// </summary>
    bool UpdateGoal(int questIndex, int dataIndex, NewLoadQuestsXML.GoalData data, string trigger) {
        bool completed = false;
        if (data.trigger != string.Empty) {
            switch (data.category) {
                // Collect needs the items first. While they are held, the goalAchieved guide runs
                // on every update, but only a matching trigger counts. With necessaryTriggers 2,
                // the second matching event while holding the items completes the goal. Without
                // the items, the goalNotAchieved guide runs and nothing is counted.
                case Categories.collect: {
                    completed = true;
                    foreach (KeyValuePair<int, int> item in data.necessaryItems) {
                        if (Inventory.GetItemQuantity(item.Key) < item.Value) {
                            completed = false;
                            break;
                        }
                    }
                    if (completed) {
                        CallOnGoalAchievedGuide(data.guides);
                        if (trigger == data.trigger) {
                            completed = false;
                            // The list indexer returns a copy, but the array is shared, so the
                            // increment persists.
                            quests[questIndex].triggerCounts[dataIndex]++;
                            if (quests[questIndex].triggerCounts[dataIndex] >= data.necessaryTriggers) {
                                completed = true;
                            }
                        } else {
                            completed = false;
                        }
                    } else {
                        CallOnGoalNotAchievedGuide(data.guides);
                    }
                    break; }
                // Each exact, case-sensitive match adds one. With necessaryTriggers 3, the third
                // matching event completes the goal; a value of 0 or less completes on the first
                // match.
                case Categories.interact: {
                    if (trigger == data.trigger) {
                        quests[questIndex].triggerCounts[dataIndex]++;
                        if (quests[questIndex].triggerCounts[dataIndex] >= data.necessaryTriggers) {
                            completed = true;
                        }
                    }
                    break; }
            }
        } else {
            completed = true;
            foreach (KeyValuePair<int, int> item in data.necessaryItems) {
                if (Inventory.GetItemQuantity(item.Key) < item.Value) {
                    completed = false;
                    break;
                }
            }
        }
        return completed;
    }

    /// <summary>
    /// Marks the goal done and applies its completion rewards (items with notification), removals,
    /// recipes and complete guide. Finishing the goal at the last index completes the whole quest.
    /// Otherwise the next synchronous goal is started only once no asynchronous goal is still
    /// awake.
    /// </summary>
    void CompleteGoal(int qIndex, int gIndex) {
        quests[qIndex].goalsStates[gIndex] = QuestStates.done;
        AddItems(quests[qIndex].data.goals[gIndex].completeItemAdd);
        RemoveItems(quests[qIndex].data.goals[gIndex].completeItemRemoval);
        EnableRecipes(quests[qIndex].data.goals[gIndex].completeRecipeAdd);
        CallCompleteGuide(quests[qIndex].data.goals[gIndex].guides);
        if (gIndex == quests[qIndex].data.goals.Count - 1) {
            CompleteQuest(qIndex);
        } else {
            if (HasCompletedAllAsyncronous(qIndex)) {
                StartNextGoal(qIndex, gIndex + 1);
                QuestMenu.instance.Refresh();
            }
        }
        SetThisForSave();
    }

    /// <summary>
    /// Returns false while any asynchronous goal is still awake; sleeping or done ones do not
    /// block.
    /// </summary>
    bool HasCompletedAllAsyncronous(int qIndex) {
        for (int i = 0; i < quests[qIndex].data.goals.Count; i++) {
            if (quests[qIndex].data.goals[i].isAsynchronous) {
                if (quests[qIndex].goalsStates[i] == QuestStates.awake) {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Starts the first awake synchronous goal at or after gIndex whose previous goal is done,
    /// applying its start rewards and guide once. Callers pass gIndex of at least 1, so i - 1 stays
    /// in range.
    /// </summary>
    void StartNextGoal(int qIndex, int gIndex) {
        for (int i = gIndex; i < quests[qIndex].data.goals.Count; i++) {
            if (quests[qIndex].goalsStates[i] == QuestStates.awake) {
                if (!quests[qIndex].data.goals[i].isAsynchronous) {
                    if (quests[qIndex].goalsStates[i - 1] == QuestStates.done) {                    
                        AddItems(quests[qIndex].data.goals[i].startItemAdd);
                        RemoveItems(quests[qIndex].data.goals[i].startItemRemoval);
                        EnableRecipes(quests[qIndex].data.goals[i].startRecipeAdd);
                        CallStartGuide(quests[qIndex].data.goals[i].guides);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies quest-level rewards and the complete guide before marking the quest done through a
    /// copy written back to the list. It then updates the menu, optionally plays a dialogue,
    /// notifies and saves.
    /// </summary>
    void CompleteQuest(int index) {
        EnableRecipes(quests[index].data.completeRecipeAdd);
        AddItems(quests[index].data.completeItemAdd, false);
        RemoveItems(quests[index].data.completeItemRemoval);
        CallCompleteGuide(quests[index].data.guides);
        QuestStruct qs = quests[index];
        qs.state = QuestStates.done;
        quests[index] = qs;
        QuestMenu.instance.CompleteQuest(quests[index].data.ID);
        if (quests[index].data.dialogueOnComplete) {
            DialogueSystem.instance.PlayDialogue();
        }        
        NotificationSystem.instance.NotifyQuest(quests[index]);
        SetThisForSave();
        GameEvents.SaveGame();
    }

    /// <summary>
    /// quest is a copy, but goalsStates is the shared array, so states set here are seen by later
    /// iterations and by the stored entry. Completing goal i in this pass can therefore make goal
    /// i+1 eligible in the same pass, letting one trigger satisfy consecutive goals.
    /// </summary>
    void UpdateQuest(int qIndex, QuestStruct quest, string trigger) {
        if (quest.goalsStates[0] == QuestStates.awake) {
            if (UpdateGoal(qIndex, 0, quest.data.goals[0], trigger)) {
                quest.goalsStates[0] = QuestStates.done;
                CompleteGoal(qIndex, 0);
            }
        }
        if (quest.data.goals.Count > 1) {
            for (int i = 1; i < quest.data.goals.Count; i++) {
                if (quest.goalsStates[i] == QuestStates.awake) {
                    if (quest.data.goals[i].isAsynchronous) {
                        if (UpdateGoal(qIndex, i, quest.data.goals[i], trigger)) {
                            quest.goalsStates[i] = QuestStates.done;
                            CompleteGoal(qIndex, i);
                        }
                    } else {
                        // Walks backward from i: done asynchronous goals are skipped, the nearest
                        // done synchronous goal ends the walk with permission, and any goal not
                        // done blocks. Example: goal states [done, awake(async), awake] block goal
                        // 2, while [done, done(async), awake] let it update.
                        bool canUpdate = true;
                        for (int j = i - 1; j >= 0; j--) {
                            if (quest.goalsStates[j] == QuestStates.done) {
                                if (!quest.data.goals[j].isAsynchronous) {
                                    break;
                                }
                            } else {
                                canUpdate = false;
                                break;
                            }
                        }
                        if (canUpdate) {
                            if (UpdateGoal(qIndex, i, quest.data.goals[i], trigger)) {
                                quest.goalsStates[i] = QuestStates.done;
                                CompleteGoal(qIndex, i);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Subscriptions are paired with OnDisable so a disabled manager stops receiving events and
    /// re-enabling does not register handlers twice.
    /// </summary>
    private void OnEnable() {
        EnableEvents();
    }

    private void OnDisable() {
        DisableEvents();
    }

    void EnableEvents() {
        GameEvents.OnCraft += ReceiveMessageCraft;
        GameEvents.OnGetItem += GetItem;
        GameEvents.OnRemoveItem += RemoveItem;
        GameEvents.OnQuestTrigger += ReceiveTrigger;
        GameEvents.OnEnterLocation += ListenLocationEvent;
        GameEvents.OnConsumeItem += ListenConsumeEvent;
        GameEvents.OnTalk += ListenTalkEvent;
        GameEvents.OnInteract += ListenInteractEvent;
        GameEvents.OnSetSaveData += SetThisForSave;
    }

    void DisableEvents() {
        GameEvents.OnCraft -= ReceiveMessageCraft;
        GameEvents.OnGetItem -= GetItem;
        GameEvents.OnRemoveItem -= RemoveItem;
        GameEvents.OnQuestTrigger -= ReceiveTrigger;
        GameEvents.OnEnterLocation -= ListenLocationEvent;
        GameEvents.OnConsumeItem -= ListenConsumeEvent;
        GameEvents.OnTalk -= ListenTalkEvent;
        GameEvents.OnInteract -= ListenInteractEvent;
        GameEvents.OnSetSaveData -= SetThisForSave;
    }

    public const string CACIMBA_TRIGGER = "Cacimba";
    public const string FACA_TRIGGER = "Faca";
    public const string ENXADA_TRIGGER = "Enxada";
    public const string BLOCK_TRIGGER = "Block";
    /// <summary>
    /// The crafted item's prefab name serves as the trigger string.
    /// </summary>
    public void ReceiveMessageCraft(Item t) {
        UpdateQuests(t.GetPrefabName());
    }

    /// <summary>
    /// Inventory changes carry no trigger and only re-check item requirements.
    /// </summary>
    public void GetItem(int id, int quantity, bool notify) {
        UpdateQuests();
    }

    public void RemoveItem() {
        UpdateQuests();
    }

    public void ReceiveTrigger(string t) {
        UpdateQuests(t);
    }

    public void ListenLocationEvent(string l) {
        UpdateQuests(l);
    }

    public void ListenConsumeEvent(int itemId, bool hunger, float amount) {
    }

    public void ListenTalkEvent(string t) {
        UpdateQuests(t);
    }

    public void ListenInteractEvent(string t) {
        UpdateQuests(t);
    }

    /// <summary>
    /// Returns the live list, not a copy, so changes made by callers alter the manager's state.
    /// </summary>
    public List<QuestStruct> GetQuestList() {
        return quests;
    }
}
