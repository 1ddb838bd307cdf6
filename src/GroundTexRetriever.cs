using UnityEngine;

// On the player: the terrain texture under the feet with the greatest weight (its index is the
// PlayerControls.StepType of the footstep). Off the terrain the step type stays as it is.
public class GroundTexRetriever : MonoBehaviour
{
    public static GroundTexRetriever instance;

    public LayerMask groundLayer = 1 << 8;
    public float rayDistance = 2f;

    void Awake()
    {
        instance = this;
    }

    public int GetMaxTexture()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position + Vector3.up, Vector3.down, out hit, rayDistance, groundLayer))
        {
            Terrain terrain = hit.collider.GetComponent<Terrain>();
            if (terrain != null)
            {
                TerrainData data = terrain.terrainData;
                Vector3 local = transform.position - terrain.transform.position;
                int x = (int)(local.x / data.size.x * data.alphamapWidth);
                int z = (int)(local.z / data.size.z * data.alphamapHeight);
                float[,,] mix = data.GetAlphamaps(x, z, 1, 1);

                int max = 0;
                for (int i = 1; i < mix.GetLength(2); i++)
                {
                    if (mix[0, 0, i] > mix[0, 0, max])
                    {
                        max = i;
                    }
                }
                return max;
            }
        }

        return (int)PlayerControls.instance.stepType;
    }
}
