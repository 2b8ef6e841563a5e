using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The quests of the play scene, on the object tagged "Quests" with the quests below it. An NPC's
/// quest button sends OnNPCQuest with the quest offered: the player takes it and the quest list
/// is rebuilt.
/// </summary>
public class QuestManager : MonoBehaviour
{
    public UIQuestsStorage questList;

    Quest[] quests;

    Quest[] all
    {
        get
        {
            if (quests == null)
            {
                quests = GetComponentsInChildren<Quest>(true);
            }
            return quests;
        }
    }

    public IEnumerable<Quest> GetQuests()
    {
        return all;
    }

    public Quest this[string questName]
    {
        get { return all.FirstOrDefault(q => q.questName == questName); }
    }

    public IEnumerable<Quest> activeQuests
    {
        get { return all.Where(q => q.IsActive()); }
    }

    void OnNPCQuest(Quest quest)
    {
        quest.Take();
        questList.ReloadQuests();
    }
}
