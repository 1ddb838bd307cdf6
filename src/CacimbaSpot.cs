/*
 * Opens a well spot by digging and saves its opened state under the parent object's name. Action 6
 * marks the spot open, saves, and starts a dig action. GameEvents.OnCollectedItem then fades the
 * screen to black and wears the required tool. A fade end at alpha 1 swaps the lid for the wheel,
 * moves the player and camera, and fades back. A fade end at alpha 0 releases the interaction.
 * Each handler acts only while this spot is the current interaction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CacimbaSpot : InteractableITEM
{
    public Whell whell;
    public GameObject tamp;
    public bool isOpen = false;
    public Transform parentObject;
    [SerializeField] private Transform[] m_playerSpots;
    [SerializeField] private Transform[] m_cameraSpots;
    [SerializeField] private Transform m_highlight_object;
    public float fadigueDecrease = -50f;
    public int hoursConsumedToDig = 1;
    public float fadeTime = 1f;
    [SerializeField] private float fadeWaitTime = 0.5f;

    private string parentName;

    public override void ChangeState()
    {
        SetInteractable(false);
        SetCurrentInteracing(false);
    }

    void AtivarFonte()
    {
        whell.gameObject.SetActive(true);
        tamp.SetActive(false);
        m_highlight_object.gameObject.SetActive(false);
    }

    protected override bool HasCreateData(){
        return SaveLoadManager.CheckCacimbaSpotDataWasCreated(parentName);
    }

    protected override void SetThisForSave(bool autoSave = false)
    {
        SaveLoadManager.SetCacimbaSpotData(parentName, isOpen);
    }

    protected override void Load(){
        isOpen = SaveLoadManager.GetCacimbaSpotData(parentName);
    }

    private void Start()
    {
        // Setup part that comes from base interactable item.

        Setup();

        // Setup part that comes from base interactable item.

        parentName = parentObject.gameObject.name;

        // parentName, set just above, keys HasCreateData, Load and SetThisForSave, so it must be
        // assigned first. On a first run the default closed state is written.
        if (HasCreateData()){
            Load();
        }else{
            SetThisForSave(false);
        }

        // An opened well shows the wheel and hides the lid and highlight, the same as AtivarFonte,
        // and can no longer be interacted with.
        if(isOpen){
            SetInteractable(false);
            whell.gameObject.SetActive(true);
            tamp.SetActive(false);
            m_highlight_object.gameObject.SetActive(false);
        }else{
            whell.gameObject.SetActive(false);
            tamp.SetActive(true);
            SetInteractable(true);
        }

        InitMaterialPropertyBlock();
    }

    //CONTROLS INTERACTION

    public override void Interact(int action)
    {
        if (action != 6)
        {
            return;
        }

        index = action;

        if (IsAvailable())
        {
            if (particlesOnInteracting != string.Empty)
                ParticlesPlayer.instance.PlayParticle(particlesOnInteracting, transform.position);

            // isOpen is stored through SetThisForSave here, before the dig animation, not at the
            // end of the fade sequence.
            isOpen = true;

            SetThisForSave();

            SetCurrentInteracing(true);

            SteamArida.AddHoeUse("CACIMBA");

            GameEvents.DoAction(PlayerControls.ActionType.ACTION_DIG, transform, GameManager.States.DoingAction);
        }
        else
        {
            DialogueSystem.instance.SayFeedback(GetFeedbackText(), string.Empty, false);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        GameEvents.OnCollectedItem += Dig;
        GameEvents.OnFadeEnded += EndDigging;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        GameEvents.OnCollectedItem -= Dig;
        GameEvents.OnFadeEnded -= EndDigging;
    }

    void ChangePlayerPosition()
    {
        if (m_playerSpots.Length > 0)
        {
            // Random.Range with ints excludes the upper bound, so the index runs from 0 to
            // Length-1. m_cameraSpots is read with the same index, so it needs at least as many
            // entries as m_playerSpots.
            int index = (UnityEngine.Random.Range(0, m_playerSpots.Length));

            PlayerControls.instance.SetPlayerPosition(m_playerSpots[index].position);

            // The look target uses the spot's own height, so the player turns only around the
            // vertical axis; the next line removes any tilt that remains.
            PlayerControls.instance.PlayerLookAt(new Vector3(whell.transform.position.x, m_playerSpots[index].position.y, whell.transform.position.z));

            PlayerControls.instance.transform.eulerAngles = new Vector3(0f, PlayerControls.instance.transform.eulerAngles.y, 0f);

            CinematicCamera.instance.SetPosVectorLookVector(m_cameraSpots[index].position, PlayerControls.instance.transform.position);

            GameEvents.EndCinematic();
        }
    }

    private void EndDigging(int pAlpha)
    {
        if (currentInteracting)
        {
            // pAlpha is an int, so only fade ends of exactly 1 or 0 match; any other value is
            // ignored.
            if (pAlpha == 1f)
            {
                // The coroutine is started by its method name, so renaming WaitForFadeEnd means
                // changing this string too.
                StartCoroutine("WaitForFadeEnd");
            }
            else if (pAlpha == 0f)
            {
                SetCurrentInteracing(false);

                InteractBox.instance.SelectNextInteractable();

                InteractBox.instance.RefreshInteractionUI(0, 0, false);

                GameEvents.Interact("Cacimba");
            }
        }
    }

    private IEnumerator WaitForFadeEnd()
    {
        isOpen = true;

        AtivarFonte();

        SetInteractable(false);

        ChangePlayerPosition();

        // While the screen is still black, the player and camera have already moved; after
        // fadeWaitTime seconds the machinima ends and the screen fades back to alpha 0 over
        // fadeTime.
        yield return new WaitForSeconds(fadeWaitTime);

        GameManager.instance.EndMachinima();

        EffectsManager.instance.FadeScreen(0f, fadeTime);

        GameEvents.Interact("Cacimba");
    }

    //DIG
    private void Dig(InteractableITEM item)
    {
        if (currentInteracting)
        {
            // Fading to 1 here pairs with the pAlpha 1 branch of EndDigging.
            EffectsManager.instance.FadeScreen(1f, fadeTime);

            EquipsManager.instance.DecreaseLifetime(requiredTool);

            GameManager.instance.SetState(GameManager.States.MachinimaAction);
        }
    }

    //SET ACTIONS ON INTERFACE
    public override void SetInteractionAction()
    {
        NewInteractionUI.instance.SetAction(GetEnabledInteraction(), (int)GameHudInteractionCatalog.HudInteractionIndexes.DIG);
    }
}
