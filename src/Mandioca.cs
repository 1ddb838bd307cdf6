/*
 * Collectable dug up in one action. Interact starts the dig action, the collect takes the whole
 * quantity at once, and a valid CollectPieceAnimationData on the object delays Consume until its
 * hide time. Availability also checks a save flag that can disable all such objects. Colliders are
 * switched off on Consume and back on at Respawn, while Enable restores renderers and the pieces
 * transform.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mandioca : CollectableITEM
{
    private CollectPieceAnimationData pieceData;

    [SerializeField]
    private Animator m_Animator;

    [SerializeField]
    private Transform piecesParent;

    void Start()
    {
        Setup();
        Init();
    }

    protected override void Setup()
    {
        base.Setup();
        pieceData = GetComponent<CollectPieceAnimationData>();
    }

    public override void Interact(int action)
    {
        index = action;
        // Only the collect action is handled; any other action index is stored but otherwise does
        // nothing.
        if (action == COLLECT_INDEX)
        {
            if (IsAvailable())
            {
                if (particlesOnInteracting != string.Empty)
                {
                    ParticlesPlayer.instance.PlayParticle(particlesOnInteracting, transform.position);
                }
                TempInteract();

                SteamArida.AddHoeUse("MANDIOCA");
            }
            else
            {
                // When unavailable, the object speaks the feedback chosen from the last recorded
                // unavailability reason.
                DialogueSystem.instance.SayFeedback(GetFeedbackText(), "Jogador", false);
            }
        }
    }

    public override int GetEnabledInteraction()
    {
        int returnValue = base.GetEnabledInteraction();

        // The save flag is checked only when the base checks passed, so a missing-tool or
        // missing-item reason is kept for feedback.
        if (available && SaveLoadManager.GetBool("Mandiocas_Disabled"))
        {
            typeUnavailability = TYPE_UNAVAILABILITY_DEFAULT;
            available = false;
        }
        // Called again because the base call already tinted the UI before this extra check.
        NewInteractionUI.instance.EnableWithColor(available);
        return returnValue;
    }

    public override void SetInteractionAction()
    {
        NewInteractionUI.instance.SetAction(GetEnabledInteraction(), 1);
    }

    public void TempInteract()
    {
        GameEvents.DoAction(PlayerControls.ActionType.ACTION_DIG, this.transform, GameManager.States.DoingAction);
    }
    
    protected override void ListenCollectEvent(InteractableITEM item)
    {
        base.ListenCollectEvent(item);
        ShowInteractionUI();
    }

    private void ShowInteractionUI()
    {
        if (currentInteracting)
        {
            if (total > 0)
                NewInteractionUI.instance.ShowActions();

            else
            {
                SetInteractable(false);
                InteractBox.instance.Clear(this);
                NewInteractionUI.instance.HideActions();
            }
        }
    }

    public override void CollectMe(int index = 0)
    {
        if (total > 0)
        {
            // Takes the whole remaining quantity in one collect.
            Collect(total, index);

            transform.DOShakePosition(0.25f, 0.05f, 10, 90, false, true).SetEase(Ease.OutBack);

            // Writes save data right after the collect, before any delayed Consume.
            SetThisForSave(false);
            if (pieceData != null && pieceData.IsValid())
            {
                // PreConsume marks the object consumed and non-interactable straight away, so it
                // cannot be selected while the animation plays.
                PreConsume();
                pieceData.Execute();
                Invoke("Consume", pieceData.TimeToHideObject);
            }
            else
            {
                Consume();
            }
        }
    }

    private void PreConsume()
    {
        SetInteractable(false);
        InteractBox.instance.Clear(this);
        consumed = true;
        SetThisForSave(false);
    }

    public override void Respawn()
    {
        base.Respawn();
        foreach(Collider col in defaultColliders)
        {
            col.enabled = true;
        }
        // Respawn turns the colliders back on and stops the animator.
        m_Animator.enabled = false;
    }

    public override void Consume()
    {
        base.Consume();
        foreach (Collider col in defaultColliders)
        {
            col.enabled = false;
        }
    }

    protected override void Enable()
    {
        base.Enable();

        List<MaterialPropertyBlock> _propBlock = new List<MaterialPropertyBlock>();
        for (int i = 0; i < renderers.Count; i++)
            _propBlock.Add(new MaterialPropertyBlock());

        //reload properly
        for (int i = 0; i < renderers.Count; i++)
        {
            renderers[i].GetPropertyBlock(_propBlock[i]);
            // Resets _MainTexOpacity to 1 with a fresh block per renderer and re-enables each
            // renderer.
            _propBlock[i].SetFloat("_MainTexOpacity", 1f);
            renderers[i].SetPropertyBlock(_propBlock[i]);
            renderers[i].enabled = true;
        }

        //revert all animation
        piecesParent.localPosition = Vector3.zero;
        piecesParent.localRotation = Quaternion.identity;
        m_Animator.Play(string.Empty, 0, 0);
    }

}
