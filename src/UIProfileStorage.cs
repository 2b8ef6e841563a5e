/*
 * Builds the profile selection list: one ProfileDisplay row per stored character, then a
 * new-profile row, all placed in one column under this object. Each refresh first destroys the
 * previous rows through the slots list, then reads CharPrefs again. A row click loads that profile
 * and the play scene. Delete asks for confirmation, then removes the profile and rebuilds. The
 * new-profile row sends OnClick to this object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/UI Profile Storage")]
public class UIProfileStorage : MonoBehaviour
{
    public ProfileDisplay template;
    public ProfileDisplay newProfileTemplate;
    public UILabel newProfileNameInput;
    public UILabel errorLabel;
    public GameObject newProfile;
    public MenuActions menuActions;
    
    public float spacing = 1.2f;
    public int padding = 10;
    public List<GameObject> slots = new List<GameObject>();

    public void ClearList()
    {
        // Only objects recorded in slots are destroyed, not other children of this object.
        foreach (var go in slots)
        {
            Destroy(go);
        }
        slots.Clear();
    }

    public void SetFocus()
    {
        Debug.Log("Setting focus to first world");

        // Nothing is selected while this object is inactive or the list is empty; otherwise the
        // first slot, a character row or the new-profile row, gets the selection.
        if (!NGUITools.GetActive(gameObject)) return;

        if (slots.Count > 0)
        {
            UIAutoButtonKey button = slots[0].GetComponentInChildren<UIAutoButtonKey>();
            UICamera.selectedObject = button.gameObject;
        }
    }

    // Use this for initialization
    public void Start()
    {
        Debug.Log("Initializing profile list");

        Refresh();
    }

    public void Refresh()
    {
        ClearList();
        // The characters are copied into an array once, so the loop counts and indexes a fixed
        // list.
        var characters = CharPrefs.GetCharacters().ToArray();
        Debug.Log("The characters are " + characters.Count());

        // Without a template no rows are built, not even the new-profile row, so slots stays
        // empty.
        if (template != null)
        {
            // Get the game object
            Transform myTrans = transform;

            for (int i = 0; i < characters.Count(); i++)
            {
                // Child this object to the right parent
                var profileDisplay = Instantiate(template) as ProfileDisplay;
                profileDisplay.OnClick += OnClickProfile;
                profileDisplay.OnDelete += OnClickDelete;
                profileDisplay.SetLabel(characters[i]);

                GameObject go = profileDisplay.gameObject;
                slots.Add(go);

                Transform t = go.transform;
                t.parent = myTrans;

                // Reposition the item using its local coordinates
                t.localPosition = new Vector3(padding + 0.5f * spacing, -padding - (i+0.5f) * spacing, 0f);
                // Rows step down by spacing from the padding corner. With padding 10 and spacing
                // 1.2, row 0 sits at (10.6, -10.6) and row 1 at (10.6, -11.8).
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
            }

            // The new-profile row takes the slot after the last character, at y = -13.0 with two
            // characters, and only its OnClick is wired.
            var newGame = Instantiate(newProfileTemplate) as ProfileDisplay;
            newGame.OnClick += OnNewProfile;
            slots.Add(newGame.gameObject);

            Transform tr = newGame.transform;
            tr.parent = myTrans;

            // Reposition the item using its local coordinates
            tr.localPosition = new Vector3(padding + 0.5f * spacing, -padding - (characters.Count() + 0.5f) * spacing, 0f);
            tr.localRotation = Quaternion.identity;
            tr.localScale = Vector3.one;
        }
    }

    void OnClickProfile(string profile)
    {
        Debug.Log("Clicked on profile "+ profile);
        CharPrefs.Load(profile);
        menuActions.LoadPlayScene();
    }

    void OnClickDelete(string profile)
    {
        Debug.Log("Clicked delete on profile " + profile);

        //Ask for confirmation
        string text = String.Format(Language.Get("DeleteProfile"), profile);

        // Deletion and the rebuild happen only in the first callback; the second does nothing, so
        // declining leaves the list as it is.
        menuActions.Confirm(text, delegate()
        {       
            CharPrefs.DeleteCharacter(profile);
            Refresh();
        },
        delegate()
        {           
        });        
    }

    void OnNewProfile(string str)
    {
        Debug.Log("Clicked new profile");
        errorLabel.text = string.Empty;

        // Passes the click on as an OnClick message to the components on this object.
        this.SendMessage("OnClick");
    }

    void OnCreateProfile()
    {
        try
        {
            // If Create throws, the scene is not loaded and the exception message appears in
            // errorLabel.
            CharPrefs.Create(newProfileNameInput.text);
            menuActions.LoadPlayScene();
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
            this.errorLabel.text = ex.Message;
        }
    }
}
