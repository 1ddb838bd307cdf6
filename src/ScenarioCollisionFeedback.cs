/*
 * Gives hit feedback when this trigger touches a collider whose direct parent has a
 * ScenarioCollisionItem, at most once per random cooldown; each accepted hit also calls
 * SteamArida.AddHurtCactus.
 */
using System;
using UnityEngine;

public class ScenarioCollisionFeedback : MonoBehaviour
{
    private float lastTime = 0;
    private float timer;
    public float minTime = 4, maxTime = 8;

    void Start() {
        ResetTimer();
    }

    private void ResetTimer() {
        lastTime = Time.time;
        timer = UnityEngine.Random.Range(maxTime, minTime);
    }

    private void SetupCollisionFeedback(Collider other) {
        // E.g. with a cooldown of 5 s set at time 10, contacts before time 15 are ignored; staying
        // inside the trigger fires again once per cooldown.
        if (Time.time - lastTime > timer) {
            if (other.transform.parent != null) {
                ScenarioCollisionItem targetItem = other.transform.parent.GetComponent<ScenarioCollisionItem>();
                if (targetItem != null) {
                    SteamArida.AddHurtCactus();
                    targetItem.SayCollisionFeedback();
                    ResetTimer();
                }
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        SetupCollisionFeedback(other);
    }

    private void OnTriggerStay(Collider other) {
        SetupCollisionFeedback(other);
    }

}
