// The game's own world modes. Unset: no world is loaded (the menu).
namespace Blocksters.Terrain.chunk
{
    public enum WorldMode
    {
        Unset,
        Story,
        Creative,
        Hardcore,
        Survival,
        FREE,
        Towns,
        Titan,
        PlantCatcher
    }
}
