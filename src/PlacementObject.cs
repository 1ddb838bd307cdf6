using UnityEngine;

// A crafted object the player places in the world (Firecamp, Trap). PlacementEventManager creates
// it held at the placement cursor, with its interaction collider off, until it is Placed; a saved
// one is re-created "loaded" and put back by PlaceByLoad.
public abstract class PlacementObject : CollectableITEM
{
    public string placementID;
    public bool loaded;
    public Collider interactCol;

    protected bool alreadyPlaced;

    public virtual void Start()
    {
        Assemble();
    }

    protected void Assemble()
    {
        if (!alreadyPlaced)
        {
            Grabbed();
        }
    }

    public virtual void Placed(Vector3 pos)
    {
        transform.SetParent(null);
        transform.position = pos;
        interactCol.enabled = true;
    }

    public abstract void Grabbed();

    public abstract void PlaceByLoad();
}
