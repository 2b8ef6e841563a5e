// The game's own bed record: where a bed block stands in the world, and the name the bed list shows.
using Blocksters.MathLib;

namespace Blocksters.Terrain
{
    public class Bed
    {
        public string name;
        public Vector3i coord;
    }
}
