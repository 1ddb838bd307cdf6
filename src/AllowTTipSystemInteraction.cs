/*
 * Exposes a parameterless method that re-enables interaction on the shared ToolTipSystem instance.
 */
using UnityEngine;

public class AllowTTipSystemInteraction : MonoBehaviour {
	
	public void AllowInteraction() {
        ToolTipSystem.instance.AllowInteraction();
    }
}
