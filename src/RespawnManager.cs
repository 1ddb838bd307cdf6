/*
 * Respawns consumed collectables per area: each Area keeps its items with a timer that runs while
 * the item is consumed, and Update ticks every area only in the Playing state. A due item comes
 * back only when the player is at least RespawningViewTrheshold away, no registered collision
 * transform lies within CollisionThreshold of it, and none of its default colliders is inside the
 * main camera's view. Areas reach these settings through the static Instance, set in Awake.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RespawnManager : MonoBehaviour
{
    [System.Serializable]
    public class Area {

        public string AreaID;
        public float TimeToRespawn;
        private List<RespawnableData> _respawnables = new List<RespawnableData>();

        public void AddRespawnable(CollectableITEM respawnable) {
            _respawnables.Add(new RespawnableData(respawnable, TimeToRespawn));
        }

        private bool IsOutsideOfRespawnThreshold(Transform respawnbaleTransform) {
            // E.g. with the threshold at 20, a player 15 units away blocks the respawn.
            if (Vector3.Distance(Instance.PlayerTransform.position, respawnbaleTransform.position) < Instance.RespawningViewTrheshold)
                return false;
            return true;
        }

        private bool IsOutOfSight(List<Collider> respawnableColliders) {
            // An item with no colliders counts as out of sight.
            Plane[] planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
            foreach (var collider in respawnableColliders) {
                if (GeometryUtility.TestPlanesAABB(planes, collider.bounds)) {
                    return false;
                }
            }
            return true;
        }

        private bool IsSafeFromCollision(Transform respawnablePosition) {
            bool nullObject = false;
            foreach (var collisionObj in Instance.CollisionObjectsPositions) {
                // Null entries are skipped; the list is purged only when a later entry blocks the
                // respawn.
                if (collisionObj == null) {
                    nullObject = true;
                    continue;
                }
                if (Vector3.Distance(collisionObj.position, respawnablePosition.position) < Instance.CollisionThreshold) {
                    if (nullObject) {
                        Instance.ClearNullCollisionObjects();
                    }
                    return false;
                }
            }
            return true;
        }

        public void ComputeTimeForRespawnables() {

            for (int i = 0; i < _respawnables.Count; ++i) {
                if (_respawnables[i]._respawnableItem.consumed) {
                    _respawnables[i].Timer += Time.deltaTime;
                    // Once due, the timer keeps growing and the checks repeat every frame until
                    // all three pass; only then is it reset.
                    if (_respawnables[i].Timer >= TimeToRespawn) {
                        var respawnbaleTransform = _respawnables[i]._respawnableItem.rootTransform;
                        // && stops at the first failing check, so the camera test runs only for
                        // items far enough and clear of collision transforms.
                        if (IsOutsideOfRespawnThreshold(respawnbaleTransform) && IsSafeFromCollision(respawnbaleTransform) && IsOutOfSight(_respawnables[i]._respawnableItem.defaultColliders)) {
                            _respawnables[i]._respawnableItem.Respawn();
                            _respawnables[i].Timer = 0;
                        }
                    }
                }
            }
        }

        class RespawnableData
        {
            public CollectableITEM _respawnableItem;
            public float Timer;

            public RespawnableData(CollectableITEM item, float timeToRespawn) {
                _respawnableItem = item;
                Timer = 0;
            }
        }
    }

    public static RespawnManager Instance = null;

    public List<Transform> CollisionObjectsPositions;
    public float CollisionThreshold = 2;
    public float RespawningViewTrheshold = 20;
    public Transform PlayerTransform;
    [SerializeField]
    public Area[] Areas;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// InteractableNPCWalker registers its transform here in Start.
    /// </summary>
    public void AddCollider(Transform T) {
        Instance.CollisionObjectsPositions.Add(T);
    }

    public void RemoveCollider(Transform T) {
        Instance.CollisionObjectsPositions.Remove(T);
    }

    private void ClearNullCollisionObjects() {
        // Rebuilds the list without the null entries.
        Instance.CollisionObjectsPositions = Instance.CollisionObjectsPositions.Where(T => T != null).ToList();
    }

    void Update()
    {
        // Timers do not advance outside the Playing state, so time spent there delays respawns.
        if (GameManager.instance.state == GameManager.States.Playing) {
            foreach (var area in Areas) {
                area.ComputeTimeForRespawnables();
            }
        }
    }

    public void AttachToArea(CollectableITEM respawnable, string areaID) {
        // The first area with a matching ID is used; an unknown ID is logged and the item is not
        // attached.
        var foundArea = Areas.Where(area => area.AreaID == areaID).FirstOrDefault();
        if (foundArea == null) {
            Debug.Log("there is no area with the areaID " + areaID);
            return;
        }
        foundArea.AddRespawnable(respawnable);
    }
        
}
