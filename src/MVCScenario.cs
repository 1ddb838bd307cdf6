/*
 * Components that act when objects enter or leave their trigger volumes. AnimatorChanger sets
 * animator parameters on the entering object, and ParticleActivator starts or stops that object's
 * particle group. PlayerSpeedChanger swaps the player's run speeds inside a zone, and
 * SayFeedbackTrigger shows a feedback line when the player enters. SkyRotationDisabler pauses a
 * sky rotation component while it is enabled.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.Playables;
using UnityStandardAssets.Utility;

public class SkyRotationDisabler : MonoBehaviour
{
    public AutoMoveAndRotate autoMoveAndRotate;

    void OnEnable()
    {
        autoMoveAndRotate.enabled = false;
    }

    void OnDisable()
    {
        autoMoveAndRotate.enabled = true;
    }
}

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class AnimatorChanger : MonoBehaviour
{
    //int
    [Header("Parâmetro Int")]
    public string intName;
    public int intEnterValue;
    public int intExitValue;

    //float
    [Header("Parâmetro Float")]
    public string floatName;
    public float floatEnterValue;
    public float floatExitValue;

    //bool
    [Header("Parâmetro Bool")]
    public string booleanName;
    public bool booleanEnterValue;
    public bool booleanExitValue;

    //trigger
    [Header("Parâmetro Trigger")]
    public string triggerName;

    void OnTriggerEnter(Collider other)
    {
        var animator = other.GetComponent<Animator>();
        if (animator != null)
        {
            // An empty name skips that parameter, so the int, float, bool and trigger settings
            // apply independently.
            if (intName != string.Empty)
            {
                animator.SetInteger(intName, intEnterValue);
            }

            if (floatName != string.Empty)
            {
                animator.SetFloat(floatName, floatEnterValue);
            }

            if (booleanName != string.Empty)
            {
                animator.SetBool(booleanName, booleanEnterValue);
            }

            if (triggerName != string.Empty)
            {
                animator.SetTrigger(triggerName);
            }
        }
    }

    /// <summary>
    /// Exit applies the int, float and bool exit values. The trigger is set only on entry.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        var animator = other.GetComponent<Animator>();
        if (animator != null)
        {
            if (intName != string.Empty)
            {
                animator.SetInteger(intName, intExitValue);
            }

            if (floatName != string.Empty)
            {
                animator.SetFloat(floatName, floatExitValue);
            }

            if (booleanName != string.Empty)
            {
                animator.SetBool(booleanName, booleanExitValue);
            }
        }
    }
}

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(SphereCollider))]
public class ParticleActivator : MonoBehaviour
{
    public bool state;

    void OnTriggerEnter(Collider other)
    {
        // Acts on the entering collider's own InteractiveParticle, not on the player: state true
        // plays it and false stops it.
        var particle = other.GetComponent<InteractiveParticle>();
        if (particle != null)
        {
            particle.SetParticleState(state);
        }
    }
}

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class PlayerSpeedChanger : MonoBehaviour
{
    public float maximumRunSpeed;
    /// <summary>
    /// Static, so every changer shares one pair of defaults, read from the player in Start. Leaving
    /// any zone restores those defaults, not the speeds of an enclosing zone.
    /// </summary>
    static float defaultMaxRunSpeed;
    public float tiredRunSpeed = 1;
    static float defaultTiredRunSpeed;

    void Start()
    {
        defaultMaxRunSpeed = PlayerControls.instance.maximumRunSpeed;
        defaultTiredRunSpeed = PlayerControls.instance.tiredRunSpeed;
    }
    void OnTriggerEnter(Collider other)
    {
        var player = other.GetComponent<PlayerControls>();
        if (player != null)
        {
            player.maximumRunSpeed = maximumRunSpeed;
            player.tiredRunSpeed = tiredRunSpeed;
        }
    }

    void OnTriggerExit(Collider other)
    {
        var player = other.GetComponent<PlayerControls>();
        if (player != null)
        {
            player.maximumRunSpeed = defaultMaxRunSpeed;
            player.tiredRunSpeed = defaultTiredRunSpeed;
        }
    }
}


[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class SayFeedbackTrigger : MonoBehaviour
{
    public int feedbackId;

    private void Awake()
    {
        // Forces trigger mode so that objects pass through and OnTriggerEnter fires.
        GetComponent<Collider>().isTrigger = true;
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<PlayerControls>() != null)
        {
            // Fires on every entry by the player, showing the feedback text looked up by
            // feedbackId.
            DialogueSystem.instance.SayFeedback(LoadInteractionsXML.instance.GetTranslatedFeedback(feedbackId), string.Empty, false);
        }
    }
}
