/*
 * Parses crafting recipes from an XML resource into a list, reconciles each recipe's enabled flag
 * with saved availability, and writes the result back to the save. Other members then work on that
 * list: matching an item set against enabled recipes, checking the inventory against one
 * ingredient list, toggling availability (which persists and raises game events), counting
 * unlocked recipes and filling UI recipe slots. CraftItem is a struct, so changing a recipe means
 * building a replacement value and storing it back at the same index. ReadAllXmlData, run from
 * Awake, must finish before any query, because recipes is null until then.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class LoadCraftXML : MonoBehaviour
{
	public static LoadCraftXML instance = null;

	private TextAsset craftFile;

	/// <summary>
	/// Cached by the Count methods, which reset and recount them on every call.
	/// </summary>
	private int amountUnlockedCookRecipes;
	private int amountUnlockedRecipes;

	public struct CraftItem
	{
		public int id;
		public bool craftEnabled;
		public bool needsFire;
		public string type;
		public List<Ingredient> ingredients;
		public List<Drop> drops;

		public CraftItem(int id, bool craftEnabled, bool needsFire, string type, List<Ingredient> ingredients, List<Drop> drops)
		{
			this.id = id;
			this.craftEnabled = craftEnabled;
			this.needsFire = needsFire;
			this.type = type;
			this.ingredients = ingredients;
			this.drops = drops;
		}
	}

	/// <summary>
	/// Quantity comes from the element's inner text, and consumable from its "consume" attribute.
	/// </summary>
	public struct Ingredient
	{
		public int id;
		public int quantity;
		public bool consumable;

		public Ingredient(int id, int quantity, bool consumable)
		{
			this.id = id;
			this.quantity = quantity;
			this.consumable = consumable;
		}
	}

	/// <summary>
	/// Read from a drops element using its "item" and "quantity" attributes.
	/// </summary>
	public struct Drop
	{
		public int id;
		public int quantity;

		public Drop(int id, int quantity)
		{
			this.id = id;
			this.quantity = quantity;
		}
	}

	List<CraftItem> recipes;

	/// <summary>
	/// A Resources path without a file extension, as Resources.Load expects.
	/// </summary>
	private string craftPath = "XML/craft";

	/// <summary>
	/// The first instance becomes the singleton; a duplicate destroys its GameObject and returns
	/// before reloading or raising the load event again.
	/// </summary>
	private void Awake()
	{
		if ((instance == null))
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
			return;
		}

		ReadAllXmlData();
	}

	/// <summary>
	/// Replaces recipes with a new list, so a list obtained earlier from GetRecipes keeps the old
	/// data. The finish event fires only after every recipe has been added.
	/// </summary>
	public void ReadAllXmlData(bool reload = false)
	{
		recipes = new List<CraftItem>();

		craftFile = Resources.Load(craftPath) as TextAsset;

		XmlDocument xmldoc = new XmlDocument();
		// With no resolver, external DTDs and entities are not fetched while parsing.
		xmldoc.XmlResolver = null;
		xmldoc.LoadXml(craftFile.text);
		XmlNodeList craft = xmldoc.GetElementsByTagName("craft_system");

		LoadCraftSystem(craft, reload);
		GameEvents.FinishLoadXmlCraft();
	}

	private void LoadCraftSystem(XmlNodeList craft, bool reload=false)
	{
		// Only the first craft_system element is read; each non-comment child of it is one recipe.
		XmlNode node = craft[0];
		XmlNodeList nodeList = node.ChildNodes;

		foreach (XmlNode childNode in nodeList)
		{
			if (childNode.NodeType != XmlNodeType.Comment)
			{
				List<Ingredient> ingredients = new List<Ingredient>();
				List<Drop> drops = new List<Drop>();
				foreach (XmlNode innerChildNode in childNode.ChildNodes)
				{
					
					// Children named anything other than items or drops are ignored.
					if(innerChildNode.Name == "items")
					{
						foreach(XmlNode itemNode in innerChildNode.ChildNodes)
						{
							if (itemNode.NodeType != XmlNodeType.Comment)
							{
								ingredients.Add(new Ingredient(int.Parse(itemNode.Attributes["id"].Value), int.Parse(itemNode.InnerText), bool.Parse(itemNode.Attributes["consume"].Value)));
							}
						}
					}
					else if (innerChildNode.Name == "drops")
					{
						foreach (XmlNode itemNode in innerChildNode.ChildNodes)
						{
							if (itemNode.NodeType != XmlNodeType.Comment)
							{
								drops.Add(new Drop(int.Parse(itemNode.Attributes["item"].Value), int.Parse(itemNode.Attributes["quantity"].Value)));
							}
						}
					}
				}

				// Every attribute read here is required: a missing one makes Attributes[...] null
				// and parsing throws.
				int id = int.Parse(childNode.Attributes["item_id"].Value);
				bool shouldEnable = bool.Parse(childNode.Attributes["enabled"].Value);
				// Example with XML enabled="false" and a saved value of true: a continued game
				// gives true; a new game on first load gives false OR true = true; a new game on
				// reload keeps false.
				if(!SaveLoadManager.IsCurrentGameNew())
				{
					shouldEnable = SaveLoadManager.GetRecipeAvailability(id);
				}

				else if(!reload)
				{
					shouldEnable = shouldEnable || SaveLoadManager.GetRecipeAvailability(id);
				}

				// The reconciled value is written back, so the save holds an entry for every
				// parsed recipe.
				SaveLoadManager.SaveRecipeAvailability(id, shouldEnable);

				recipes.Add(new CraftItem(id,
					shouldEnable, 
					bool.Parse(childNode.Attributes["needsFire"].Value),
					childNode.Attributes["type"].Value,
					ingredients,
					drops
					));
			}
		}
	}

	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	public List<CraftItem> GetRecipes()
	{
		return recipes;
	}
	
	// Check if some ingredients is present in any recipe.
	public int IsCraftPossible(Dictionary<int, int> items)
	{
		// Recipes are tried in XML order and the first enabled match wins; -1 means nothing
		// matched.
		for(int i = 0; i < recipes.Count; i++)
		{
			if(recipes[i].craftEnabled)
			{
				bool match = MatchItems(items, recipes[i].ingredients);

				if (match)
				{
					return recipes[i].id;
				}
			}
		}

		return -1;
	}

	// Check if the current inventory is eligible for a determined recipe.
	public bool IsCraftPossible(List<Ingredient> ingredients)
	{
		// Each ingredient must be in the inventory with at least its quantity; extra inventory
		// items don't matter, and an empty list returns true.
		int matches = 0;
		for(int i = 0; i < ingredients.Count; i++)
		{
			if(Inventory.items.ContainsKey(ingredients[i].id))
			{
				if(Inventory.items[ingredients[i].id].GetQuantity() >= ingredients[i].quantity)
				{
					matches += 1;
				}
			}
		}

		if (matches == ingredients.Count)
		{
			return true;
		}

		return false;
	}

    public void EnableAllRecipes(bool shouldEnable=true)
	{
		// One struct value is reused, and every field is overwritten before each store.
		CraftItem recipe = new CraftItem();

		for(int i = 0; i < recipes.Count; i++)
		{
			// Saves and updates every recipe, even ones already in the requested state.
			SaveLoadManager.SaveRecipeAvailability(recipes[i].id, shouldEnable);

			// Only enabling raises GameEvents.EnableRecipe, with false as the second argument;
			// disabling raises no event.
			if(shouldEnable)
			{
				GameEvents.EnableRecipe(recipes[i].id, false);
			}

			recipe.id = recipes[i].id;
			recipe.craftEnabled = shouldEnable;
			recipe.needsFire = recipes[i].needsFire;
			recipe.type = recipes[i].type;
			recipe.ingredients = recipes[i].ingredients;
			recipe.drops = recipes[i].drops;
			recipes[i] = recipe;
		}
	}

	/// <summary>
	/// Acts only when the state actually changes: it saves, raises the event with notify, then
	/// stores the changed copy. The loop doesn't break, so every entry with that id is updated.
	/// </summary>
	public void EnableRecipe(int recipeId, bool enable = true, bool notify=true)
	{
		for(int i = 0; i < recipes.Count; i++)
		{
			if(recipes[i].id == recipeId)
			{
				if(recipes[i].craftEnabled != enable)
				{
					SaveLoadManager.SaveRecipeAvailability(recipeId, enable);
					GameEvents.EnableRecipe(recipeId, notify);
					CraftItem recipe = new CraftItem();
					recipe.id = recipes[i].id;
					recipe.craftEnabled = enable;
					recipe.needsFire = recipes[i].needsFire;
					recipe.type = recipes[i].type;
					recipe.ingredients = recipes[i].ingredients;
					recipe.drops = recipes[i].drops;
					recipes[i] = recipe;
				}
			}
		}
	}

	/// <summary>
	/// An exact-set match: each ingredient needs at least its quantity, and items must hold no
	/// other ids. With items {5:2, 7:1} and a recipe needing 5×2 and 7×1, it returns true; adding
	/// 9:1 to items makes the counts 3 versus 2, so it returns false.
	/// </summary>
	private bool MatchItems(Dictionary<int, int> items, List<LoadCraftXML.Ingredient> ingredients)
	{
		int matches = 0;
		for (int i = 0; i < ingredients.Count; i++)
		{
			if (items.ContainsKey(ingredients[i].id))
			{
				if (items[ingredients[i].id] >= ingredients[i].quantity)
				{
					matches += 1;
				}
			}
		}

		if (items.Count == ingredients.Count && matches == ingredients.Count)
		{
			return true;
		}

		return false;
	}

	public CraftItem GetCraftItem(int id)
	{
		for(int i = 0; i < recipes.Count; i++)
		{
			if(recipes[i].id == id)
			{
				return recipes[i];
			}
		}

		// If no recipe matches, the default value has id 0, craftEnabled false and null ingredient
		// and drop lists.
		return default;
	}

	public int GetAmountRecipes()
	{
		return recipes.Count;
	}

	public int CountUnlockedRecipes()
	{
		amountUnlockedRecipes = 0;
		for (int i = 0; i < recipes.Count; i++)
		{
			if (recipes[i].craftEnabled)
			{
				amountUnlockedRecipes += 1;
			}
		}
		return amountUnlockedRecipes;
	}

	public int CountUnlockedCookRecipes()
	{
		amountUnlockedCookRecipes = 0;
		for (int i = 0; i < recipes.Count; i++)
		{
			if (recipes[i].craftEnabled)
			{
				if(recipes[i].needsFire)
					amountUnlockedCookRecipes += 1;
			}
		}
		return amountUnlockedCookRecipes;
	}

	/// <summary>
	/// Fills the slots first, then reports the matching unlocked count to CraftingManager.
	/// </summary>
	public void ShowRecipes(SlotRecipe[] slotsRecipes, bool isCooking)
	{
		if (isCooking)
		{
			RefreshCookRecipes(slotsRecipes);
			CraftingManager.instance.SetCurrentAmountRecipes(CountUnlockedCookRecipes());
		}
		else
		{
			RefreshRecipes(slotsRecipes);
			CraftingManager.instance.SetCurrentAmountRecipes(CountUnlockedRecipes());
		}
	}

	/// <summary>
	/// Packs enabled recipes into the leading slots and deactivates the trailing ones. Only the
	/// first slotsRecipes.Length recipes are examined. Example with 5 slots and 4 recipes where the
	/// second is disabled: recipes 0, 2 and 3 go to slots 0–2, hiddenItems is 1 and partialEmpty is
	/// 1, so slots 4 and 3 are deactivated.
	/// </summary>
	private void RefreshRecipes(SlotRecipe[] slotsRecipes)
	{
		int hiddenItems = 0;
		int partialEmpty = 0;
		int emptyItems;
		for(int i = 0; i < slotsRecipes.Length; i++)
		{
			if(i < recipes.Count)
			{
				if(!recipes[i].craftEnabled)
				{
					hiddenItems += 1;
				}
				else
				{
					slotsRecipes[i - hiddenItems].SetRecipe(recipes[i], i - hiddenItems);
					slotsRecipes[i - hiddenItems].gameObject.SetActive(true);
				}
			}
			else
			{
				partialEmpty = slotsRecipes.Length - i;
				break;
			}
		}
		emptyItems = hiddenItems + partialEmpty;
		for (int i = slotsRecipes.Length - 1; i >= slotsRecipes.Length - (emptyItems); i--)
		{
			slotsRecipes[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Same packing as RefreshRecipes, but a recipe also counts as hidden when it doesn't need
	/// fire.
	/// </summary>
	private void RefreshCookRecipes(SlotRecipe[] slotsRecipes)
	{
		int hiddenItems = 0;
		int leftEmptyItems = 0;
		for (int i = 0; i < slotsRecipes.Length; i++)
		{
			if (i < recipes.Count)
			{
				if (!recipes[i].craftEnabled || !recipes[i].needsFire)
				{
					hiddenItems += 1;
				}
				else
				{
					slotsRecipes[i - hiddenItems].SetRecipe(recipes[i], (i - hiddenItems));
					slotsRecipes[i - hiddenItems].gameObject.SetActive(true);
				}
			}
			else
			{
				leftEmptyItems = slotsRecipes.Length - i;
				break;
			}
		}

		for (int i = slotsRecipes.Length - 1; i >= slotsRecipes.Length - (hiddenItems + leftEmptyItems); i--)
		{
			slotsRecipes[i].gameObject.SetActive(false);
		}
	}
}
