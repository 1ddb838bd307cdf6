/*
 * Queues the treasure ids raised by the collect event and shows them one at a time in a pop-up
 * with two options, details and continue. NotifyCollectable puts the game in the notification
 * state and enqueues the id. StartNotification dequeues into DisplayNotification, and after
 * continue, HideNotification and EndNotification loop back to it until the queue is empty and the
 * state returns to Playing. Update handles input only after AllowInteraction sets isNotificating,
 * and each click first plays a punch-scale tween whose completion carries out the choice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CollectableNotifier : MonoBehaviour
{
    private CanvasGroup canvasGroup;
    public static CollectableNotifier instance = null;
    [SerializeField] private Text m_continueButtonTxt;
    [SerializeField] private Text m_showDetailsButtonTxt;
    public Text titleText;
    public Text collectableName;
    public Image collectableImage;
	/// <summary>
	/// Ids wait here while another pop-up is showing. For example, two treasures collected close
	/// together give 3 then 7, and 7 shows after continue is chosen on 3.
	/// </summary>
	private Queue<int> notificationsQ;
    /// <summary>
    /// Gates both Update's input handling and StartNotification: while it is true, new ids are only
    /// queued and not displayed.
    /// </summary>
    private bool isNotificating;
	public float fadeTime = 1f;
    public float displayTime = 3f;
    public GameObject panel;
    [SerializeField] private SoundManager.FxIndexes clickSound;
    [SerializeField] private SoundManager.FxIndexes mouseOverSound;
    [SerializeField] private GameObject xButton;
    [SerializeField] private GameObject backButton;
    /// <summary>
    /// Each NotHighlighted image covers its button's highlighted look, so disabling it is what
    /// highlights that option.
    /// </summary>
    [SerializeField] private Image detailsNotHighlighted;
    [SerializeField] private Image continueNotHighlighted;
    /// <summary>
    /// 0 is the details option and 1 is continue.
    /// </summary>
    private int optionSelected;
    [SerializeField] private Transform detailsHighlightedTransform;
    [SerializeField] private Transform continueHighlightedTransform;
    [SerializeField] private Transform detailsNotHighlightedTransform;
    [SerializeField] private Transform continueNotHighlightedTransform;
    [SerializeField] private float scaleDuration = 0.2f;
    [SerializeField] private float scale = 0.1f;
    /// <summary>
    /// Id of the pop-up now on screen, passed to the menu when details is chosen.
    /// </summary>
    private int currentNotifying;
    [SerializeField] private Animator m_animator;
    private void Awake() {
        instance = this;
        notificationsQ = new Queue<int>();
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
        panel.SetActive(false);
        // Keyboard and mouse start with details highlighted. With a joystick neither option is
        // highlighted, and each button picks its option directly.
        if (!InputController.HasJoystick()) {
            xButton.SetActive(false);
            backButton.SetActive(false);
            optionSelected = 0;
            detailsNotHighlighted.enabled = false;
            continueNotHighlighted.enabled = true;
        } else {
            detailsNotHighlighted.enabled = true;
            continueNotHighlighted.enabled = true;
        }
    }
    /// <summary>
    /// True only when index is the current option and its cover is off, so a joystick choice made
    /// without highlight reports false.
    /// </summary>
    public bool IsOptionSelected(int index) {
        if (index == optionSelected) {
            if (optionSelected == 0 && detailsNotHighlighted.enabled == false) {
                return true;
            }
            if (optionSelected == 1 && continueNotHighlighted.enabled == false) {
                return true;
            }
            return false;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Animates whichever of the two transforms is visible for the current option, and the choice
    /// itself waits for that tween to finish.
    /// </summary>
    public void ClickCurrentOption() {
        if (optionSelected == 0) {
            if (detailsNotHighlighted.enabled) {
                PunchScaleButton(detailsNotHighlightedTransform);
            } else {
                PunchScaleButton(detailsHighlightedTransform);
            }
        } else {
            if (continueNotHighlighted.enabled) {
                PunchScaleButton(continueNotHighlightedTransform);
            } else {
                PunchScaleButton(continueHighlightedTransform);
            }
        }
        if (clickSound != SoundManager.FxIndexes.NONE) {
            SoundManager.instance.PlaySFX(clickSound);
        }
        PlayerControls.instance.UnequipKnife();
    }

    private void PunchScaleButton(Transform btn) {
        // Completing without callbacks puts the scale back and killing restarts the punch on a
        // repeated click, and neither runs OnComplete, so quick repeated clicks give one confirmation.
        btn.DOComplete();
        btn.DOKill();
        btn.transform.DOPunchScale(new Vector3(scale, scale, scale), scaleDuration).OnComplete(() => {
            ClickButtonConfirmation();
        });
    }

    private void ClickButtonConfirmation() {
        // Continue hides this pop-up and moves on to the next queued id.
        if (optionSelected == 1) {
            isNotificating = false;
            CancelInvoke();
            HideNotification();
        } else {
            // Details hands the current id to the menu so Show opens with that slot highlighted,
            // then opens the menu. StartNotification is not called on this path.
            isNotificating = false;
            CancelInvoke();
                CollectablesMenu.instance.SetFromPopUp(currentNotifying);
                GameEvents.CallCollectablesMenu();
                panel.SetActive(false);
        }
    }
    public void AllowInteraction() {
        isNotificating = true;
    }
    public void SetCurrentOption(int index) {
        if (mouseOverSound != SoundManager.FxIndexes.NONE) {
            SoundManager.instance.PlaySFX(mouseOverSound);
        }
        DeselectPrevious();
        optionSelected = index;

        if (optionSelected == 0) {
            detailsNotHighlighted.enabled = false;
        } else {
            continueNotHighlighted.enabled = false;
        }
    }
    public void SetCurrentOptionWithoutHighlight(int index) {
        DeselectPrevious();

        optionSelected = index;
    }
    /// <summary>
    /// Restores the cover of the option being left, so at most one option is highlighted.
    /// </summary>
    private void DeselectPrevious() {
        if (optionSelected == 0) {
                detailsNotHighlighted.enabled = true;
        } else {
                continueNotHighlighted.enabled = true;
        }
    }
    void Update()
    {
        // The state check keeps input inert once the menu or gameplay has taken over, even if
        // isNotificating is still set.
        if (isNotificating && GameManager.instance.GetState() == GameManager.States.COLLECTABLE_NOTIFICATION) {
            bool hasController = InputController.HasJoystick();
            if (hasController) {
                // On a controller, one press of a button both picks and confirms its option.
                if (InputController.GetKeyDown(6)) {
                    SetCurrentOptionWithoutHighlight(0);
                    ClickCurrentOption();
                } else if (InputController.GetKeyDown(5)) {
                    SetCurrentOptionWithoutHighlight(1);
                    ClickCurrentOption();
                }
            } else {
                if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    if (optionSelected == 1) {
                        SetCurrentOption(0);
                    }
                } else if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
                {
                    if (optionSelected == 0) {
                        SetCurrentOption(1);
                    }
                } else if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.E)) {
                    ClickCurrentOption();
                } else if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space)) {
                    if (optionSelected == 0) {
                        SetCurrentOption(1);
                    }
                    ClickCurrentOption();
                } else if (Input.GetKeyDown(KeyCode.C)) {
                    if (optionSelected == 1) {
                        SetCurrentOption(0);
                    }
                    ClickCurrentOption();
                }
            }
        }
    }

	private void StartNotification () {
        if (isNotificating || panel.activeSelf) {return;}
		if (notificationsQ.Count > 0) {
            DisplayNotification();
		} else {
            // With nothing left to show, the state is set to Playing.
            GameManager.instance.SetState(GameManager.States.Playing);
        }
	}

    private void DisplayNotification () {
        // Dequeuing here means the queue holds only ids that are still waiting.
        int itemID = notificationsQ.Dequeue();
        currentNotifying = itemID;
        titleText.text = LoadCollectablesXML.instance.GetNotifierTitleNameTranslated();
        collectableName.text = LoadCollectablesXML.instance.GetUnlockedNameTranslated(itemID);
        collectableImage.sprite = LoadCollectablesXML.instance.GetUnlockedSprite(itemID);
        m_continueButtonTxt.text = LoadUITexts.instance.GetTranslatedText(8);
        m_showDetailsButtonTxt.text = LoadUITexts.instance.GetTranslatedText(114);
        // Shows the cursor so the pop-up buttons can be clicked, and HideNotification hides it
        // again.
        GameEvents.HideCursor(false);
        panel.SetActive(true);
        m_animator.enabled = true;
        m_animator.SetTrigger("animate");
    }

    private void HideNotification () {
        isNotificating = false;
        GameEvents.HideCursor(true);
        // The animator stays off between pop-ups, and DisplayNotification re-enables it before
        // setting its trigger.
        m_animator.SetTrigger("idle");
        m_animator.enabled = false;
        EndNotification();
    }

    private void EndNotification() {
        panel.SetActive(false);
        StartNotification();
    }

    private void NotifyCollectable (int id, bool willSave = true)
    {
        Debug.Log("Notifying collectable with id: " + id);
        // The state changes to the notification state on every call, even when the id only joins
        // the queue behind a pop-up already shown.
        GameManager.instance.SetState(GameManager.States.COLLECTABLE_NOTIFICATION);
        notificationsQ.Enqueue(id);
        StartNotification();
    }

    void OnEnable () {
        // CollectablesMenu listens to the same event to mark the id unlocked, so one collect both
        // unlocks the treasure and announces it.
        GameEvents.OnEnableCollectableTreasure += NotifyCollectable;
    }

	void OnDisable () {
        GameEvents.OnEnableCollectableTreasure -= NotifyCollectable;
    }
}
