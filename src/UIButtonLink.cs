using UnityEngine;

/// <summary>
/// A button that stands for a link; PictureWindow points it at the saved screenshot.
/// </summary>
public class UIButtonLink : MonoBehaviour
{
    public string url;
}
