/*
 * Loads the item catalogue from XML/items in Resources during Awake. Each non-comment child of the
 * first "items" element becomes an Item built from its attributes and its names, descriptions,
 * interactions and actions children. An icon sprite is stored under the same id. Once both
 * dictionaries are filled, GameEvents.FinishLoadXmlItems tells listeners that lookups will now
 * succeed.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class LoadItemsXML : MonoBehaviour
{
    /// <summary>
    /// Singleton reference, set in Awake by the first instance.
    /// </summary>
    public static LoadItemsXML instance = null;

    TextAsset itemsFile;
    private Dictionary<int, Item> items;
    [SerializeField] private Dictionary<int, Sprite> itemsSprites;

    string itemsPath = "XML/items";
    private void Awake()
    {
        //Caso a instancia esteja vazia, essa sera preenchida. Caso contrrio, teremos um objeto sendo destruido
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            // Returning here keeps the duplicate from loading again and from raising the finish
            // event a second time.
            return;
        }

        ReadAllXmlData();
    }

    public void ReadAllXmlData()
    {
        items = new Dictionary<int, Item>();
        itemsSprites = new Dictionary<int, Sprite>();
        // Path is relative to a Resources folder and has no extension; a missing asset gives null
        // and the next line's text access fails.
        itemsFile = Resources.Load(itemsPath) as TextAsset;
        //Abre XML e busca todos os elementos com a tag items
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.LoadXml(itemsFile.text);
        XmlNodeList xmlLoadedItems = xmlDocument.GetElementsByTagName("items");
        LoadItems(xmlLoadedItems);
        // Raised only after all items and icons are stored.
        GameEvents.FinishLoadXmlItems();
    }

    /// <summary>
    /// Construct the dictionary of items
    /// </summary>
    /// <param name="xmlItems"></param>
    void LoadItems(XmlNodeList xmlItems)
    {
        XmlNode itemsNode = xmlItems[0];
        XmlNodeList itemsList = itemsNode.ChildNodes;
        foreach (XmlNode itemNode in itemsList)
        {
            if (itemNode.NodeType != XmlNodeType.Comment)
            {
                int id;
                string prefabName = "";
                Dictionary<int, string> names = new Dictionary<int, string>();
                Dictionary<int, string> descriptions = new Dictionary<int, string>();
                bool dropAfterDeath = false;
                // Stays null for items without an actions element.
                XmlNodeList actionsNode = null;
                List<int> interactions = new List<int>();

                // The id, dropAfterDeath and prefabName attributes are required; dropAfterDeath
                // must parse as a bool.
                id = int.Parse(itemNode.Attributes["id"].Value);
                dropAfterDeath = bool.Parse(itemNode.Attributes["dropAfterDeath"].Value);
                prefabName = itemNode.Attributes["prefabName"].Value;

                foreach (XmlNode itemData in itemNode.ChildNodes)
                {
                    if (itemData.Name == "names")
                    {
                        foreach (XmlNode text in itemData.ChildNodes)
                        {
                            // Names and descriptions are keyed by language code; a repeated lang
                            // within one item throws.
                            names.Add(int.Parse(text.Attributes["lang"].Value), text.InnerText);
                        }
                    }else if(itemData.Name == "descriptions")
                    {
                        foreach (XmlNode text in itemData.ChildNodes)
                        {
                            descriptions.Add(int.Parse(text.Attributes["lang"].Value), text.InnerText);
                        }
                    } else if (itemData.Name == "interactions")
                    {
                        foreach (XmlNode text in itemData.ChildNodes)
                        {
                            interactions.Add(int.Parse(text.Attributes["id"].Value));
                        }
                    } else if (itemData.Name == "actions")
                    {
                        // Keeps the children of the actions element; if there are several, the
                        // last one wins.
                        actionsNode = itemData.ChildNodes;
                    }
                }

                Item newItem = new Item(id, prefabName, dropAfterDeath, names, descriptions, actionsNode, interactions);

                // Item ids must be unique, or Add throws ArgumentException.
                items.Add(id, newItem);

                //Add the icon corresponding to the name as the item
                Sprite icon = Resources.Load<Sprite>("Items/ItemsIcons/" + newItem.GetId());
                itemsSprites.Add(newItem.GetId(), icon);
            }
        }
    }

    public Sprite GetItemSprite(int id)
    {
        // Unlike GetItem, an unknown id throws KeyNotFoundException here.
        return itemsSprites[id];
    }

    public Item GetItem(int id)
    {
        if (items.ContainsKey(id))
        {
            return items[id];
        }

        return null;
    }
}
