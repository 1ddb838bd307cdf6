/*
 * Start assigns groundMaterial to every listed TerrainCollider, and the two getters hand either
 * the ground or the zero-friction material to callers.
 */
using UnityEngine;

public class ChangeTerrainMaterial : MonoBehaviour
{

    [SerializeField]
    private TerrainCollider[] terrains;
    [SerializeField]
    private PhysicMaterial groundMaterial;
    [SerializeField]
    private PhysicMaterial zeroFrictionMaterial;


    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < terrains.Length; i++)
        {
            terrains[i].material = groundMaterial;
        }
    }


    public PhysicMaterial GetZeroFrictionMaterial()
    {
        return zeroFrictionMaterial;
    }

    public PhysicMaterial GetGroundMaterial()
    {
        return groundMaterial;
    }

}
