/*
 * Closes the chest once its drops list is empty: it hides the towel, saves, and records the
 * opening.
 */
using UnityEngine;

public class Cacua : ChestInteractable
{
  public GameObject towel;

  public override void ChangeState()
  {
    if (drops.Count == 0)
    {
      SetInteractable(false);

      towel.SetActive(false);

      SetThisForSave(false);

      SteamArida.AddCacuaOpened();
    }
  }
}
