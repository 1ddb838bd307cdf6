/*
 * A world block that is cut or dug with the required tool and then removed. Its open state is
 * saved under the object's name and read back in Start. Interact starts the player action. When a
 * collected-item event arrives while this block is being worked on, ChangeState marks it open,
 * saves it and plays the cut-piece animation. Update then runs a short delay followed by a fade of
 * the material transparency, after which the cut piece is hidden.
 */
using UnityEngine;

public class Block : InteractableITEM
{
    public enum ActionTypes
    {
        Dig,    //0
        Burn,   //1
        Cut,    //2
        Move    //3
    }

    public ActionTypes ActionType;
    public float digTimer = 2f;
    public float cutTimer = 2f;
    public float fadeOutTime = 2f;
    /// <summary>
    /// Feedback text IDs used when the required tool is missing or blunt.
    /// </summary>
    public int feedbackWithoutHoe = 28;
    public int feedbackWithoutKnife = 27;
    public int feedbackKnifeBlunt = 22;
    public int feedbackHoeBlunt = 23;

    private bool isOpen;
    public Transform propsParent;
    public Collider collider;
    public bool endGame;
    [SerializeField] private GameObject cutPiece;
    [SerializeField] private string blockQuestTrigger;

    /// <summary>
    /// startToDelay and fadingOut form a one-way sequence: delay, then fade, then neither.
    /// </summary>
    private bool startToDelay = false;
    private bool fadingOut = false;
    [SerializeField] private float delayToDisappear = 1.0f;
    [SerializeField] private float opacity = 1f;
    [SerializeField] private float fadeSpeed = 2.0f;

    private void Start()
    {
        Setup();

        // Saved data wins over the scene default. A block with no saved data writes its current
        // status, so later loads find it.
        if (HasCreateData())
        {
            Load();
        }
        else
        {
            SetThisForSave();
        }

        if (isOpen)
        {
            SetInteractable(false);
            cutPiece.SetActive(false);
        }
        else
        {
            SetInteractable(true);
            cutPiece.SetActive(true);
        }

        // Runs last, before the first Update reads the property blocks.
        InitMaterialPropertyBlock();
    }

    private void Update()
    {
        // Opacity is pushed to the materials every frame, not only while fading.
        ChangeMaterialOpacity();

        if (startToDelay)
        {
            DelayTime();
        }

        if (fadingOut)
        {
            FadeOut();
        }
    }

    private void DelayTime()
    {
        // Both the delay and the fade are scaled by fadeSpeed. The defaults give 1.0 / 2.0 = 0.5
        // seconds of delay, then 0.5 seconds of fade.
        delayToDisappear -= Time.deltaTime * fadeSpeed;
        if (delayToDisappear <= 0)
        {
            delayToDisappear = 0.0f;
            startToDelay = false;
            fadingOut = true;
        }
    }

    private void FadeOut()
    {
        ChangeMaterialOpacity();

        opacity -= Time.deltaTime * fadeSpeed;

        if (opacity <= 0)
        {
            opacity = 0.0f;
            fadingOut = false;
            cutPiece.SetActive(false);
        }
    }

    private void ChangeMaterialOpacity()
    {
        for(int i = 0; i < renderers.Count; i++)
        {
            // Renderers are switched off once opacity is 0.1 or less.
            if (opacity > 0.1f)
            {
                renderers[i].enabled = true;
            }
            else
            {
                renderers[i].enabled = false;
            }

            // Reading the block before setting keeps its other values. renderers and m_propBlock
            // must match in order and length.
            renderers[i].GetPropertyBlock(m_propBlock[i]);
            m_propBlock[i].SetFloat("_Transparency", opacity);
            renderers[i].SetPropertyBlock(m_propBlock[i]);
        }
    }

    protected virtual void SetThisForSave()
    {
        SaveLoadManager.SetBlockStatus(gameObject.name, isOpen);
    }

    protected override void Load()
    {
        isOpen = SaveLoadManager.GetBlockStatus(gameObject.name);
    }

