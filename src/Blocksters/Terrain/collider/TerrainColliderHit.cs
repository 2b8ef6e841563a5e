// The game's own terrain contact, sent as OnTerrainColliderHit by TerrainCharacterController.Move.
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;

namespace Blocksters.Terrain.collider
{
    public class TerrainColliderHit
    {
        /// <summary>The body was already inside solid blocks before it moved.</summary>
        public bool overlap;
        /// <summary>Where the body's side touched the block.</summary>
        public Vector3 point;
        public Vector3 normal;
        /// <summary>The motion that was being made, per second.</summary>
        public Vector3 velocity;
        public Block block;
        public Vector3i voxel;
    }
}
