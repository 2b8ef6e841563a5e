using System.Collections.Generic;
using Blocksters.Terrain.chunk;
using UnityEngine;

/// <summary>
/// The crafting book: the recipes of Resources "Recipes", one a page, a recipe whose required
/// quests are not all completed on the locked page; in a Creative world also a page with every item
/// of the item database. Its buttons send NextPage, PreviousPage, ShowRecipes and ShowCreative.
/// </summary>
public class CraftingBook : MonoBehaviour
{
    public DisplayRecipe recipePage;
    public DisplayLockedRecipe lockedPage;
    public GameObject creativePage;
    public DisplayCreativeItem creativeTemplate;
    public GameObject creativeButton;
    public InvDatabase database;
    public QuestManager quests;

    List<Recipe> recipes = new List<Recipe>();
    int page;

    /// <summary>
    /// A line is "result = ingredient rows | quest | quest": rows split by ';', cells by ',', an
    /// empty cell holds nothing, and an item with a count is "name*count".
    /// </summary>
    void Awake()
    {
        foreach (string line in ((TextAsset)Resources.Load("Recipes")).text.Split('\n'))
        {
            if (line.Trim().Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            string[] parts = line.Split('=', '|');
            string[] rows = parts[1].Split(';');
            Recipe recipe = new Recipe { result = Item(parts[0]), ingredients = new InvGameItem[rows.Length, 3] };
            recipe.name = recipe.result.name;
            for (int i = 0; i < rows.Length; i++)
            {
                string[] cells = rows[i].Split(',');
                for (int j = 0; j < cells.Length; j++)
                {
                    recipe.ingredients[i, j] = Item(cells[j]);
                }
            }
            for (int q = 2; q < parts.Length; q++)
            {
                recipe.requiredQuests.Add(quests[parts[q].Trim()]);
            }
            recipes.Add(recipe);
        }
        creativeButton.SetActive(TerrainLoader.Mode == WorldMode.Creative);
    }

    static InvGameItem Item(string text)
    {
        string[] parts = text.Trim().Split('*');
        InvBaseItem baseItem = InvDatabase.FindByName(parts[0]);
        if (baseItem == null)
        {
            return null;
        }
        return new InvGameItem(InvDatabase.FindItemID(baseItem), baseItem) { count = parts.Length > 1 ? int.Parse(parts[1]) : 1 };
    }

    void OnEnable()
    {
        ShowRecipes();
    }

    public void NextPage()
    {
        page = (page + 1) % recipes.Count;
        ShowRecipes();
    }

    public void PreviousPage()
    {
        page = (page + recipes.Count - 1) % recipes.Count;
        ShowRecipes();
    }

    public void ShowRecipes()
    {
        Recipe recipe = recipes[page];
        bool locked = recipe.requiredQuests.Exists(q => !q.IsCompleted());
        creativePage.SetActive(false);
        recipePage.gameObject.SetActive(!locked);
        lockedPage.gameObject.SetActive(locked);
        if (locked)
        {
            lockedPage.ShowRecipe(recipe);
        }
        else
        {
            recipePage.ShowRecipe(recipe);
        }
    }

    /// <summary>
    /// The item list is made on the first show; every show brings its counts up to date.
    /// </summary>
    public void ShowCreative()
    {
        recipePage.gameObject.SetActive(false);
        lockedPage.gameObject.SetActive(false);
        creativePage.SetActive(true);
        Transform list = creativePage.transform;
        for (int i = 0; i < database.items.Count; i++)
        {
            if (i == list.childCount)
            {
                (Instantiate(creativeTemplate) as DisplayCreativeItem).transform.parent = list;
            }
            InvBaseItem item = database.items[i];
            list.GetChild(i).GetComponent<DisplayCreativeItem>().ShowItem(new InvGameItem(InvDatabase.FindItemID(item), item));
        }
    }
}
