/*
 * Runs a quest list menu. Each refresh takes the quest manager's list and fills UI slots, with
 * awake quests first and done quests below a divisor. A cursor moves over the filled slots using a
 * held stick, held keys or the scroll wheel. Each cursor move shows the quest's text, rewards,
 * goals and image and marks it read. Shared state is kept as slot indices rather than quest IDs:
 * totalShowing counts the filled slots, currentShowing is the cursor's slot and tracked is the
 * tracked quest's slot (-1 for none). Tracking changes run the goal guide scripts, show or hide
 * the QuestTracker, and write the tracked slot and quest name to the save manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class QuestMenu : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set by Init; any later QuestMenu that runs Init destroys its own
    /// GameObject.
    /// </summary>
    public static QuestMenu instance = null;

    public Sprite mainQuestReadIcon;
    public Sprite mainQuestUnreadIcon;
    public Sprite mainQuestTrackedIcon;
    public Sprite mainQuestCompleteIcon;
    public Sprite sideQuestReadIcon;
    public Sprite sideQuestUnreadIcon;
    public Sprite sideQuestTrackedIcon;
    public Sprite sideQuestCompleteIcon;

    public Sprite goalDone;
    public Sprite goalNotDone;
    public Color32 normalFontColor;
    public Color32 trackedFontColor;
    public Color32 completeQuestColor;

    /// <summary>
    /// Length given to readMarks when Init runs, so it has to be set before then.
    /// </summary>
    public int totalQuests = 0;
    public bool[] readMarks;
    /// <summary>
    /// Read state per quest ID, created only in Init. ConfigSlot adds an ID as false the first time
    /// it lists it, and MoveCursor sets it true. Because Init must create it first, Init has to run
    /// before anything that reaches ConfigSlot or MoveCursor.
    /// </summary>
    private Dictionary<int, bool> readNotifications;

    [SerializeField]
    private int mainGoalTextIndex = 96;
    [SerializeField]
    private int rewardsTextIndex = 12;
    [SerializeField]
    private int progressTextIndex = 13;

    // Index dos textos às opções de botão
    private int buttonOptionsTrack = 14;
    private int buttonOptionsUntrack = 15;
    /// <summary>
    /// Text index for the title shown by HideAll when no quest can be listed.
    /// </summary>
    private int noQuestOptions = 38;

    public List<QuestSlot> questSlots;
    /// <summary>
    /// Slot index under the cursor, kept between refreshes. It stays -1 until a load finds at least
    /// one quest and sets it to 0.
    /// </summary>
    public int currentShowing = -1;
    /// <summary>
    /// Number of slots filled in the current pass. ConfigSlot uses it as the next free slot, and it
    /// also bounds cursor movement and the AutoTrack and SaveTracked searches.
    /// </summary>
    public int totalShowing = 0;
    /// <summary>
    /// Slot index of the tracked quest, not its ID. Slots are refilled on every refresh, so
    /// LoadQuestList re-maps it by ID before the slots are rebuilt.
    /// </summary>
    public int tracked = -1;
    public int lastShowed = -1;

    public Image cursor;
    [SerializeField]
    private RectTransform cursorRct;
    public Image divisor;
    [SerializeField]
    private RectTransform m_divisorRect;

    public Image bigImage;
    public RectTransform[] contents;
    public int slotHeight = 0;

    public Text title;
    public Text description;
    public Text mainGoal;
    public Text reward;
    public Text progress;
    public GameObject questTracker;

    public List<RewardSlot> rewardSlots;
    public List<GoalSlot> goalSlots;

    /// <summary>
    /// Claims the singleton, resets read state, numbers the slots, builds the list and then applies
    /// the saved tracked quest.
    /// </summary>
    public void Init()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        readNotifications = new Dictionary<int, bool>();
        readMarks = new bool[totalQuests];


        // QuestSlot passes this row number back to MoveCursor on hover and click.
        for (int i = 0; i < questSlots.Count; i++)
        {
            questSlots[i].index = i;
        }
        
        // The list has to be built first: LoadStuff checks totalShowing and tracks a saved slot
        // index, which only refers to a quest once the slots are filled.
        Refresh();

        LoadStuff();
    }

    /// <summary>
    /// Last joystick reading. It is also set to ±0.1 on scroll so that IncreaseSlotIndex can read
    /// the direction from its sign.
    /// </summary>
    float verticalAxis = 0;
    /// <summary>
    /// Hold accumulator; 0 means the direction has just been pressed.
    /// </summary>
    float timeHoldingYAxis = 0.0f;
    public float minTimeHolding = 2.0f;
    public float changeSlotAceleration = 10.0f;

    void Update()
    {
        bool useJoystick = InputController.HasJoystick();
        if (useJoystick)
        {
            verticalAxis = Input.GetAxis(InputController.GetInput(1));
        }

        // 0.5 dead zone. Without a joystick the stored value keeps its last sign, but it is small
        // enough to skip this branch.
        if (verticalAxis > 0.5f || verticalAxis < -0.5f)
        {
            CalculateYAxis();
        }
        else if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            CalculateYAxis(false, 1);
        }
        else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            CalculateYAxis(false, -1);
        }
        else if (Input.GetAxis("Mouse ScrollWheel") > 0f)
        {
            // Scroll up gives a positive value, so IncreaseSlotIndex moves up the list. ±0.1 stays
            // under the dead zone, so the next frame does not treat it as a held stick.
            verticalAxis = 0.1f;
            IncreaseSlotIndex();
        }
        else if (Input.GetAxis("Mouse ScrollWheel") < 0f)
        {
            verticalAxis = -0.1f;
            IncreaseSlotIndex();
        }
        else
        {
            // Reset on release so the next press moves at once instead of waiting for the repeat
            // threshold.
            timeHoldingYAxis = 0;
        }

        // Confirm toggles tracking of the quest under the cursor, without the tracker sound.
        if ((useJoystick && InputController.GetKeyDown(4)) || (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Return)))
        {
            TrackQuest(currentShowing, false);
        }
    }

    /// <summary>
    /// Hold-to-repeat: one step on the first held frame, then another each time the accumulator
    /// passes minTimeHolding, after which it is cut to 75%. Example with the defaults at 60 fps: it
    /// gains 10×0.0167≈0.167 per frame and passes 2 on frame 13 (2.17). It then drops to 1.63 and
    /// passes 2 again three frames later, so held input repeats about every 3 frames.
    /// </summary>
    private void CalculateYAxis(bool joystick = true, int direction = 1)
    {
        if (timeHoldingYAxis == 0)
        {
            IncreaseSlotIndex(joystick, direction);
        }

        timeHoldingYAxis += Time.deltaTime * changeSlotAceleration;

        if (timeHoldingYAxis > minTimeHolding)
        {
            timeHoldingYAxis *= 0.75f;

            IncreaseSlotIndex(joystick, direction);
        }
    }

    /// <summary>
    /// A positive axis or direction moves up, which means a lower slot index. The clamp keeps the
    /// index inside the filled slots. At the top or bottom the index is unchanged, so MoveCursor is
    /// skipped and no navigation sound plays.
    /// </summary>
    void IncreaseSlotIndex(bool joystick = true, int direction = 1)
    {
        int newSlotIndex = currentShowing;

        if (joystick)
        {
            if (verticalAxis > 0.0f)
            {
                newSlotIndex--;
            }
            else
            {
                newSlotIndex++;
            }
        }
        else if (direction > 0)
        {
            newSlotIndex--;
        }
        else
        {
            newSlotIndex++;
        }

        newSlotIndex = Mathf.Clamp(newSlotIndex, 0, totalShowing - 1);
        if (newSlotIndex != currentShowing)
        {
            MoveCursor(newSlotIndex);
        }
    }

    /// <summary>
    /// Latest list from QuestManager, kept from the last LoadQuestList.
    /// </summary>
    List<QuestManager.QuestStruct> loadedQuests;

    private void LoadQuestList()
    {
        totalShowing = 0;
        // Every slot is hidden first; ConfigSlot re-activates only those it fills.
        HideSlots();

        loadedQuests = QuestManager.instance.GetQuestList();
        // Re-maps tracked while questSlots still hold the previous pass's IDs. The new slot
        // position equals the quest's rank among awake quests, because DisplayActiveQuests fills
        // awake quests first in list order. Example: tracked slot 2 held ID 7 and an earlier quest
        // is now done, so ID 7 is second among awake quests and tracked becomes 1. A quest that is
        // no longer awake maps to -1.
        if (tracked != -1)
            tracked = loadedQuests.FindAll(q => q.state == QuestManager.QuestStates.awake).FindIndex(q => q.data.ID == questSlots[tracked].id);

        if (loadedQuests.Count > 0)
        {
            // A cursor position from an earlier pass is kept; only -1 becomes 0.
            if (currentShowing == -1)
            {
                currentShowing = 0;
            }
            
            DisplayActiveQuests(loadedQuests);
        }
        else
        {
            HideAll();
        }        
    }

    /// <summary>
    /// Empty-menu state: disables the main button with the Track label, shows the no-quest title,
    /// and hides the description, divisor, cursor and big image.
    /// </summary>
    public void HideAll()
    {
        MenusManagerUI.instance.EnableMainButton(false);
        MenusManagerUI.instance.SetMainButtonText(LoadUITexts.instance.GetTranslatedText(buttonOptionsTrack));
        title.text = LoadUITexts.instance.GetTranslatedText(noQuestOptions);
        description.text = string.Empty;
        ConfigDivisior(false, 0);
        MoveCursor(-1);
        bigImage.enabled = false;
    }

    /// <summary>
    /// Fills slots in two passes so that awake quests take the top slots and done quests follow,
    /// and skips quests in any other state. Example: 3 awake and 2 done give slots 0–2 awake and
    /// 3–4 done, with the divisor under slot 2.
    /// </summary>
    private void DisplayActiveQuests(List<QuestManager.QuestStruct> activeQuests)
    {
        MenusManagerUI.instance.EnableMainButton(true);
        
        int totalAwake = 0;
        bool hasComplete = false;

        for (int i = 0; i < activeQuests.Count; i++)
        {
            if (activeQuests[i].state == QuestManager.QuestStates.awake)
            {
                ConfigSlot(activeQuests[i], false);
                totalAwake++;
            }
        }

        for (int i = 0; i < activeQuests.Count; i++)
        {
            if (activeQuests[i].state == QuestManager.QuestStates.done)
            {
                ConfigSlot(activeQuests[i], true);
                hasComplete = true;
            }
        }

        // Reached when the list only holds quests that are neither awake nor done.
        if (totalShowing == 0)
        {
            HideAll();
        }
        else
        {
            if (totalAwake > 0)
            {
                ConfigDivisior(hasComplete, totalAwake - 1);
            }
            else
            {
                // With hasComplete false, ConfigDivisior returns before it would use the -1 as a
                // slot index.
                ConfigDivisior(false, -1);
            }
            // Re-selects the slot kept from the previous pass, which also refreshes the details
            // panel for it.
            MoveCursor(currentShowing);
            UpdateRewardTitle();
            UpdateProgressTitle();
            UpdateMainGoalTitle();
        }
    }

    private void UpdateRewardTitle()
    {
        reward.text = LoadUITexts.instance.GetTranslatedText(rewardsTextIndex);
    }

    private void UpdateProgressTitle()
    {
        progress.text = LoadUITexts.instance.GetTranslatedText(progressTextIndex);
    }

    private void UpdateMainGoalTitle()
    {
        mainGoal.text = LoadUITexts.instance.GetTranslatedText(mainGoalTextIndex);
    }

    /// <summary>
    /// Aligns the cursor's y with the slot, plays the navigation sound only when the slot changes,
    /// marks the quest read and fills the details panel. pos must be -1 or a valid questSlots
    /// index.
    /// </summary>
    public void MoveCursor(int pos)
    {
        if (pos == -1 || totalShowing == 0)
        {
            cursor.enabled = false;
            return;
        }

        cursor.enabled = true;
        cursorRct.anchoredPosition = new Vector2(0, questSlots[pos].GetRectTransform().anchoredPosition.y);

        if (currentShowing != pos)
        {
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.SLOT_NAV, null);
        }
        currentShowing = pos;
        // The slot's read icon only changes on the next ConfigSlot pass; this call does not redraw
        // it.
        readNotifications[questSlots[currentShowing].id] = true;

        DisplayQuestInfo(questSlots[pos].id, pos);
    }

    /// <summary>
    /// Text arrays are indexed by TranslationManager.language - 1, so the language value starts at
    /// 1. Done quests show their lore and a disabled Track button. Awake quests show their
    /// description and an enabled button labelled Track or Untrack, depending on whether index is
    /// the tracked slot. The shared main button is only changed while this menu object is active.
    /// </summary>
    private void DisplayQuestInfo(int id, int index)
    {
        QuestManager.QuestStruct quest = QuestManager.instance.GetQuestById(id);
        UpdateTitle(quest.data.titles[TranslationManager.language - 1]);
        
        if (quest.state == QuestManager.QuestStates.done)
        {
            UpdateDescription(quest.data.lores[TranslationManager.language - 1]);
            if (gameObject.activeSelf)
            {
                MenusManagerUI.instance.SetMainButtonText(LoadUITexts.instance.GetTranslatedText(buttonOptionsTrack));
                MenusManagerUI.instance.EnableMainButton(false);
            }
        }
        else
        {
            if (quest.state == QuestManager.QuestStates.awake)
            {
                UpdateDescription(quest.data.descriptions[TranslationManager.language - 1]);
                if (gameObject.activeSelf)
                {
                    MenusManagerUI.instance.EnableMainButton(true);
                    
                    if (index != tracked)
                        MenusManagerUI.instance.SetMainButtonText(LoadUITexts.instance.GetTranslatedText(buttonOptionsTrack));
                    else
                        MenusManagerUI.instance.SetMainButtonText(LoadUITexts.instance.GetTranslatedText(buttonOptionsUntrack));
                }
            }
        }

        // Rewards, goals and image are refreshed for every state, unlike the description and
        // button.
        UpdateRewards(quest.data.completeRecipeAdd, quest.data.completeItemAdd);
        UpdateGoals(quest);

        //@HACK! enable img
        bigImage.enabled = true;
        bigImage.sprite = QuestManager.instance.GetLoadedSprite(quest.data.image);
    }

    private void HideRewards()
    {
        for (int i = 0; i < rewardSlots.Count; i++)
        {
            rewardSlots[i].gameObject.SetActive(false);
        }
    }

    private void HideGoals()
    {
        for (int i = 0; i < goalSlots.Count; i++)
        {
            goalSlots[i].GetParentObject().SetActive(false);
        }
    }

    /// <summary>
    /// Recipes fill reward slots from 0, and item rewards continue from the next free slot.
    /// Example: 2 recipes and one item with quantity 3 give slots 0 and 1 for the recipes and slot
    /// 2 as "name x3". With no recipes, a stays 0. rewardSlots needs at least as many entries as
    /// recipes plus items.
    /// </summary>
    private void UpdateRewards(List<int> recipes, Dictionary<int, int> items)
    {
        HideRewards();
        int a = 0;
        for (int i = 0; i < recipes.Count; i++)
        {
            rewardSlots[i].gameObject.SetActive(true);
            rewardSlots[i].itemIcon.sprite = LoadItemsXML.instance.GetItemSprite(recipes[i]);
            rewardSlots[i].itemName.text = LoadItemsXML.instance.GetItem(recipes[i]).GetTranslatedName(TranslationManager.language);

            a = i + 1;
        }

        foreach (KeyValuePair<int, int> entry in items)
        {
            rewardSlots[a].gameObject.SetActive(true);
            rewardSlots[a].itemIcon.sprite = LoadItemsXML.instance.GetItemSprite(entry.Key);
            rewardSlots[a].itemName.text = LoadItemsXML.instance.GetItem(entry.Key).GetTranslatedName(TranslationManager.language);
            // The quantity suffix is added only above 1, so single items show their bare name.
            if(entry.Value > 1)
            {
                rewardSlots[a].itemName.text += " x" + entry.Value;
            }
            a++;
        }
    }

    /// <summary>
    /// Goal 0 is always shown. Collect goals show the task with held/needed counts, or
    /// needed/needed once done; the loop rewrites the text for each required item, so the line ends
    /// up with the last entry enumerated. Trigger goals show counted/needed only when more than one
    /// trigger is needed, for example "task 1/3", and otherwise just the task. Later goals are
    /// shown only while every earlier non-asynchronous goal is done.
    /// </summary>
    private void UpdateGoals(QuestManager.QuestStruct questToGetGoals)
    {
        HideGoals();

        goalSlots[0].GetParentObject().SetActive(true);
        if (questToGetGoals.data.goals[0].category == QuestManager.Categories.collect)
        {
            if (questToGetGoals.goalsStates[0] == QuestManager.QuestStates.done)
            {
                foreach (var item in questToGetGoals.data.goals[0].necessaryItems)
                {
                    goalSlots[0].description.text = questToGetGoals.data.goals[0].tasks[TranslationManager.language - 1] + " " + item.Value + "/" + item.Value;
                }
                goalSlots[0].state.sprite = goalDone;
            }
            else if (questToGetGoals.goalsStates[0] == QuestManager.QuestStates.awake)
            {
                foreach (var item in questToGetGoals.data.goals[0].necessaryItems)
                {
                    goalSlots[0].description.text = questToGetGoals.data.goals[0].tasks[TranslationManager.language - 1] + " " + Inventory.GetItemQuantity(item.Key) + "/" + item.Value;
                }
                goalSlots[0].state.sprite = goalNotDone;
            }
        }
        else if (questToGetGoals.data.goals[0].category == QuestManager.Categories.trigger)
        {
            if (questToGetGoals.goalsStates[0] == QuestManager.QuestStates.done)
            {
                if (questToGetGoals.data.goals[0].necessaryTriggers > 1)
                {
                    goalSlots[0].description.text = questToGetGoals.data.goals[0].tasks[TranslationManager.language - 1] + " " + questToGetGoals.data.goals[0].necessaryTriggers + "/" + questToGetGoals.data.goals[0].necessaryTriggers;
                }
                else
                {
                    goalSlots[0].description.text = questToGetGoals.data.goals[0].tasks[TranslationManager.language - 1];
                }
                goalSlots[0].state.sprite = goalDone;
            }
            else if (questToGetGoals.goalsStates[0] == QuestManager.QuestStates.awake)
            {
                if (questToGetGoals.data.goals[0].necessaryTriggers > 1)
                {
                    goalSlots[0].description.text = questToGetGoals.data.goals[0].tasks[TranslationManager.language - 1] + " " + questToGetGoals.triggerCounts[0] + "/" + questToGetGoals.data.goals[0].necessaryTriggers;
                }
                else
                {
                    goalSlots[0].description.text = questToGetGoals.data.goals[0].tasks[TranslationManager.language - 1];
                }
                goalSlots[0].state.sprite = goalNotDone;
            }

        }

        // Once set, the flag stays true, so the first blocked goal hides it and every goal after
        // it. Example: goals A (done), B (awake), C, all synchronous: B is shown because A is
        // done, and C is hidden because B is not.
        bool hideFutureGoals = false;

        // goalSlots needs an entry for each goal that can be shown.
        for (int i = 1; i < questToGetGoals.data.goals.Count; i++)
        {
            for (int j = (i - 1); j >= 0; j--)
            {
                if (!questToGetGoals.data.goals[j].isAsynchronous)
                {
                    if (questToGetGoals.goalsStates[j] != QuestManager.QuestStates.done)
                    {
                        hideFutureGoals = true;
                        break;
                    }
                }
            }
            if (hideFutureGoals) { break; }

            goalSlots[i].GetParentObject().SetActive(true);

            if (questToGetGoals.data.goals[i].category == QuestManager.Categories.collect)
            {
                if (questToGetGoals.goalsStates[i] == QuestManager.QuestStates.done)
                {
                    foreach (var item in questToGetGoals.data.goals[i].necessaryItems)
                    {
                        goalSlots[i].description.text = questToGetGoals.data.goals[i].tasks[TranslationManager.language - 1] + " " + item.Value + "/" + item.Value;
                    }
                    goalSlots[i].state.sprite = goalDone;
                }
                else if (questToGetGoals.goalsStates[i] == QuestManager.QuestStates.awake)
                {
                    foreach (var item in questToGetGoals.data.goals[i].necessaryItems)
                    {
                        goalSlots[i].description.text = questToGetGoals.data.goals[i].tasks[TranslationManager.language - 1] + " " + Inventory.GetItemQuantity(item.Key) + "/" + item.Value;
                    }
                    goalSlots[i].state.sprite = goalNotDone;
                }
            }
            else if (questToGetGoals.data.goals[i].category == QuestManager.Categories.trigger)
            {
                if (questToGetGoals.goalsStates[i] == QuestManager.QuestStates.done)
                {
                    if (questToGetGoals.data.goals[i].necessaryTriggers > 1)
                    {
                        goalSlots[i].description.text = questToGetGoals.data.goals[i].tasks[TranslationManager.language - 1] + " " + questToGetGoals.data.goals[i].necessaryTriggers + "/" + questToGetGoals.data.goals[i].necessaryTriggers;
                    }
                    else
                    {
                        goalSlots[i].description.text = questToGetGoals.data.goals[i].tasks[TranslationManager.language - 1];
                    }
                    goalSlots[i].state.sprite = goalDone;
                }
                else if (questToGetGoals.goalsStates[i] == QuestManager.QuestStates.awake)
                {
                    if (questToGetGoals.data.goals[i].necessaryTriggers > 1)
                    {
                        goalSlots[i].description.text = questToGetGoals.data.goals[i].tasks[TranslationManager.language - 1] + " " + questToGetGoals.triggerCounts[i] + "/" + questToGetGoals.data.goals[i].necessaryTriggers;
                    }
                    else
                    {
                        goalSlots[i].description.text = questToGetGoals.data.goals[i].tasks[TranslationManager.language - 1];
                    }
                    goalSlots[i].state.sprite = goalNotDone;
                }
            }
        }
    }

    private void UpdateGoalText(string t, int index)
    {
        goalSlots[index].description.text = t;
    }

    /// <summary>
    /// With hide true, the title is cleared and t is ignored.
    /// </summary>
    private void UpdateTitle(string t, bool hide = false)
    {
        if (hide)
        {
            title.text = string.Empty;
        }
        else
        {
            title.text = t;
        }
    }

    private void UpdateDescription(string d, bool hide = false)
    {
        if (hide)
        {
            description.text = string.Empty;
        }
        else
        {
            description.text = d;
        }
    }

    /// <summary>
    /// amount is the slot index of the last awake quest; the divisor is placed 40 units below that
    /// slot's y. With no done quests it is only hidden.
    /// </summary>
    private void ConfigDivisior(bool hasComplete, int amount)
    {
        if (!hasComplete)
        {
            divisor.enabled = false;
            return;
        }

        divisor.enabled = true;
        m_divisorRect.anchoredPosition = new Vector2(0, questSlots[amount].GetRectTransform().anchoredPosition.y - 40);
    }

    /// <summary>
    /// Rebuilds the list each time the menu is enabled. The subscription lets a save load re-apply
    /// the tracked quest while the menu is active.
    /// </summary>
    private void OnEnable()
    {
        Refresh();
        GameEvents.OnLoadSave += LoadStuff;
    }

    private void OnDisable()
    {
        // Unsubscribing keeps repeated enables from adding the handler more than once.
        GameEvents.OnLoadSave -= LoadStuff;
    }

    private void HideSlots()
    {
        for (int i = 0; i < questSlots.Count; i++)
        {
            questSlots[i].gameObject.SetActive(false);
        }
    }

    public void Refresh()
    {
        LoadQuestList();
    }

    /// <summary>
    /// Moves tracking on to QuestManager's next available quest if it is awake and one of the slots
    /// holds its ID. If it is already the tracked slot, nothing is re-tracked. Otherwise the
    /// current quest is untracked without a refresh and the tracker is hidden. The slot search uses
    /// the previous pass's IDs, because Refresh only runs at the end.
    /// </summary>
    public void CompleteQuest(int id)
    {
        bool foundNextQuest = false;
        int slotIndex = -1;
        QuestManager.QuestStruct currentQuest = QuestManager.instance.GetNextAvailableQuest();

        if (currentQuest.state == QuestManager.QuestStates.awake)
        {
            slotIndex = 0;
            for (; slotIndex < questSlots.Count; slotIndex++)
            {
                if (questSlots[slotIndex].id == currentQuest.data.ID)
                {
                    foundNextQuest = true;
                    break;
                }                
            }
        }

        if (foundNextQuest)
        {
            if (slotIndex != tracked)
                TrackQuest(slotIndex);
        }
        else
        {
            if (tracked != -1)
            {
                Untrack(tracked, false);
            }
            QuestTracker.instance.StartHide();
        }

        Refresh();
    }

    /// <summary>
    /// Coroutine that waits one second, then tracks the slot with sound.
    /// </summary>
    private IEnumerator WaitAndTrack(int index)
    {
        yield return new WaitForSeconds(1);
        TrackQuest(index);
    }

    /// <summary>
    /// Marks the filled slot holding id as tracked and shows the tracker, opening it only when the
    /// slot changes. Unlike TrackQuest, it does not run onTrack or onUnTrack guide scripts or
    /// refresh the slots.
    /// </summary>
    public void AutoTrack(int id, QuestManager.QuestStruct questToAutoTrack)
    {
        int slotIndex;
        slotIndex = 0;

        for (; slotIndex < totalShowing; slotIndex++)
        {
            if (id == questSlots[slotIndex].id)
            {
                bool opening = (tracked != slotIndex);
                tracked = slotIndex;

                QuestTracker.instance.Show(questToAutoTrack, opening, true);
                SetThisForSave();
            }
        }
    }

    #region Save methods
    /// <summary>
    /// Returns false only when qId sits in the tracked slot; an ID not found in any slot counts as
    /// different.
    /// </summary>
    public bool IsQuestDifferentFromTracked(int qId)
    {
        for (int i = 0; i < questSlots.Count; i++)
        {
            if (qId == questSlots[i].id)
            {
                if(i == tracked)
                    return false;
                return true;
            }
        }
        return true;
    }
    
    /// <summary>
    /// When waitingToTrack is set, shows autoTrackQuest in the tracker, opening it if that quest is
    /// not the tracked one, and saves.
    /// </summary>
    public void CheckQuestToTrack()
    {
        if (waitingToTrack)
        {
            QuestTracker.instance.Show(autoTrackQuest, IsQuestDifferentFromTracked(autoTrackQuest.data.ID), true);
            SetThisForSave();
        }
            
    }

    protected QuestManager.QuestStruct autoTrackQuest;
    bool waitingToTrack = false;

    /// <summary>
    /// Saves the slot index, not the ID, with the quest's current-language title, save image and
    /// all titles. Nothing is written if no filled slot holds id.
    /// </summary>
    public void SaveTracked(int id)
    {
        for (int i = 0; i < totalShowing; i++)
        {
            if (id == questSlots[i].id)
            {
                SaveLoadManager.SetCurrentTracked(i);
                QuestManager.QuestStruct q = QuestManager.instance.GetQuestById(id);
                SaveLoadManager.SetCurrentQuestName(q.data.titles[TranslationManager.language - 1], q.data.slotSaveImage, q.data.titles);

                break;
            }
        }
    }

    /// <summary>
    /// The saved value is a slot index, so it picks whichever quest now fills that slot. tracked
    /// was just set to -1, so any saved index other than -1 goes to TrackQuest. A saved -1 returns
    /// there and leaves nothing tracked.
    /// </summary>
    void LoadStuff()
    {
        tracked = -1;
        int saved = SaveLoadManager.GetCurrentTracked();

        if (totalShowing > 0)
        {
            QuestTracker.instance.SetInitialPosition();
        }

        if (tracked != saved)
        {
            TrackQuest(saved, false);
        }
    }
    #endregion

    /// <summary>
    /// Writes the tracked slot index and, with a tracked quest, its title, save image and titles.
    /// With none, it splits QuestManager's name string on commas: "Name,img" saves ("Name", "img"),
    /// and "Name" saves ("Name", "").
    /// </summary>
    private void SetThisForSave()
    {
        SaveLoadManager.SetCurrentTracked(tracked);
        if (tracked != -1)
        {
            QuestManager.QuestStruct q = QuestManager.instance.GetQuestById(questSlots[tracked].id);
            SaveLoadManager.SetCurrentQuestName(q.data.titles[TranslationManager.language - 1], q.data.slotSaveImage, q.data.titles);
        }
        else
        {
            string saveQuest = QuestManager.instance.GetQuestNameToSave();
            string[] ss = saveQuest.Split(',');
            if (ss.Length > 1)
            {
                SaveLoadManager.SetCurrentQuestName(ss[0], ss[1], new List<string>());
            }
            else
            {
                SaveLoadManager.SetCurrentQuestName(ss[0], string.Empty, new List<string>());
            }
        }
    }

    /// <summary>
    /// Toggle. A different, awake quest is tracked: positive click feedback, its onTrack guide,
    /// untracking of the old one, and the tracker shown. A quest that is not awake only gets
    /// negative feedback. The tracked slot itself is untracked and the tracker hidden. The result
    /// is saved unless index is -1.
    /// </summary>
    public void TrackQuest(int index, bool playSound = true)
    {
        if (index == -1)
            return;

        QuestManager.QuestStruct quest = QuestManager.instance.GetQuestById(questSlots[index].id);

        if (index != tracked)
        {
            if (quest.state == QuestManager.QuestStates.awake)
            {
                if (MenusManagerUI.instance.IsShowing())
                {
                    m_clickAnim.SetTrigger("positive");
                }

                SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CLICK, null);

                // Init script
                if (quest.data.goals.Count == 1)
                {
                    LoadScriptXML.instance.DoActions(quest.data.goals[0].guides["onTrack"]);
                }
                else
                {
                    for (int i = 1; i < quest.data.goals.Count; i++)
                    {
                        if (!quest.data.goals[i].isAsynchronous)
                        {
                            if (quest.goalsStates[i] == QuestManager.QuestStates.done)
                            {
                                LoadScriptXML.instance.DoActions(quest.data.goals[i].guides["onTrack"]);
                                break;
                            }
                        }
                    }

                }

                bool opening = false;

                // Config tabs do menu
                if (tracked == -1)
                {
                    tracked = index;
                }
                else
                {
                    // The outer check already makes index differ from tracked, so opening is true
                    // exactly when another quest was tracked before.
                    opening = (tracked != index);
                    int oldTracked = tracked;

                    // Untrack runs without a refresh; the single Refresh below redraws slot icons
                    // once tracked holds the new slot.
                    Untrack(oldTracked, false);

                    tracked = index;
                }

                QuestTracker.instance.Show(quest, opening, playSound);

                Refresh();
            }
            else
            {
                if (MenusManagerUI.instance.IsShowing())
                {
                    m_clickAnim.SetTrigger("negative");
                }
                SoundManager.instance.PlaySFX(SoundManager.FxIndexes.DROP, null);
            }
        }
        else
        {
            int oldTracked = tracked;

            // Cleared before Untrack so that its Refresh draws the slot without the tracked look.
            tracked = -1;
            Untrack(oldTracked);
            QuestTracker.instance.StartHide();
            
            if (MenusManagerUI.instance.IsShowing())
            {
                if (quest.state == QuestManager.QuestStates.awake)
                    m_clickAnim.SetTrigger("positive");
                else
                    m_clickAnim.SetTrigger("negative");
            }
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.DROP, null);
        }

        SetThisForSave();
    }

    /// <summary>
    /// For an awake quest, runs the onUnTrack guide, chosen the same way as in TrackQuest. It then
    /// clears tracked, refreshes unless told not to, and saves. index must be a valid slot.
    /// </summary>
    public void Untrack(int index, bool refresh = true)
    {
        QuestManager.QuestStruct quest = QuestManager.instance.GetQuestById(questSlots[index].id);

        if (quest.state == QuestManager.QuestStates.awake)
        {
            // Stop script
            if (quest.data.goals.Count == 1)
            {
                LoadScriptXML.instance.DoActions(quest.data.goals[0].guides["onUnTrack"]);
            }
            else
            {
                for (int i = 1; i < quest.data.goals.Count; i++)
                {
                    if (!quest.data.goals[i].isAsynchronous)
                    {
                        if (quest.goalsStates[i] == QuestManager.QuestStates.done)
                        {
                            LoadScriptXML.instance.DoActions(quest.data.goals[i].guides["onUnTrack"]);
                            break;
                        }
                    }
                }
            }

            
        }
        tracked = -1;
        if (refresh)
            Refresh();

        SetThisForSave();
    }

    /// <summary>
    /// Fills the next free slot and registers the ID as unread the first time it is seen. The icon
    /// is chosen in order: complete, then tracked (tracked equals this slot index, hence the
    /// earlier re-map), then read or unread. Any type other than "main" gets side icons, and the
    /// glow is turned on only for tracked or unread side quests.
    /// </summary>
    private void ConfigSlot(QuestManager.QuestStruct quest, bool complete = false)
    {
        questSlots[totalShowing].m_glow.SetActive(false);
        questSlots[totalShowing].gameObject.SetActive(true);

        questSlots[totalShowing].id = quest.data.ID;
        
        if (!readNotifications.ContainsKey(quest.data.ID))
        {
            readNotifications.Add(quest.data.ID, false);
        }

        if (complete == true)
        {
            if (quest.data.type == "main")
            {
                questSlots[totalShowing].status.sprite = mainQuestCompleteIcon;
            }
            else
            {
                questSlots[totalShowing].status.sprite = sideQuestCompleteIcon;
            }
            questSlots[totalShowing].title.color = completeQuestColor;
        }
        else
        {
            if (tracked == totalShowing)
            {
                if (quest.data.type == "main")
                {
                    questSlots[totalShowing].status.sprite = mainQuestTrackedIcon;
                }
                else
                {
                    questSlots[totalShowing].status.sprite = sideQuestTrackedIcon;
                    questSlots[totalShowing].m_glow.SetActive(true);
                }
                questSlots[totalShowing].title.color = trackedFontColor;
            }
            else
            {
                if (readNotifications[quest.data.ID])
                {
                    if (quest.data.type == "main")
                    {
                        questSlots[totalShowing].status.sprite = mainQuestReadIcon;
                    }
                    else
                    {
                        questSlots[totalShowing].status.sprite = sideQuestReadIcon;
                    }
                    questSlots[totalShowing].title.color = normalFontColor;
                }
                else
                {
                    if (quest.data.type == "main")
                    {
                        questSlots[totalShowing].status.sprite = mainQuestUnreadIcon;
                    }
                    else
                    {
                        questSlots[totalShowing].status.sprite = sideQuestUnreadIcon;
                        questSlots[totalShowing].m_glow.SetActive(true);
                    }
                    questSlots[totalShowing].title.color = normalFontColor;
                }
            }
        }
        
        questSlots[totalShowing].title.text = quest.data.titles[TranslationManager.language - 1];

        // Advancing the counter is what makes the next call use the next slot; questSlots must
        // have enough entries.
        totalShowing++;
    }
    #region Accessibility
    [SerializeField]
    private Scrollbar scrollBar;
    [SerializeField]
    private Animator m_clickAnim;
    #endregion
}
