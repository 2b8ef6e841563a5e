using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A quest, under an object named after it in the QuestManager's tree. mobs names the NPCs that
/// offer it, order ranks it among their quests, and it is offered once every required quest is
/// completed. Its state (offered, taken, completed) is kept in the character's CharPrefs.
/// </summary>
public class Quest : MonoBehaviour
{
    public List<string> mobs = new List<string>();
    public int order;
    public Quest[] requiredQuests = new Quest[0];

    const int Offered = 0, Taken = 1, Completed = 2;

    public string questName
    {
        get { return transform.parent != null ? transform.parent.name : name; }
    }

    int state
    {
        get { return CharPrefs.Current().GetInt("Quest " + questName, Offered); }
        set { CharPrefs.Current().SetInt("Quest " + questName, value); }
    }

    public bool IsAvailabel()
    {
        if (state != Offered)
        {
            return false;
        }
        foreach (Quest q in requiredQuests)
        {
            if (!q.IsCompleted())
            {
                return false;
            }
        }
        return true;
    }

    public bool IsActive()
    {
        return state == Taken;
    }

    public bool IsCompleted()
    {
        return state == Completed;
    }

    public void Take()
    {
        state = Taken;
    }
}
