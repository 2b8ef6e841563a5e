/*
 * A confirmation dialog that runs the OnYes or OnNo action set by its caller when the matching
 * button is clicked; an unset action makes the click do nothing.
 */
using System;
using UnityEngine;

public class UIConfirm : MonoBehaviour
{
    public Action OnYes;
    public Action OnNo;
    public UILabel label;
    public GameObject yesButton;
    public GameObject noButton;
    public GameObject okButton;
    public UILabel title;
    
	void Start () 
	{
	}

    void OnClickYes()
    {
        if( OnYes != null)
        {
            OnYes();
        }

    }

    void OnClickNo()
    {
        if (OnNo != null)
        {
            OnNo();
        }
    }
}
