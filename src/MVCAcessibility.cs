/*
 * Two small helpers: AutoDisabler switches its object off whenever it is enabled, and FovOverrider
 * sets its camera's field of view after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoDisabler : MonoBehaviour
{
    void OnEnable()
    {
        print("Disabling " + name);
        gameObject.SetActive(false);
    }
}


public class FovOverrider : MonoBehaviour
{
    public float fieldOfView = 50;
    public float delay = 0.1f;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(delay);
        GetComponent<Camera>().fieldOfView = fieldOfView;
    }
}
