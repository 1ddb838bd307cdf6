/*
 * Loads collectable definitions and localized menu texts from an XML resource, and holds each
 * collectable's unlocked flag for the current game. Awake creates the dictionaries and parses the
 * XML. It then takes the flags from the save manager, or for a new game marks every loaded id as
 * locked. The getters return text for the language picked by GetLangKey and the sprites set in the
 * inspector or loaded per collectable, so they only work after Awake. Lookups by an id or language
 * code that the XML lacks throw KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using DG.Tweening;
using UnityEngine.UI;

public class LoadCollectablesXML : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake without any check, so other code reaches whichever instance woke last.
    /// </summary>
    public static LoadCollectablesXML instance;
    /// <summary>
    /// Resources path without a file extension, which is the form Resources.Load expects.
    /// </summary>
    const string collectablesXMLPath = "XML/collectables";
    /// <summary>
    /// Prefix joined to the imgSmall and imgBig attribute values to build each sprite's Resources
    /// path.
    /// </summary>
    const string imagesPath = "CollectablesSprites/";

    // Estado dos colecionáveis
    Dictionary<int, bool> collectablesStatus;

    // Dados dos colecionáveis
    Dictionary<int, Collectable> collectablesData;

    // Textos gerais
    Dictionary<string, string> collectMessages;
    Dictionary<string, string> menuTitles;
    Dictionary<string, string> menuProgresses;
    Dictionary<string, string> menuLockeds;


    public Sprite lockedSprite;
    public Sprite lockedSpriteMouseOver;
    public Sprite lockedSpriteSelected;
    public Sprite lockedSpriteSelectedMouseOver;

    public Sprite unlockedSprite;
    public Sprite unlockedSpriteMouseOver;
    public Sprite unlockedSpriteSelected;
    public Sprite unlockedSpriteSelectedMouseOver;

    /// <summary>
    /// One collectable from the XML: its id, its small and big sprites, and its names and
    /// descriptions keyed by language code.
    /// </summary>
    public struct Collectable
    {
        public int id;
        public Sprite imgSmall;
        public Sprite imgBig;

        public Dictionary<string, string> descs;
        public Dictionary<string, string> names;
    }

    void Awake()
    {
        instance = this;

        // Carrega os colecionáveis
        collectablesData = new Dictionary<int, Collectable>();
        collectMessages = new Dictionary<string, string>();
        menuTitles = new Dictionary<string, string>();
        menuProgresses = new Dictionary<string, string>();
        menuLockeds = new Dictionary<string, string>();

        // Must run before the save branch, because the default flags are built from
        // collectablesData.
        LoadCollectables();

        // Salva Game - Carrega o estado dos colecionáveis
        if (!LoadCollectableSave())
        {
            // Default Data
            collectablesStatus = new Dictionary<int, bool>();

            // Each id found in the XML starts locked, which gives exactly one flag per loaded
            // collectable.
            foreach (KeyValuePair<int, Collectable> entry in collectablesData)
            {
                Collectable collectableData = entry.Value;
                collectablesStatus.Add(collectableData.id, false);
            }
        }
    }

    #region GETTERS
    /// <summary>
    /// Returns the stored dictionary itself, so a caller that edits it changes the live state.
    /// </summary>
    public Dictionary<int, bool> GetCollectableStatus()
    {
        return collectablesStatus;
    }

    public string GetLockedNameTranslated()
    {
        return menuLockeds[GetLangKey()];
    }

    public string GetTitleNameTranslated()
    {
        return menuTitles[GetLangKey()];
    }
    public string GetNotifierTitleNameTranslated()
    {
        return collectMessages[GetLangKey()];
    }

    public string GetProgressNameTranslated()
    {
        Debug.Log("Getting translated progress names");
        return menuProgresses[GetLangKey()];
    }

    /// <summary>
    /// Maps TranslationManager.language 1, 2 and 3 to "pt", "en" and "es". Any other value, 0
    /// included, falls back to "pt". The resulting code must appear as a lang attribute in the XML,
    /// or the translated getters throw.
    /// </summary>
    string GetLangKey()
    {
        string langKey = "pt";

        switch (TranslationManager.language)
        {
            case 1: langKey = "pt"; break;
            case 2: langKey = "en"; break;
            case 3: langKey = "es"; break;
        }
        return langKey;
    }

    public Sprite GetLockedSprite()
    {
        return lockedSprite;
    }

    public Sprite GetLockedSpriteMouseOver()
    {
        return lockedSpriteMouseOver;
    }


    public Sprite GetLockedSpriteSelected()
    {
        return lockedSpriteSelected;
    }

    public Sprite GetLockedSpriteSelectedMouseOver()
    {
        return lockedSpriteSelectedMouseOver;
    }

    /// <summary>
    /// For example, id 3 with language 2 reads collectablesData[3].names["en"].
    /// </summary>
    public string GetUnlockedNameTranslated(int id)
    {
        return collectablesData[id].names[GetLangKey()];
    }

    public Sprite GetUnlockedSpriteBG()
    {
        return unlockedSprite;
    }

    public Sprite GetUnlockedSpriteMouseOver()
    {
        return unlockedSpriteMouseOver;
    }


    public Sprite GetUnlockedSpriteSelected()
    {
        return unlockedSpriteSelected;
    }

    public Sprite GetUnlockedSpriteSelectedMouseOver()
    {
        return unlockedSpriteSelectedMouseOver;

    }

    public Sprite GetUnlockedSprite(int id)
    {
        return collectablesData[id].imgSmall;
    }

    public string GetDetailedDescriptionTranslated(int id)
    {
        return collectablesData[id].descs[GetLangKey()];
    }

    public Sprite GetDetailedImage(int id)
    {
        return collectablesData[id].imgBig;
    }


    #endregion

    /// <summary>
    /// Returns false for a new game so that Awake builds default flags. Otherwise it adopts the
    /// saved dictionary as it is.
    /// </summary>
    bool LoadCollectableSave()
    {
        if (SaveLoadManager.IsCurrentGameNew())
        {
            return false;
        }
        else
        {
            collectablesStatus = SaveLoadManager.GetCollectablesStatus();
            return true;
        }
    }

    /// <summary>
    /// Each of the four text sections reads only the first element with its tag. It adds one entry
    /// per non-comment child, keyed by that child's lang attribute. A repeated lang inside one
    /// section throws from Dictionary.Add.
    /// </summary>
    void LoadCollectables()
    {
        // Carrega Documento XML
        TextAsset textAsset = Resources.Load(collectablesXMLPath) as TextAsset;
        XmlDocument xml = new XmlDocument();
        // A null XmlResolver stops the parser from fetching external DTDs or entities while it
        // loads the text.
        xml.XmlResolver = null;
        xml.LoadXml(textAsset.text);   // Já lê o descritor XML automaticamente

        // Carrega mensagens gerais
        XmlNodeList messagesNodes = xml.GetElementsByTagName("collectMessage");
        XmlNode messagesNode = messagesNodes[0];
        XmlNodeList messageList = messagesNode.ChildNodes;

        foreach (XmlNode item in messageList)
        {
            // Limpa os comentários
            if (item.NodeType == XmlNodeType.Comment)
                continue;

            // Lê cada idioma
            collectMessages.Add(item.Attributes["lang"].Value, item.InnerText);
        }

        XmlNodeList titlesNodes = xml.GetElementsByTagName("menuTitles");
        XmlNode titleNode = titlesNodes[0];

        XmlNodeList titleList = titleNode.ChildNodes;

        foreach (XmlNode item in titleList)
        {
            // Limpa os comentários
            if (item.NodeType == XmlNodeType.Comment)
                continue;

            // Lê cada idioma
            menuTitles.Add(item.Attributes["lang"].Value, item.InnerText);
        }

        XmlNodeList lockedsNodes = xml.GetElementsByTagName("menuLockeds");
        XmlNode lockedNode = lockedsNodes[0];

        XmlNodeList lockedList = lockedNode.ChildNodes;

        foreach (XmlNode item in lockedList)
        {
            // Limpa os comentários
            if (item.NodeType == XmlNodeType.Comment)
                continue;


            // Lê cada idioma
            menuLockeds.Add(item.Attributes["lang"].Value, item.InnerText);
        }


        XmlNodeList progressesNodes = xml.GetElementsByTagName("menuProgresses");
        XmlNode progressNode = progressesNodes[0];

        XmlNodeList progressList = progressNode.ChildNodes;

        foreach (XmlNode item in progressList)
        {
            // Limpa os comentários
            if (item.NodeType == XmlNodeType.Comment)
                continue;

            // Lê cada idioma
            menuProgresses.Add(item.Attributes["lang"].Value, item.InnerText);
        }

        // Carrega cada colecionável
        XmlNodeList collectablesNodes = xml.GetElementsByTagName("collectables");
        XmlNode collectablesNode = collectablesNodes[0];
        XmlNodeList collectablesList = collectablesNode.ChildNodes;

        foreach (XmlNode item in collectablesList)
        {
            // Limpa os comentários
            if (item.NodeType == XmlNodeType.Comment)
                continue;

            // Carrega cada dado do colecionável
            Collectable collectable;
            collectable = new Collectable();

            collectable.descs = new Dictionary<string, string>();
            collectable.names = new Dictionary<string, string>();

            // int.Parse throws on a non-numeric id. A repeated id throws later, when it is added
            // to collectablesData.
            collectable.id = int.Parse(item.Attributes["id"].Value);

            // Resources.Load returns null when no sprite exists at the path, so the collectable
            // keeps a null image instead of failing here.
            collectable.imgSmall = Resources.Load<Sprite>(imagesPath + item.Attributes["imgSmall"].InnerText);
            collectable.imgBig = Resources.Load<Sprite>(imagesPath + item.Attributes["imgBig"].InnerText);

            XmlNodeList childNodes = item.ChildNodes;

            // Only children named names or descs are read; any other element is ignored.
            foreach (XmlNode child in item.ChildNodes)
            {
                // Limpa os comentários
                if (child.NodeType == XmlNodeType.Comment)
                    continue;

                if (child.Name == "names")
                {
                    // Unlike the outer loops, this one has no comment check, so every child here
                    // is read for its lang attribute.
                    foreach (XmlNode title in child.ChildNodes)
                    {
                        collectable.names.Add(title.Attributes["lang"].Value, title.InnerText);
                    }
                }

                else if (child.Name == "descs")
                {
                    foreach (XmlNode desc in child.ChildNodes)
                    {
                        collectable.descs.Add(desc.Attributes["lang"].Value, desc.InnerText);
                    }
                }
            }

            // Salva os dados no treco
            collectablesData.Add(collectable.id, collectable);
        }
    }

}
