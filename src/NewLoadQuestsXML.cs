using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NewLoadQuestsXML : MonoBehaviour
{
    [Serializable]
    public struct GoalData
    {
        public bool isAsynchronous; //If the quest is asynchronous. A(true) or L(false)
        public QuestManager.Categories category; //Type of goal.
        public Dictionary<int, int> startItemAdd;      //Items the player receives when the goal starts (from the itemData).
        public Dictionary<int, int> startItemRemoval;      //Items removed from the player when the goal starts (from the itemData).
        public Dictionary<int, int> completeItemAdd;   //Items the player gets when completing (from the itemData).
        public Dictionary<int, int> completeItemRemoval;   //Items removed from the player when completing (from the itemData).
        public List<int> startRecipeAdd;       //Recipe that is received at the start of the quest (index from the recipeData).
        public List<int> completeRecipeAdd;    //Recipe that is received in the reward (index from the recipeData).
        public Dictionary<int, int> necessaryItems;
        public string trigger;  //If it will trigger something else. (could be an event start or just some end check function).
        public int necessaryTriggers;
        public List<string> tasks;
        public Dictionary<string, string> guides;
    }

    [Serializable]
    public struct QuestData
    {
        public int ID;
        public string type; //z for simple, q for complex.
        public Dictionary<int, int> startItemAdd;      //Items the player receives when the quest starts (from the itemData).
        public Dictionary<int, int> startItemRemoval;      //Items removed from the player when the quest starts (from the itemData).
        public Dictionary<int, int> completeItemAdd;   //Items the player gets when completing (from the itemData).
        public Dictionary<int, int> completeItemRemoval;   //Items removed from the player when completing (from the itemData).
        public List<int> startRecipeAdd;       //Recipe that is received at the start of the quest (index from the recipeData).
        public List<int> completeRecipeAdd;    //Recipe that is received in the reward (index from the recipeData).
        public string image;   //Image to be used on the quest log UI.
        public string miniImage;   //Image to be used on the quest log UI.
        public string slotSaveImage;   //Image to be used on the slote save UI.
        public bool show;       //If quest is shown on the UI.
        public bool openMap;    //If the map will appear on complete the quest
        public bool dialogueOnComplete;     //If the task needs to be completed with the use of a interact clue.
        public List<string> titles;    //All quest titles.
        public List<string> descriptions;      //All quest descriptions.
        public List<string> lores;    //All quest lores.
        public Dictionary<string, string> guides;      //All the quest guide types.
        public List<GoalData> goals;       //The data of the quest goals.
    }

    public TextAsset questsFile;
    public static NewLoadQuestsXML instance = null;

    private const string PATH_BIG_IMAGES = "QuestImages/BigImages/";
    private const string PATH_MINI_IMAGES = "QuestImages/MiniImages/";

    private void Awake()
    {
        if (instance == null)
        {
            ReadAllXmlData();
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Read quests file.
    /// </summary>
    public void ReadAllXmlData()
    {
        bool questsLoaded = false;
        //First, check if there are any quests data on the save file
        if (SaveLoadManager.GetQuestsData().Count > 0)
        {
            QuestManager.instance.LoadFromSave();
            questsLoaded = true;
        }

        //Then load the quest definitions from the xml file
        XmlDocument questsDocument = new XmlDocument();
        questsDocument.LoadXml(questsFile.text);
        XmlNodeList questsXml = questsDocument.GetElementsByTagName("quests");
        LoadQuests(questsXml, questsLoaded);
    }

    /// <summary>
    /// Load all quest data.
    /// </summary>
    private void LoadQuests(XmlNodeList xmlQts, bool loadedFromSave)
    {
        XmlNode qts = xmlQts[0];
        XmlNodeList questList = qts.ChildNodes;

        //For each quest on the quest possibles.
        //Define all its data.
        foreach (XmlNode questN in questList)
        {
            //This is to avoid the xml version and the comments.
            if (questN.NodeType != XmlNodeType.Comment)
            {
                QuestData newQuest = new QuestData();
                newQuest.titles = new List<string>();   //One for each language.
                newQuest.descriptions = new List<string>();
                newQuest.lores = new List<string>();
                newQuest.startItemAdd = new Dictionary<int, int>();
                newQuest.completeItemAdd = new Dictionary<int, int>();
                newQuest.completeRecipeAdd = new List<int>();
                newQuest.completeItemRemoval = new Dictionary<int, int>();
                newQuest.completeItemRemoval = new Dictionary<int, int>();
                newQuest.startItemRemoval = new Dictionary<int, int>();
                newQuest.startRecipeAdd = new List<int>();
                newQuest.guides = new Dictionary<string, string>();
                newQuest.show = false;
                newQuest.dialogueOnComplete = false;
                newQuest.type = string.Empty;
                newQuest.goals = new List<GoalData>();

                newQuest.ID = int.Parse(questN.Attributes["id"].Value);

                foreach (XmlNode infoQt in questN.ChildNodes)
                {
                    if (infoQt.Name == "type")
                    {
                        newQuest.type = infoQt.InnerText;
                    }
                    else if (infoQt.Name == "show")
                    {
                        if (infoQt.InnerText == "yes")
                        {
                            newQuest.show = true;
                        }
                        else
                        {
                            newQuest.show = false;
                        }
                    }
                    else if (infoQt.Name == "dialogueOnComplete")
                    {
                        if (infoQt.InnerText == "yes")
                        {
                            newQuest.dialogueOnComplete = true;
                        }
                        else
                        {
                            newQuest.dialogueOnComplete = false;
                        }
                    }
                    else if (infoQt.Name == "titles")
                    {
                        foreach (XmlNode title in infoQt.ChildNodes)
                        {
                            newQuest.titles.Add(title.InnerText);
                        }
                    }
                    else if (infoQt.Name == "descs")
                    {
                        foreach (XmlNode desc in infoQt.ChildNodes)
                        {
                            newQuest.descriptions.Add(desc.InnerText);
                        }
                    }
                    else if (infoQt.Name == "lores")
                    {
                        foreach (XmlNode lore in infoQt.ChildNodes)
                        {
                            newQuest.lores.Add(lore.InnerText);
                        }
                    }
                    else if (infoQt.Name == "guides")
                    {
                        foreach (XmlNode guide in infoQt)
                        {
                            if (guide.NodeType != XmlNodeType.Comment)
                            {
                                newQuest.guides.Add(guide.Attributes["type"].Value, guide.Attributes["id"].Value);
                            }
                        }
                    }
                    else if (infoQt.Name == "image")
                    {
                        newQuest.image = infoQt.InnerText;
                    }
                    else if (infoQt.Name == "miniImage")
                    {
                        newQuest.miniImage = infoQt.InnerText;
                    }
                    else if (infoQt.Name == "slotSaveImage")
                    {
                        newQuest.slotSaveImage = infoQt.InnerText;
                    }
                    else if (infoQt.Name == "openMap")
                    {
                        if (infoQt.InnerText == "yes")
                        {
                            newQuest.openMap = true;
                        }
                        else
                        {
                            newQuest.openMap = false;
                        }
                    }
                    else if (infoQt.Name == "atts")
                    {
                        foreach (XmlNode atts in infoQt.ChildNodes)
                        {
                            if (atts.InnerText != string.Empty)
                            {
                                if (atts.Name == "startItemAdd")
                                {
                                    string[] itemsToAdd = atts.InnerText.Split('|');    //Itens to add on the player inventory when the quest starts.
                                    for (int i = 0; i < itemsToAdd.Length; i++)
                                    {
                                        string[] itemsToAddInfo = itemsToAdd[i].Split(',');
                                        newQuest.startItemAdd.Add(int.Parse(itemsToAddInfo[0]), int.Parse(itemsToAddInfo[1]));
                                    }
                                }
                                else if (atts.Name == "completeItemAdd")
                                {
                                    string[] itemsToAdd = atts.InnerText.Split('|');    //Itens to add on the player inventory when the quest ends.
                                    for (int i = 0; i < itemsToAdd.Length; i++)
                                    {
                                        string[] itemsToAddInfo = itemsToAdd[i].Split(',');
                                        newQuest.completeItemAdd.Add(int.Parse(itemsToAddInfo[0]), int.Parse(itemsToAddInfo[1]));
                                    }
                                }
                                else if (atts.Name == "completeRecipeAdd")
                                {
                                    string[] recipesToAdd = atts.InnerText.Split(',');  //Recipes to add on the player inventory when the quest ends.
                                    for (int i = 0; i < recipesToAdd.Length; i++)
                                    {
                                        newQuest.completeRecipeAdd.Add(int.Parse(recipesToAdd[i]));
                                    }
                                }
                                else if (atts.Name == "startRecipeAdd")
                                {
                                    string[] recipesToAdd = atts.InnerText.Split(',');  //Recipes to add on the player inventory when the quest starts.
                                    for (int i = 0; i < recipesToAdd.Length; i++)
                                    {
                                        newQuest.startRecipeAdd.Add(int.Parse(recipesToAdd[i]));
                                    }
                                }
                                else if (atts.Name == "completeItemRemoval")
                                {
                                    string[] itemsToRemove = atts.InnerText.Split('|');    //Itens to remove on the player inventory when the quest ends.
                                    for (int i = 0; i < itemsToRemove.Length; i++)
                                    {
                                        string[] itemsToRemoveInfo = itemsToRemove[i].Split(',');
                                        newQuest.completeItemRemoval.Add(int.Parse(itemsToRemoveInfo[0]), int.Parse(itemsToRemoveInfo[1]));
                                    }
                                }
                                else if (atts.Name == "startItemRemoval")
                                {
                                    string[] itemsToRemove = atts.InnerText.Split('|');    //Itens to remove on the player inventory when the quest starts.
                                    for (int i = 0; i < itemsToRemove.Length; i++)
                                    {
                                        string[] itemsToRemoveInfo = itemsToRemove[i].Split(',');
                                        newQuest.startItemRemoval.Add(int.Parse(itemsToRemoveInfo[0]), int.Parse(itemsToRemoveInfo[1]));
                                    }
                                }
                            }
                        }
                    }
                    else if (infoQt.Name == "goals")
                    {
                        foreach (XmlNode goalN in infoQt.ChildNodes)
                        {
                            if (goalN.NodeType != XmlNodeType.Comment)
                            {
                                GoalData newGoal = new GoalData();
                                newGoal.isAsynchronous = false;
                                newGoal.category = QuestManager.Categories.interact;
                                newGoal.trigger = string.Empty;
                                newGoal.tasks = new List<string>();
                                newGoal.startItemAdd = new Dictionary<int, int>();
                                newGoal.completeItemAdd = new Dictionary<int, int>();
                                newGoal.completeRecipeAdd = new List<int>();
                                newGoal.completeItemRemoval = new Dictionary<int, int>();
                                newGoal.startItemRemoval = new Dictionary<int, int>();
                                newGoal.startRecipeAdd = new List<int>();
                                newGoal.necessaryItems = new Dictionary<int, int>();
                                newGoal.guides = new Dictionary<string, string>();

                                foreach (XmlNode infoGoal in goalN.ChildNodes)
                                {
                                    if (infoGoal.NodeType != XmlNodeType.Comment)
                                    {
                                        if (infoGoal.Name == "atts")
                                        {
                                            foreach (XmlNode atts in infoGoal.ChildNodes)
                                            {
                                                //Get all packs from that goal atributes
                                                if (atts.NodeType != XmlNodeType.Comment && atts.InnerText != string.Empty)
                                                {
                                                    if (atts.Name == "startItemAdd")
                                                    {
                                                        string[] itemsToAdd = atts.InnerText.Split('|');    //Itens to add on the player inventory when the quest starts.
                                                        for (int i = 0; i < itemsToAdd.Length; i++)
                                                        {
                                                            string[] itemsToAddInfo = itemsToAdd[i].Split(',');
                                                            newGoal.startItemAdd.Add(int.Parse(itemsToAddInfo[0]), int.Parse(itemsToAddInfo[1]));
                                                        }
                                                    }
                                                    else if (atts.Name == "completeItemAdd")
                                                    {
                                                        string[] itemsToAdd = atts.InnerText.Split('|');    //Itens to add on the player inventory when the quest ends.
                                                        for (int i = 0; i < itemsToAdd.Length; i++)
                                                        {
                                                            string[] itemsToAddInfo = itemsToAdd[i].Split(',');
                                                            newGoal.completeItemAdd.Add(int.Parse(itemsToAddInfo[0]), int.Parse(itemsToAddInfo[1]));
                                                        }
                                                    }
                                                    else if (atts.Name == "completeRecipeAdd")
                                                    {
                                                        string[] recipesToAdd = atts.InnerText.Split(',');  //Recipes to add on the player inventory when the quest ends.
                                                        for (int i = 0; i < recipesToAdd.Length; i++)
                                                        {
                                                            newGoal.completeRecipeAdd.Add(int.Parse(recipesToAdd[i]));
                                                        }
                                                    }
                                                    else if (atts.Name == "startRecipeAdd")
                                                    {
                                                        string[] recipesToAdd = atts.InnerText.Split(',');  //Recipes to add on the player inventory when the quest starts.
                                                        for (int i = 0; i < recipesToAdd.Length; i++)
                                                        {
                                                            newGoal.startRecipeAdd.Add(int.Parse(recipesToAdd[i]));
                                                        }
                                                    }
                                                    else if (atts.Name == "completeItemRemoval")
                                                    {
                                                        string[] itemsToRemove = atts.InnerText.Split('|');    //Itens to remove on the player inventory when the quest ends.
                                                        for (int i = 0; i < itemsToRemove.Length; i++)
                                                        {
                                                            string[] itemsToRemoveInfo = itemsToRemove[i].Split(',');
                                                            newGoal.completeItemRemoval.Add(int.Parse(itemsToRemoveInfo[0]), int.Parse(itemsToRemoveInfo[1]));
                                                        }
                                                    }
                                                    else if (atts.Name == "startItemRemoval")
                                                    {
                                                        string[] itemsToRemove = atts.InnerText.Split('|');    //Itens to remove on the player inventory when the quest starts.
                                                        for (int i = 0; i < itemsToRemove.Length; i++)
                                                        {
                                                            string[] itemsToRemoveInfo = itemsToRemove[i].Split(',');
                                                            newGoal.startItemRemoval.Add(int.Parse(itemsToRemoveInfo[0]), int.Parse(itemsToRemoveInfo[1]));
                                                        }
                                                    }
                                                    else if (atts.Name == "necessaryItems")
                                                    {
                                                        string[] necessaryItems = atts.InnerText.Split('|');    //Itens the player needs to complete the goal.
                                                        for (int i = 0; i < necessaryItems.Length; i++)
                                                        {
                                                            string[] necessaryItemInfo = necessaryItems[i].Split(',');
                                                            newGoal.necessaryItems.Add(int.Parse(necessaryItemInfo[0]), int.Parse(necessaryItemInfo[1]));
                                                        }
                                                    }
                                                    else if (atts.Name == "trigger")
                                                    {
                                                        string[] triggerInfo = atts.InnerText.Split(',');
                                                        newGoal.trigger = triggerInfo[0];
                                                        newGoal.necessaryTriggers = int.Parse(triggerInfo[1]);
                                                    }
                                                }
                                            }
                                        }
                                        else if (infoGoal.Name == "guides")
                                        {
                                            foreach (XmlNode guide in infoGoal)
                                            {
                                                if (guide.NodeType != XmlNodeType.Comment)
                                                {
                                                    newGoal.guides.Add(guide.Attributes["type"].Value, guide.Attributes["id"].Value);
                                                }
                                            }
                                        }
                                        else if (infoGoal.Name == "tasks")
                                        {
                                            foreach (XmlNode task in infoGoal)
                                            {
                                                if (task.NodeType != XmlNodeType.Comment)
                                                {
                                                    newGoal.tasks.Add(task.InnerText);
                                                }
                                            }
                                        }
                                        else if (infoGoal.Name == "asynchronous")
                                        {
                                            if (infoGoal.InnerText == "yes")
                                            {
                                                newGoal.isAsynchronous = true;
                                            }
                                            else
                                            {
                                                newGoal.isAsynchronous = false;
                                            }
                                        }
                                        else if (infoGoal.Name == "category")
                                        {
                                            newGoal.category = (QuestManager.Categories)Enum.Parse(typeof(QuestManager.Categories), infoGoal.InnerText);
                                        }
                                    }
                                }

                                newQuest.goals.Add(newGoal);
                            }
                        }
                    }
                }
                if (loadedFromSave)
                {
                    //Set data;
                    QuestManager.instance.SetQuestData(newQuest);
                }
                else
                {
                    //add quest from the xml files
                    QuestManager.instance.AddQuest(newQuest);
                }
            }
        }
    }
}
