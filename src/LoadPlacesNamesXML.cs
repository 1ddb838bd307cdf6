/*
 * Loads place data from XML/places in Awake and shows a place's name when
 * GameEvents.OnTriggerPlace fires while this component is enabled. Each place stores names by
 * language code, a save flag and an aridity level. ShowPlaceFound skips places already recorded as
 * found unless asked not to check, then passes the name in the current language and the aridity to
 * EffectsManager. Places flagged save are then recorded as found.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class LoadPlacesNamesXML : MonoBehaviour
{
    public static LoadPlacesNamesXML instance;

    private const string placesXMLPath = "XML/places";
    private Dictionary<int, PlaceData> places;

    public struct PlaceData{
        public Dictionary<int, string> names;
        public bool save;
        public int aridityLevel;
    }

    private void Awake()
    {
        // Assigned on every Awake with no duplicate check, so the last instance to wake is the one
        // referenced.
        instance = this;
        LoadPlaces();
    }

    private void OnEnable()
    {
        GameEvents.OnTriggerPlace += ShowPlaceFound;
    }

    private void OnDisable()
    {
        GameEvents.OnTriggerPlace -= ShowPlaceFound;
    }

    /// <summary>
    /// Shows the place's name and aridity, unless it was already found; places marked save stay found in the save.
    /// </summary>
    private void ShowPlaceFound(int placeId, bool triggerWithoutCheck)
    {
        // With triggerWithoutCheck true, the found status is ignored and the place is shown every
        // time.
        if (!triggerWithoutCheck && SaveLoadManager.GetPlaceFoundStatus(placeId))
            return;

        PlaceData place = GetPlaceById(placeId);
        // The place id must be known and have a name for the current language; otherwise names is
        // null or lacks the key.
        EffectsManager.instance.ShowPlaceFoundUI(place.names[TranslationManager.language], place.aridityLevel);
        if (place.save)
            SaveLoadManager.SetPlaceFoundStatus(placeId);
    }

    public void LoadPlaces()
    {
        TextAsset placesFile = Resources.Load(placesXMLPath) as TextAsset;
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.LoadXml(placesFile.text);

        XmlNodeList xmlPlaces = xmlDocument.GetElementsByTagName("place");
        places = new Dictionary<int, PlaceData>();

        foreach (XmlNode place in xmlPlaces)
        {
            XmlNodeList placeNodes = place.ChildNodes;
            Dictionary<int, string> names = new Dictionary<int, string>();
            bool save = false;
            // Default used when a place has no aridity element. This default is not shifted down
            // like a parsed value.
            int aridityLevel = 1;
            foreach (XmlNode node in placeNodes)
            {
                if(node.NodeType != XmlNodeType.Comment)
                {
                    if(node.Name == "names")
                    {
                        XmlNodeList namesNode = node.ChildNodes;
                        foreach (XmlNode name in namesNode)
                        {
                            names.Add(int.Parse(name.Attributes["lang"].Value), name.InnerText);
                        }
                    }else if(node.Name == "aridity")
                    {
                        // The file value is reduced by one, so an aridity of 3 is stored as 2.
                        aridityLevel = int.Parse(node.InnerText) -1;
                    }else if (node.Name == "save")
                    {
                        // Must parse as a bool; a place without a save element is never recorded
                        // as found.
                        save = bool.Parse(node.InnerText);
                    }
                }
            }
            PlaceData data = new PlaceData();
            data.save = save;
            data.names = names;
            data.aridityLevel = aridityLevel;
            // Each place needs an id attribute, and repeated ids make Add throw.
            places.Add(int.Parse(place.Attributes["id"].Value), data);
        }
    }

    public PlaceData GetPlaceById(int id)
    {
        if (places.ContainsKey(id))
        {
            return places[id];
        }
        Debug.Log("Id de texto não encontrado.");
        // Unknown ids return a default PlaceData with null names.
        return new PlaceData();
    }
}
