/*
 * Collectable gathered in one action. Interact plays the default animation. CollectMe takes the
 * whole quantity and either plays a piece animation or hides the pieces at once, then disables the
 * object and schedules Consume.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Milho : CollectableITEM
{
    public int palhaID;

    [SerializeField]
    private Transform m_piecesPlace;

    [SerializeField]
    private CollectPieceAnimationData collectPieceAnimationData;

    [SerializeField]
    private Animator m_animator;

    public override void CollectMe(int index = 0)
    {
        if (total > 0)
        {
            // This lookup is separate from the serialized collectPieceAnimationData, which
            // PreConsume uses for the delay.
            CollectPieceAnimationData data = GetComponent<CollectPieceAnimationData>();
            if (data != null && data.IsValid())
            {
                data.Execute();
            }
            else
            {
                // Without a valid animation, the pieces are hidden at once.
                m_piecesPlace.transform.gameObject.SetActive(false);
            }
            SteamArida.AddKnifeUse("MILHO");
            Collect(total, index);
            PreConsume();
        }
    }

    private void PreConsume()
    {
        transform.DOShakePosition(0.25f, 0.05f, 10, 90, false, true).SetEase(Ease.OutBack);
        SetInteractable(false);
        InteractBox.instance.Clear(this);
        NewInteractionUI.instance.HideActions();

        // Needs collectPieceAnimationData assigned, because its delay is read here without a null
        // check.
        Invoke("Consume", collectPieceAnimationData.TimeToHideObject);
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
            // Restores _Transparency to 1 and turns each renderer back on before the pieces
            // transform is reset.
            _propBlock[i].SetFloat("_Transparency", 1f);
            renderers[i].SetPropertyBlock(_propBlock[i]);
            renderers[i].enabled = true;
        }

        //revert all animation
        m_piecesPlace.localPosition = Vector3.zero;
        m_piecesPlace.localRotation = Quaternion.identity;
        m_animator.Play(string.Empty, 0, 0);
    }

    public override void Interact(int index)
    {
        // Only action 0 (collect) is handled, and unlike the base Interact, the action index is
        // not stored.
        if (index == 0)
        {
            if (IsAvailable())
            {
                if (particlesOnInteracting != string.Empty)
                {
                    ParticlesPlayer.instance.PlayParticle(particlesOnInteracting, transform.position);
                }
                // Starts the configured default animation against this transform.
                GameEvents.DoAction(defaultAnimation, transform, GameManager.States.DoingAction);
            }
            else
            {
                DialogueSystem.instance.SayFeedback(GetFeedbackText(), "Jogador", false);
            }
        }
    }

    public override void SetInteractionAction()
    {
        NewInteractionUI.instance.SetAction(GetEnabledInteraction(), 0);
    }
}
