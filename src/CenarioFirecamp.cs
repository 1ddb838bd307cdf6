/*
 * Opens the crafting interface at a campfire. Only action 5 sets InputController's key mode to
 * Interface and shows the current menu. ShowInteractionOnMenuClosed turns off the cooking-only
 * menu mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class CenarioFirecamp : InteractableITEM
{
  //CONTROLS INTERACTION
  public override void Interact(int index)
  {
    Debug.Log("Interact " + index);

    if (index != 5)
    {
      return;
    }
    else
    {
      InputController.SetKey(InputController.Keys.Interface);

      MenusManagerUI.instance.ShowCurrentInterface();
    }
  }

  public void ShowInteractionOnMenuClosed()
  {
    MenusManagerUI.instance.ShowOnlyCooking(false);
  }

  //SET ACTIONS ON INTERFACE
  public override void SetInteractionAction()
  {
    NewInteractionUI.instance.SetAction(GetEnabledInteraction(), (int)GameHudInteractionCatalog.HudInteractionIndexes.CRAFT);
  }
}
