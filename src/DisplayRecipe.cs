/*
 * Fills a recipe panel: the result's icon, title and count, a 3 by 3 craft grid of ingredient
 * icons and counts, and click handlers that receive each ingredient's and the result's icon and
 * localized texts.
 */
using UnityEngine;

public class DisplayRecipe : MonoBehaviour
{
	public UISprite resultIcon;
	
	
	public UISprite[] craftTableIcons;
	public UILabel[] craftTableCounts;
	
	public RecipeItemClick[] buttons;
	public RecipeItemClick output;
	
	public UILabel resultCount;
	public UILabel titleLabel;
	
	public Recipe recipe;
	
	public void ShowRecipe(Recipe recipe)
	{
		this.recipe = recipe;
		
		resultIcon.atlas=recipe.result.baseItem.iconAtlas;
		resultIcon.spriteName = recipe.result.baseItem.iconName;
		titleLabel.text = Language.Get(recipe.name);
		
		if (recipe.result.count > 1)
			resultCount.text = recipe.result.count.ToString();
		else
			resultCount.text = string.Empty;
		
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				// Grid cells are stored row by row, so row 1, column 2 is index 5.
				RecipeItemClick button = buttons[i*3+j];
				var sprit = craftTableIcons[i*3+j];
				sprit.color=Color.white;
				int count = 0;
				InvGameItem ingredient = null;
				
				// Recipes smaller than 3 by 3 leave the outer cells empty, so a 2 by 2 recipe
				// fills only indexes 0, 1, 3 and 4.
				if (i < recipe.ingredients.GetLength(0) && j < recipe.ingredients.GetLength(1))
				{
					ingredient = recipe.ingredients[i, j];
				}
				Debug.Log("For " + i + "," + j + "  displaying ingredient " + ingredient );
				if (ingredient == null)
				{
					sprit.enabled=false;
				}
				else
				{
					sprit.enabled=true;
				
					sprit.atlas=ingredient.baseItem.iconAtlas;
				
					sprit.spriteName = ingredient.baseItem.iconName;
					
					count =ingredient.count;
					
					button.PassItem(ingredient.baseItem.iconAtlas,ingredient.baseItem.iconName,
									Language.Get(ingredient.name),
									Language.Get(ingredient.name,"Items"));
													
				}
				// A count of one or less shows no number.
				if (count > 1)
					craftTableCounts[i*3+j].text = count.ToString();
				else
					craftTableCounts[i*3+j].text = string.Empty;
			}
		}
		
		output.PassItem(
						recipe.result.baseItem.iconAtlas,recipe.result.baseItem.iconName,
						Language.Get(recipe.result.name),
						Language.Get(recipe.result.name,"Recipe"));
		
	}
}
