/*
 * A trigger entry adds one of item id, then hides this object.
 */
using UnityEngine;

public class ItemScene : MonoBehaviour
{
	public int id;

    private void OnTriggerEnter()
    {
        Inventory.AddItem(id);

        this.gameObject.SetActive(false);
    }
}
