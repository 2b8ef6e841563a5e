// The game's own kinds of mob a spawner block holds in its data (0 is no mob).
namespace Blocksters.Terrain.chunk
{
    public enum MOBTypes : byte
    {
        Bat = 1,
        Desert_Bird = 2
    }
}
