/*
 * Gives the pet tree's actions and decorators their ids and builds that tree on request.
 * BTNode.Act and Dec pass these values as ints to the sender's TickAgent; action ids run 1 to 13
 * and decorator ids 14 to 18, so no id names two things.
 */
using Behave.Runtime;

/// <summary>
/// The behaviour library BehaviourController picks for LibraryType.Pets: the pet's tree, with the
/// actions and decorators it reaches.
/// </summary>
public class BLBehaviourLibraryPets
{
    public enum TreeType
    {
        PETS_WolfBehaviour = 0,
        Unknown = 1
    }

    public enum ActionType
    {
        StartAnimation = 1,
        Stop = 2,
        Wait = 3,
        SeekPlayer = 4,
        TeleportToPlayer = 5,
        SeekTarget = 6,
        Attack = 7,
        PetExperience = 8,
        PetLoseExperience = 9,
        NotifyDeath = 10,
        DieEffect = 11,
        Destroy = 12,
        Unknown = 13
    }

    public enum DecoratorType
    {
        WhileAlive = 14,
        WhilePlayerInRange = 15,
        WhilePlayerNotInRange = 16,
        WhileTargetInRange = 17,
        Unknown = 18
    }

    public static Tree InstantiateTree(TreeType treeType, IAgent agent)
    {
        if (treeType == TreeType.PETS_WolfBehaviour)
            return new BTBehaviourLibraryPetsC0T0(agent);
        // Any other value, Unknown included, returns null.
        return null;
    }
}
