using UnityEngine;

/// <summary>
/// Hardcore's one life: when the player dies for good (no Dragon Heart left), the character's
/// hardcore progress is cleared and the world is deleted.
/// </summary>
public class HardcoreMode : MonoBehaviour
{
    public WorldManager manager;

    public void HardcoreReset()
    {
        CharPrefs.Current().Reset();
        CharPrefs.Current().Save();

        manager.Delete(WorldManager.loadedWorldName);
    }
}
