using UnityEngine;

// The particle of an interactable that the player's action plays (the animation event
// PlayCurrentInteractionParticle). InteractBox enables only the selected interactable's setter.
public class InteractionParticleSetter : MonoBehaviour
{
    public string Particle;

    void Awake()
    {
        enabled = false;
    }

    void OnEnable()
    {
        GameEvents.OnPlayCurrentParticleHandler += PlayParticle;
    }

    void OnDisable()
    {
        GameEvents.OnPlayCurrentParticleHandler -= PlayParticle;
    }

    void PlayParticle()
    {
        ParticlesPlayer.instance.PlayParticle(Particle, transform.position);
    }
}
