/*
 * Counts crafting recipes from the shared LoadCraftXML list and lays them out as UI slots. Init
 * caches the total count, and CountUnlockedRecipes counts the recipes marked craftEnabled. Show
 * fills a container's children with the enabled recipes, then reports the unlocked count to
 * CraftingManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class CraftCategory : MonoBehaviour
{
	private int amountRecipes;

	public void Init()
	{
		CountRecipes();
	}

	public int GetAmountRecipes()
	{
		return amountRecipes;
	}

	private void CountRecipes()
	{
		amountRecipes = 0;
		List<LoadCraftXML.CraftItem> recipes = LoadCraftXML.instance.GetRecipes();
		amountRecipes = recipes.Count;

	}

	public int CountUnlockedRecipes()
	{
		List<LoadCraftXML.CraftItem> recipes = LoadCraftXML.instance.GetRecipes();
		int unlockedRecipes = 0;
		for(int i = 0; i < recipes.Count; i++)
		{
			if (recipes[i].craftEnabled)
			{
				unlockedRecipes++;
			}
		}
		return unlockedRecipes;
	}

	private void Show(GameObject recipesContainer)
	{
		LoadCategoryRecipes(recipesContainer);
		CraftingManager.instance.SetCurrentAmountRecipes(CountUnlockedRecipes());
	}

	/// <summary>
	/// A disabled recipe does not advance nextChild, so enabled recipes pack into consecutive
	/// children while each keeps its list index in SetRecipe. Example: 5 children and 4 recipes,
	/// with recipe 1 disabled. Recipes 0, 2 and 3 fill children 0 to 2. The else branch turns off
	/// child 3 and sets unusedChilds to 1. The last loop then turns off children 4 and 3, because
	/// passedChilds 1 plus unusedChilds 1 equals 2.
	/// </summary>
	private void LoadCategoryRecipes(GameObject recipesContainer)
	{
		List<LoadCraftXML.CraftItem> recipes = LoadCraftXML.instance.GetRecipes();
		int nextChild = 0;
		int passedChilds = 0;
		int unusedChilds = 0;
		for(int i = 0; i < recipesContainer.transform.childCount; i++)
		{
			Transform nextRecipe = recipesContainer.transform.GetChild(nextChild); //used "nextChild" because were sometimes skipping the childs who weren't loaded.
			if (i < recipes.Count)
			{
				if (!recipes[i].craftEnabled)
				{
					passedChilds++;
					continue;
				}
				nextRecipe.GetComponent<SlotRecipe>().SetRecipe(recipes[i],i);
				nextRecipe.gameObject.SetActive(true);
				nextChild++;
			}
			else
			{
				unusedChilds = recipesContainer.transform.childCount - i; //here, we'll turn off all childs that won't be used.
				nextRecipe.gameObject.SetActive(false);
				nextChild++;
			}


		}
		for(int c = recipesContainer.transform.childCount - 1; c >= recipesContainer.transform.childCount - (passedChilds + unusedChilds); c--)
		{
			Transform n = recipesContainer.transform.GetChild(c);
			n.gameObject.SetActive(false);
		}
	}
}
