/*
 * Exposes a parameterless method that re-enables interaction on the shared CollectableNotifier
 * instance.
 */
using UnityEngine;

public class AllowCollectablePopupInteraction : MonoBehaviour {
	
	public void AllowInteraction() {
        CollectableNotifier.instance.AllowInteraction();
    }
}
