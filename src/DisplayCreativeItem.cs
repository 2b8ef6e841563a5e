/*
 * Shows one item slot in a creative inventory and adds copies of it to the player's inventory.
 * ShowItem must run first: it finds the inventory, stores the item and fills in the icon, count
 * and localized name. A click adds countByClick. Holding starts a repeating add whose step keeps
 * doubling. Every add caps the total at 9999 and refreshes the shown count.
 */
using System;
using System.Collections;
using UnityEngine;

public class DisplayCreativeItem : MonoBehaviour
{
	public UISlicedSprite icon;
	public UILabel name;
	public UILabel countLable;
	public int countByClick;
	
	
	private InventoryCollector inventory;
	
	private InvGameItem item;
	
	private int itemCount;
	 
	
	public bool pressed=false;
	

	private MOBManagement mobList;
	
	public void ShowItem(InvGameItem item)
	{
		inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryCollector>();
		this.item=item;
		
		InvBaseItem baseItem = item.baseItem;
		
		icon.atlas=baseItem.iconAtlas;
		
		icon.spriteName = baseItem.iconName;
		
		CheckCount(item);
		
		
		OnCultureChange(item);
	}
	
	void CheckCount(InvGameItem item)
	{
		itemCount = inventory.Count(item.baseItem.name, item.data);
		string strCount= itemCount.ToString();
		
		Debug.Log("Item "+item.baseItem.name+" have count: "+strCount);
		
		if(itemCount==0)
		{
			countLable.text=string.Empty;
		}
		else
		{
			countLable.text=strCount;
		}
	
	}
	
	public void OnCultureChange(InvGameItem item)
	{
		string itemName=getItemName(item);
		
		name.text=itemName;
	
	}
	
	
	private string getItemName(InvGameItem i) {
		
		if (i == null)
			return null;
		
		string itemName = Language.Get(i.name,this);
		
		if (itemName == null)
		{
			Debug.LogWarning("No translation for item " + i.name);
			itemName = i.name;
		}
		
		if (i.baseItem.spawner)
		{
			mobList = mobList?? GameObject.FindGameObjectWithTag("MOBManager").GetComponent<MOBManagement>();
			
			// For spawner items the item data indexes the mob list, and the mob's localized name
			// fills the item name's format slot.
			string mobPath = mobList.mobs[i.data].resource;
			
			
			
			string name =Language.Get(mobPath,"Mobs");
			
			
			if(name==null|| name==string.Empty)
			{
				string[] listName= mobPath.Split('/');
				
				// Without a translation the last path segment is used, so a path a/b/c gives c.
				name=listName[listName.Length-1];
			}
			
			return string.Format(itemName, name);
		}
		else
		{
			return itemName;
		}
	}
	
	IEnumerator AutoAdd(UICamera.MouseOrTouch touch)
	
    {
		yield return new WaitForSeconds(1f);
		
		int addCount=countByClick;
		// After a one-second hold, adds repeat every 0.3 seconds, and the step doubles after every
		// five adds: with countByClick 1 that is five adds of 1, then five of 2, then 4.
		int loopCount = 5;
		
		while(touch.pressed && touch.current==gameObject)
		{
			if(!Add(addCount))
			{
				yield break;
			}
		
			loopCount--;
		
			if(loopCount == 0)
			{
				loopCount = 5;
				addCount *= 2;
			}
		
			yield return new WaitForSeconds(0.3f);
		}
		
	}
	
	public void OnPress(bool pressed)
	{	
		if(pressed)
		{
			Debug.Log("Pressed " +pressed);
			UICamera.MouseOrTouch touch = UICamera.currentTouch;
			
			StartCoroutine(AutoAdd(touch));
		}
		else
		{
			StopAllCoroutines();
		}
		
	}
	
	public void OnClick()
	{
		Add(countByClick);
	}
	
	public bool Add(int count)
	{
		// Clamps to the room left under 9999: with 9990 held, a request of 16 adds 9. A full stack
		// returns false, which ends the hold loop.
		count=Mathf.Min(count, 9999 - itemCount);
		
		if(count<=0)
			return false;
		
		
		inventory.Collect(item.baseItem.name, item.data, count);
		CheckCount(item);
		
		return true;
	}
}
