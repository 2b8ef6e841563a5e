/*
 * Turns a short press into a use action. Pressed records the ray and the time. On Releasing,
 * presses held longer than one second are ignored. Otherwise, if a physics hit on hitLayers has no
 * solid block in front of it, that object gets OnClick. In every other case the ray is walked
 * block by block, and the first diggable block within reach is sent upward as a "Use" message.
 */
using UnityEngine;

using Blocksters.Terrain;
using Blocksters.Terrain.chunk;

public class Use : MonoBehaviour
{
    // Maximum distance over which block use is possible
    public int reach = 10;

    // Object layers that should interrupt use-ray
    public LayerMask hitLayers = 1 << 20 | 1 << 30;
    public TerrainLoader terrain;
    public bool onlyLeftClick;

    private float pressStart;
    private Ray pressRay;

    private void Pressed(Ray ray)
    {
        // With onlyLeftClick set, presses whose UICamera.currentTouchID is not -1 are ignored.
        if (onlyLeftClick && UICamera.currentTouchID != -1)
            return;
        pressStart = Time.time;

        // Terrain is looked up by tag on the first press if it was not assigned.
        terrain = terrain ?? GameObject.FindGameObjectWithTag("Terrain").GetComponent<TerrainLoader>();

        pressRay = ray;
    }

    private void Releasing()
    {
        if (Time.time - pressStart > 1)
            return;

        RaycastHit hit;
        if (Physics.Raycast(pressRay, out hit, reach, hitLayers)) {
            var go = hit.collider.gameObject;

            // A solid block between the ray origin and the collider hit takes priority, so objects
            // behind terrain cannot be clicked.
            bool hitsBlock = terrain.RayCastForSolid(pressRay.origin, hit.point);
            if (hitsBlock) {
                HitBlocks(pressRay.origin, pressRay.direction);
            }
            else {
                Debug.Log("Sending message to object", go);
                go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            }
        }
        else {
            HitBlocks(pressRay.origin, pressRay.direction);
        }
    }

    protected void HitBlocks(Vector3 pos, Vector3 dir)
    {
        IWorld world = terrain.world;
        foreach (var hit in RayTracer.trace(pos, dir)) {
            double dx = hit.x + 0.5 - pos.x;
            double dy = hit.y + 0.5 - pos.y;
            double dz = hit.z + 0.5 - pos.z;
            double dist2 = dx * dx + dy * dy + dz * dz;
            // Distance is measured to cell centres and compared squared. With reach 10, a centre
            // offset (6, 8, 0) gives 100, which is still allowed.
            if (dist2 > (reach*reach))
                return;

            if (world[hit.x, hit.y, hit.z].type.diggable) {
                var block = world[hit.x, hit.y, hit.z];
                // RequireReceiver means some component on this object or a parent must handle Use.
                // The walk ends at the first diggable block.
                SendMessageUpwards("Use", block, SendMessageOptions.RequireReceiver);
                return;
            }
        }
    }
}
