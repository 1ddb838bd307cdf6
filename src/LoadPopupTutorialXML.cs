/*
 * Loads tutorial popup texts in Start and returns the variant suited to the input device. Each
 * popup id maps to a two-slot array of language-keyed texts: slot 0 comes from "texts" and slot 1
 * from "texts_keyboard". GetTranslatedPopup picks slot 0 when a joystick is present and slot 1
 * otherwise, falling back to slot 0 when the popup has no keyboard texts.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class LoadPopupTutorialXML : MonoBehaviour
{
    public static LoadPopupTutorialXML instance = null;
    
    public TextAsset popupsXML;    
    /// <summary>
    /// Key is the popup id; each value has two slots, either of which may be null.
    /// </summary>
    private Dictionary<int, Dictionary<int, string>[]> popups;

    private void Start()
    {
        //Caso a instancia esteja vazia, essa sera preenchida. Caso contrrio, teremos um objeto sendo destruido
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
    
    private void ReadAllXmlData()
    {
        //Abre XML e busca todos os elementos com a tag popup
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.LoadXml(popupsXML.text);
        XmlNodeList xmlLoadedPopup = xmlDocument.GetElementsByTagName("popup");
        LoadPopups(xmlLoadedPopup);
    }

    private void LoadPopups(XmlNodeList popupsNodes)
    {
        popups = new Dictionary<int, Dictionary<int, string>[]>();
        foreach (XmlNode popup in popupsNodes)
        {
            Dictionary<int, string> texts;
            // A slot stays null when the popup lacks the matching element.
            Dictionary<int, string>[] textKeys = new Dictionary<int, string>[2];
            // Enumerating an XmlNode walks its child nodes.
            foreach (XmlNode text in popup)
            {
                if (text.Name == "texts")
                {
                    texts = new Dictionary<int, string>();
                    foreach (XmlNode textsNode in text.ChildNodes)
                    {
                        texts.Add(int.Parse(textsNode.Attributes["lang"].Value), textsNode.InnerText);
                    }
                    textKeys[0] = texts;
                }else if (text.Name == "texts_keyboard" && text.ChildNodes.Count > 0)
                {
                    texts = new Dictionary<int, string>();
                    foreach (XmlNode textsNode in text.ChildNodes)
                    {
                        texts.Add(int.Parse(textsNode.Attributes["lang"].Value), textsNode.InnerText);
                    }
                    textKeys[1] = texts;
                }
            }
            
            // Popup ids must be unique, or Add throws ArgumentException.
            popups.Add(int.Parse(popup.Attributes["id"].Value), textKeys);
        }
    }

    public string GetTranslatedPopup(int popupId, int language)
    {
        if (popups.ContainsKey(popupId))
        {
            // Without a joystick this is 1: keyboard texts are used when present, otherwise the
            // fallback below.
            int textTypeVR = InputController.HasJoystick() ? 0 : 1;

            if (popups[popupId][textTypeVR] != null)
            {
                if (popups[popupId][textTypeVR].ContainsKey(language))
                {
                    return popups[popupId][textTypeVR][language];
                }
                else
                {
                    Debug.Log("POPUP LANGUAGE " + language + " NOT FOUND");
                    return string.Empty;
                }
            }
            else
            {
                Debug.Log("TEXTS TYPE " + textTypeVR + " NOT FOUND");

                // The fallback assumes slot 0 exists; a popup with no texts element would fail
                // here.
                if (popups[popupId][0].ContainsKey(language))
                {
                    return popups[popupId][0][language];
                }
                else
                {
                    Debug.Log("POPUP LANGUAGE " + language + " NOT FOUND");
                    return string.Empty;
                }
            }
        }
        else
        {
            Debug.Log("POPUP ID " + popupId + " NOT FOUND.");
            return string.Empty;
        }
    }
}