    protected override bool HasCreateData()
    {
        return SaveLoadManager.CheckBlockStatus(this.gameObject.name);
    }

    public override float GetRelativeQuantity()
    {
        return 1;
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

            // Burn and Move have no case, so for them only the particles and the use record
            // happen.
            switch (ActionType)
            {
                case ActionTypes.Cut:
                    DoSpecifiedAction(PlayerControls.ActionType.ACTION_CUT);
                    break;

                case ActionTypes.Dig:
                    DoSpecifiedAction(PlayerControls.ActionType.ACTION_DIG);
                    break;
            }

            SteamArida.AddKnifeUse("CATINGUEIRA");
        }
        else
        {
            DialogueSystem.instance.SayFeedback(GetFeedbackText());
        }
    }

    private void DoSpecifiedAction(PlayerControls.ActionType act)
    {
        SetCurrentInteracing(true);
        GameEvents.DoAction(act, transform, GameManager.States.DoingAction);
    }

    /// <summary>
    /// With no required tool, the block is always available. A missing or blunt tool makes it
    /// unavailable and stores the matching feedback ID for Cut or Dig; other types leave
    /// typeUnavailability unchanged. This also recolours the interaction prompt and always returns
    /// actionIndex.
    /// </summary>
    public override int GetEnabledInteraction()
    {
        bool availability = true;
        if (requiredTool != EquipsManager.Equipments.NONE)
        {
            if (!EquipsManager.instance.IsEquipEnabled((int)requiredTool))
            {
                availability = false;
                if (ActionType == ActionTypes.Cut)
                {
                    typeUnavailability = feedbackWithoutKnife;
                }
                else if (ActionType == ActionTypes.Dig)
                {
                    typeUnavailability = feedbackWithoutHoe;
                }
            }
            else if (EquipsManager.instance.IsEquipBlunt((int)requiredTool))
            {
                availability = false;
                if (ActionType == ActionTypes.Cut)
                {
                    typeUnavailability = feedbackKnifeBlunt;
                }
                else if (ActionType == ActionTypes.Dig)
                {
                    typeUnavailability = feedbackHoeBlunt;
                }
            }
        }
        available = availability;
        NewInteractionUI.instance.EnableWithColor(available);

        return actionIndex;
    }

    private void StartFade(PlayerControls.ActionType act)
    {
        if (currentInteracting)
        {
            EffectsManager.instance.FadeScreen(1f, fadeOutTime);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        GameEvents.OnCollectedItem += DoAction;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        GameEvents.OnCollectedItem -= DoAction;
    }

    /// <summary>
    /// The event fires for any collected item, so currentInteracting limits it to the block being
    /// worked on. The flag is cleared before ChangeState, so a later event cannot run it again.
    /// </summary>
    private void DoAction(InteractableITEM item)
    {
        if (currentInteracting)
        {
            AudioController.PlaySfx("catingueira", transform.position);
            InteractBox.instance.Clear(this);

            SetCurrentInteracing(false);
            ChangeState();
            if (blockQuestTrigger != string.Empty)
            {
                GameEvents.Interact(blockQuestTrigger);
            }
        }
    }

    public override void SetInteractionAction()
    {
        switch (ActionType)
        {
            case ActionTypes.Cut:
                NewInteractionUI.instance.SetAction(GetEnabledInteraction(), NewInteractionUI.Block.CUT);
                break;

            case ActionTypes.Dig:
                NewInteractionUI.instance.SetAction(GetEnabledInteraction(), NewInteractionUI.Block.DIG);
                break;
        }
    }

    /// <summary>
    /// State is saved before the animation starts.
    /// </summary>
    public override void ChangeState()
    {
        SetInteractable(false);
        isOpen = true;
        SetThisForSave();

        CollectPieceAnimationData piece = cutPiece.GetComponent<CollectPieceAnimationData>();
        // Without a CollectPieceAnimationData on the cut piece, the collider stays on and no fade
        // starts.
        if (piece != null)
        {
            collider.enabled = false;
            piece.Execute();
            startToDelay = true;
        }
    }
}
