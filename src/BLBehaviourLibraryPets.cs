using Behave.Runtime;

/// <summary>
/// The behaviour library BehaviourController picks for LibraryType.Pets. No file of the game holds
/// its trees or their names, so it names none (its enums are the generated ones' Unknown) and builds
/// none, as the declared libraries do for Unknown.
/// </summary>
public class BLBehaviourLibraryPets
{
    public enum TreeType
    {
        Unknown = 0
    }

    public static Tree InstantiateTree(TreeType treeType, IAgent agent)
    {
        return null;
    }
}
