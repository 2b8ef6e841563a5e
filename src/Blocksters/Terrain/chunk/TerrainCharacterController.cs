// The game's own character collider: clips a move against the world's solid blocks, then hands the
// rest to the CharacterController (which moves the body and keeps its velocity).
using Blocksters.MathLib;
using Blocksters.Terrain.collider;
using UnityEngine;

namespace Blocksters.Terrain.chunk
{
    [RequireComponent(typeof(CharacterController))]
    public class TerrainCharacterController : MonoBehaviour
    {
        public delegate void TouchingDelegate(Block block);
        /// <summary>Raised for each solid block the body runs into.</summary>
        public event TouchingDelegate OnTouching;

        public TerrainLoader terrain;

        private const float Skin = 0.001f;
        private CharacterController body;

        void Awake()
        {
            body = GetComponent<CharacterController>();
        }

        public CollisionFlags Move(Vector3 motion)
        {
            if (terrain == null)
                terrain = GameObject.FindWithTag("Terrain").GetComponent<TerrainLoader>();
            Vector3 middle = transform.position + body.center;
            Vector3 extent = new Vector3(body.radius, body.height / 2, body.radius);
            Vector3 center = middle;
            Vector3 velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : motion;
            bool overlap = FirstSolid(terrain.world, new[] { middle.x, middle.y, middle.z }, new[] { extent.x, extent.y, extent.z }, -1, 0).HasValue;
            CollisionFlags flags = Sweep(terrain.world, ref center, extent, motion, (v, normal, point) =>
            {
                TerrainColliderHit hit = new TerrainColliderHit();
                hit.overlap = overlap;
                hit.voxel = v;
                hit.block = terrain.world[v.X, v.Y, v.Z];
                hit.velocity = velocity;
                hit.normal = normal;
                hit.point = point;
                SendMessage("OnTerrainColliderHit", hit, SendMessageOptions.DontRequireReceiver);
                if (OnTouching != null)
                    OnTouching(hit.block);
            });
            return flags | body.Move(center - middle);
        }

        /// <summary>
        /// Moves a box (middle, half extents) by motion through the world's solid blocks: vertical first,
        /// then the two horizontal axes, in steps of at most half a block so a fast body cannot pass
        /// through a block. A hit backs the box off to the block's face and is told to onHit (voxel,
        /// normal, point of contact) before the next axis moves. Returns the sides that were hit.
        /// </summary>
        public static CollisionFlags Sweep(IWorld world, ref Vector3 middle, Vector3 extent, Vector3 motion, System.Action<Vector3i, Vector3, Vector3> onHit)
        {
            float[] center = { middle.x, middle.y, middle.z };
            float[] half = { extent.x, extent.y, extent.z };
            float[] move = { motion.x, motion.y, motion.z };
            CollisionFlags flags = CollisionFlags.None;
            foreach (int axis in new int[] { 1, 0, 2 })
            {
                float left = move[axis];
                while (left != 0)
                {
                    float step = Mathf.Clamp(left, -0.5f, 0.5f);
                    left -= step;
                    center[axis] += step;
                    Vector3i? voxel = FirstSolid(world, center, half, axis, step);
                    if (!voxel.HasValue)
                        continue;
                    Vector3i v = voxel.Value;
                    int cell = axis == 0 ? v.X : axis == 1 ? v.Y : v.Z;
                    center[axis] = step > 0 ? cell - half[axis] - Skin : cell + 1 + half[axis] + Skin;
                    flags |= axis != 1 ? CollisionFlags.Sides : step > 0 ? CollisionFlags.Above : CollisionFlags.Below;
                    if (onHit != null)
                    {
                        float[] normal = new float[3];
                        normal[axis] = step > 0 ? -1 : 1;
                        onHit(v, new Vector3(normal[0], normal[1], normal[2]),
                            new Vector3(center[0] - normal[0] * half[0], center[1] - normal[1] * half[1], center[2] - normal[2] * half[2]));
                    }
                    break;
                }
            }
            middle = new Vector3(center[0], center[1], center[2]);
            return flags;
        }

        // The first solid block inside the box, looking at the leading side when moving along axis.
        private static Vector3i? FirstSolid(IWorld world, float[] center, float[] half, int axis, float step)
        {
            int x0 = Mathf.FloorToInt(center[0] - half[0] + Skin), x1 = Mathf.FloorToInt(center[0] + half[0] - Skin);
            int y0 = Mathf.FloorToInt(center[1] - half[1] + Skin), y1 = Mathf.FloorToInt(center[1] + half[1] - Skin);
            int z0 = Mathf.FloorToInt(center[2] - half[2] + Skin), z1 = Mathf.FloorToInt(center[2] + half[2] - Skin);
            if (axis == 0) { if (step > 0) x0 = x1; else x1 = x0; }
            if (axis == 1) { if (step > 0) y0 = y1; else y1 = y0; }
            if (axis == 2) { if (step > 0) z0 = z1; else z1 = z0; }
            for (int x = x0; x <= x1; x++)
                for (int y = y0; y <= y1; y++)
                    for (int z = z0; z <= z1; z++)
                    {
                        if (world[x, y, z].IsSolid)
                            return new Vector3i(x, y, z);
                    }
            return null;
        }
    }
}
