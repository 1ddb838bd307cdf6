/*
 * Marks a spot where the game is saved, identified by the name of its GameObject. Interacting runs
 * a chain of Invoke calls spaced 0.5 seconds apart: start the action and the particle effect, open
 * the animator, broadcast the new active spot, then fire a quest trigger and save. The static
 * currentSaveSpotID and currentSaveSpot are shared by every instance, and the broadcast listeners
 * use them to tell which spot was chosen. At start each spot compares the persisted active ID with
 * its own ID to choose its animator state.
 */
using UnityEngine;

public class SaveSpot : InteractableITEM {
    string saveSpotID = null;

    public static string currentSaveSpotID = null;
    public static SaveSpot currentSaveSpot;

    public Transform loadSpot;
    public Transform cameraSpot;
    [SerializeField] Animator myAnimator;

    public ParticleSystem effect;

    [SerializeField] public int associatedPlaceIndex;


    private void Start() {
        // Because the ID is the object name, two spots with the same name compare as the same
        // spot.
        saveSpotID = gameObject.name;

        Load();

        LoadStuff();
    }

    public override void Interact(int action) {
        index = action;
        if (IsAvailable()) {//se pode alcançar

            if (particlesOnInteracting != string.Empty)
            {
                ParticlesPlayer.instance.PlayParticle(particlesOnInteracting, transform.position);
            }

            StartInteractionWithSaveSpot();
        }
        else {
            DialogueSystem.instance.SayFeedback(GetFeedbackText());
        }
    }

    void StartInteractionWithSaveSpot()
    {
        EffectsManager.instance.FadeUI(false);

        // These must be set before SetActiveSaveSpot is broadcast, so that each listening spot can
        // tell whether it is the one chosen.
        currentSaveSpotID = saveSpotID;
        currentSaveSpot = this;


        GameManager.instance.SetState(GameManager.States.DoingAction);

        GameEvents.DoAction(defaultAnimation, transform, GameManager.States.DoingAction);

        effect.Play();
        Invoke("OpenSaveSpot", 0.5f);
    }

    void OpenSaveSpot() {
        myAnimator.SetInteger("state", 1);
        Invoke("EndInteractionWithSaveSpot", 0.5f);
    }

    void EndInteractionWithSaveSpot()
    {//se eu pude alcançar, o save spot ativo é deste
        GameEvents.SetActiveSaveSpot();
        EffectsManager.instance.FadeUI(true);

        Invoke("SaveAndReturnToPlay",0.5f);
    }

    void SaveAndReturnToPlay() {
        GameEvents.SendQuestTrigger(saveSpotID);
        GameEvents.SaveGame(true);
    }

    void LoadStuff() {
        string temp = SaveLoadManager.GetActiveSaveSpotID();
        // Animator state 2 marks the spot that was already active when loading, and 0 marks every
        // other spot. State 1 is used only while opening during an interaction.
        if (temp == saveSpotID) {
            //sou eu

            myAnimator.SetInteger("state", 2);
            currentSaveSpotID = temp;
            currentSaveSpot = this;
        }
        else {
            myAnimator.SetInteger("state", 0);
        }
    }

    public int GetAssociatedPlace()
    {
        return associatedPlaceIndex;
    }

    /// <summary>
    /// Reacts only on the spot the player is interacting with, even though every enabled spot
    /// receives the event.
    /// </summary>
    void BeginPraying(PlayerControls.ActionType act)
    {
        if (currentInteracting)
        {
            EffectsManager.instance.FadeUI(false);
            AudioController.PlaySfx("oratorio", PlayerControls.instance.transform.position);
        }
    }

    void ShowUI(PlayerControls.ActionType act)
    {
        if (currentInteracting)
        {
            EffectsManager.instance.FadeUI(true);
        }
    }

    #region Event
    protected override void OnEnable() {
        base.OnEnable();
        GameEvents.OnSetActiveSaveSpot += OnSaveSpotLocationChangeListener;
        GameEvents.OnEndAction += ShowUI;
        GameEvents.OnEndBeginningAnim += BeginPraying;
    }

    protected override void OnDisable() {
        base.OnDisable();
        GameEvents.OnSetActiveSaveSpot -= OnSaveSpotLocationChangeListener;
        GameEvents.OnEndAction -= ShowUI;
        GameEvents.OnEndBeginningAnim -= BeginPraying;
    }

    /// <summary>
    /// Runs on every enabled spot. The chosen one persists its ID as the active spot, and all the
    /// others go back to animator state 0.
    /// </summary>
    void OnSaveSpotLocationChangeListener() {
        if (currentSaveSpotID == saveSpotID) {
            SaveLoadManager.SetActiveSaveSpotID(currentSaveSpotID);
        }
        else {
            myAnimator.SetInteger("state", 0);
        }
    }
    #endregion

    public override void SetInteractionAction()
    {
        NewInteractionUI.instance.SetAction(GetEnabledInteraction(), (int)PlayerControls.ActionType.PRAY);
    }
}
