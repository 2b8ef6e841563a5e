/*
 * Holds one recipe item's icon, name and description, passed in by PassItem. When the item is
 * clicked, it shows them in the RecipeItemDescription on the root object.
 */
using UnityEngine;


public class RecipeItemClick : MonoBehaviour
{
	private RecipeItemDescription book = null;
	private UIAtlas	    	itemAtlas= null;
	private string			iconName = null; 
	private string          itemName = null;
	private string          itemDescription = null;

	
	public void PassItem(UIAtlas atlas, string spriteName, string name, string description)
	{
		itemAtlas  = atlas;
		iconName = spriteName;
		itemName = name;
		itemDescription = description;
	}

	
	//Change the relevant information of recipe book description if a player clicks an item
	public void OnClick()
	{
		// A click before PassItem has supplied an atlas, sprite name and item name does nothing; a
		// null description still goes through.
		if(itemAtlas != null && iconName !=  null && itemName != null)
		{
            book = transform.root.GetComponent<RecipeItemDescription>();
			book.Initialize(itemAtlas, iconName, itemName, itemDescription);	
		}
	} 
	
}
