using UnityEngine;

// On the focus camera, which renders only focusLayer: FocusObject moves the named object (and its
// children) to that layer so it keeps its colour while the rest of the view is desaturated;
// UnfocusObject gives the parts their layers back.
public class FocusCameraObjects : MonoBehaviour
{
    public int focusLayer;

    private Transform[] focusedParts = new Transform[0];
    private int[] previousLayers;

    public void FocusObject(string objName)
    {
        // A part still focused gets its own layer back first, so that layer is the one kept.
        UnfocusObject(objName);
        focusedParts = GameObject.Find(objName).GetComponentsInChildren<Transform>(true);
        previousLayers = new int[focusedParts.Length];

        for (int i = 0; i < focusedParts.Length; i++)
        {
            previousLayers[i] = focusedParts[i].gameObject.layer;
            focusedParts[i].gameObject.layer = focusLayer;
        }
    }

    public void UnfocusObject(string objName)
    {
        for (int i = 0; i < focusedParts.Length; i++)
        {
            focusedParts[i].gameObject.layer = previousLayers[i];
        }

        focusedParts = new Transform[0];
    }
}
