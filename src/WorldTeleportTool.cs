using UnityEngine;

/// <summary>
/// The world teleport, on the object tagged "WorldTeleportTool": the current world and the
/// player's place in it are saved, the picked world (of the same mode) is loaded in its place and
/// the player respawns there (at its last bed, or its first free spot).
/// </summary>
public class WorldTeleportTool : MonoBehaviour
{
    public TerrainLoader terrain;
    public GameObject worldList;

    public void TeleportTo(string worldName)
    {
        GameObject player = GameObject.FindWithTag("Player");

        player.SendMessage("SaveLastPos", SendMessageOptions.DontRequireReceiver);
        terrain.Save();
        terrain.LoadWorld(worldName);
        player.SendMessage("Respawn");

        worldList.SetActive(false);
    }
}
