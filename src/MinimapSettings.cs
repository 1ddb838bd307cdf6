/*
 * Publishes the most recently awakened MinimapSettings as the static instance.
 */
using UnityEngine;

public class MinimapSettings : MonoBehaviour
{
    public static MinimapSettings instance;

    void Awake()
    {
        instance = this;
    }
}
