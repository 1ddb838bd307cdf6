/*
 * Holds a torch's lifetime and particle system, set in the Inspector.
 */
using UnityEngine;

public class Torch : MonoBehaviour
{
    public float lifetime;
    public ParticleSystem particle;
}
