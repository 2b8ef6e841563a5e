using UnityEngine;

/// <summary>
/// Marks the button of a list row that takes the keyboard or pad focus (UIProfileStorage.SetFocus).
/// </summary>
public class UIAutoButtonKey : MonoBehaviour
{
}
