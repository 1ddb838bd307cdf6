/*
 * Handles a collectable that, when collected with a positive total, either plays a piece animation
 * or hides its pieces, grants the whole total, and then shakes, stops taking interaction and calls
 * Consume after a delay. Enable prepares it for reuse: every renderer becomes fully opaque and
 * visible, the pieces transform goes back to its local origin, and the animator restarts. Interact
 * only starts the default action animation, and the actual collection runs later through
 * CollectMe.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PeFeijao : CollectableITEM
{
    [SerializeField] Transform m_piecesPlace;
    [SerializeField] CollectPieceAnimationData collectPieceAnimationData;
    [SerializeField] Animator m_animator;

    /// <summary>
    /// Does nothing when total is zero or below, so a spent item cannot be collected twice. The
    /// animation component is looked up on this object here, but the hide delay in PreConsume is
    /// read from the serialized field of the same name.
    /// </summary>
    public override void CollectMe(int index = 0)
    {
        if (total > 0)
        {
            CollectPieceAnimationData collectPieceAnimationData = GetComponent<CollectPieceAnimationData>();

            if (collectPieceAnimationData != null && collectPieceAnimationData.IsValid())
            {
                collectPieceAnimationData.Execute();
            }
            else
            {
                m_piecesPlace.transform.gameObject.SetActive(false);
            }

            SteamArida.AddKnifeUse("FEIJAO");

            Collect(total, index);

            PreConsume();
        }
    }

    void PreConsume()
    {
        transform.DOShakePosition(0.25f, 0.05f, 10, 90, false, true).SetEase(Ease.InOutQuad);
        
        SetInteractable(false);
        InteractBox.instance.Clear(this);
        NewInteractionUI.instance.HideActions();

        // Consume is called by name once TimeToHideObject seconds have passed, which leaves time
        // for the shake and piece animation before the item is consumed.
        Invoke("Consume", collectPieceAnimationData.TimeToHideObject);
    }

    protected override void Enable()
    {
        base.Enable();

        List<MaterialPropertyBlock> mpbs = new List<MaterialPropertyBlock>();

        for (int i = 0; i < renderers.Count; i++)
        {
            mpbs.Add(new MaterialPropertyBlock());
        }

        for (int i = 0; i < renderers.Count; i++)
        {
            // The renderer's current block is read first, so setting _Transparency to 1 keeps that
            // renderer's other per-object properties.
            renderers[i].GetPropertyBlock(mpbs[i]);
            mpbs[i].SetFloat("_Transparency", 1);
            renderers[i].SetPropertyBlock(mpbs[i]);
            renderers[i].enabled = true;
        }

        m_piecesPlace.localPosition = Vector3.zero;
        m_piecesPlace.localRotation = Quaternion.identity;
        m_animator.Play(string.Empty,0,0);

    }

    public override void Interact(int index)
    {
        switch (index)
        {
            case 0:

                if (IsAvailable())
                {
                    if (particlesOnInteracting != string.Empty)
                    {
                        ParticlesPlayer.instance.PlayParticle(particlesOnInteracting, transform.position);
                    }
                    GameEvents.DoAction(defaultAnimation, transform, GameManager.States.DoingAction);

                }
                else
                {
                    DialogueSystem.instance.SayFeedback(GetFeedbackText());//falo pq n pode
                }

                break;
        }
    }

    public override void SetInteractionAction()
    {
        NewInteractionUI.instance.SetAction(GetEnabledInteraction());
    }
}
