// The game's own kinds of mob a spawner block holds in its data (0 is no mob): the trees' bats and
// desert birds, and the kinds the generator places.
namespace Blocksters.Terrain.chunk
{
    public enum MOBTypes : byte
    {
        Bat = 1,
        Desert_Bird = 2,
        Sheep = 3,
        Goblin = 4,
        Viking = 5,
        Goblin_Boss = 6
    }
}
