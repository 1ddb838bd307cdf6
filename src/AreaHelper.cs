/*
 * Destroys its own GameObject on Awake, so it never reaches play.
 */
using UnityEngine;

public class AreaHelper : MonoBehaviour
{
    void Awake()
    {
        Destroy(gameObject);
    }
}
