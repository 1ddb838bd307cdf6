/*
 * Shows one translated dialogue line, picked by dialogueId, a set delay after the scene starts and
 * at most once per saved game. The "still to say" flag is saved under the GameObject's name. On a
 * loaded game where the line was already said, the object turns camera controls back on and
 * destroys itself. Otherwise WaitAndBegin waits timeToStart seconds and speaks only in the Playing
 * or Cutscene state. In any other state it re-arms the flag, so the next switch to Playing tries
 * again.
 */
using System.Collections;
using UnityEngine;
using Feedback;
using UnityEngine.SceneManagement;

public class CallDialogue : MonoBehaviour
{
    public int dialogueId;
    public float timeToStart = 1f;
    public string scriptID = "testeCamera";
    [SerializeField]
    bool showVignette;
    /// <summary>
    /// True while the line is still owed. It is cleared before each coroutine start, so a state
    /// change during the wait cannot start a second coroutine.
    /// </summary>
    bool waitingToSay = true;
    [SerializeField]
    bool stopCameraControlsBeforeStart;

    void Start()
    {
        // A new game keeps the default true, so the line is always scheduled.
        if (!SaveLoadManager.IsCurrentGameNew())
        {
            waitingToSay = SaveLoadManager.GetBool(this.name);
        }

        if (!waitingToSay)
        {
            CameraControlBradenor.instance.SetControlsOnOff(true);
            Destroy(gameObject);
        }
        else
        {
            waitingToSay = false;
            StartCoroutine(WaitAndBegin());
        }
    }

    /// <summary>
    /// The autoSave argument is ignored; the current flag is written under the object's name.
    /// </summary>
    void SetThisForSave(bool autoSave)
    {
        SaveLoadManager.SetBool(this.name, waitingToSay);
    }

    private void OnEnable()
    {
        GameEvents.OnStateChanged += VerifyIfHasSomethingToSay;
        GameEvents.OnSetSaveData += SetThisForSave;
    }

    private void OnDisable()
    {
        GameEvents.OnStateChanged -= VerifyIfHasSomethingToSay;
        GameEvents.OnSetSaveData -= SetThisForSave;
    }

    void VerifyIfHasSomethingToSay(GameManager.States state)
    {
        if (state  == GameManager.States.Playing && waitingToSay)
        {
            waitingToSay = false;
            StartCoroutine(WaitAndBegin());
        }
    }

    IEnumerator WaitAndBegin()
    {
        yield return new WaitForSeconds(timeToStart);

        if (stopCameraControlsBeforeStart)
        {
            CameraControlBradenor.instance.SetControlsOnOff(false);
        }

        EffectsManager.instance.FadeUI(false);

        // Suppose the game is in another state when the delay ends. The flag goes back to true,
        // and VerifyIfHasSomethingToSay retries on the next switch to Playing.
        if (GameManager.instance.GetState() == GameManager.States.Playing || GameManager.instance.GetState() == GameManager.States.Cutscene)
        {
            waitingToSay = false;

            if (GameManager.instance.GetState() == GameManager.States.Cutscene)
            {
                DialogueSystem.instance.SetPlayingDialogueTheme(true);
            }

            if (showVignette)
            {
                EffectsManager.instance.ShowVignette();
            }

            // The last argument is true only when the state is Cutscene.
            DialogueSystem.instance.SayFeedback(LoadInteractionsXML.instance.GetTranslatedFeedback(dialogueId), string.Empty, GameManager.instance.GetState() == GameManager.States.Cutscene);
        }
        else
        {
            waitingToSay = true;
        }

        // This runs as soon as SayFeedback returns; the coroutine does not wait for the dialogue
        // to close.
        if(stopCameraControlsBeforeStart)
        {
            CameraControlBradenor.instance.SetControlsOnOff(true);
        }
    }
}
