// Namespaces of the game's own code that first-commit files import but take nothing from
// (BlockDestroyParticle: Blocksters.Interaction; SubmarineTool: Blocksters.Terrain.block).
namespace Blocksters.Interaction
{
}

namespace Blocksters.Terrain.block
{
}
