/*
 * Loads NPC dialogue data from pairs of XML assets and runs the scripted interactions for an NPC
 * on request. For each pair, the script file provides the NPC's id, face sprites, theme, colored
 * name, dialogue nodes and interaction nodes, and the texts file provides the phrases of each
 * dialogue; both end up in one DataXML entry in dataList. DoAction finds the entries whose id
 * matches an NPC name and checks each interaction's conditions against saved variables and the
 * inventory. It then starts a coroutine that dispatches each action by its type attribute to other
 * managers. DoAction sets currentNpc and recentDialogue, which the action coroutine and
 * RestartDialogue then read, so DoAction has to run before them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class LoadDialoguesXML : MonoBehaviour
{
    /// <summary>
    /// Singleton reference, set in Start by the first instance; later copies destroy their
    /// GameObject.
    /// </summary>
    public static LoadDialoguesXML instance = null;

    [SerializeField]
    private XMLFiles[] m_xmlFiles;

    /// <summary>
    /// NPC name last matched by DoAction; RestartDialogue replays it and close_dialogue reports it
    /// to GameEvents.Talk.
    /// </summary>
    private string currentNpc;

    private List<DataXML> dataList;

    /// <summary>
    /// Entry last matched by DoAction; start_dialogue actions take the dialogue nodes, texts, faces
    /// and theme from it.
    /// </summary>
    private DataXML recentDialogue;

    public struct DataXML
    {
        public string id;

        public bool loopTheme;
        public AudioClip theme;
        public Sprite[] faces;
        public string coloredName;

        /// <summary>
        /// Every "dialogue" element of the script file, found at any depth; GetDialogue searches it
        /// by name attribute.
        /// </summary>
        public XmlNodeList dialogues;
        /// <summary>
        /// Every "interaction" element of the script file; DoAction walks these in document order.
        /// </summary>
        public XmlNodeList events;

        /// <summary>
        /// The inner key is a child's id attribute, or -1 when it has none; each list holds the
        /// inner text of that child's own children, in order.
        /// </summary>
        public Dictionary<string, Dictionary<int, List<string>>> texts; // "dialogue_name" -> ID -> "text"
    }

    [System.Serializable]
    public struct XMLFiles
    {
        public TextAsset m_dialogueScriptFile;
        public TextAsset m_dialogueTextsFile;
    }

    /// <summary>
    /// Loading happens in Start, so dataList stays null until then, and DoAction called before that
    /// would fail on dataList.Count.
    /// </summary>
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
        // Each call builds a new list, so a reload replaces all earlier entries.
        dataList = new List<DataXML>();
        for (int i = 0; i < m_xmlFiles.Length; i++)
        {
            DataXML data = ReadDialogueScriptXML(m_xmlFiles[i].m_dialogueScriptFile);
            // Texts are read after the script so data.id is already set for the missing-file log;
            // data goes by ref because DataXML is a struct and a copy would lose the texts.
            ReadDialogueTexts(ref data, m_xmlFiles[i].m_dialogueTextsFile);
            dataList.Add(data);
        }
    }

    /// <summary>
    /// Construct the list of dialogues texts from the .XML file
    /// </summary>
    private void ReadDialogueTexts(ref DataXML data, TextAsset fileToRead)
    {       
        // Set even when no file is assigned, so GetDialogueTexts can always call ContainsKey.
        data.texts = new Dictionary<string, Dictionary<int, List<string>>>();
        if (fileToRead != null)
        {
            //Abre XML e busca todos os elementos com a tag dialogues            
            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(fileToRead.text);
            XmlNodeList texts = xmlDocument.GetElementsByTagName("dialogue");

            foreach (XmlNode itemsNode in texts)
            {
                // One inner dictionary per dialogue element of the texts file.
                Dictionary<int, List<string>> id = new Dictionary<int, List<string>>();
                //Varre dialogues
                foreach (XmlNode textNode in itemsNode.ChildNodes)
                {
                    //Adiciona as palavras
                    List<string> dialoguesInXML = new List<string>();
                    foreach (XmlNode dialogueNode in textNode.ChildNodes)
                    {   
                        dialoguesInXML.Add(dialogueNode.InnerText);
                    }
                    // Two children with the same id, or two without one (both -1), make Add throw
                    // ArgumentException.
                    if(textNode.Attributes["id"] != null)
                        id.Add(int.Parse(textNode.Attributes["id"].Value), dialoguesInXML); //Adiciona o dialogo ao dicionario
                    else
                        id.Add(-1, dialoguesInXML); //Adiciona o dialogo ao dicionario
                }

                // Each dialogue element needs a name attribute, and the names must be unique or
                // Add throws.
                data.texts.Add(itemsNode.Attributes["name"].Value, id);
            }
        }
        else
        {
            Debug.Log("XML of texts from " + data.id + " not set.");
        }
    }

    /// <summary>
    /// The first "properties" element must have id, faces and colored_name children, or reading
    /// their InnerText throws; theme and loopTheme are optional.
    /// </summary>
    private DataXML ReadDialogueScriptXML(TextAsset file)
    {
        if (file != null)
        {
            //Abre XML e busca todos os elementos com a tag dialogues
            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(file.text);

            DataXML data = new DataXML();
            XmlNodeList properties = xmlDocument.GetElementsByTagName("properties");
            XmlNode propertiesNode = properties[0];

            data.id = propertiesNode["id"].InnerText;
            //Faces
            string[] spritesNames = propertiesNode["faces"].InnerText.Split(',');
            Sprite[] sprites = new Sprite[spritesNames.Length];
            for (int i = 0; i < spritesNames.Length; i++)
            {
                sprites[i] = Resources.Load<Sprite>("Dialogue/Faces/" + spritesNames[i]);
            }
            data.faces = sprites;

            //Theme
            if (propertiesNode["theme"] != null)
            {
                data.theme = Resources.Load<AudioClip>("Sounds/" + propertiesNode["theme"].InnerText);
            }
            // True whenever a loopTheme element exists, whatever its content.
            data.loopTheme = propertiesNode["loopTheme"] != null ? true : false;

            //Colored name
            data.coloredName = propertiesNode["colored_name"].InnerText;

            //Dialogues
            data.dialogues = xmlDocument.GetElementsByTagName("dialogue");

            //Events
            data.events = xmlDocument.GetElementsByTagName("interaction");

            return data;
        }
        else
        {
            Debug.Log("XML of dialogues not set.");
        }
        // Without a file the entry has a null id, so DoAction never matches it with a non-null NPC
        // name.
        return new DataXML();
    }

    private string GetVariable(string variableName, string variableValue)
    {
        return SaveLoadManager.GetVariable(variableName, variableValue);
    }

    public void SetVariable(string nomeVariavel, string valorVariavel)
    {
        SaveLoadManager.SetVariable(nomeVariavel, valorVariavel);
    }

    public void RestartDialogue()
    {
        // Passes an empty customMusic, so the NPC's default theme is used when the dialogue starts
        // again.
        DoAction(currentNpc, string.Empty);
    }

    public string GetCurrentNpc()
    {
        return currentNpc;
    }

    /// <summary>
    /// A "variable" condition holds when the stored value equals the value attribute. An
    /// "inventory_item" condition holds when the item with that id has a quantity above zero. Any
    /// other type is false.
    /// </summary>
    public bool VerifyCondition(XmlNode condition)
    {
        bool isTrue = false;
        if (condition.Attributes["type"].Value == "variable")
        {
            // The value attribute goes to GetVariable as its second argument and is also the value
            // compared against.
            string var = GetVariable(condition.Attributes["name"].Value, condition.Attributes["value"].Value);
            if (condition.Attributes["value"].Value == var)
            {
                isTrue = true;
            }
        }else if (condition.Attributes["type"].Value == "inventory_item")
        {
            int itemQuantity = Inventory.GetItemQuantity(int.Parse(condition.Attributes["id"].Value));
            if (itemQuantity > 0)
            {
                isTrue = true;
            }
        }
        return isTrue;
    }

    /// <summary>
    /// Do the dialogue action, if the player exited the dialogue prematurally, need to put the custom music in the field to continue playing it
    /// Else, keep null or "", this way, it'll play the default theme for the specific NPC
    /// </summary>
    /// <param name="npcName"></param>
    /// <param name="customMusic"></param>
    public void DoAction(string npcName, string customMusic = "")
    {        
        // The loop does not stop at the first match: every entry with this id runs, and the last
        // one is left in recentDialogue.
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].id == npcName)
            {
                currentNpc = npcName;
                recentDialogue = dataList[i];

                // Each interaction is evaluated on its own, so several can run their actions in
                // one call.
                foreach (XmlNode eventTag in dataList[i].events) //Every node of dialogues on Resources folder in the project
                {
                    XmlNodeList scriptsTags = eventTag.ChildNodes; //Subnodules of the dialogue tag, for example, dialogue id, etc.
                    // Reset for each interaction, so a failed condition affects only its own
                    // interaction.
                    bool doScripts = true;

                    // Child order matters: a condition only gates actions elements that come after
                    // it, so an actions element placed before every condition always runs.
                    foreach (XmlNode scriptTag in scriptsTags) //Search all subtags
                    {
                        if (scriptTag.Name == "condition") //Check if has any prerequisites
                        {
                            XmlNodeList conditionNode = scriptTag.ChildNodes;
                            foreach (XmlNode condition in conditionNode)
                            {
                                //Verificar a condição e atribuiri em doScripts
                                if (condition.NodeType != XmlNodeType.Comment)
                                    doScripts = VerifyCondition(condition) && doScripts;
                            }
                        }
                        else if (scriptTag.Name == "actions" && doScripts == true)
                        {
                            XmlNodeList actions = scriptTag.ChildNodes; //Get action to do
                            // Every passing actions element starts its own coroutine.
                            DoActionsRoutine(actions, customMusic); //Do the action
                        }
                    }
                }

            }
        }   
    }
    
    public void DoActionsRoutine(XmlNodeList actions, string customMusic = "")
    {
        StartCoroutine(DoActions(actions, customMusic));
    }

    /// <summary>
    /// All actions run in one pass before the only yield, so they execute in order during the
    /// StartCoroutine call, with no wait between them.
    /// </summary>
    IEnumerator DoActions(XmlNodeList actions, string customMusic = "")
    {
        foreach (XmlNode action in actions)
        {
            if (action.NodeType != XmlNodeType.Comment)
            {
                // Every non-comment action needs a type attribute; unknown types are skipped
                // silently.
                switch (action.Attributes["type"].Value)
                {
                    case "start_dialogue":
                        //start_dialogue dialogue="name"
                        NewInteractionUI.instance.HideActions();
                        // The dialogue attribute names both the script node and its texts; either
                        // lookup returns null, after a log, when the name is missing.
                        DialogueSystem.instance.StartDialogue(GetDialogue(action.Attributes["dialogue"].Value, recentDialogue.dialogues), GetDialogueTexts(action.Attributes["dialogue"].Value, recentDialogue.texts), recentDialogue.coloredName, recentDialogue.faces, recentDialogue.theme, recentDialogue.loopTheme, customMusic);
                        break;

                    case "close_dialogue":
                        // Exits the dialogue before reporting the NPC, so quest listeners see the
                        // conversation already closed.
                        DialogueSystem.instance.ExitDialogue(true);
                        //send NPC name that the conversation was ended
                        GameEvents.Talk(currentNpc); //Send events to the quest system                         
                        break;
                    case "enable_tool":
                        EquipsManager.instance.EnableEquipment(int.Parse(action.Attributes["toolNumber"].Value));
                        break;
                    case "enable_menu":
                        //id
                        MenusManagerUI.instance.EnableMenu((MenusManagerUI.MenuStates)int.Parse(action.Attributes["id"].Value), bool.Parse(action.Attributes["enable"].Value));
                        break;

                    case "variable":
                        //nome= valor=
                        SetVariable(action.Attributes["name"].Value, action.Attributes["value"].Value);
                        break;

                    case "script":
                        //id="id"
                        LoadScriptXML.instance.DoActions(action.Attributes["id"].Value);
                        break;

                    case "exit_interactable":
                        InteractBox.instance.RemoveZero();
                        break;

                    case "send_trigger_quest":
                        //trigger="id"
                        GameEvents.SendQuestTrigger(action.Attributes["trigger"].Value);
                        break;

                    case "add_item":
                        //id="id" quantity ="1"
                        Inventory.AddItem(int.Parse(action.Attributes["id"].Value), int.Parse(action.Attributes["quantity"].Value), true, true, true);

                        break;
                }
            }
        }

        yield return new WaitForSeconds(0f);
    }

    /// <summary>
    /// Linear search returning the first element whose name attribute matches; every element must
    /// have a name attribute.
    /// </summary>
    private XmlNode GetDialogue(string dialogueName, XmlNodeList dialoguesList)
    {
        foreach (XmlNode dialogue in dialoguesList)
        {
            if (dialogue.Attributes["name"].Value == dialogueName)
            {
                return dialogue;
            }
        }
        Debug.Log("Dindt find the specified dialogue " + dialogueName);
        return null;
    }

    /// <summary>
    /// Returns null, after a log, when the texts file had no dialogue with this name.
    /// </summary>
    private Dictionary<int, List<string>> GetDialogueTexts(string dialogueName, Dictionary<string, Dictionary<int, List<string>>> dialoguesTexts)
    {
        if (dialoguesTexts.ContainsKey(dialogueName))
        {
            return dialoguesTexts[dialogueName];
        }       

        Debug.Log("Phrases of dialogue not found!");
        return null;
    }
}
