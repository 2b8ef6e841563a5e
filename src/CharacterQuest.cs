/*
 * Shows a quest button on a character only while one of its quests is available. At start it
 * collects the manager's quests whose mob list holds this object's name, sorted by order. A
 * coroutine then rechecks availability every second. A click passes the first available quest to
 * the manager, unless an active object tagged Sword exists.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class CharacterQuest : MonoBehaviour
{
	public UIWidget button;
	private QuestManager questManager;
	
	public List<Quest> quests;
	
	void Start()
	{
		questManager = questManager?? GameObject.FindWithTag("Quests").GetComponent<QuestManager>();
	
	
		string mobName = gameObject.name;
	
		this.quests = questManager.GetQuests().Where(q => q.mobs.Contains(mobName)).OrderBy(q => q.order).ToList();
	
		// With no matching quests the button is hidden for good and no polling starts.
		if(this.quests.Count>0)
			StartCoroutine(UpdateQuestButton());
	 	else
		 	button.gameObject.SetActiveRecursively(false);
	}
	
	IEnumerator<UnityEngine.YieldInstruction> UpdateQuestButton()
	{
		while(true)
		{
		
			var enabled=false;
		
			foreach(var quest in quests)
			{
				if(quest.IsAvailabel())
				{
					enabled = true;
					break;
				}
			
			}
		
			button.gameObject.SetActiveRecursively(enabled);
			yield return new WaitForSeconds(1.0f);
		}
	
	}
	
	void OnClick()
	{
		
		GameObject swordObject = GameObject.FindGameObjectWithTag("Sword");
		
		if(swordObject != null && swordObject.active)
		{
			return;
		}
		
		foreach(var quest in quests)
		{
			if(quest.IsAvailabel())
			{
				Debug.Log("Showing quest");
				questManager.SendMessage("OnNPCQuest", quest);	
				break;
			}
		}
	}
	
}
