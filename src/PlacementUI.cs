/*
 * Publishes the most recently awakened PlacementUI as the static instance.
 */
using UnityEngine;

public class PlacementUI : MonoBehaviour
{
    public static PlacementUI instance;

    void Awake()
    {
        instance = this;
    }
}
