using System.Collections.Generic;

/// <summary>
/// A crafting recipe as the crafting book shows it: its name, the item it makes, the ingredient
/// grid (up to 3x3, null for an empty cell) and the quests that unlock it.
/// </summary>
public class Recipe
{
    public string name;
    public InvGameItem result;
    public InvGameItem[,] ingredients = new InvGameItem[0, 0];
    public List<Quest> requiredQuests = new List<Quest>();
}
