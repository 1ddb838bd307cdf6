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
            InteractBox.instance.ActionCall(currentAction);
        }

        // Out of play (an action, a dialogue, a menu) only the group fades: the prompt keeps its state, so
        // InteractBox.Refresh works it out again at the end of an action.
        if (isShowing && playing != wasPlaying)
        {
            Fade(playing);
        }

        wasPlaying = playing;
    }

    void Fade(bool show)
    {
        group.DOKill();
        group.DOFade(show ? 1f : 0f, appearTime);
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
            Fade(GameManager.instance.GetState() == GameManager.States.Playing);
        }
    }

    public void HideActions()
    {
        if (isShowing)
        {
            isShowing = false;
            Fade(false);
        }
    }

    public bool IsShowing()
    {
        return isShowing;
    }
}
