/*
 * Loads the poem's lines in Portuguese, English and Spanish from an XML asset and reveals them one
 * at a time in fixed Text slots, fading the panel and each line in with DOTween. The poem counts
 * as complete once every slot is active and enabled. Slots and loaded phrases share indices, so
 * the phrase order in the XML has to match the slot order.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class LastQuestPoemUI : MonoBehaviour {
    [SerializeField]
    private TextAsset poemXML;

    [SerializeField]
    private List<Phrase> phrasesValues;
    [SerializeField]
    private Text[] phrases;
    [SerializeField]
    private GameObject panel;
    private CanvasGroup panelCanvasGroup;

    public static LastQuestPoemUI Instance = null;

    public bool IsComplete;

    [System.Serializable]
    public struct Phrase
    {
        public List<string> values;
        public Phrase(string pt, string en, string es)
        {
            values = new List<string>();
            values.Add(pt);
            values.Add(en);
            values.Add(es);
        }
    }

    public int testId;

    void Awake(){
        Instance = this;
        phrasesValues = new List<Phrase>();
        LoadPoem();
    }

    void Start() {
        if (Instance == null)
            Instance = this;
        else if (Instance != this) {
            Destroy(gameObject);
        }
        // EnablePhrase fades this group, so it must not run before Start has cached it.
        panelCanvasGroup = panel.GetComponent<CanvasGroup>();
    }

    public static bool PoemIsComplete() {
        // Text.IsActive is true only for an enabled component on an active object; an empty slot
        // array counts as complete.
        foreach (Text text in Instance.phrases) {
            if (!text.IsActive()) {
                return false;
            }
        }
        return true;
    }

    void LoadPoem() {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(poemXML.text);

        // Each child of a phrases element is one phrase; its pt, en and es children fill the
        // translations, a missing one stays empty and other tags are ignored.
        XmlNodeList items = xmlDoc.GetElementsByTagName("phrases");
        foreach (XmlNode item in items){
            foreach (XmlNode element in item.ChildNodes) {
                string pt = "", en = "", es = "";
                foreach (XmlNode itemTranslation in element) {
                    string valueToAdd = itemTranslation.InnerText.ToString();
                    if (itemTranslation.Name == "pt")
                        pt = valueToAdd;
                    else if (itemTranslation.Name == "en")
                        en = valueToAdd;
                    else if (itemTranslation.Name == "es")
                        es = valueToAdd;
                }
                Phrase phraseToAdd = new Phrase(pt, en, es);
                phrasesValues.Add(phraseToAdd);
            }
        }
    }

    public void EnablePhraseTest() {
        EnablePhrase(testId);
    }

    public static void EnablePhrase(int i, bool animate = true) {
        // Rejects indices past the slot count, e.g. i = 4 with 4 slots.
        if (Instance.phrases.Length < i + 1) {
            Debug.Log("ID OUT OF PHRASES LENGTH");
            return;
        }
        if (!Instance.panel.activeSelf)
            Instance.panel.SetActive(true);
        
        if (Instance.panelCanvasGroup.alpha == 0)
            Instance.panelCanvasGroup.DOFade(1, 1f);
        // With animate false the tweens have zero length, so the values apply at once.
        Instance.panelCanvasGroup.DOFade(1, (animate) ? 1 : 0);
        Instance.phrases[i].text = Instance.phrasesValues[i].values[TranslationManager.language - 1];
        Instance.phrases[i].enabled = true;
        Instance.phrases[i].DOFade(1, (animate) ? 2 : 0);
        // Recomputed after each reveal so IsComplete includes the slot just enabled.
        Instance.IsComplete = PoemIsComplete();
    }
}
