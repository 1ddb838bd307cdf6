/*
 * Loads per-area spawn settings from the Resources asset XML/spawnData into lookup tables keyed by
 * area id. Start makes the first component the shared instance and calls AreasManager.Init. It
 * then parses the file, adding each area's asset quantities to AreasManager's totals, and finally
 * calls AreasManager.StartCreation, so the totals are complete before creation begins. The getters
 * return defaults for unknown area ids.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using System.Xml;
using UnityEngine.UI;



public class LoadSpawnXML : MonoBehaviour {
    
      
    private TextAsset spawnFile;
    private Dictionary<int, int> areasSpawnTimes;
    private Dictionary<int, float> areasSpawnRanges;

    /// <summary>
    /// Resources path, without extension, of the spawn text asset.
    /// </summary>
    private string spawnPath = "XML/spawnData";

    /// <summary>
    /// Maps an area id to the asset types and quantities spawned in that area.
    /// </summary>
    public Dictionary<int, SpawnList> spawnLists;

    public void ForcedSave()
    {
        // Saves with the current prayed flag read from SaveLoadManager.
        SaveLoadManager.Save(SaveLoadManager.GetHasPrayed());
    }


    void Awake()
    {

    }







    public static LoadSpawnXML instance = null;
    /// <summary>
    /// A duplicate returns right after being destroyed, so only the shared instance initialises
    /// AreasManager and loads data.
    /// </summary>
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        AreasManager.instance.Init();
        ReadAllXmlData();
        AreasManager.instance.StartCreation();

    }



    public void ReadAllXmlData()
    {

        spawnFile = Resources.Load(spawnPath) as TextAsset;

        XmlDocument xmldoc = new XmlDocument();
        xmldoc.LoadXml(spawnFile.text);

        // Only the first spawnData element is used, and its children are the areas.
        XmlNodeList areasNodes = xmldoc.GetElementsByTagName("spawnData");

        LoadSpawnData(areasNodes);
    }

    [System.Serializable]
    public struct SpawnList
    {
        public Dictionary<AreasManager.PossibleAssets, int> spawnList;
    }



    private void LoadSpawnData(XmlNodeList areas)
    {
        XmlNode root = areas[0];
        XmlNodeList childs = root.ChildNodes;
        spawnLists = new Dictionary<int, SpawnList>();
        areasSpawnTimes = new Dictionary<int, int>();
        areasSpawnRanges = new Dictionary<int, float>();

        // Each non-comment child is an area with id, spawnTimeInSeconds and spawnRangeInUnities
        // attributes. Its children are assets with an integer quantity and a type that must match
        // a PossibleAssets name.
        foreach (XmlNode areaInfo in childs)
        {
            if (areaInfo.NodeType == XmlNodeType.Comment)
            {
                continue;
            }

            Dictionary<AreasManager.PossibleAssets, int> l = new Dictionary<AreasManager.PossibleAssets, int>();

            if (areaInfo.NodeType != XmlNodeType.Comment)
            { //Ignora o comentário no topo do xml.
                XmlNodeList assetInArea = areaInfo.ChildNodes;
                foreach (XmlNode areaAssetInfo in assetInArea)
                {
                    AreasManager.PossibleAssets type = (AreasManager.PossibleAssets)Enum.Parse(typeof(AreasManager.PossibleAssets), areaAssetInfo.Attributes["type"].Value);
                    int quantity = int.Parse(areaAssetInfo.Attributes["quantity"].Value);
                    // A repeated type within one area, or a repeated area id below, makes
                    // Dictionary.Add throw.
                    l.Add(type, quantity);
                    AreasManager.instance.AddToTotalAssets(type, quantity);
                }
            }

            SpawnList sl = new SpawnList();
            sl.spawnList = l;
            spawnLists.Add(int.Parse(areaInfo.Attributes["id"].Value), sl);
            areasSpawnTimes.Add(int.Parse(areaInfo.Attributes["id"].Value), int.Parse(areaInfo.Attributes["spawnTimeInSeconds"].Value) );
            // The range is parsed with the invariant culture, so "2.5" reads the same on any
            // locale.
            areasSpawnRanges.Add(int.Parse(areaInfo.Attributes["id"].Value), float.Parse(areaInfo.Attributes["spawnRangeInUnities"].Value, CultureInfo.InvariantCulture) );
        }
    }

    /// <summary>
    /// Returns 0 for an unknown area.
    /// </summary>
    public int GetAreSpawnTimeInSeconds(int areaId)
    {
        return (areasSpawnTimes.ContainsKey(areaId)) ? areasSpawnTimes[areaId] : 0;
    }

    public float GetAreSpawnRageInUnities(int areaId)
    {
        return (areasSpawnRanges.ContainsKey(areaId)) ? areasSpawnRanges[areaId] : 0f;
    }

    /// <summary>
    /// For an unknown id this returns a default SpawnList whose spawnList is null, so callers must
    /// check for that.
    /// </summary>
    public SpawnList GetSpawnList(int id)
    {
        if(spawnLists.ContainsKey(id))
        {
            return spawnLists[id];
        }
        return new SpawnList();
    }
}
