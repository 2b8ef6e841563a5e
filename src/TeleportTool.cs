using Blocksters.Terrain;
using UnityEngine;

/// <summary>
/// The bed teleport, on the object tagged "TeleportTool": a bed picked in the bed list puts the
/// player two blocks above that bed (TerrainAwareSpawner.RespawnAt) and closes the list.
/// </summary>
public class TeleportTool : MonoBehaviour
{
    public GameObject bedList;

    public void TeleportToBed(Bed bed)
    {
        GameObject.FindWithTag("Player").SendMessage("RespawnAt", bed);
        bedList.SetActive(false);
    }
}
