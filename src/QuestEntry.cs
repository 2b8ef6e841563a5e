using UnityEngine;

/// <summary>
/// A row of the quest list: the quest's localized name.
/// </summary>
public class QuestEntry : MonoBehaviour
{
    public UILabel label;

    public void ShowQuest(Quest quest)
    {
        label.text = Language.Get(quest.questName);
    }
}
