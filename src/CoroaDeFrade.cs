/*
 * A one-unit collectable that also reports an achievement key to SteamArida and shows or hides an
 * extra piece object along with the base visuals. Start runs Setup and then Init itself. CollectMe
 * replaces the base amount logic: it collects 1 and consumes the item only when it is not already
 * consumed. A listener on GameEvents.OnEndAction re-shows the interaction prompt while the player
 * is still focused on it.
 */
using DG.Tweening;
using UnityEngine;

public class CoroaDeFrade : CollectableITEM
{
    public Transform piece;
    [SerializeField] private int interaction_icon;

    /// <summary>
    /// Selects which SteamArida counter CollectMe increments.
    /// </summary>
    public enum SteamAridaAchievmentKey
    {
        FEIJAO, 
        COROA, 
        JERIMUM
    }

    public SteamAridaAchievmentKey steamAridaAchievmentKey = SteamAridaAchievmentKey.COROA;

    private void Start()
    {
        Setup();
        Init();
    }

    protected override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// Ignores the random and collect-all options, so the stock is always 1.
    /// </summary>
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

    public override void CollectMe(int index = 0)
    {
        // The counters are incremented before the consumed check, so every call counts, even on an
        // already consumed object; JERIMUM counts as a hoe use.
        switch (steamAridaAchievmentKey)
        {
            case SteamAridaAchievmentKey.COROA:
                SteamArida.AddKnifeUse("COROA");
                break;
            case SteamAridaAchievmentKey.FEIJAO:
                SteamArida.AddKnifeUse("FEIJAO");
                break;
            case SteamAridaAchievmentKey.JERIMUM:
                SteamArida.AddHoeUse("JERIMUM");
                break;
            default:
                break;
        }

        // The consumed guard stops a second collect from adding another unit.
        if (!consumed)
        {
            Collect(1, index);
            Consume();

            // A 0.25 s shake with strength 0.05 and vibrato 10 gives feedback on the pick.
            transform.DOShakePosition(.25f, .05f, 10).SetEase(Ease.InOutQuad);

        }
    }
    
    /// <summary>
    /// Only acts while this object is the current interaction.
    /// </summary>
    private void ShowInteractionUI(PlayerControls.ActionType act)
    {
        if (currentInteracting)
        {
            NewInteractionUI.instance.ShowActions();
            InteractBox.instance.RefreshInteractionUI(0, 0);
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
        // The serialized interaction_icon picks the prompt icon for each instance.
        NewInteractionUI.instance.SetAction(GetEnabledInteraction(), interaction_icon);
    }
}
