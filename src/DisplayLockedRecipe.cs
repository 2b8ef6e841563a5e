/*
 * Shows a locked recipe. The title is marked locked in red. The description lists, one per line
 * through the localized format, the parent name of each required quest not yet completed.
 */
using System.Text;
using UnityEngine;

public class DisplayLockedRecipe : MonoBehaviour
{
	public UILabel descriptionLabel;
	public UILabel titleLabel;
	
	public Recipe recipe;
	
	public void ShowRecipe(Recipe recipe)
	{
		titleLabel.text = Language.Get(recipe.name)+" [FF0000](" +Language.Get("Locked_item")+")[-]";
		this.recipe = recipe;
		OnCultureChange();
	}
	
	public void OnCultureChange()
	{
		var requiredBuilder = new StringBuilder();
		
		var format = Language.Get("Complete Quest");
		
		foreach(var q in recipe.requiredQuests)
		{
			if(!q.IsCompleted())
			{
				requiredBuilder.AppendFormat(format+"\n", q.transform.parent.name);			
			}	
		}
		
		descriptionLabel.text = requiredBuilder.ToString();
	}
}
