using UnityEngine;
using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;

/// <summary>
/// Opens a used chest. The chest's UseBlock action sends OpenChest with the block only; the used
/// cell is the one Use found: the first diggable block within its reach along the last press's ray.
/// The window is shown before the chest is loaded, so its storage has its slots.
/// </summary>
public class ChestOpener : MonoBehaviour
{
    public Use use;
    public ChestStorage chest;

    private Ray pressRay;

    private void Pressed(Ray ray)
    {
        pressRay = ray;
    }

    private void OpenChest(Block block)
    {
        foreach (RayTracer.Hit hit in RayTracer.trace(pressRay.origin, pressRay.direction))
        {
            if ((new Vector3(hit.x + 0.5f, hit.y + 0.5f, hit.z + 0.5f) - pressRay.origin).sqrMagnitude > use.reach * use.reach)
                return;
            if (use.terrain.world[hit.x, hit.y, hit.z].type.diggable)
            {
                chest.gameObject.SetActive(true);
                chest.LoadChest(new Vector3i(hit.x, hit.y, hit.z));
                return;
            }
        }
    }
}
