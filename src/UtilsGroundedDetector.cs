/*
 * Checks once in Awake, without moving anything, whether the object lies within OffSetY of the
 * ground below it. It logs when it does not, or when no ground is hit.
 */
using UnityEngine;
public class UtilsGroundedDetector : MonoBehaviour
{

    public float OffSetY = 0f;

    private static string rayCastFailed = "FAILED TO RAYCAST (DID NOT HIT LAYER MASK) FOR THE OBJECT: ";
    private static string objectIsNotGrounded = "OBJECT IS NOT GROUNDED: ";

    /// <summary>
    /// Only bit 8 is set, so raycasts hit colliders on layer 8 alone.
    /// </summary>
    static LayerMask mask = 1 << 8;
    void Awake()
    {

        Ray ray = new Ray(transform.position + Vector3.up * 1000f, Vector3.down);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
        {
            // Abs makes the band symmetric: OffSetY 0.5 or -0.5 with ground at y 2 accepts y from
            // 1.5 to 2.5.
            float maxOffSet = hit.point.y + Mathf.Abs(OffSetY);
            float minOffSet = hit.point.y - Mathf.Abs(OffSetY);
            if (transform.position.y > maxOffSet || transform.position.y < minOffSet)
            {
                Debug.Log(objectIsNotGrounded + gameObject.name);
            }
        }
        else
        {
            Debug.Log(rayCastFailed + gameObject.name);
        }
    }
}
