/*
 * Enables terrain colliders near the player and disables far ones, checking on a timer and pausing
 * between terrains. Start fills two lists in step, one collider and one reference point for each
 * child of area, and every pass indexes both with the same i. A timed coroutine pass starts only
 * while doOptmize is set. An event can also force a full pass within a single call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TerrainCollidersManagement : MonoBehaviour
{
    [SerializeField] private Transform area;
    [SerializeField] private int dist;

    [SerializeField]
    private Transform player;

    List<TerrainCollider> terrains = new List<TerrainCollider>();
    List<Vector2> terPos = new List<Vector2>();

    [SerializeField]
    private bool doOptmize = true;
    
    private int i;
    private Vector2 playerPos;
    private WaitForSeconds m_delay = new WaitForSeconds(0.1f);

    [SerializeField]
    private float m_timeToCheck = 1f;
    private float m_timeCount = 0f;

    [SerializeField]
    private ChangeTerrainMaterial m_changeTerrainMaterial;


    void Start()
    {
        foreach (Transform child in area)
        {
            terrains.Add(child.GetComponent<TerrainCollider>());
            // The reference point is the child's position moved 50 units on X and Z, so a child at
            // (200, 0, 300) is measured from (250, 350).
            terPos.Add(new Vector2(child.position.x + 50, child.position.z + 50));
        }
    }

    void Update()
    {
        // With the 1 s default, a check comes roughly every second; a check that lands while a
        // pass is still running starts nothing.
        if(CheckTimeToManageColliders())
        {
            if (doOptmize)
            {
                StartCoroutine("ManageColliders");
            } 
        }
    }

    public bool CheckTimeToManageColliders()
    {
        m_timeCount += Time.deltaTime;

        if(m_timeCount >= m_timeToCheck)
        {
            m_timeCount = 0;
            return true;
        }

        return false;
    }

    IEnumerator ManageColliders()
    {
        doOptmize = false;
        playerPos.x = player.position.x;
        playerPos.y = player.position.z;
        for (i = 0; i < terPos.Count; i++)
        {
            if (Vector2.Distance(playerPos, terPos[i]) <= dist)
            {
                if (!terrains[i].enabled)
                {
                    // The ground material is set after enabling, and the zero-friction material is
                    // set before disabling.
                    terrains[i].enabled = true;
                    terrains[i].material = m_changeTerrainMaterial.GetGroundMaterial();
                }
            }
            else
            {
                if (terrains[i].enabled)
                {
                    terrains[i].material = m_changeTerrainMaterial.GetZeroFrictionMaterial();
                    terrains[i].enabled = false;
                }
            }
            // One cached wait object is reused for every step, so a pass over 20 terrains takes
            // about 2 s.
            yield return m_delay;
        }
        doOptmize = true;
    }

    /// <summary>
    /// Runs the same check for all terrains within one call, for the event hooked up in OnEnable.
    /// </summary>
    public void MannageCollidersImmediatly()
    {
        doOptmize = false;
        playerPos.x = player.position.x;
        playerPos.y = player.position.z;
        for (i = 0; i < terPos.Count; i++)
        {
            if (Vector2.Distance(playerPos, terPos[i]) <= dist)
            {
                if (!terrains[i].enabled)
                {
                    terrains[i].enabled = true;
                    terrains[i].material = m_changeTerrainMaterial.GetGroundMaterial();
                }
            }
            else
            {
                if (terrains[i].enabled)
                {
                    terrains[i].material = m_changeTerrainMaterial.GetZeroFrictionMaterial();

                    terrains[i].enabled = false;
                }
            }
        }
        doOptmize = true;
    }

    private void OnEnable()
    {
        // Subscribed in OnEnable and removed in OnDisable, so a disabled component ignores the
        // event.
        GameEvents.OnCallManagingTerrainColliders += MannageCollidersImmediatly;
    }

    private void OnDisable()
    {
        GameEvents.OnCallManagingTerrainColliders -= MannageCollidersImmediatly;
    }
}
