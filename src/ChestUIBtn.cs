/*
 * Routes a left click on a chest window button to the NewChestUI singleton, choosing close,
 * collect-current-slot or collect-all from the action set in the inspector.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;

public class ChestUIBtn : MonoBehaviour, IPointerClickHandler
{
    //Constants
    public enum BtnActions { COLLECT = 0, COLLECT_ALL = 1, CLOSE = 2 };

    //Configurations
    public BtnActions myAction;
    public Image myImage;

    public void UpdateSprite(bool hasJoystick)
    {
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Right and middle clicks fall through and do nothing.
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            switch (myAction)
            {
                case BtnActions.CLOSE:
                    NewChestUI.instance.Close(false);
                    break;
                case BtnActions.COLLECT:
                    // Collects whichever slot the chest UI has selected at click time, not a slot
                    // fixed on this button.
                    NewChestUI.instance.CollectSingle(NewChestUI.instance.currentSlot);
                    break;
                case BtnActions.COLLECT_ALL:
                    NewChestUI.instance.CollectAll();
                    break;
            }
        }
    }
}
