/*
 * A treasure pickup in the world. Interacting plays an optional particle effect and starts the
 * ground-collect action. CollectMe raises the treasure event, which both the notifier and the menu
 * handle, empties the owning Canastra if one is set, and destroys the pickup.
 */
using UnityEngine;

public class CollectableInteractable : CollectableITEM
{//Especial para treasure.
    //Each canastra holds a treasure collectable, which destroys itself when collected.
    [SerializeField] private Canastra canastraParent;
    public int treasureID = 1;
    public bool saveAfterCollect = true;
    public override void Interact (int action)
    {
        if (particlesOnInteracting != string.Empty) {
            ParticlesPlayer.instance.PlayParticle(particlesOnInteracting, transform.position);
        }
        GameEvents.DoAction(PlayerControls.ActionType.ACTION_COLLECTGROUND, transform, GameManager.States.DoingAction);
    }

    public override void CollectMe(int index) {
        GameEvents.EnableCollectableTreasure(treasureID, saveAfterCollect);
        if (canastraParent != null) {
            canastraParent.Empty();
        }
        Destroy(this.gameObject);
    }
}
