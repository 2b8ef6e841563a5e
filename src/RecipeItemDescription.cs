using UnityEngine;

/// <summary>
/// Recipe item details panel.
/// </summary>
public class RecipeItemDescription  : MonoBehaviour
{
	public GameObject		panel;
	public UISlicedSprite    itemIcon;
	public UILabel		    itemName;
	public UILabel		    itemDescription;
	
	//Initialize the description when a user has clickeso  an item from the items window
	public void Initialize(UIAtlas atlas, string sprite, string name, string description)
	{
		// Opens the panel and fills in the clicked item's icon, name and text.
		panel.SetActive(true);
        itemIcon.atlas = atlas;
        itemIcon.spriteName = sprite;
		itemName.text = name;
		itemDescription.text = description;
	}
	

	
	public void Close()
	{
		panel.SetActive(false);	
	}
}
