/*
 * A profile row that shows a name and raises OnClick or OnDelete with the label's current text
 * when its character or delete button is used.
 */
using UnityEngine;

public class ProfileDisplay : MonoBehaviour
{
    public UILabel label;
    
    public delegate void OnClickDelegate(string str);

    void Start()
    {
        
    }

    public event OnClickDelegate OnClick;

    public event OnClickDelegate OnDelete;

    public void SetLabel(string str)
    {
        label.text = str;
    }

    public void OnCharacterClick()
    {
        // With no subscriber the click does nothing.
        if (OnClick != null)
        {
            OnClick(label.text);
        }
    }

    public void OnDeleteClick()
    {
        if (OnDelete != null)
        {
            OnDelete(label.text);
        }
    }
}
