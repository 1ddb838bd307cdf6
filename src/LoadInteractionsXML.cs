/*
 * Loads feedback and observation phrases from two XML assets in Start. Each element is stored by
 * its id attribute and then by the lang attribute of each child, keeping that child's own child
 * nodes as the alternative phrases. The getters pick the phrase list for
 * TranslationManager.language and return one entry at random, or an empty string when the id is
 * unknown.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class LoadInteractionsXML : MonoBehaviour
{
    public static LoadInteractionsXML instance = null;

    public TextAsset interactionsFile;
    public TextAsset observationsFile;

    /// <summary>
    /// Outer key is the element's id, inner key a language code; the value holds the candidate
    /// phrase nodes.
    /// </summary>
    private Dictionary<int, Dictionary<int, XmlNodeList>> feedbacks;
    private Dictionary<int, Dictionary<int, XmlNodeList>> observations;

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

    public void ReadAllXmlData()
    {
        //Abre XML e busca todos os elementos com a tag feedback
        XmlDocument xmlDocument = new XmlDocument();
        // Both assets must be assigned, because their text is read without a null check.
        xmlDocument.LoadXml(interactionsFile.text);
        // GetElementsByTagName finds feedback elements at any depth in the document.
        XmlNodeList xmlLoadedFeedbacks = xmlDocument.GetElementsByTagName("feedback");
        LoadFeedbacks(xmlLoadedFeedbacks);

        //Abre XML e busca todos os elementos com a tag observation
        XmlDocument xmlDocument2 = new XmlDocument();
        xmlDocument2.LoadXml(observationsFile.text);
        XmlNodeList xmlLoadedObservations = xmlDocument2.GetElementsByTagName("observation");
        LoadObservations(xmlLoadedObservations);
    }

    void LoadFeedbacks(XmlNodeList feedbacksNodes)
    {
        feedbacks = new Dictionary<int, Dictionary<int, XmlNodeList>>();
        foreach (XmlNode feedbackNode in feedbacksNodes)
        {
            if (feedbackNode.NodeType != XmlNodeType.Comment)
            {
                Dictionary<int, XmlNodeList> feedbackPhrases = new Dictionary<int, XmlNodeList>();
                foreach (XmlNode textPhrases in feedbackNode.ChildNodes)
                {
                    if (textPhrases.NodeType != XmlNodeType.Comment)
                    {
                        // Every non-comment child needs a lang attribute, and a repeated language
                        // within one element makes Add throw.
                        feedbackPhrases.Add(int.Parse(textPhrases.Attributes["lang"].Value), textPhrases.ChildNodes);
                    }
                }
                // Feedback ids must be unique, or Add throws ArgumentException.
                feedbacks.Add(int.Parse(feedbackNode.Attributes["id"].Value), feedbackPhrases);
            }
        }
    }

    void LoadObservations(XmlNodeList observationsNodes)
    {
        observations = new Dictionary<int, Dictionary<int, XmlNodeList>>();
        foreach (XmlNode observationNode in observationsNodes)
        {
            if (observationNode.NodeType != XmlNodeType.Comment)
            {
                Dictionary<int, XmlNodeList> observationPhrases = new Dictionary<int, XmlNodeList>();
                foreach (XmlNode textPhrases in observationNode.ChildNodes)
                {
                    if (textPhrases.NodeType != XmlNodeType.Comment)
                    {
                        observationPhrases.Add(int.Parse(textPhrases.Attributes["lang"].Value), textPhrases.ChildNodes);
                    }
                }
                observations.Add(int.Parse(observationNode.Attributes["id"].Value), observationPhrases);
            }
        }
    }

    public string GetTranslatedFeedback(int id)
    {
        if (feedbacks.ContainsKey(id))
        {
            // If the id exists but has no entry for the current language, the indexer throws
            // KeyNotFoundException instead of returning an empty string.
            XmlNodeList texts = feedbacks[id][TranslationManager.language];
            string text = PickRandomPhrase(texts);
            return text;
        }
        else
        {
            Debug.Log("Id de feedback não encontrado.");
        }

        return string.Empty;
    }

    public string GetTranslatedObservation(int id)
    {
        if (observations.ContainsKey(id))
        {
            // Uses the same language lookup as feedbacks, so a missing language throws here too.
            XmlNodeList texts = observations[id][TranslationManager.language];
            string text = PickRandomPhrase(texts);
            Debug.Log(text);
            return text;
        }
        else
        {
            Debug.Log("Id de feedback não encontrado.");
        }

        return string.Empty;
    }

    private string PickRandomPhrase(XmlNodeList phrases)
    {
        // Random.Range with int bounds excludes the maximum: three phrases give index 0, 1 or 2.
        // The list needs at least one phrase.
        return phrases[UnityEngine.Random.Range(0, phrases.Count)].InnerText;
    }
}
