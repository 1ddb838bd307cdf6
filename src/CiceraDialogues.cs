/*
 * Speaks the low-thirst (typeState 1) and low-hunger (typeState 2) lines raised by OnUnderStat,
 * each at most once per saved game through saved "said" flags. A cooldown starts when a line
 * begins and lasts until timeBetweenFeedbacks seconds after its dialogue closes. Requests made
 * during the cooldown are flagged and replayed by EnableSayingFeedback. Requests made outside the
 * Playing state are held in currentFeedbackType and replayed by VerifyIfHasFeedbackToSay when the
 * state returns to Playing.
 */
using UnityEngine;
using Feedback;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class CiceraDialogues : MonoBehaviour
{
    /// <summary>
    /// sayingFeedback is true from a successful Speak until OnExitDialogue. The two "said" flags
    /// are the saved once-only markers.
    /// </summary>
    private bool sayingFeedback, saidHungerFeedback, saidThirstFeedback, waitingToSay;
    private int currentFeedbackType;
    private bool waitToSayAgain = false;
    private bool isCurrentFeedHunger = false;
    private bool sayAgainThirst;
    private bool sayAgainHunger;
    /// <summary>
    /// Seconds between a line closing and the next one being allowed.
    /// </summary>
    private float timeBetweenFeedbacks = 10f;

    /// <summary>
    /// Ids passed to LoadInteractionsXML.GetTranslatedFeedback.
    /// </summary>
    readonly int hungerID = 18, thirstID = 19;

    private void Start()
    {
        if (!SaveLoadManager.IsCurrentGameNew())
            Load();
    }

    void FeedbackStat(int typeState)
    {
        // No cooldown is active. This type is being handled now, so its retry flag is cleared.
        if (!waitToSayAgain)
        {
            if (typeState == 2)
                sayAgainHunger = false;
            if (typeState == 1)
                sayAgainThirst = false;

            if (sayingFeedback)
                return;

            // Outside Playing, only one pending type is kept. A later request overwrites an
            // earlier one.
            if (GameManager.instance.GetState() != GameManager.States.Playing)
            {
                currentFeedbackType = typeState;
                waitingToSay = true;
            }
            else
            {
                waitingToSay = false;
                if (typeState == 1 && !saidThirstFeedback)
                {
                    // The cooldown starts here, before the line is spoken, so a second low-stat
                    // event cannot interrupt this one.
                    waitToSayAgain = true;
                    isCurrentFeedHunger = false;
                    DisplayStatsHUD.instance.ScaleThirstAlert();
                    SoundManager.instance.PlaySFX(SoundManager.FxIndexes.LOW_THIRST, null);
                    Speak(thirstID);
                    // The line is marked as said only if Speak actually reached the dialogue
                    // system.
                    saidThirstFeedback = sayingFeedback;
                }
                else if (typeState == 2 && !saidHungerFeedback)
                {
                    waitToSayAgain = true;
                    isCurrentFeedHunger = true;
                    DisplayStatsHUD.instance.ScaleHungerAlert();
                    SoundManager.instance.PlaySFX(SoundManager.FxIndexes.LOW_HUNGER, null);
                    Speak(hungerID);
                    saidHungerFeedback = sayingFeedback;
                }
                // Saves the flags on every request handled in Playing, even when nothing new was
                // said.
                SetThisForSave();
            }
        }
        else
        {
            // The request arrived during the cooldown. It is remembered and replayed by
            // EnableSayingFeedback.
            if (typeState == 1)
                sayAgainThirst = true;
            else if (typeState == 2)
                sayAgainHunger = true;
        }
    }

    void Speak(int id)
    {
        if ((LoadInteractionsXML.instance != null) && (DialogueSystem.instance != null))
        {
            DialogueSystem.instance.SayFeedback(GetFeedbackText(id), string.Empty, false);
            sayingFeedback = true;
        }
        else
        {
            Debug.Log("Something was null!");
        }
    }

    string GetFeedbackText (int id)
    {
        return LoadInteractionsXML.instance.GetTranslatedFeedback(id);
    }

    void ExitDialogue()
    {
        if (sayingFeedback)
        {
            sayingFeedback = false;
            // isCurrentFeedHunger chooses which HUD alert to stop.
            if (isCurrentFeedHunger)
                DisplayStatsHUD.instance.StopScalingHungerAlert();
            else
                DisplayStatsHUD.instance.StopScalingThirstAlert();
            // Invoke finds the method by its name string, so renaming EnableSayingFeedback breaks
            // the cooldown.
            Invoke("EnableSayingFeedback", timeBetweenFeedbacks);
        }
    }

    void EnableSayingFeedback()
    {
        waitToSayAgain = false;
        // Hunger is retried first. If it speaks, the cooldown restarts, and the thirst call only
        // keeps its flag set for the next round.
        if (sayAgainHunger)
        {
            FeedbackStat(2);
        }

        if (sayAgainThirst)
        {
            FeedbackStat(1);
        }
    }

    void VerifyIfHasFeedbackToSay(GameManager.States state)
    {
        if (state == GameManager.States.Playing && waitingToSay)
        {
            FeedbackStat(currentFeedbackType);
        }
    }

    void Load()
    {
        this.saidHungerFeedback = SaveLoadManager.GetSaidFeedbackHunger();
        this.saidThirstFeedback = SaveLoadManager.GetSaidFeedbackThirst();
    }

    /// <summary>
    /// The optional argument is unused; both flags go to SaveLoadManager.
    /// </summary>
    private void SetThisForSave(bool autoSave = false)
    {
        SaveLoadManager.SetSaidFeedbackHunger(this.saidHungerFeedback);
        SaveLoadManager.SetSaidFeedbackThirst(this.saidThirstFeedback);
    }

    private void OnEnable()
    {
        GameEvents.OnUnderStat += FeedbackStat;
        GameEvents.OnExitDialogue += ExitDialogue;
        GameEvents.OnStateChanged += VerifyIfHasFeedbackToSay;
    }

    private void OnDisable()
    {
        GameEvents.OnUnderStat -= FeedbackStat;
        GameEvents.OnExitDialogue -= ExitDialogue;
        GameEvents.OnStateChanged -= VerifyIfHasFeedbackToSay;
    }
}
