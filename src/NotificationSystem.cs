/*
 * Drives the quest pop-ups. NotifyQuest queues a quest and raises a synchronous notification. When
 * that event reaches this component as NONE or QUEST_STARTED, one queued quest is dequeued and
 * shown. A started quest blinks its sign, fades its texts in, auto-tracks, waits and fades out by
 * itself. A completed quest with rewards opens a reward panel that closes only through the confirm
 * button. Each quest's reward recipes and items are queued as one batch, and HideQuestNotification
 * hands one batch to FeedbackUI, paced by addDelay, before clearing the shared state and ending
 * the synchronous notification.
 */
using Cinemachine;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class NotificationSystem : MonoBehaviour
{

    /// <summary>
    /// Set by the first Awake; only that instance builds the queues below.
    /// </summary>
    public static NotificationSystem instance = null;

    /// <summary>
    /// Gates the confirm input polled in Update; it is cleared when the reward panel opens and on
    /// every click, and set only by AllowInteraction.
    /// </summary>
    public bool canInteract;
    public bool isBusy;

    [SerializeField] private Transform highlightedBtnTransform;
    [SerializeField] private Transform notHighlightedBtnTransform;
    [SerializeField] private Image notHighlightedBtn;

    [SerializeField] private float scaleDuration = 0.2f;
    [SerializeField] private float btnScale = 0.1f;

    public QuestNotificationSystem questNotificationSystem;

    /// <summary>
    /// Each inner queue is one quest's completion reward batch; a hide after a completed quest
    /// releases at most one batch.
    /// </summary>
    public Queue<Queue<ItemNotification>> itemsNotifications;
    public Queue<Queue<RecipeNotfication>> recipesNotifications;

    /// <summary>
    /// Same shape for rewards granted when a quest starts, kept apart so a start pop-up only
    /// releases start batches.
    /// </summary>
    public Queue<Queue<ItemNotification>> startItemsNotifications;
    public Queue<Queue<RecipeNotfication>> startRecipesNotifications;

    /// <summary>
    /// ID of the quest on screen, passed to auto-tracking once a started quest has shown; -1 means
    /// none.
    /// </summary>
    private int currentQuestID;

    public bool enableNewNotifications = true;
    /// <summary>
    /// Recipe batches, and the item batch they chain, run only while this is true; otherwise a hide
    /// releases item batches alone.
    /// </summary>
    private bool enableRecipesNotifications = false;

    [SerializeField] private Animator m_animator;

    /// <summary>
    /// Seconds between consecutive recipe or item notices within one batch.
    /// </summary>
    public float addDelay = 0.5f;

    //------------SINGLETON------------//
    private void Awake()
    {
        // The queues are built here because Unity doesn't serialise Queue fields, so they would
        // otherwise be null; the text IDs below also replace whatever the inspector holds.
        if (instance == null)        
        {
            instance = this;

            questNotificationSystem.objectiveOptions = 25;
            questNotificationSystem.objectiveCompleteOptions = 26;
            questNotificationSystem.tipMapOptions = 40;
            questNotificationSystem.tipMenuOptions = 27;
            questNotificationSystem.questsToDisplay = new Queue<QuestManager.QuestStruct>();
            itemsNotifications = new Queue<Queue<ItemNotification>>();
            recipesNotifications = new Queue<Queue<RecipeNotfication>>();
            startItemsNotifications = new Queue<Queue<ItemNotification>>();
            startRecipesNotifications = new Queue<Queue<RecipeNotfication>>();
        }       
    }

    /// <summary>
    /// True from PrepareQuestNotification until HideQuestNotification, or until the early exit for
    /// a completed quest without rewards.
    /// </summary>
    public bool IsQuestNotificationShowing()
    {
        return questNotificationSystem.showing;
    }

    /// <summary>
    /// Only quests that don't open the map switch the menus to the QUESTS interface.
    /// </summary>
    public void SetCurrentMenusInterface()
    {
        if (questNotificationSystem.map)
        {
        }
        else
        {
            MenusManagerUI.instance.SetCurrentInterface(MenusManagerUI.MenuStates.QUESTS, false);
        }
    }

    #region NOTIFY A NEW QUEST
    /// <summary>
    /// The log reads lores[0], so the quest needs at least one lore entry; the quest is queued
    /// before the event is raised, so the QUEST_STARTED listener finds it in the queue.
    /// </summary>
    public void NotifyQuest(QuestManager.QuestStruct quest)
    {
        Debug.Log(">>>>>>>>>>>> NotifyQuest " + quest.data.lores[0] + "<<<<<<<<<<<<<");

        questNotificationSystem.questsToDisplay.Enqueue(quest);

        GameEvents.NotifySynchronousNotification(new TooltipAndPopUpManager.Notification
        {
            notificationType = (quest.state == QuestManager.QuestStates.awake) ? TooltipAndPopUpManager.notificationType.QUEST_STARTED : TooltipAndPopUpManager.notificationType.QUEST_STARTED
        });
    }

    /// <summary>
    /// Shows at most one quest at a time: a quest raised while another is showing stays queued
    /// until a later started event finds showing false.
    /// </summary>
    private void CheckIfCanShowQuestNotification()
    {
        if (questNotificationSystem.questsToDisplay.Count > 0 &&
            questNotificationSystem.showing == false)
        {
            PrepareQuestNotification();
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// currentStep is reset so the sign blink count starts from zero for each quest.
    /// </summary>
    private void PrepareQuestNotification()
    {
        QuestManager.QuestStruct nextToDisplay;
        nextToDisplay = questNotificationSystem.questsToDisplay.Dequeue();

        currentQuestID = nextToDisplay.data.ID;

        questNotificationSystem.showing = true;
        questNotificationSystem.currentStep = 0;
        DisplayQuestNotification(nextToDisplay);
    }

    /// <summary>
    /// Branches on quest state; a state that is neither awake nor done only turns the background
    /// on.
    /// </summary>
    public void DisplayQuestNotification(QuestManager.QuestStruct quest)
    {
        questNotificationSystem.BG.gameObject.SetActive(true);

        //STARTED A NEW QUEST
        if (quest.state == QuestManager.QuestStates.awake)
        {
            questNotificationSystem.sign.sprite = questNotificationSystem.unCompleteQuest;

            questNotificationSystem.objective.text = LoadUITexts.instance.GetTranslatedText(questNotificationSystem.objectiveOptions);
            // Titles are indexed by language minus one, so language 1 reads titles[0].
            questNotificationSystem.questTitle.text = quest.data.titles[TranslationManager.language - 1];
            questNotificationSystem.tipIcon.enabled = true;
            questNotificationSystem.complete = false;
            questNotificationSystem.fadeSign = true;

            // A start batch is queued even when the quest grants nothing; an empty batch later
            // shows no notices.
            Queue<RecipeNotfication> r = new Queue<RecipeNotfication>();
            for (int i = 0; i < quest.data.startRecipeAdd.Count; i++)
            {
                RecipeNotfication item = new RecipeNotfication();
                item.id = quest.data.startRecipeAdd[i];

                r.Enqueue(item);
            }

            AddRecipeNotification(r, true);

            Queue<ItemNotification> d = new Queue<ItemNotification>();
            // startItemAdd maps item ID to quantity, so each entry becomes one notice; for example
            // {12: 3} gives id 12 and quantity 3.
            foreach (KeyValuePair<int, int> ent in quest.data.startItemAdd)
            {
                ItemNotification item = new ItemNotification();
                item.id = ent.Key;
                item.quantity = ent.Value;

                d.Enqueue(item);
            }

            AddItemNotification(d, true);

            //depende de se é gamepad ou teclado
            if (InputController.HasJoystick())
            {
                questNotificationSystem.tipIcon.sprite = questNotificationSystem.joystickIcon;
            }
            else
            {
                questNotificationSystem.tipIcon.sprite = questNotificationSystem.keyBoardIcon;
            }

            questNotificationSystem.tip.enabled = true;

            //depende de se é para abrir o mapa ou o menu de quests
            if (quest.data.openMap)
            {
                questNotificationSystem.tip.text = LoadUITexts.instance.GetTranslatedText(questNotificationSystem.tipMapOptions);
            }
            else
            {
                questNotificationSystem.tip.text = LoadUITexts.instance.GetTranslatedText(questNotificationSystem.tipMenuOptions);
            }

            // Stored for SetCurrentMenusInterface, which reads it after this pop-up.
            questNotificationSystem.map = quest.data.openMap;

            // The sign blinks through FadeInSign, FadeOutSign and CheckIfFadeSigAgain until
            // currentStep reaches steps.
            FadeInSign();
            CheckIfFadeSigAgain();
        }
        //COMPLETED A QUEST
        else if(quest.state == QuestManager.QuestStates.done)
        {
            // Completion always makes the PlacementCursor leave, even when no reward panel
            // follows.
            FindObjectOfType<PlacementCursor>().Leave();

            // Without rewards no panel opens: showing is cleared and the synchronous notification
            // ends at once, so the next queued quest can be shown.
            if (quest.data.completeRecipeAdd.Count == 0 &&
                quest.data.completeItemAdd.Count == 0)
            {
                questNotificationSystem.showing = false;

                GameEvents.NotifySynchronousNotificationEnd();

                return;
            }

            //QUEST COMPLETE MENU
            GameManager.instance.SetState(GameManager.States.QUEST_COMPLETE);
            EffectsManager.instance.FadeUI(false);

            questNotificationSystem.completedQuestTitle.text = quest.data.titles[TranslationManager.language - 1];
            questNotificationSystem.completeTitle.text = LoadUITexts.instance.GetTranslatedText(questNotificationSystem.objectiveCompleteOptions);
            questNotificationSystem.rewardTitle.text = LoadUITexts.instance.GetTranslatedText(98);
            questNotificationSystem.continueText.text = LoadUITexts.instance.GetTranslatedText(8);
            questNotificationSystem.complete = true;

            // -1 marks that no quest is on screen for tracking.
            currentQuestID = -1;

            Queue<RecipeNotfication> r = new Queue<RecipeNotfication>();
            Queue<ItemNotification> d = new Queue<ItemNotification>();

            // Only one reward is shown: the first recipe if there is any, otherwise the first item
            // pair; the rest of either list isn't queued.
            if (quest.data.completeRecipeAdd.Count > 0)
            {
                RecipeNotfication item = new RecipeNotfication();
                item.id = quest.data.completeRecipeAdd[0];

                r.Enqueue(item);

                Item itemData = LoadItemsXML.instance.GetItem(item.id);

                // A recipe reward's name is text 102 followed by the item's translated name; an
                // item reward shows the name alone.
                questNotificationSystem.rewardName.text = LoadUITexts.instance.GetTranslatedText(102) + itemData.GetTranslatedName(TranslationManager.language);
                questNotificationSystem.reward.sprite = LoadItemsXML.instance.GetItemSprite(item.id);

                AddRecipeNotification(r, false);
            }
            else if (quest.data.completeItemAdd.Count > 0)
            {
                ItemNotification item = new ItemNotification();
                // FirstOrDefault takes the first pair in the dictionary's enumeration order.
                var pair = quest.data.completeItemAdd.FirstOrDefault();
                item.id = pair.Key;
                item.quantity = pair.Value;

                d.Enqueue(item);

                Item itemData = LoadItemsXML.instance.GetItem(pair.Key);
                questNotificationSystem.rewardName.text = itemData.GetTranslatedName(TranslationManager.language);
                questNotificationSystem.reward.sprite = LoadItemsXML.instance.GetItemSprite(pair.Key);

                AddItemNotification(d, false);
            }

            // Setting currentStep to steps makes any later CheckIfFadeSigAgain take its final
            // branch at once instead of blinking again.
            questNotificationSystem.currentStep = questNotificationSystem.steps;

            // Input stays off until AllowInteraction is called, so the confirm button can't close
            // the panel before then.
            canInteract = false;

            GameEvents.HideCursor(false);

            questNotificationSystem.questCompleteGroup.gameObject.SetActive(true);

            AudioController.PlaySfx("objetivo_completo",
                 PlayerControls.instance.transform.position);

            // The animator is enabled only while the panel shows; FadeOutQuestNotification
            // triggers idle and disables it again.
            m_animator.enabled = true;
            m_animator.SetTrigger("animate");
        }
    }

    private void Update()
    {
        // GetKey is true on every frame a key is held, but ClickButton clears canInteract first,
        // so one press gives one click.
        if(canInteract == true)
        {
            // && binds tighter than ||, so Space works alone and button 5 only when a joystick is
            // connected.
            if (Input.GetKey(KeyCode.Space) ||
                InputController.HasJoystick() && InputController.GetKey(5))
            {
                ClickButton();
            }
        }
    }

    private void FadeInSign()
    {
        questNotificationSystem.sign.DOFade(1f, questNotificationSystem.signFadeTimer).OnComplete(FadeOutSign);
    }

    private void FadeOutSign()
    {
        questNotificationSystem.sign.DOFade(0f, questNotificationSystem.signFadeTimer).OnComplete(CheckIfFadeSigAgain);
    }

    /// <summary>
    /// Each call counts one blink. With steps 2 and currentStep starting at 0, the second call ends
    /// the blinking and fades the sign and texts to full over appearTime, after which the sign's
    /// tween calls WaitQuestNotificationToFade.
    /// </summary>
    private void CheckIfFadeSigAgain()
    {
        questNotificationSystem.currentStep++;

        if (questNotificationSystem.currentStep >= questNotificationSystem.steps)
        {
            questNotificationSystem.sign.DOFade(1f, questNotificationSystem.appearTime).OnComplete(WaitQuestNotificationToFade);          
            questNotificationSystem.objective.DOFade(1f, questNotificationSystem.appearTime);
            questNotificationSystem.questTitle.DOFade(1f, questNotificationSystem.appearTime);
            questNotificationSystem.tipIcon.DOFade(1f, questNotificationSystem.appearTime);
            questNotificationSystem.tip.DOFade(1f, questNotificationSystem.appearTime);
        }
        else
        {
            FadeInSign();
        }
    }

    public void AllowInteraction()
    {
        canInteract = true;
    }

    /// <summary>
    /// Runs only after a started quest has finished fading in; AutoTrack receives currentQuestID
    /// and the quest looked up by it, and the pop-up then stays up for waitTime seconds.
    /// </summary>
    private void WaitQuestNotificationToFade()
    {
        EffectsManager.instance.FadeUI(true);

        //if it is starting a new quest, tracks it as the leading quest
        //if it is a completing a quest, doesn't track

        QuestManager.QuestStruct quest = QuestManager.instance.GetQuestById(currentQuestID);
        QuestMenu.instance.AutoTrack(currentQuestID, quest);

        StartCoroutine(WaitQuestNotificationThread());
    }

    private IEnumerator WaitQuestNotificationThread()
    {
        yield return new WaitForSeconds(questNotificationSystem.waitTime);

        FadeOutQuestNotification();
    }

    /// <summary>
    /// Shared by the timed path and the confirm button; HideCursor(true) undoes the
    /// HideCursor(false) set when the panel opened.
    /// </summary>
    private void FadeOutQuestNotification()
    {
        GameEvents.HideCursor(true);

        if(questNotificationSystem.complete == true)
        {
            m_animator.SetTrigger("idle");
            m_animator.enabled = false;

            // Alpha is forced to 1 so the panel's fade always starts from fully visible.
            questNotificationSystem.questCompleteGroup.alpha = 1;
            questNotificationSystem.questCompleteGroup.DOFade(0, questNotificationSystem.appearTime);
        }

        questNotificationSystem.fadeSign = false;

        // Only the sign's tween has OnComplete, so HideQuestNotification runs once, after
        // hideTime.
        questNotificationSystem.sign.DOFade(0f, questNotificationSystem.hideTime).OnComplete(HideQuestNotification);
        questNotificationSystem.objective.DOFade(0f, questNotificationSystem.hideTime);
        questNotificationSystem.questTitle.DOFade(0f, questNotificationSystem.hideTime);
        questNotificationSystem.tipIcon.DOFade(0f, questNotificationSystem.hideTime);
        questNotificationSystem.tip.DOFade(0f, questNotificationSystem.hideTime);
    }

    /// <summary>
    /// Releases at most one reward batch. Completed quests draw from the completion queues and
    /// started quests from the start queues. With recipes enabled, a recipe batch goes first and
    /// EnableRecipes then chains one item batch; otherwise one item batch goes alone. Remaining
    /// batches wait for later hides.
    /// </summary>
    private void HideQuestNotification()
    {
        if (questNotificationSystem.complete)
        {
            EffectsManager.instance.FadeUI(true);
            MouseExitButton();
            questNotificationSystem.questCompleteGroup.gameObject.SetActive(false);
            GameManager.instance.SetState(GameManager.States.Playing);

            //show recipe notification

            if (enableRecipesNotifications)
            {
                if (recipesNotifications.Count > 0)
                {
                    enableNewNotifications = false;
                    StartCoroutine(EnableRecipes(recipesNotifications.Dequeue()));
                }
                else if (itemsNotifications.Count > 0)
                {
                    enableNewNotifications = false;
                    StartCoroutine(AddItems(itemsNotifications.Dequeue()));
                }
            }
            else if (itemsNotifications.Count > 0)
            {
                enableNewNotifications = false;
                StartCoroutine(AddItems(itemsNotifications.Dequeue()));
            }
        }

        else
        {
            if (enableRecipesNotifications)
            {
                if (startRecipesNotifications.Count > 0)
                {
                    enableNewNotifications = false;
                    StartCoroutine(EnableRecipes(startRecipesNotifications.Dequeue(), true));
                }
                else if (startItemsNotifications.Count > 0)
                {
                    enableNewNotifications = false;
                    StartCoroutine(AddItems(startItemsNotifications.Dequeue()));
                }
            }
            else if (startItemsNotifications.Count > 0)
            {
                enableNewNotifications = false;
                StartCoroutine(AddItems(startItemsNotifications.Dequeue()));
            }
        }

        // Shared state is reset only after the batches have started, and the synchronous
        // notification ends last, so the next one sees showing false.
        questNotificationSystem.showing = false;
        questNotificationSystem.complete = false;
        questNotificationSystem.currentStep = 0;

        currentQuestID = -1;

        questNotificationSystem.BG.gameObject.SetActive(false);

        GameEvents.NotifySynchronousNotificationEnd();
    }
    #endregion

    #region PREPARE NEW RECIPES
    /// <summary>
    /// start chooses which queue receives the batch; HideQuestNotification later reads the matching
    /// queue.
    /// </summary>
    public void AddRecipeNotification(Queue<RecipeNotfication> r, bool start = false)
    {
        if (start == true)
        {
            startRecipesNotifications.Enqueue(r);
        }
        else
        {
            recipesNotifications.Enqueue(r);
        }
    }
    #endregion

    #region PREPARE NEW ITEMS
    public void AddItemNotification(Queue<ItemNotification> i, bool start = false)
    {
        if (start == true)
        {
            startItemsNotifications.Enqueue(i);
        }
        else
        {
            itemsNotifications.Enqueue(i);
        }
    }

    #endregion

    /// <summary>
    /// Shows each recipe addDelay seconds apart, then starts one item batch from the matching start
    /// or completion queue; while recipe notices are disabled it ends without showing or chaining
    /// anything.
    /// </summary>
    private IEnumerator EnableRecipes(Queue<RecipeNotfication> recipes, bool start = false)
    {
        if (enableRecipesNotifications)
        {
            while (recipes.Count > 0)
            {
                EnableRecipe(recipes.Dequeue());

                yield return new WaitForSeconds(addDelay);
            }

            if (start)
            {
                if (startItemsNotifications.Count > 0)
                {
                    StartCoroutine(AddItems(startItemsNotifications.Dequeue()));
                }
            }
            else
            {
                if (itemsNotifications.Count > 0)
                {
                    StartCoroutine(AddItems(itemsNotifications.Dequeue()));
                }
            }
        }
    }

    private void EnableRecipe(RecipeNotfication recipe)
    {
        FeedbackUI.instance.NotifyRecipe(recipe.id);
    }

    /// <summary>
    /// For 3 items and an addDelay of 0.5, the notices appear at 0, 0.5 and 1.0 seconds, and the
    /// coroutine ends at 1.5.
    /// </summary>
    private IEnumerator AddItems(Queue<ItemNotification> items)
    {
        while (items.Count > 0)
        {
            AddItem(items.Dequeue());

            yield return new WaitForSeconds(addDelay);
        }
    }

    private void AddItem(ItemNotification item)
    {
        FeedbackUI.instance.NotifyItem(item.id, item.quantity);
    }

    /// <summary>
    /// Only NONE and QUEST_STARTED may show a quest; other types leave the queue untouched.
    /// </summary>
    private void OnSynchronousNotificationStartedListener(TooltipAndPopUpManager.notificationType notificationType)
    {
        Debug.Log("entered OnSynchronousNotificationStartedListener in the notification system");

        Debug.Log("NOTIFICATION TYPE: " + notificationType);
        if (notificationType == TooltipAndPopUpManager.notificationType.NONE ||
            notificationType == TooltipAndPopUpManager.notificationType.QUEST_STARTED)
        {
            CheckIfCanShowQuestNotification();
        }
        else
        {
            Debug.Log("could not notificate quest");
        }
    }

    /// <summary>
    /// In Playing or DoingAction the new-quest group is reset to alpha 0 and faded in over 0.25
    /// seconds; in any other state it fades from its current alpha to 0.
    /// </summary>
    private void OnGameStateChangedListener(GameManager.States state)
    {
        if (state == GameManager.States.Playing || state == GameManager.States.DoingAction)
        {
            questNotificationSystem.newQuestGroup.DOKill();
            questNotificationSystem.newQuestGroup.alpha = 0;

            DOTween.To(() => questNotificationSystem.newQuestGroup.alpha, x => questNotificationSystem.newQuestGroup.alpha = x, 1, 0.25f);
        }
        else
        {
            questNotificationSystem.newQuestGroup.DOKill();
            DOTween.To(() => questNotificationSystem.newQuestGroup.alpha, x => questNotificationSystem.newQuestGroup.alpha = x, 0, 0.25f);
        }
    }

    #region BUTTON
    /// <summary>
    /// The sound plays only on the change to highlighted, so repeated hover calls stay silent.
    /// </summary>
    public void HighlightButton()
    {
        if(notHighlightedBtn.enabled)
        {
            notHighlightedBtn.enabled = false;
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.MOUSE_OVER);
        }
    }

    public void MouseExitButton()
    {
        notHighlightedBtn.enabled = true;
    }

    /// <summary>
    /// usingMouse picks which button transform is punched; canInteract is cleared first so the
    /// polled keys can't click again during the tween.
    /// </summary>
    public void ClickButton(bool usingMouse = false)
    {
        canInteract = false;

        if (usingMouse)
        {
            PunchScaleButton(highlightedBtnTransform);
        }
        else
        {
            PunchScaleButton(notHighlightedBtnTransform);
        }
    }

    /// <summary>
    /// DOKill stops tweens already running on this transform so punches don't stack; the
    /// confirmation runs when the punch, with vibrato 10 and elasticity 1, ends.
    /// </summary>
    private void PunchScaleButton(Transform btn)
    {
        btn.DOKill();
        btn.transform.DOPunchScale(new Vector3(btnScale, btnScale, btnScale), scaleDuration, 10, 1).OnComplete(() => ClickButtonConfirmation());
    }

    private void ClickButtonConfirmation()
    {
        canInteract = false;

        SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CLICK);

        FadeOutQuestNotification();
    }
    #endregion

    void OnEnable()
    {
        GameEvents.OnSynchronousNotificationStarted += new GameEvents.OnSynchronousNotificationStartedEvent(OnSynchronousNotificationStartedListener);
        GameEvents.OnStateChanged += new GameEvents.OnStateChangedEvent(OnGameStateChangedListener);
    }

    void OnDisable()
    {
        // A new delegate for the same method and target equals the subscribed one, so these
        // removals detach the handlers added in OnEnable.
        GameEvents.OnSynchronousNotificationStarted -= new GameEvents.OnSynchronousNotificationStartedEvent(OnSynchronousNotificationStartedListener);
        GameEvents.OnStateChanged -= new GameEvents.OnStateChangedEvent(OnGameStateChangedListener);
    }

    /// <summary>
    /// Serializable so its references and timings can be set in the inspector; appearTime,
    /// waitTime, hideTime and signFadeTimer are seconds, and steps bounds the sign blink count.
    /// </summary>
    [Serializable]
    public class QuestNotificationSystem
    {
        public CanvasGroup newQuestGroup;
        public CanvasGroup questCompleteGroup;
        public Image reward;
        public Text rewardName;
        public Text rewardTitle;
        public Text continueText;
        public Text completeTitle;
        public Text completedQuestTitle;
        public Image BG;
        public Image sign;
        public Text objective;
        public Text questTitle;
        public Image tipIcon;
        public Text tip;
        public Sprite completeQuest;
        public Sprite unCompleteQuest;
        public Sprite joystickIcon;
        public Sprite keyBoardIcon;
        public int objectiveOptions;
        public int objectiveCompleteOptions;
        public int tipMapOptions;
        public int tipMenuOptions;
        public bool showing;
        public float appearTime = 1;
        public float waitTime = 3;
        public float hideTime = 1;
        public Queue<QuestManager.QuestStruct> questsToDisplay;
        public bool map;
        public bool complete;
        public int currentStep;
        public bool fadeSign = true;
        public float signFadeTimer = 0.5f;
        public int steps = 2;
    }

    public struct ItemNotification
    {
        public int id;
        public int quantity;
    }

    public struct RecipeNotfication
    {
        public int id;
    }
}
