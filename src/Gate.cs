/*
 * A gate that opens once and stays open across saves. Start loads the saved state or creates a
 * record, then sets up the material block. Interaction 7 opens non-main gates directly when they
 * are not waiting to be enabled; otherwise it needs IsAvailable. The opening coroutine saves
 * isOpen at once, then runs timed steps for the animation, the item cost and the opened model. The
 * main gate also enters MachinimaAction, sets "EnableAridity" and, once open, enables stat decay
 * and a tooltip.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class Gate : InteractableITEM {
    public GameObject meshObject;
    public GameObject physicsCollider;

    public bool mainGate;

    [SerializeField]
    private GameObject m_openedPorteira;

    private Animator myAnimator;
    private bool isOpen;

    void Start()
    {
        Setup();

        myAnimator = GetComponent<Animator>();

        if (HasCreateData())
        {
            Load();
        }
        else
        {
            // A missing record is written at once, so HasCreateData succeeds on the next start.
            SetThisForSave();
        }
        InitMaterialPropertyBlock();
    }

    protected override bool HasCreateData()
    {
        return SaveLoadManager.CheckGateDataWasCreated(this.name);
    }

    protected override void SetThisForSave(bool autoSave = false)
    {
        base.SetThisForSave(autoSave);

        SaveLoadManager.SetGateData(this.name, isOpen);
    }

    protected override void Load()
    {
        base.Load();

        isOpen = SaveLoadManager.GetGateData(this.name);

        // Jumps straight to the open end state (animator state 2) without replaying the animation.
        if (isOpen == true)
        {
            SetInteractable(false);
            myAnimator.SetInteger("state", 2);
            m_openedPorteira.SetActive(true);
            physicsCollider.SetActive(false);
            meshObject.SetActive(false);
        }
    }

    public override void Interact(int action)
    {
        index = action;
        switch (action)
        {
            case 7:
                // Ordinary gates skip the availability check unless they are waiting to be
                // enabled.
                if (!mainGate && !waitToBeEnabled)
                {
                    OpenGate();
                }

                else
                {
                    if (IsAvailable())
                    {
                        if (particlesOnInteracting != string.Empty)
                        {
                            ParticlesPlayer.instance.PlayParticle(particlesOnInteracting, transform.position);
                        }
                        OpenGate();
                    }
                    else
                    {
                        DialogueSystem.instance.SayFeedback(GetFeedbackText());
                    }
                }
                break;
        }

    }

    void OpenGate()
    {
        StartCoroutine(OpenGateRoutine());
    }

    IEnumerator OpenGateRoutine()
    {
        // The gate is cleared from the interaction box and made non-interactable before the waits,
        // so it cannot be opened twice.
        InteractBox.instance.Clear(this);
        SetInteractable(false);
        GameEvents.DoAction(defaultAnimation, transform, GameManager.States.DoingAction);

        isOpen = true;
        // Saved before the waits, so the open state is recorded from the start of the sequence.
        SetThisForSave();

        if (mainGate)
        {
            GameManager.instance.SetState(GameManager.States.MachinimaAction);

            SaveLoadManager.SetBool("EnableAridity", true);
        }

        // The waits are 0.6 s to the animation, then 1 s to the opened model, then 1 s more.
        yield return new WaitForSeconds(.6f);
        DoOpeningActions();

        yield return new WaitForSeconds(1f);
        SetOpenState();

        yield return new WaitForSeconds(1);

        if (!mainGate)
        {
            GameManager.instance.SetState(GameManager.States.Playing);
        }
    }

    void DoOpeningActions()
    {
        myAnimator.SetInteger("state", 1);
        AudioController.PlaySfx("portao_madeira", transform.position);

        meshObject.SetActive(false);
        physicsCollider.SetActive(false);

        // Spends one unit of the required item, if the gate has one.
        if (requiredItem > 0)
        {
            Inventory.RemoveItem(requiredItem, 1);
        }
    }

    void SetOpenState()
    {
        m_openedPorteira.SetActive(true);
        // Returns to Playing for every gate, including the main gate.
        GameManager.instance.SetState(GameManager.States.Playing);

        if (mainGate)
        {
            PlayerData.instance.EnableDecayingStats();
            ToolTipSystem.instance.NotifyToolTip("portao");
        }
    }

    public override void SetInteractionAction()
    {
        NewInteractionUI.instance.SetAction(GetEnabledInteraction(), 4);
    }
}
