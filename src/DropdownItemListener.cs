using UnityEngine;
using UnityEngine.UI;

public class DropdownItemListener : MonoBehaviour
{
    [SerializeField]
    private Toggle toggle;

   private void OnEnable()
   {
    }

    private void OnDisable()
    {
    }

    private void SelectItem(int index)
    {
        // Check if the index sent with the event is this object's index.
        if (index == transform.GetSiblingIndex() - 1)
        {
            // THIS is the item the user clicked, therefore select it!
            toggle.Select();
        }
        // Otherwise do nothing
    }
}
