using Behave.Runtime;

/// <summary>
/// The behaviour library BehaviourController picks for LibraryType.Byrds. Its trees are the
/// chicken's, which the Countryside library carries under their BYRDS_ names (its second
/// collection); the trees read their ids in the Countryside library.
/// </summary>
public class BLBehaviourLibraryByrds
{
    public enum TreeType
    {
        BYRDS_ChickenBehaviour = 0,
        BYRDS_ChickenDeath = 1,
        BYRDS_ChickenWander = 2,
        BYRDS_ChickenEvade = 3,
        Unknown = 4
    }

    public static Tree InstantiateTree(TreeType treeType, IAgent agent)
    {
        if (treeType == TreeType.Unknown)
            return null;
        return BLBehaviourLibraryCountryside.InstantiateTree((BLBehaviourLibraryCountryside.TreeType)System.Enum.Parse(
            typeof(BLBehaviourLibraryCountryside.TreeType), treeType.ToString()), agent);
    }
}
