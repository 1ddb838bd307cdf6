/*
 * Loads UI strings from an XML text asset into a table keyed first by text id and then by language
 * id, and returns the string for the current TranslationManager.language.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System.Xml;


public class LoadUITexts : MonoBehaviour
{
    // Ids of the UI texts named by the settings screen and the save slots.
    public enum index
    {
        SETTINGS_TITLE = 34,
        NOPE = 48,
        YES = 49,
        RETURN_TO_PAUSE = 73,
        CONTROLS = 120,
        GRAPHICS = 121,
        SOUNDS = 122,
        TRANSLATION = 123,
        SAVE_SETTING = 124,
        SET_DEFAULTS = 125,
        SWAP = 126,
        CONFIRM_SET_DEFAULT = 127,
        SLOT_DELETE_SAVE = 128
    }

    public TextAsset file;
    private Dictionary<int, Dictionary<int, string>> uiTexts;


    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        ReadAllXmlData();
    }



    /// <summary>
    /// Collects text elements at any depth. Each needs an id, and each of its non-comment children
    /// holds one language's string under its own id attribute.
    /// </summary>
    public void ReadAllXmlData()
    {

        XmlDocument xmldoc = new XmlDocument();
        xmldoc.LoadXml(file.text);

        XmlNodeList textsNodes = xmldoc.GetElementsByTagName("text");

        LoadTexts(textsNodes);
    }

    private void LoadTexts(XmlNodeList textsNodes)
    {
        uiTexts = new Dictionary< int, Dictionary<int, string> >();
        foreach (XmlNode text in textsNodes)
        {
            if (text.NodeType != XmlNodeType.Comment)
            {

                Dictionary<int, string> textByLanguages = new Dictionary<int, string>();
                foreach (XmlNode textInfo in text.ChildNodes)
                {
                    if (textInfo.NodeType != XmlNodeType.Comment)
                    {
                        textByLanguages.Add(int.Parse(textInfo.Attributes["id"].Value), textInfo.InnerText);
                    }
                }
                // A repeated text id, or a repeated language id within one text, makes
                // Dictionary.Add throw.
                uiTexts.Add(int.Parse(text.Attributes["id"].Value), textByLanguages);
            }
        }
    }

    public static LoadUITexts instance = null;

    /// <summary>
    /// Example: id 49 (index.YES) with language 1 returns the inner text of that text's child whose
    /// id is 1. An unknown text id logs and returns an empty string, but a known text that lacks
    /// the current language throws KeyNotFoundException.
    /// </summary>
    public string GetTranslatedText(int id)
    {
        if (uiTexts.ContainsKey(id))
        {
            return uiTexts[id][TranslationManager.language];
        }
        else
        {
            Debug.Log("Id de texto não encontrado.");
        }
        return string.Empty;
    }
}
