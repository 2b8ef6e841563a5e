/*
 * Shows an NPC's quest button while any of its named quests is available, and on click hands the
 * first available quest to the quest manager. Start turns the names into Quest objects through the
 * manager it finds by the "Quests" tag. A coroutine then rechecks availability once a second for
 * as long as the component runs.
 */
using System.Collections;
using Blocksters.Terrain;
using UnityEngine;

public class NPCButton : MonoBehaviour
{
    public Health health;
    public UIWidget button;

    private QuestManager questManager;
    public string[] questNames;

    public Quest[] quests;

    private void Start()
    {
        if (questManager == null)
        {
            GameObject go = GameObject.FindWithTag("Quests");
            if (go == null)
            {
                // If no object has the Quests tag, Start ends here: the quest list is not rebuilt
                // and the polling coroutine never starts.
                return;
            }
            questManager = go.GetComponent<QuestManager>();
        }

        // Each name maps, in order, to the quest the manager's indexer returns, so the array
        // matches questNames in length.
        quests = new Quest[questNames.Length];
        for (int i = 0; i < questNames.Length; i++)
        {
            quests[i] = questManager[questNames[i]];
        }
        StartCoroutine(UpdateQuestButton());
    }

    private IEnumerator UpdateQuestButton()
    {
        for (;;)
        {
            bool enabled = false;
            foreach (Quest quest in quests)
            {
                if (quest.IsAvailabel())
                {
                    enabled = true;
                    break;
                }
            }
            // The button shows if at least one quest is available; with an empty list it stays
            // hidden.
            button.gameObject.active = enabled;

            yield return new WaitForSeconds(1);
        }
    }

    private void OnClick()
    {
        // Clicks are ignored while the NPC is angry or while an active object tagged Weapon
        // exists.
        if (health != null && health.angry)
        {
            return;
        }

        GameObject go = GameObject.FindGameObjectWithTag("Weapon");
        if (go != null && go.active)
        {
            return;
        }

        // Only the first available quest in list order is sent.
        foreach (Quest quest in quests)
        {
            if (quest.IsAvailabel())
            {
                Debug.Log("Showing quest");
                questManager.SendMessage("OnNPCQuest", quest);
                break;
            }
        }
    }
}
