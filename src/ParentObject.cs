using UnityEngine;

// Base of the UI pieces that find their parts by the names of their children.
public class ParentObject : MonoBehaviour
{
    public GameObject GetChild(string childName)
    {
        foreach (Transform child in GetComponentsInChildren<Transform>(true))
        {
            if (child.name == childName)
            {
                return child.gameObject;
            }
        }
        return null;
    }
}
