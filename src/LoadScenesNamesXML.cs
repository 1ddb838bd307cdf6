/*
 * Reads XML/cenas from Resources in Awake into a map from each child's owner_id attribute to its
 * name attribute, taken from the first "data" element. GetSceneName looks a name up by id and
 * returns an empty string, after a log, when the id is unknown.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class LoadScenesNamesXML : MonoBehaviour
{
    TextAsset scenesFile;
    private Dictionary<int, string> scenesNames;

    /// <summary>
    /// Path is relative to a Resources folder and has no extension.
    /// </summary>
    string path = "XML/cenas";

    private void Awake()
    {
        ReadAllXmlData();
    }

    public void ReadAllXmlData()
    {
        scenesFile = Resources.Load(path) as TextAsset;
        //Abre XML e busca todos os elementos com a tag data
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.LoadXml(scenesFile.text);
        XmlNodeList xmlLoadedItems = xmlDocument.GetElementsByTagName("data");
        LoadScenesNames(xmlLoadedItems);
    }

    /// <summary>
    /// Construct the dictionary of scenes names
    /// </summary>
    /// <param name="data"></param>
    void LoadScenesNames(XmlNodeList data)
    {
        // Only the children of the first data element are read.
        XmlNodeList children = data[0].ChildNodes;
        scenesNames = new Dictionary<int, string>();
        foreach (XmlNode child in children)
        {
            if (child.NodeType != XmlNodeType.Comment)
            {
                // Both attributes are required, and a repeated owner_id makes Add throw
                // ArgumentException.
                scenesNames.Add(int.Parse(child.Attributes["owner_id"].Value), child.Attributes["name"].Value);
            }           
        }
    }

    public string GetSceneName(int id)
    {
        if (scenesNames.ContainsKey(id))
        {
            return scenesNames[id];
        }
        Debug.Log("Scene id not found.");
        return string.Empty;
    }
}
