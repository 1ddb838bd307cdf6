/*
 * Switches the interaction collider and the feedback light together, so the active area and its
 * highlight match.
 */
using UnityEngine;

public class FirminaHouse : MonoBehaviour
{
    public Collider colliderFirminaActive;
    public GameObject feedbackLight;

    public void ActiveInteract (bool onInteract)
    {
        
        colliderFirminaActive.enabled = onInteract;
        feedbackLight.SetActive(onInteract);
    }
}
