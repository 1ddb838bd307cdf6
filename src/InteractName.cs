/*
 * Loads per-language display names for interactable ids from an XML resource once, then shows the
 * name for an id on a plate that fades in and out. The first instance builds a map from id to
 * language to name. ShowName reads the current TranslationManager language, sizes the plate and
 * fades it in. Hide ends the showing state, while TemporaryHide and ShowAgain fade the plate out
 * and back without clearing it.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InteractName : MonoBehaviour
{
    public static InteractName instance = null;
    public CanvasGroup group;
    public RectTransform plate;
    public Text nameText;
    Dictionary<int, Dictionary<int, string>> translatedNames = null;

    string interactNamesPath = "XML/interactNames";
    bool isShowing = false;
    public float appearTime = 0.5f;

    private void Awake()
    {
        // A later instance leaves instance untouched, and its own map stays null.
        if (instance == null)
        {
            instance = this;
            translatedNames = new Dictionary<int, Dictionary<int, string>>();
            LoadXMLInteractNames();
        }
    }

    private void LoadXMLInteractNames()
    {
        TextAsset textAsset = Resources.Load(interactNamesPath) as TextAsset;//load XML file
        XmlDocument xmlDocument = new XmlDocument();
        // With no resolver, external resources referenced by the XML are not fetched.
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(textAsset.text);

        XmlNodeList interactNamesList = xmlDocument.GetElementsByTagName("interactNamesList");
        LoadInteractNamesData(interactNamesList);
    }

    private void LoadInteractNamesData(XmlNodeList interactNamesList)
    {
        // Only the first interactNamesList element is read. Each non-comment child needs an id
        // attribute, and each grandchild needs lang and value attributes. A repeated id, or a
        // repeated lang within one id, makes Add throw.
        XmlNode interactNamesInfo = interactNamesList[0];
        XmlNodeList interactNamesContent = interactNamesInfo.ChildNodes;//get children by content
        for(int i = 0; i < interactNamesContent.Count; i++)//list all the interactNames list elements
        {
            if(interactNamesContent[i].NodeType != XmlNodeType.Comment)//check is is not a comment in xml
            {
                int  id = int.Parse(interactNamesContent[i].Attributes["id"].Value);
                Dictionary<int, string> langRef = new Dictionary<int, string>();
                XmlNodeList _namesContent = interactNamesContent[i].ChildNodes;
                
                for (int j = 0; j < _namesContent.Count; j++) //list all the lang elements
                {
                    if (_namesContent[j].NodeType != XmlNodeType.Comment)//check is is not a comment in xml
                    {
                        langRef.Add(int.Parse(_namesContent[j].Attributes["lang"].Value), _namesContent[j].Attributes["value"].Value);
                    }
                }
                translatedNames.Add( id, langRef );
            }
        }

    }

    public void ShowName(int id)
    {
        if (translatedNames.ContainsKey(id))
        {
            Dictionary<int, string> langDictionary = translatedNames[id];
            // An unknown id is ignored, but a known id that lacks the current language throws
            // KeyNotFoundException.
            string translatedName = langDictionary[TranslationManager.language];

            // An empty name leaves the plate as it was.
            if (translatedName != string.Empty)
            {
                nameText.text = translatedName;
                group.alpha = 0f;
                // Alpha starts at 0, so every show fades in from transparent; the plate is 40
                // units wider than the text, e.g. 120 becomes 160.
                plate.sizeDelta = new Vector2(nameText.preferredWidth + 40f, plate.sizeDelta.y);
                group.DOKill();
                group.DOFade(1, appearTime);
                isShowing = true;
            }
        }
    }

    public void Hide()
    {
        if (isShowing)
        {
            group.DOKill();
            group.DOFade(0, appearTime);
            isShowing = false;
        }
    }

    public void TemporaryHide()
    {
        group.DOKill();
        // isShowing stays set so that ShowAgain can bring the plate back; when the plate is
        // already transparent, only the running tween is stopped.
        if (group.alpha > 0)
            group.DOFade(0f, appearTime);
    }

    public void ShowAgain()
    {
        if (isShowing)
        {
            group.DOKill();
            group.DOFade(1f, appearTime);
        }
    }
}
