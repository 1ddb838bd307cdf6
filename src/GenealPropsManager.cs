/*
 * Turns the child areas of a parent transform on and off by their flat XZ distance to the player,
 * spreading the work over frames with coroutines. Start caches the areas once. Update starts a
 * pass whenever no other pass holds the shared flag; each pass clears the flag on entry and sets
 * it again at the end. Per-area mode toggles whole areas with a 0.1 s pause after each one.
 * Per-object mode also walks each area's children with a 0.01 s pause between them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GenealPropsManager : MonoBehaviour
{
    public Transform country;
    public int dist;
    public Transform player;

    /// <summary>
    /// Filled once in Start, so children added to the country later are never managed.
    /// </summary>
    List<Transform> areas = new List<Transform>();
    Vector2 playerPos;

    bool doOptmize = true;
    public bool perArea = true;

    void Start()
    {
        foreach (Transform area in country)
        {
            areas.Add(area);
        }
    }

    void Update()
    {
        // Coroutines are started by method name, so renaming either method breaks this call
        // without a compile error.
        if (doOptmize)
        {
            if (perArea)
            {
                StartCoroutine("ManagePropsPerArea"); 
            }
            else
            {
                StartCoroutine("ManagePropsPerObject");
            }

        }
    }

    IEnumerator ManagePropsPerObject()
    {
        doOptmize = false;

        playerPos.x = player.position.x;
        playerPos.y = player.position.z;
        foreach (Transform area in areas)
        {
            if (Vector2.Distance(playerPos, new Vector2(area.position.x, area.position.z)) <= dist)
            {
                if (!area.gameObject.activeSelf)
                {
                    // A shown area is enabled before its children, while a hidden area below loses
                    // its children first and is disabled last.
                    area.gameObject.SetActive(true);
                    foreach (Transform obj in area)
                    {
                        obj.gameObject.SetActive(true);
                        yield return new WaitForSeconds(0.01f);
                    }
                }
            }
            else
            {
                if (area.gameObject.activeSelf)
                {
                    foreach (Transform obj in area)
                    {
                        obj.gameObject.SetActive(false);
                    
                        yield return new WaitForSeconds(0.01f);
                    }
                    area.gameObject.SetActive(false);
                }
            }
        }
        Debug.Log("terminou props");
        doOptmize = true;
    }

    IEnumerator ManagePropsPerArea()
    {
        doOptmize = false;
        playerPos.x = player.position.x;
        playerPos.y = player.position.z;
        foreach (Transform area in areas)
        {
            if (Vector2.Distance(playerPos, new Vector2(area.position.x, area.position.z)) <= dist)
            {
                if (!area.gameObject.activeSelf)
                {
                    area.gameObject.SetActive(true);
                }
            }
            else
            {
                if (area.gameObject.activeSelf)
                {
                    area.gameObject.SetActive(false);
                }
            }
            yield return new WaitForSeconds(0.1f);
        }
        doOptmize = true;
    }
}
