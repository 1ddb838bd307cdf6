/*
 * Relays AllowInteraction calls to the static NotificationSystem.instance.
 */
using UnityEngine;

public class AllowNSystemInteraction : MonoBehaviour
{
    public void AllowInteraction()
    {
        NotificationSystem.instance.AllowInteraction();
    }
}
