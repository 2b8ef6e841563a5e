/*
 * Hides mainGUI while this window is enabled and shows it again when the window is disabled.
 */
using UnityEngine;

public class MessageWindow : MonoBehaviour
{

    void OnEnable()
    {
        if (mainGUI != null)
        {
            mainGUI.SetActive(false);
        }
    }

    void OnDisable()
    {
        if (mainGUI != null)
        {
            mainGUI.SetActive(true);
        }
    }
    public GameObject mainGUI;
}
