/*
 * Shows Cicera's "thoughts" one at a time through DialogueSystem.ThinkLoud. Thought ids arrive
 * from low-stat events (typeState 2 is hunger, 1 is thirst) or directly from OnCiceraThought. An
 * id is queued only if SaveLoadManager has not recorded it as spoken, and it is recorded when
 * queued, so each id is shown at most once per save. The queue is drained only in the Playing
 * state while no thought is busy. When a thought closes, a delay of m_timeBetweenFeedbacks clears
 * the busy flag and the next id is tried.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Feedback;
using UnityEngine.UI;

public class CiceraThoughts : MonoBehaviour
{
    private bool m_sayingFeedback;
    /// <summary>
    /// FIFO of ids waiting for the Playing state or for the previous thought to finish; it is
    /// created in Start.
    /// </summary>
    private Queue<int> m_feedbacksOnHold;

    [SerializeField]
    private float m_timeBetweenFeedbacks = 10f;

    // IDs de "pensamentos" disponiveis para a Cicera.
    private const int HUNGER_ID = 18;
    private const int THIRST_ID = 19;

    private void Start()
    {
        m_feedbacksOnHold = new Queue<int>();
    }

    void FeedbackStat(int typeState)
    {
        if (typeState == 2)
        {
            EnqueueFeedback(HUNGER_ID);
        }
        else if (typeState == 1)
        {
            EnqueueFeedback(THIRST_ID);
        }
    }

    void VerifyIfHasFeedbackOnHold(GameManager.States state)
    {
        if (state == GameManager.States.Playing && !m_sayingFeedback)
        {
            ProcessEnqueuedFeedbacks();
        }
    }

    /// <summary>
    /// Shows at most one thought per call. The rest stay queued until EnableSayingFeedback or a
    /// state change calls back in.
    /// </summary>
    void ProcessEnqueuedFeedbacks()
    {
        if (m_feedbacksOnHold.Count > 0)
        {
            int id = m_feedbacksOnHold.Dequeue();
            SaveLoadManager.AddFeedbackSpoken(id);

            if (id == THIRST_ID)
            {
                DisplayStatsHUD.instance.ScaleThirstAlert();
                SoundManager.instance.PlaySFX(SoundManager.FxIndexes.LOW_THIRST, null);
            }
            else if (id == HUNGER_ID)
            {
                DisplayStatsHUD.instance.ScaleHungerAlert();
                SoundManager.instance.PlaySFX(SoundManager.FxIndexes.LOW_HUNGER, null);
            }
            Speak(id);
        }
    }

    string GetFeedbackText(int id)
    {
        return LoadInteractionsXML.instance.GetTranslatedFeedback(id);
    }

    void Speak(int id)
    {
        // The flag is set before ThinkLoud, so a state change raised during the call cannot
        // dequeue a second thought.
        m_sayingFeedback = true;
        DialogueSystem.instance.ThinkLoud(GetFeedbackText(id));
    }

    public void EnqueueFeedback(int id)
    {
        // Marking the id as spoken here turns repeat requests into no-ops, even before the thought
        // has been shown.
        if (!SaveLoadManager.FeedbakWasSpoken(id))
        {
            m_feedbacksOnHold.Enqueue(id);
            SaveLoadManager.AddFeedbackSpoken(id);
            // Shows the thought at once if the game is in Playing and idle; otherwise it waits in
            // the queue.
            VerifyIfHasFeedbackOnHold(GameManager.instance.GetState());
        }
    }

    void ExitDialogue()
    {
        // The busy flag stays true through the delay, so it covers both the visible thought and
        // the cooldown.
        if (m_sayingFeedback)
        {
            // Which alert was shown is not tracked, so both are stopped.
            DisplayStatsHUD.instance.StopScalingHungerAlert();
            DisplayStatsHUD.instance.StopScalingThirstAlert();
            // Invoke looks the method up by its name string.
            Invoke("EnableSayingFeedback", m_timeBetweenFeedbacks);
        }
    }

    void EnableSayingFeedback()
    {
        m_sayingFeedback = false;
        VerifyIfHasFeedbackOnHold(GameManager.instance.GetState());
    }

    private void OnEnable()
    {
        GameEvents.OnStateChanged += VerifyIfHasFeedbackOnHold;
        GameEvents.OnExitDialogue += ExitDialogue;
        GameEvents.OnUnderStat += FeedbackStat;
        GameEvents.OnCiceraThought += EnqueueFeedback;
    }

    private void OnDisable()
    {
        GameEvents.OnStateChanged -= VerifyIfHasFeedbackOnHold;
        GameEvents.OnExitDialogue -= ExitDialogue;
        GameEvents.OnUnderStat -= FeedbackStat;
        GameEvents.OnCiceraThought -= EnqueueFeedback;
    }
}
