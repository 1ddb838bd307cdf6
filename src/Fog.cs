/*
 * Stores the most recently awakened Fog in a static instance for other scripts.
 */
using UnityEngine;

public class Fog : MonoBehaviour
{
    public static Fog instance;

    void Awake()
    {
        instance = this;
    }
}
