/*
 * Builds the help screen data from one XML asset in Awake, reading the children of the first
 * "data" element. Each "question" child becomes a HelpData with titles, answers and an optional
 * image, keyed by its position. The non-comment children of a "buttons" element become lists of
 * button layout values, which are handed to ButtonsXMLData in one SetButtons call at the end.
 * Callers read the questions through GetHelpQuestions or GetQuestion.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class LoadHelpTexts : MonoBehaviour
{
    /// <summary>
    /// Singleton reference, set in Awake by the first instance; later copies destroy their
    /// GameObject.
    /// </summary>
    public static LoadHelpTexts instance = null;

    [SerializeField]
    private TextAsset helpFile;

    public struct HelpData
    {
        public Sprite image;
        public List<string> titles;
        public List<string> answers;
    }

    /// <summary>
    /// Keys are zero-based positions among question elements, not values taken from the file.
    /// </summary>
    private Dictionary<int, HelpData> helpQuestions;

    private const string PATH_IMAGES = "HelpImages/";

    [SerializeField]
    private ButtonsXMLData buttonsData;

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
        }

        // Loading runs in Awake, so the data is ready before any Start method reads it.
        ReadAllXmlData();
    }

    public void ReadAllXmlData()
    {
        //Abre XML e busca todos os elementos com a tag data
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.LoadXml(helpFile.text);
        XmlNodeList xmlLoadedVariables = xmlDocument.GetElementsByTagName("data");
        LoadHelp(xmlLoadedVariables);
    }

    /// <summary>
    /// Construct the dictionary of questions and answers
    /// </summary>
    /// <param name="xmlHelp"></param>
    void LoadHelp(XmlNodeList xmlHelp)
    {
        // Only the first data element is read; any others are ignored.
        XmlNode helpNode = xmlHelp[0];
        XmlNodeList helpNodes = helpNode.ChildNodes;

        helpQuestions = new Dictionary<int, HelpData>();
        Dictionary<int, List<ButtonsXMLData.ButtonData>> buttonsDatas = new Dictionary<int, List<ButtonsXMLData.ButtonData>>();

        // Counts only question elements, so a buttons element between questions leaves the
        // numbering alone: question, buttons, question gives keys 0 and 1.
        int index = 0;
        foreach (XmlNode helpData in helpNodes)
        {
            if(helpData.Name == "question")
            {
                HelpData datas = new HelpData();
                datas.titles = new List<string>();
                datas.answers = new List<string>();

                // Child elements with other names are ignored, and a later image element replaces
                // an earlier one.
                foreach (XmlNode questions in helpData.ChildNodes)
                {
                    if (questions.Name == "titles")
                    {
                        foreach (XmlNode title in questions.ChildNodes)
                        {
                            datas.titles.Add(title.InnerText);
                        }
                    }
                    else if (questions.Name == "answers")
                    {
                        foreach (XmlNode answer in questions.ChildNodes)
                        {
                            datas.answers.Add(answer.InnerText);
                        }
                    }
                    else if (questions.Name == "image")
                    {
                        datas.image = Resources.Load<Sprite>(PATH_IMAGES + questions.InnerText);
                    }
                }

                helpQuestions.Add(index, datas);
                index++;
            }else if(helpData.Name == "buttons")
            {
                // Restarts at 0 for each buttons element while buttonsDatas is shared, so a second
                // buttons element with children would repeat key 0 and Add would throw.
                int indexBut = 0;
                foreach (XmlNode buttonsNode in helpData.ChildNodes)
                {
                    // Comment nodes are skipped so they neither get a list nor use up a key.
                    if(buttonsNode.NodeType != XmlNodeType.Comment)
                    {
                        List<ButtonsXMLData.ButtonData> buttonDatas = new List<ButtonsXMLData.ButtonData>();
                        foreach (XmlNode buttonNode in buttonsNode.ChildNodes)
                        {

                            if (buttonNode.NodeType != XmlNodeType.Comment)
                            {
                                ButtonsXMLData.ButtonData buttonData = new ButtonsXMLData.ButtonData();

                                // Each attribute is optional, and a missing one leaves the field
                                // at its default.
                                if (buttonNode.Attributes["index"] != null)
                                {
                                    buttonData.imageIndex = int.Parse(buttonNode.Attributes["index"].Value);
                                }

                                if (buttonNode.Attributes["amountSpace"] != null)
                                {
                                    buttonData.amountSpaces = int.Parse(buttonNode.Attributes["amountSpace"].Value);
                                }

                                if (buttonNode.Attributes["xOffSet"] != null)
                                {
                                    buttonData.xOffset = int.Parse(buttonNode.Attributes["xOffSet"].Value);
                                }

                                if (buttonNode.Attributes["yOffSet"] != null)
                                {
                                    buttonData.yOffset = int.Parse(buttonNode.Attributes["yOffSet"].Value);
                                }

                                buttonDatas.Add(buttonData);
                            }
                        }

                        buttonsDatas.Add(indexBut, buttonDatas);
                        indexBut++;
                    }
                }
                
            }
        }

        // Runs even when there is no buttons element, passing an empty dictionary.
        buttonsData.SetButtons(buttonsDatas);
    }

    public Dictionary<int, HelpData> GetHelpQuestions()
    {
        return helpQuestions;
    }

    public HelpData GetQuestion(int id)
    {
        if (helpQuestions.ContainsKey(id))
        {
            return helpQuestions[id];
        }

        // An unknown id returns a default HelpData whose lists and image are null.
        return new HelpData();
    }
}
