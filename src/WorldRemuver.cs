/*
 * Deletes the world whose name WorldName stored, then refreshes the world list. If deletion
 * throws, it shows the error instead.
 */
using System;
using System.Collections;
using UnityEngine;

public class WorldRemuver : MonoBehaviour
{
    public GameObject labelObj;
    public WorldManager worldManager;

    public GameObject exeption;
    public UILabel exeptionMessage;

    private string worldName;

    public GameObject menuAction;
    public UIWorldStorage worldList;

    private void DeleteWorld()
    {
        try
        {
            worldManager.Delete(worldName);
        }
        catch (Exception ex)
        {
            menuAction.SendMessage("HideQuestionEx");
            exeption.SetActiveRecursively(true);
            // The concatenation uses the exception's ToString, so the message includes its type
            // and stack trace.
            exeptionMessage.text = string.Empty + ex;
            return;
        }
        StartCoroutine(UpdateList());
    }

    private void WorldName(string name)
    {
        worldName = name;
    }

    IEnumerator UpdateList()
    {
        worldList.ClearList();
        // The list stays empty for 0.3 seconds of scaled time before OnEnable rebuilds it.
        yield return new WaitForSeconds(0.3f);
        worldList.OnEnable();
        menuAction.SendMessage("HideQuestion");
    }
}
