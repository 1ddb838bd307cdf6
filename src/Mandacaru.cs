/*
 * Collectable whose pieces are the children of piecesPlace. Each collect takes one piece from the
 * front of the list and plays that piece's animation if it has valid CollectPieceAnimationData;
 * once the count reaches zero the object is consumed. Respawn and Enable undo the visual changes
 * made while collecting, and Load hides pieces already taken in a saved game. It listens for the
 * end of a cut to update or close the interaction UI.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Mandacaru : CollectableITEM
{
    public Transform piecesPlace;
    /// <summary>
    /// Working list of pieces not yet taken, in child order; index 0 is the next piece to go.
    /// </summary>
    List<Transform> pieces;
    public List<Animator> m_Animators;

    /// <summary>
    /// Hide delay of the last piece animation played, used to schedule Consume after the final
    /// piece.
    /// </summary>
    float timeToRemovePiece;

    void Start()
    {
        Setup();
        Init();
    }

    protected override void Setup()
    {
        base.Setup();
        pieces = new List<Transform>();
        foreach (Transform p in piecesPlace)
        {
            pieces.Add(p);
        }
    }
   
    protected override void Init()
    {
        base.Init();

        // maxTotal is the child count of piecesPlace, including children that are already hidden.
        maxTotal = 0;
        foreach(Transform piece in piecesPlace)
        {
            maxTotal++;
        }

        feedbackIDNoItem = 1;
        feedbackIDDefault = 9;
    }

    protected override void Fill()
    {
        pieces = new List<Transform>();
        total = 0;
        foreach (Transform piece in piecesPlace)
        {
            total++;
            pieces.Add(piece);
        }
        maxTotal = total;
    }

    protected override void Disable()
    {
        base.Disable();
    }

    public override void Respawn()
    {
        base.Respawn();

        foreach (Transform piece in piecesPlace)
        {
            piece.localPosition = Vector3.zero;
            piece.localRotation = Quaternion.identity;
        }
        foreach (Animator m_Animator in m_Animators)
        {
            m_Animator.Play(string.Empty, 0, 0);
        }
        
    }

    protected override void Enable()
    {
        base.Enable();

        List<MaterialPropertyBlock> _props = new List<MaterialPropertyBlock>();

        for(int i=0; i < renderers.Count; i++)
        {
            _props.Add(new MaterialPropertyBlock());
        }
        for(int i = 0; i < renderers.Count; i++)
        {
            renderers[i].GetPropertyBlock(_props[i]);
            _props[i].SetFloat("_Transparency", 1f);
            renderers[i].SetPropertyBlock(_props[i]);
            renderers[i].enabled = true;
        }
        
    }

    protected override void Load()
    {
        base.Load();

        if (!consumed)
        {
            //LoadInitQuantity
            int numberToRemove = (originalTotal - total);
            for (int i = 0; i < numberToRemove; i++)
            {
                RemovePiece();
            }
        }
    }

    private void RemovePiece(bool setActive=false)
    {
        int removeIndex = 0;
        pieces[removeIndex].transform.gameObject.SetActive(setActive);
        pieces.RemoveAt(removeIndex);
    }

    private void RemovePieceIndexed()
    {
        pieces.RemoveAt(0);
        
        if (total == 0)
            Invoke("Consume", timeToRemovePiece);
    }

    public override void CollectMe(int index = 0)
    {
        if (total > 0)
        {
            Collect(1, index);
            transform.DOShakePosition(0.25f, 0.05f, 10, 90, false, true).SetEase(Ease.OutBack);
            // The piece is looked up before RemovePieceIndexed drops it from the list.
            CollectPieceAnimationData data = pieces[0].transform.gameObject.GetComponent<CollectPieceAnimationData>();
            if (data != null && data.IsValid())
            {
                timeToRemovePiece = data.TimeToHideObject;
                data.Execute();
            }
            else if (total == 0)
                Consume();
            RemovePieceIndexed();
            SteamArida.AddKnifeUse("MANDACARU");
        }
    }

    private void ShowInteractionUI()
    {
        if (currentInteracting)
        {
            // With pieces left, only the actions are hidden. With none left, the player's action
            // is cleared, the object is made non-interactable and it is removed from the interact
            // box.
            if (total > 0)
                NewInteractionUI.instance.HideActions();
            else
            {
                PlayerControls.instance.ChangeAction(PlayerControls.ActionType.NONE);
                SetInteractable(false);
                InteractBox.instance.Clear(this);
                NewInteractionUI.instance.HideActions();
            }
        }
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        GameEvents.OnEndCut += ShowInteractionUI;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        GameEvents.OnEndCut -= ShowInteractionUI;
    }

    public override void SetInteractionAction()
    {
        NewInteractionUI.instance.SetAction(GetEnabledInteraction(), 0);
    }
}
