/*
 * Holds one item type read from XML data: its id, prefab name, drop-after-death flag, names and
 * descriptions keyed by a language number, interaction ids, and its action nodes. The constructor
 * scans the actions once. Any "change_stat" action on stat "Sede" marks the item drinkable, and
 * one on "Fome" marks it eatable. The action lookups read the "type" and "name" attributes and
 * return the first matching node's text or the node itself.
 */
using System.Collections.Generic;
using System.Xml;


public class Item
{
	private int id;
	private string prefabName;
    private bool dropAfterDeath;
    private Dictionary<int, string> names;
    private Dictionary<int, string> descriptions;
    /// <summary>
    /// Each node needs a "type" attribute. change_stat nodes also need "name", and their inner text
    /// holds the amount.
    /// </summary>
    private XmlNodeList actions;
    private List<int> interactions;
    private bool isDrinkable = false;
    private bool isEatable = false;

	public Item(int pId, string pPrefabName, bool pDropAfterDeath, Dictionary<int, string> pNames, Dictionary<int, string> pDescriptions, XmlNodeList pActions, List<int> pInteractions)
	{
		this.id = pId;
		this.prefabName = pPrefabName;
        this.dropAfterDeath = pDropAfterDeath;
        this.names = pNames;
        this.descriptions = pDescriptions;
        this.actions = pActions;
        this.interactions = pInteractions;

        // A node without "type" throws here, because the indexer gives null before .Value. "name"
        // is read only for change_stat nodes, thanks to short-circuiting.
        foreach (XmlNode action in this.actions)
        {
            // The flags are independent, so an item with change_stat on both stats is drinkable
            // and eatable.
            if (action.Attributes["type"].Value == "change_stat" && action.Attributes["name"].Value == "Sede")
            {
                this.isDrinkable = true;
            }
            else if (action.Attributes["type"].Value == "change_stat" && action.Attributes["name"].Value == "Fome")
            {
                this.isEatable = true;
            }
        }
    }

    #region Informacoes Gerais
    public int GetId()
	{
		return this.id;
    }

    public string GetPrefabName()
    {
        return this.prefabName;
    }

    public bool IsDroppedAfterDeath()
    {
        return this.dropAfterDeath;
    }
    #endregion

    #region Informacoes de Localizacao
    public string GetTranslatedName (int language)
    {
        // A missing language logs and returns an empty string.
        if (names.ContainsKey(language))
            return this.names[language];

        UnityEngine.Debug.Log("[Item.cs] Nao achou o nome no idioma especificado.");
        return string.Empty;
    }

    public string GetTranslatedDescription(int language)
    {
        if (descriptions.ContainsKey(language))
            return this.descriptions[language];

        UnityEngine.Debug.Log("[Item.cs] Nao achou a descricao no idioma especificado.");
        return string.Empty;
    }
    #endregion

    #region Informacoes de Interacoes
    public List<int> GetInteractions()
    {
        // Returns the stored list itself, so callers that change it change this item.
        return this.interactions;
    }

    public int GetAmountInteractions()
    {
        return this.interactions.Count;
    }
    #endregion

    #region Mexer com stats
    /// <summary>
    /// Returns the first node whose type matches, or null when none does.
    /// </summary>
    public XmlNode GetAction(string action)
    {
        foreach (XmlNode nodeInfo in actions)
        {
            if (nodeInfo.Attributes["type"].Value == action)
            {
                return nodeInfo;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the text of the first change_stat node whatever its stat, or an empty string.
    /// </summary>
    public string GetModifierValue()
    {
        foreach (XmlNode nodeInfo in actions)
        {
            if (nodeInfo.Attributes["type"].Value == "change_stat")
            {
                return nodeInfo.InnerText;
            }
        }
        return string.Empty;
    }

    // Overload da funcao para for usado no item para que possa apenas visualizar status que alteram seu valor.
    public string GetModifierValue(string pType)
    {
        // Returns the same text, limited to change_stat nodes for the stat named pType.
        foreach (XmlNode nodeInfo in actions)
        {
            if (nodeInfo.Attributes["type"].Value == "change_stat" && nodeInfo.Attributes["name"].Value == pType)
            {
                return nodeInfo.InnerText;
            }
        }
        return string.Empty;
    }

    public bool IsEatable()
    {
        return isEatable;
    }

    public bool IsDrinkable()
    {
        return isDrinkable;
    }

    public XmlNodeList GetActions()
    {
        return this.actions;
    }
    #endregion
}
