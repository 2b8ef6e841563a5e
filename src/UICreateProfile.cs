/*
 * Creates a character profile named by the input label and loads the play scene. If either step
 * throws, the error is logged and its message shown in the error label.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/UI Create Profile")]
public class UICreateProfile : MonoBehaviour
{
    public UILabel newProfileNameInput;
    public UILabel errorLabel;
    public MenuActions menuActions;

    public void CreateProfile()
    {
        try
        {
            CharPrefs.Create(newProfileNameInput.text);
            menuActions.LoadPlayScene();
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
            errorLabel.text = ex.Message;
        }
    }
}
