/*
 * Single-piece collectable: Fill sets the quantity to one, and Enable and Disable show or hide the
 * piece. CollectMe collects the piece once, consumes it and shakes the object. When an action
 * ends, the interaction UI is refreshed if the object is still selected.
 */
using UnityEngine;
using DG.Tweening;

public class JoaoBarro : CollectableITEM
{
    public Transform piece;

    /// <summary>
    /// Icon index passed to the interaction UI, set in the inspector.
    /// </summary>
    [SerializeField]
    private int interaction_icon;

    void Start()
    {
        Setup();
        Init();
    }

    protected override void Init()
    {
        base.Init();
    }

    protected override void Fill()
    {
        total = 1;
        maxTotal = total;
    }

    protected override void Enable()
    {
        base.Enable();
        piece.gameObject.SetActive(true);
    }
    protected override void Disable()
    {
        base.Disable();
        piece.gameObject.SetActive(false);
    }

    public override void CollectMe(int index=0)
    {
        // Guarded by consumed rather than by total, so the quantity is not checked here.
        if (!consumed)
        {
            Collect(1, index);

            Consume();

            // DOTween shake lasting 0.25 s with strength 0.05, vibrato 10 and randomness 90, no
            // snapping, fading out, with an OutBack ease.
            transform.DOShakePosition(0.25f, 0.05f, 10, 90, false, true).SetEase(Ease.OutBack);
        }
    }

    private void ShowInteractionUI(PlayerControls.ActionType act)
    {
        if (currentInteracting)
        {
            //ENTENDENDO O PQ PRECISA MAIS DE UM SHOW
            //primeiro: atualiza o interationBox
            NewInteractionUI.instance.ShowActions();

            //segundo: atualiza os numeros da FieldAction
            InteractBox.instance.RefreshInteractionUI(0, 0, false);
            
            //terceiro: mostra os numeros atualizados
            NewInteractionUI.instance.ShowActions();
        }

    }

    protected override void OnEnable()
    {
        base.OnEnable();
        GameEvents.OnEndAction += ShowInteractionUI;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        GameEvents.OnEndAction -= ShowInteractionUI;
    }

    public override void SetInteractionAction()
    {
        NewInteractionUI.instance.SetAction(GetEnabledInteraction(), interaction_icon);
    }
}
