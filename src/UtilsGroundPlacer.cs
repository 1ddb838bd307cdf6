/*
 * In Awake, casts a ray down from 1000 units above and moves the object to the first layer-8 hit
 * plus OffSetY. Place can be called again later to re-snap.
 */
using UnityEngine;

public class UtilsGroundPlacer : MonoBehaviour
{
	public float OffSetY = 0f;

	LayerMask mask = 1 << 8;

	void Awake( )
	{
		Place( );
	}

	public void Place( )
	{
		Ray ray = new Ray( transform.position + Vector3.up * 1000f, Vector3.down );
		RaycastHit hit;
		if ( Physics.Raycast( ray, out hit, Mathf.Infinity, mask ) )
		{
			transform.position = new Vector3( transform.position.x, hit.point.y + OffSetY, transform.position.z );
		}
		else
		{
			Debug.Log( "FAILED TO RAYCAST (DID NOT HIT LAYER MASK) FOR THE OBJECT: " + gameObject.name );
		}

	}
}
