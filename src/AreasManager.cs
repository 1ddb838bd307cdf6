/*
 * Builds each area's collectables from the XML spawn lists. In a new game it picks a spawn point
 * per asset with no repeats inside an area, and in a loaded game it reads the saved point back. It
 * then signals the end of creation through GameEvents.EndCreateAssets. Init must run before
 * AddToTotalAssets, and the running totals are read only by the debug log.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

// Creates the collectables of each area that LoadSpawnXML lists (type and quantity per area) at
// the area's spawn points: random free points in a new game, the saved points in a loaded one.
// Each asset is named "<type>_<area>_<n>" before it wakes, so its saved state is found by name.
public class AreasManager : MonoBehaviour
{
    // The XML's asset types.
    public enum PossibleAssets
    {
        Milho, PeFeijao, Mandioca, Jerimum, Mandacaru, CoroaDeFrade, PeVagem, JoaoBarro, StonePile
    }

    [Serializable]
    public class Area
    {
        public int id;
        public Transform[] spawnPoints;
    }

    [Serializable]
    public class AssetPrefab
    {
        public PossibleAssets type;
        public GameObject prefab;
    }

    public static AreasManager instance;

    public bool showDebug;
    public Area[] areas;
    public AssetPrefab[] prefabs;

    /// <summary>
    /// Summed quantity per asset type. It stays null until Init runs, so AddToTotalAssets and the
    /// debug log both need Init first.
    /// </summary>
    private Dictionary<PossibleAssets, int> totalAssets;

    void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        totalAssets = new Dictionary<PossibleAssets, int>();
    }

    public void AddToTotalAssets(PossibleAssets type, int quantity)
    {
        // A type not yet present leaves total at 0, so the first call stores just quantity: adding
        // 3 and then 2 Milho gives 5.
        totalAssets.TryGetValue(type, out int total);
        totalAssets[type] = total + quantity;
    }

    public void StartCreation()
    {
        foreach (KeyValuePair<int, LoadSpawnXML.SpawnList> areaList in LoadSpawnXML.instance.spawnLists)
        {
            // Every area id in the spawn lists must match an Area in areas, since Array.Find gives
            // null otherwise.
            Area area = Array.Find(areas, a => a.id == areaList.Key);
            // Indexes of this area's spawn points not yet taken. The list is shared by all asset
            // types of the area, so the area's total quantity must not exceed its spawn point
            // count.
            List<int> freePoints = new List<int>();
            for (int i = 0; i < area.spawnPoints.Length; i++)
            {
                freePoints.Add(i);
            }

            foreach (KeyValuePair<PossibleAssets, int> asset in areaList.Value.spawnList)
            {
                GameObject prefab = Array.Find(prefabs, p => p.type == asset.Key).prefab;
                for (int i = 0; i < asset.Value; i++)
                {
                    // Numbering restarts at 0 for each type and area, so the third Milho of area 2
                    // is Milho_2_2. The save keys the spawn point by this name.
                    string assetName = asset.Key + "_" + area.id + "_" + i;
                    int point;
                    if (SaveLoadManager.IsCurrentGameNew())
                    {
                        // The int overload of Random.Range excludes the upper bound, so any
                        // remaining index can be picked. Removing it by value keeps it from being
                        // reused.
                        point = freePoints[Random.Range(0, freePoints.Count)];
                        freePoints.Remove(point);
                        SaveLoadManager.SetCollectableSpawnData(assetName, point);
                    }
                    else
                    {
                        point = SaveLoadManager.GetCollectableSpawnSpotID(assetName);
                    }

                    // Cloning an inactive prefab gives an inactive copy, so the copy's Awake runs
                    // only when it is activated below, after the name is set. The prefab itself is
                    // then switched back on.
                    prefab.SetActive(false);
                    GameObject created = Instantiate(prefab, area.spawnPoints[point]);
                    prefab.SetActive(true);
                    created.name = assetName;
                    created.SetActive(true);
                }
            }
        }

        if (showDebug)
        {
            foreach (KeyValuePair<PossibleAssets, int> total in totalAssets)
            {
                Debug.Log("assets created: " + total.Key + " " + total.Value);
            }
        }

        // Raised once, after all areas are built, whether or not debug output is on.
        GameEvents.EndCreateAssets();
    }
}
