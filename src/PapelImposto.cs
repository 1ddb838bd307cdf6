/*
 * A collectible that, when used with action 0, plays its particles, raises a talk event with its
 * object name, and shrinks away before deactivating itself.
 */
using UnityEngine;
using DG.Tweening;

public class PapelImposto : InteractableITEM
{
    protected Collider defaultCollider;
    public float diffY = 1f;
    public float moveDuration = .3f, scaleDuration = .3f;
    public float scaleAmount;
    protected Tween tween;
    public bool spawn;
    public int consumeTriggerID;
    public bool goToPlayer = true;

    void Start()
    {
        Setup();
    }

    public override void Interact(int index)
    {
        switch (index)
        {
            case 0:
            if (particlesOnInteracting != string.Empty)
            {
                ParticlesPlayer.instance.PlayParticle(particlesOnInteracting, transform.position);
            }
            GameEvents.Talk(gameObject.name);
            CollectMe();
            break;
        }

    }

    /// <summary>
    /// The scale tween's completion deactivates the object. The move goes to diffY above to, which
    /// is the world origin here. defaultCollider is only switched off when something has set it.
    /// </summary>
    public virtual void CollectMe(int index = 0)
    {
        if (defaultCollider != null)
        {
            defaultCollider.enabled = false;
        }
        Trigger(false);
        InteractBox.instance.Clear(this);

        Vector3 to = Vector3.zero;


        tween = transform.DOScale(scaleAmount, scaleDuration).OnComplete(Disable);
        if (goToPlayer)
        {
            transform.DOMove(new Vector3(to.x, to.y + diffY, to.z), moveDuration);
        }

    }
    protected void Disable()
    {
        gameObject.SetActive(false);
    }
}
