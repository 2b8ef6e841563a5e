// The game's own stack kept in a chest: item name, data and count.
namespace Blocksters.Terrain
{
    public class LootItem
    {
        public string name;
        public byte data;
        public int count;
    }
}
