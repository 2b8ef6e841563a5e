using UnityEngine;

/// <summary>
/// The play scene's window wrapper, on the "Settings" object: tells whether a window that stops
/// play (inventory, crafting, chest, death, picture ...) is open, and opens the death panel and
/// the picture window when PlayerHealth and PictureWindow ask for them.
/// </summary>
public class Inventory : MonoBehaviour
{
    public GameObject[] windows = new GameObject[0];
    public GameObject quickAccess;
    public GameObject diePanel;
    public GameObject pictureWindow;
    const string menuLevel = "Menu";

    static Inventory instance;

    void Awake()
    {
        instance = this;
    }

    public bool isWindowOpen()
    {
        foreach (GameObject w in windows)
        {
            if (w.activeSelf)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Whether the quick-access bar is shown.
    /// </summary>
    public static bool QuickAccessActive()
    {
        return instance.quickAccess.activeSelf;
    }

    void DiePanel()
    {
        diePanel.SetActive(true);
    }

    /// <summary>
    /// Back to play after a respawn: the death panel closes.
    /// </summary>
    void GameMode()
    {
        diePanel.SetActive(false);
    }

    void ShowPicture()
    {
        pictureWindow.SetActive(true);
    }

    void ExitToMenuWithoutSaving()
    {
        Application.LoadLevel(menuLevel);
    }
}
