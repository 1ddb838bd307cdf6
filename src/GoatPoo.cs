/*
 * When a Player-tagged collider enters the trigger, plays a particle and a random stepping sound,
 * records a stepped-excrement stat, then destroys the object.
 */
using UnityEngine;

public class GoatPoo : MonoBehaviour
{

    public string Particle;

    void OnTriggerEnter(Collider coll)
    {
        //Teste da colisão com o player
        if (coll.tag == "Player")
        {
            ParticlesPlayer.instance.PlayParticle(Particle, transform.position);
            AudioController.PlayRandomSfx("pisando_coco", transform.position);
            // Random.Range(0, 2) returns 0 or 1, so the voice line plays half the time.
            if( Random.Range(0, 2) > 0 )
                AudioController.PlaySfx("cicera_coco_7");
            SteamArida.AddSteppedExcrement();
            Destroy(this.gameObject);
        }
    }
}
