/*
 * Clears all saved data through SaveLoadManager.ClearAll as soon as this object starts.
 */
using UnityEngine;

public class EraseData : MonoBehaviour
{
    void Start()
    {
        SaveLoadManager.ClearAll();
    }
}
