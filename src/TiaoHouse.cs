/*
 * Drives an entrance that starts a cutscene script when interacted with, and once that cutscene
 * ends it sets the camera field of view and runs an optional follow-up quest script. The light and
 * door feedback objects, and whether the linked FirminaHouse can be interacted with, always move
 * in pairs. While this is interactable the light shows and FirminaHouse is enabled; otherwise the
 * door shows and FirminaHouse is disabled.
 */
using UnityEngine;

public class TiaoHouse : InteractableITEM
{
    public string cutsceneScript;
    public string nextQuestScript;

    public GameObject doorFeedback;
    public GameObject lightFeedback;

    public FirminaHouse firminaHouseActive;

    bool waitingCutsceneEnd;

    protected override void OnEnable()
    {
        base.OnEnable();
        GameEvents.OnEndCutscene += CutsceneEnded;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        GameEvents.OnEndCutscene -= CutsceneEnded;
    }

    private void Start()
    {
        if (!SaveLoadManager.IsCurrentGameNew())
        {
            Load();
        }

        // Runs after the optional Load, so the feedback matches the restored interactable state.
        FeedbackOn();
    }

    public override void Interact(int action)
    {
        index = action;
        if (IsAvailable())
        {
            if (particlesOnInteracting != string.Empty)
            {
                ParticlesPlayer.instance.PlayParticle(particlesOnInteracting, transform.position);
            }

            InteractBox.instance.Clear(this);

            // The flag is set before the script starts, so CutsceneEnded acts only on the cutscene
            // started here.
            waitingCutsceneEnd = true;
            LoadScriptXML.instance.DoActions(cutsceneScript);
            SetInteractable(false);
            GameEvents.Interact("Casa");
            lightFeedback.SetActive(false);
            doorFeedback.SetActive(true);
            firminaHouseActive.ActiveInteract(false);

        }
    }
    public override void SetInteractionAction()
    {
        NewInteractionUI.instance.SetAction(GetEnabledInteraction(), (int)PlayerControls.ActionType.INTERACTING);
    }
    /// <summary>
    /// Only the enabling case changes the feedback here. Disabling leaves the light and door as
    /// they are, so callers such as Interact swap them by hand.
    /// </summary>
    public override void SetInteractable(bool canInteract)
    {
        base.SetInteractable(canInteract);
        if (canInteract)
        {
            lightFeedback.SetActive(true);
            doorFeedback.SetActive(false);
            firminaHouseActive.ActiveInteract(true);

        }
    }
    void CutsceneEnded()
    {
        if (waitingCutsceneEnd)
        {
            waitingCutsceneEnd = false;
            CameraControlBradenor.instance.cameraRef.fieldOfView = 55.5f;

            // An empty nextQuestScript means nothing runs after the cutscene.
            if (nextQuestScript != string.Empty)
            {
                LoadScriptXML.instance.DoActions(nextQuestScript);
            }
        }
    }
    void FeedbackOn()
    {
        if (interactable)
        {
            lightFeedback.SetActive(true);
            doorFeedback.SetActive(false);
            firminaHouseActive.ActiveInteract(true);

        }
        else
        {
            lightFeedback.SetActive(false);
            doorFeedback.SetActive(true);
            firminaHouseActive.ActiveInteract(false);
        }
    }
}
