/*
 * Gives the boss tree's actions and decorators their ids and builds that tree on request.
 * BTNode.Act and Dec turn these enum values into ints for the sender's TickAgent, so action ids 1
 * to 13 and decorator ids 14 to 18 do not overlap.
 */
using Behave.Runtime;

/// <summary>
/// The behaviour library BehaviourController picks for LibraryType.Epic: the boss's tree, with the
/// actions and decorators it reaches.
/// </summary>
public class BLBehaviourLibraryEpic
{
    public enum TreeType
    {
        EPIC_BossBehaviour = 0,
        Unknown = 1
    }

    public enum ActionType
    {
        StartAnimation = 1,
        Stop = 2,
        Wait = 3,
        DragonSeekTarget = 4,
        Attack = 5,
        SpawnChild = 6,
        Fly = 7,
        EnableBreath = 8,
        NotifyDeath = 9,
        AdjustExperience = 10,
        DieEffect = 11,
        Destroy = 12,
        Unknown = 13
    }

    public enum DecoratorType
    {
        WhileAlive = 14,
        WhileTargetNotInRange = 15,
        WhileTargetInRange = 16,
        IfTargetHigh = 17,
        Unknown = 18
    }

    public static Tree InstantiateTree(TreeType treeType, IAgent agent)
    {
        if (treeType == TreeType.EPIC_BossBehaviour)
            return new BTBehaviourLibraryEpicC0T0(agent);
        // Unknown, or any value not named above, yields no tree.
        return null;
    }
}
