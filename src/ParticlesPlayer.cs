using UnityEngine;

// Plays the named particle system of its list at a position.
public class ParticlesPlayer : MonoBehaviour
{
    public static ParticlesPlayer instance;

    public ParticleSystem[] particles;

    void Awake()
    {
        instance = this;
    }

    public void PlayParticle(string particleName, Vector3 position)
    {
        foreach (ParticleSystem particle in particles)
        {
            if (particle.name == particleName)
            {
                particle.transform.position = position;
                particle.Play();
            }
        }
    }
}
