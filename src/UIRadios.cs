using UnityEngine;

/// <summary>
/// Marks the object holding a radio group (ResolutionInitializer requires it).
/// </summary>
public class UIRadios : MonoBehaviour
{
}
