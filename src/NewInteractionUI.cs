using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// The interaction prompt: the icon of the selected interactable's action, coloured by availability.
// The action key calls InteractBox.ActionCall with the action set by SetAction.
public class NewInteractionUI : MonoBehaviour
{
    public static NewInteractionUI instance;

    public static class Block
    {
        public const int CUT = (int)GameHudInteractionCatalog.HudInteractionIndexes.CUT;
        public const int DIG = (int)GameHudInteractionCatalog.HudInteractionIndexes.DIG;
    }

    public CanvasGroup group;
    public Image icon;
    public Sprite[] icons;
    public Color availableColor = Color.white;
    public Color unavailableColor = new Color(1f, 1f, 1f, 0.4f);
    public float appearTime = 0.25f;

    private int currentAction;
    private bool isShowing;
    private bool wasPlaying;

    void Awake()
    {
        instance = this;
        group.alpha = 0f;
    }

    void Update()
    {
        // Only a state that was already Playing last frame takes the key, so the E that closes a
        // dialogue doesn't interact again.
        bool playing = GameManager.instance.GetState() == GameManager.States.Playing;

        if (isShowing && playing && wasPlaying &&
            (Input.GetKeyDown(KeyCode.E) || InputController.HasJoystick() && InputController.GetKeyDown(InputController.A_BUTTON)))
        {
            HideActions();
            InteractBox.instance.ActionCall(currentAction);
        }

        wasPlaying = playing;
    }

    public void SetAction(int action, int iconIndex = (int)GameHudInteractionCatalog.HudInteractionIndexes.COLLECT)
    {
        currentAction = action;
        icon.sprite = icons[iconIndex];
        ShowActions();
    }

    public void EnableWithColor(bool available)
    {
        icon.color = available ? availableColor : unavailableColor;
    }

    public void ShowActions()
    {
        if (!isShowing)
        {
            isShowing = true;
            group.DOKill();
            group.DOFade(1f, appearTime);
        }
    }

    public void HideActions()
    {
        if (isShowing)
        {
            isShowing = false;
            group.DOKill();
            group.DOFade(0f, appearTime);
        }
    }

    public bool IsShowing()
    {
        return isShowing;
    }
}
