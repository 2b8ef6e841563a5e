// Stand-in for NGUI's UIButtonActivate: a click shows or hides the target.
using UnityEngine;

public class UIButtonActivate : MonoBehaviour
{
    public GameObject target;
    public bool state = true;

    void OnClick()
    {
        if (target != null)
            NGUITools.SetActive(target, state);
    }
}
