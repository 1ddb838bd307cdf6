/*
 * Forwards Popup calls to the assigned CraftingManager's popup sequence.
 */
using UnityEngine;

public class ShowCraftPopup : MonoBehaviour {

    public CraftingManager craft;

    public void Popup()
    {
        craft.Popup();
    }
}
