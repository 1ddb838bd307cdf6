/*
 * Shows the tracked quest on a HUD panel: a title with a main or side marker, a small image and
 * one row per reachable goal. The panel slides horizontally between startXtoTween and endXToTween.
 * The quest passed to Show is kept in data, which SimpleShow, Refresh and the quest-switch fade
 * all read, so nothing displays until Show accepts a quest. Game state events uncloak the panel
 * only in Playing or DoingAction, and on entering Playing they ask QuestMenu to pick a quest;
 * while playing, RB or Q toggles the panel. Goal rows that become done fade out, and the rows
 * after them shift up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UnityEngine.EventSystems;
using MonsterLove.StateMachine;

public class QuestTracker : MonoBehaviour
{
    public static QuestTracker instance = null;

    public CanvasGroup group;
    public CanvasGroup cloackGroup;
    public GoalSlot[] goalSlots;
    public Text title;
    public Image status;
    public Image miniImage;
    public Sprite goalDone;
    public Sprite goalNotDone;
    public Sprite main;
    public Sprite side;
    /// <summary>
    /// Starts in the done state from Awake, which SimpleShow and Refresh treat as no quest to show.
    /// </summary>
    QuestManager.QuestStruct data;

    /// <summary>
    /// Number of goal slots in use; it drives the background height and bounds the completed-goal
    /// scan.
    /// </summary>
    private int currentGoals;

    public GameObject objectToShowHide;

    /// <summary>
    /// The background height is minYSize plus eachSize per goal row in use.
    /// </summary>
    public float minYSize = 250;

    public float eachSize = 50;

    public RectTransform bg;

    bool isShowing = false;

    /// <summary>
    /// The panel rests at startXtoTween when hidden and tweens to endXToTween when shown.
    /// </summary>
    public float startXtoTween;
    public float endXToTween;
    public float appearTime = 1.5f;

    RectTransform rct = null;

    [SerializeField] private CanvasGroup questInfoCGroup;
    /// <summary>
    /// willChangeBetweenQuests asks DisplayNewQuest to fade the quest info out before swapping
    /// content; doingQuestsTransition covers the whole fade out and back in.
    /// </summary>
    private bool willChangeBetweenQuests = false;
    private bool doingQuestsTransition = false;
    [SerializeField] private float timeTransitionQuests = 0.5f;
    public AnimationCurve goalFadingAnimCurve = null;

    [Tooltip("Goals completados devem ser removidos da UI lista?")]
    public bool removeCompletedGoals = true;
    public float timeFadeGoal = 7f;
    /// <summary>
    /// Goals of the current quest that have already started fading, so each one starts only once.
    /// </summary>
    private List<NewLoadQuestsXML.GoalData> goalsToHide = new List<NewLoadQuestsXML.GoalData>();
    /// <summary>
    /// -1 matches no quest, so the first RemoveCompletedGoals call resets goalsToHide.
    /// </summary>
    private int currentQuestID = -1;
    
    private void Awake()
    {
        // Only the first tracker becomes instance; any later one destroys its own object.
        if (instance == null)
        {
            instance = this;
            data = new QuestManager.QuestStruct
            {
                state = QuestManager.QuestStates.done
            };
            rct = GetComponent<RectTransform>();
            
        }
        else
            Destroy(gameObject);
    }

    private void OnGameStateChangedListener(GameManager.States state)
    {
        // The cloak only changes cloackGroup's alpha; group and the slide position are left alone.
        if(state == GameManager.States.Playing 
            || state == GameManager.States.DoingAction)
            Cloack(false);
        else
            Cloack(true);
    }

    private void OnEnable() 
    {
        GameEvents.OnStateChanged += CheckQuestToTrack;
        GameEvents.OnChangeLanguage += InitTexts;
        GameEvents.OnStateChanged += OnGameStateChangedListener;
    }

    private void OnDisable() 
    {
        GameEvents.OnStateChanged -= CheckQuestToTrack;
        GameEvents.OnChangeLanguage -= InitTexts;
        GameEvents.OnStateChanged -= OnGameStateChangedListener;
    }

    private void CheckQuestToTrack(GameManager.States state)
    {
        if(state == GameManager.States.Playing)
        {
            QuestMenu.instance.CheckQuestToTrack();
        }
    }

    void Update()
    {
        if(GameManager.instance.GetState() == GameManager.States.Playing)
        {
            if(InputController.HasJoystick() && InputController.GetKeyDown(XBoxControllers.RB) || Input.GetKeyDown(KeyCode.Q))
            {
                // When QuestMenu's tracked value is -1, the press tracks the quest QuestMenu is
                // currently showing instead of toggling the panel.
                if(QuestMenu.instance.tracked == -1)
                {
                    QuestMenu.instance.TrackQuest(QuestMenu.instance.currentShowing, true);
                }
                else if(isShowing)
                    StartHide();
                else
                    SimpleShow();
            }

            if(willChangeBetweenQuests)
                DisplayNewQuest(data);
        }
    }

    public void Clear()
    {
        for(int i = 0; i < goalSlots.Length; i++)
        {
            goalSlots[i].gameObject.SetActive(false);
        }
        currentGoals = 0;
    }

    public void TrackNextAvailableQuest()
    {
        Debug.Log("calling track next available quest");
        // Skipped while an awake quest is held; the second argument tells Show whether the next
        // quest differs from the tracked one.
        if(data.state != QuestManager.QuestStates.awake && QuestManager.instance.HasActiveQuest())
        {
            Debug.Log("has an active quest");
            QuestManager.QuestStruct q = QuestManager.instance.GetNextAvailableQuest();
            Show(q, QuestMenu.instance.IsQuestDifferentFromTracked(q.data.ID));
        }
    }
    

    public void Hide() 
    {
        // Only clears the flag; it serves as the end of the slide-out, leaving the panel parked at
        // startXtoTween.
        isShowing = false;
    }

    public void Cloack(bool cloack)
    {
        if(cloack == true)
            cloackGroup.alpha = 0f;
        else
            cloackGroup.alpha = 1f;
    }

    public void StartHide()
    {
        // The flag is cleared before the tween, so a Show during the slide-out treats the panel as
        // hidden and slides it back in. transform and rct are the same object, so transform.DOKill
        // stops a running slide.
        isShowing = false;
        group.DOKill();
        transform.DOKill();
        rct.DOAnchorPosX(startXtoTween, appearTime + 0.1f).SetEase(Ease.InCirc).OnComplete(Hide);
    }

    private void SimpleShow()
    {
        Debug.Log("SimpleShow");
        // Nothing slides in until Show has stored a quest whose state is not done.
        if(data.state == QuestManager.QuestStates.done)
        {
            Debug.Log("has no quest");
            return;
        }
        objectToShowHide.SetActive(true);
        // The slide and sound start only when the panel is hidden, so repeated calls do not
        // restart the tween from the edge.
        if(!isShowing)
        {
            group.DOKill();
            transform.DOKill();
            rct.anchoredPosition = new Vector3(startXtoTween, rct.anchoredPosition.y);
            rct.DOAnchorPosX(endXToTween, appearTime).SetEase(Ease.InCirc);
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.QUEST_TRACKER , null);
        }
        isShowing = true;
    }

    public void Show(QuestManager.QuestStruct questToBeDisplayed, bool changedQuest, bool playSound = true)
    {
        // A quest that is not awake is rejected, and data keeps the previous quest.
        if(questToBeDisplayed.state != QuestManager.QuestStates.awake)
        {
            Debug.Log("has no quest " + questToBeDisplayed.state);
            return;
        }
        else
            data = questToBeDisplayed;

        objectToShowHide.SetActive(true);
        if(!isShowing)
        {
            group.DOKill();
            transform.DOKill();
            rct.anchoredPosition = new Vector3(startXtoTween, rct.anchoredPosition.y);
            rct.DOAnchorPosX(endXToTween, appearTime).SetEase(Ease.InCirc);
            if(playSound)
                SoundManager.instance.PlaySFX(SoundManager.FxIndexes.QUEST_TRACKER , null);
        }
        else if(changedQuest)
        {
            // Only a visible panel gets the fade switch; a hidden one is filled directly while it
            // slides in.
            willChangeBetweenQuests = true;
        }
        DisplayNewQuest(data);
        isShowing = true;
    }

    public void DisplayNewQuest(QuestManager.QuestStruct questToBeDisplayed)
    {
        // The flag is cleared as soon as it is seen. The fade-out callback reads the data field,
        // not the parameter, so it shows whichever quest Show stored last.
        if(willChangeBetweenQuests)
        {
            willChangeBetweenQuests = false;
            // A switch requested while a transition is running is dropped here.
            if(doingQuestsTransition)
                return;

            doingQuestsTransition = true;
            questInfoCGroup.DOFade(0f, timeTransitionQuests).OnComplete(() => {
                UpdateQuestInfo(data);
            });
        }
        else
            UpdateQuestInfo(questToBeDisplayed);
    }

    public void Reopen()
    {
        // Forcing the hidden flag and position makes SimpleShow replay the slide and sound
        // whenever data is not done.
        isShowing = false;
        group.DOKill();
        transform.DOKill();
        rct.anchoredPosition = new Vector2(startXtoTween, rct.anchoredPosition.y);
        SimpleShow();
    }

    private void UpdateQuestInfo(QuestManager.QuestStruct questToBeDisplayed)
    {
        // Titles are indexed by language minus one, so language 1 reads titles[0]; any type other
        // than "main" gets the side marker.
        if (questToBeDisplayed.data.type == "main")
        {
            UpdateTitle(questToBeDisplayed.data.titles[TranslationManager.language - 1], main);
        }
        else
        {
            UpdateTitle(questToBeDisplayed.data.titles[TranslationManager.language - 1], side);
        }

        UpdateImage(QuestManager.instance.GetLoadedSprite(questToBeDisplayed.data.miniImage));
        UpdateGoals(questToBeDisplayed);

        // Only a quest switch fades the info back in; FinishQuestsTransition then clears both
        // flags so another switch can run.
        if(doingQuestsTransition)
        {
            questInfoCGroup.DOFade(1f, timeTransitionQuests).OnComplete(FinishQuestsTransition);
        }
    }

    private void FinishQuestsTransition()
    {
        doingQuestsTransition = false;
        willChangeBetweenQuests = false;
    }

    public void InitTexts()
    {
        Refresh();
    }

    public void UpdateTitle(string t, Sprite st)
    {
        title.text = t;
        status.sprite = st;
    }

    public void UpdateImage(Sprite sprt)
    {
        miniImage.sprite = sprt;
    }

    public void Refresh()
    {
        // Language changes redraw the panel only while an awake quest is held, rebuilding titles
        // and goals in the new language.
        if (data.state == QuestManager.QuestStates.awake)
        {
            DisplayNewQuest(data);
        }

    }

    public void ResizeBG(int amount)
    {
        // The height comes from currentGoals: with the defaults, 3 rows give 250 + 3 * 50 = 400.
        bg.sizeDelta = new Vector2(bg.sizeDelta.x, (minYSize + (currentGoals * eachSize)));
    }

    public void UpdateGoals(QuestManager.QuestStruct questToGetGoals)
    {
        Clear();
        // Goal 0 is always shown, so the quest needs at least one goal and enough slots for every
        // row that can appear.
        currentGoals = 1;

        UpdateGoalLine(goalSlots[0], questToGetGoals.data.goals[0], questToGetGoals.goalsStates[0], questToGetGoals.triggerCounts[0]);
        bool canAddGoal = true;
        for(int i = 1; i < questToGetGoals.data.goals.Count; i++)
        {
            // A normal goal needs every earlier goal done; an asynchronous goal needs only the
            // earlier normal goals done. The first goal that fails ends the loop, hiding every
            // goal after it. Example: A done, B normal and awake, C asynchronous gives rows A and
            // B, with C blocked by B.
            if(!questToGetGoals.data.goals[i].isAsynchronous)
            {
                for(int k = i-1; k >= 0; k--)
                {
                    if(questToGetGoals.goalsStates[k] != QuestManager.QuestStates.done)
                    {
                        canAddGoal = false;
                        break;
                    }
                }
            }
            else
            {
                for(int k = i-1; k >= 0; k--)
                {
                    if(!questToGetGoals.data.goals[k].isAsynchronous && questToGetGoals.goalsStates[k] != QuestManager.QuestStates.done)
                    {
                        canAddGoal = false;
                        break;
                    }
                }
            }
                        
            if(!canAddGoal) break;
            currentGoals++;
            UpdateGoalLine(goalSlots[i], questToGetGoals.data.goals[i], questToGetGoals.goalsStates[i], questToGetGoals.triggerCounts[i]);
        }

        ResizeBG(currentGoals);

        // Runs after the rows and background are set, because it scans and may shift the rows just
        // filled.
        if(removeCompletedGoals)
        {
            RemoveCompletedGoals(questToGetGoals);
        }
    }

    private void UpdateGoalLine(GoalSlot goalSlot, NewLoadQuestsXML.GoalData goalData, QuestManager.QuestStates questState, int triggerCounts)
    {
        goalSlot.goalData = goalData;
        goalSlot.gameObject.SetActive(true);

        // Goals in any state other than done or awake are activated but keep the text and sprite
        // from the slot's previous use.
        if (goalData.category == QuestManager.Categories.collect)
        {
            if (questState == QuestManager.QuestStates.done)
            {
                // The description is rewritten for each required item, so the last enumerated
                // item's counts are the ones shown; a done goal shows the required amount on both
                // sides, e.g. 3/3.
                foreach (KeyValuePair<int, int> item in goalData.necessaryItems)
                {
                    goalSlot.description.text = goalData.tasks[TranslationManager.language - 1] + " " 
                    + item.Value + "/" + item.Value;
                }
                goalSlot.state.sprite = goalDone;
            }
            else if(questState == QuestManager.QuestStates.awake)
            {
                foreach (KeyValuePair<int, int> item in goalData.necessaryItems)
                {
                    // Shows the held inventory count against the requirement, e.g. 1/3.
                    goalSlot.description.text = goalData.tasks[TranslationManager.language - 1] + " "
                    + Inventory.GetItemQuantity(item.Key) + "/" + item.Value;
                }
                goalSlot.state.sprite = goalNotDone;
            }
        }
        else if (goalData.category == QuestManager.Categories.observe)
        {
            if (questState == QuestManager.QuestStates.done)
            {
                // The counter only appears when more than one trigger is needed, e.g. 2/5 while
                // awake.
                if(goalData.necessaryTriggers > 1){
                    goalSlot.description.text = goalData.tasks[TranslationManager.language - 1] + " " 
                    + goalData.necessaryTriggers + "/" + goalData.necessaryTriggers;
                }
                else{
                    goalSlot.description.text = goalData.tasks[TranslationManager.language - 1];
                }
                goalSlot.state.sprite = goalDone;
            }
            else if (questState == QuestManager.QuestStates.awake)
            {
                if(goalData.necessaryTriggers > 1){
                    goalSlot.description.text = goalData.tasks[TranslationManager.language - 1] + " "
                    + triggerCounts + "/" + goalData.necessaryTriggers;
                }
                else{
                    goalSlot.description.text = goalData.tasks[TranslationManager.language - 1];
                }
                goalSlot.state.sprite = goalNotDone;
            }
        }
    }

    private void RemoveCompletedGoals(QuestManager.QuestStruct quest)
    {
        // Switching to another quest forgets which goals were already fading.
        if(currentQuestID != quest.data.ID)
        {
            currentQuestID = quest.data.ID;
            goalsToHide.Clear();
        }
        for(int i = 0; i < currentGoals; i++)
        {
            GoalSlot goalSlot = goalSlots[i];
            if(GetQuestState(goalSlot.goalData, quest) == QuestManager.QuestStates.done)
            {
                // A done goal not yet recorded starts its fade; one already recorded with no fade
                // running is shifted out at once.
                if(!goalsToHide.Contains(goalSlot.goalData))
                {
                    RemoveCompletedGoalRow(goalSlot);
                    goalsToHide.Add(goalSlot.goalData);
                }
                else if(goalSlot.tweener == null || goalSlot.tweener.IsComplete())
                {
                    // Slot i now holds the next row and currentGoals has dropped by one, so i
                    // steps back to check that row too.
                    OnRemovedCompletedGoalRowAnimationEnd(goalSlot);
                    i--;
                }
            }
        }
    }

    private void RemoveCompletedGoalRow(GoalSlot goalSlot)
    {
        // The fade runs on the slot's CanvasGroup over timeFadeGoal seconds, 7 by default. The
        // tweener is kept on the slot so later scans can tell whether the fade is still running.
        goalSlot.tweener = goalSlot.gameObject.GetComponent<CanvasGroup>().DOFade(0f, timeFadeGoal).OnComplete(() => {
            OnRemovedCompletedGoalRowAnimationEnd(goalSlot);
        });

        if(goalFadingAnimCurve != null)
        {
            goalSlot.tweener.SetEase(goalFadingAnimCurve);
        }
    }

    private void OnRemovedCompletedGoalRowAnimationEnd(GoalSlot goalSlot)
    {
        goalSlot.tweener = null;

        // The slot objects stay in place while their contents move up, and the removed row's
        // contents go to the deactivated last slot. Example: rows A, B, C, D with A removed become
        // B, C, D, then a hidden A.
        int goalSlotIndex = Array.IndexOf(goalSlots, goalSlot);
        string rowText = goalSlot.description.text;
        Sprite rowSprite = goalSlot.state.sprite;
        NewLoadQuestsXML.GoalData rowGoalData = goalSlot.goalData;

        for(int i = goalSlotIndex; i < goalSlots.Length; i++)
        {
            if(i == goalSlots.Length-1)
            {
                goalSlots[i].description.text = rowText;
                goalSlots[i].state.sprite = rowSprite;
                goalSlots[i].goalData = rowGoalData;
                goalSlots[i].gameObject.SetActive(false);
            }
            else
            {
                goalSlots[i].description.text = goalSlots[i+1].description.text;
                goalSlots[i].state.sprite = goalSlots[i+1].state.sprite;
                goalSlots[i].goalData = goalSlots[i+1].goalData;
                goalSlots[i].gameObject.SetActive(goalSlots[i+1].gameObject.activeSelf);

                // If the goalSlots[i+1] (that became goalSlots[i]) is fading to complete the animation,
                // kill it right away to keep its original alpha value (1)
                if(goalSlots[i+1].tweener != null && goalSlots[i+1].tweener.IsPlaying())
                {
                    goalSlots[i+1].tweener.Kill();
                    // The fade restarts from the beginning on the slot that now holds that row.
                    RemoveCompletedGoalRow(goalSlots[i]);
                }
            }
        }
        // The removed slot now holds the next row, so its alpha is restored to keep it visible.
        goalSlot.gameObject.GetComponent<CanvasGroup>().alpha = 1f;
        currentGoals--;

        ResizeBG(currentGoals);
    }

    public void SetInitialPosition()
    {
        // Parks the panel at the hidden x without a tween.
        rct.anchoredPosition = new Vector3(startXtoTween,rct.anchoredPosition.y);
    }

    private QuestManager.QuestStates GetQuestState(NewLoadQuestsXML.GoalData goalData, QuestManager.QuestStruct quest)
    {
        try{
            // A goal that is not found gives index -1, which throws; the catch logs the index and
            // the goal states, then rethrows.
            return quest.goalsStates[quest.data.goals.FindIndex(g => g.Equals(goalData))];
        } catch(IndexOutOfRangeException ex) {
            Debug.LogError(string.Format("QuestTracker, GetQuestState, IndexOutOfRangeException: quest.data.goals.IndexOf(goalData) = {0} quest.goalsStates = {1}", quest.data.goals.FindIndex(g => g.Equals(goalData)), ArrayToString(quest.goalsStates)));
            throw ex;
        }
    }

    private string ArrayToString(System.Array array)
    {
        // Joins the elements with ", ", e.g. two states give "done, awake"; an empty array gives
        // an empty string.
        if(array.Length == 0)
            return string.Empty;
        string str = array.GetValue(0).ToString();
        for(int i = 1; i < array.Length; i++)
            str += ", " + array.GetValue(i);
        
        return str;
    }
}
