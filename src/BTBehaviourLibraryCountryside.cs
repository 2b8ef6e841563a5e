/*
 * Builds each Countryside tree as a node graph from the helpers in CountrysideTrees, so the sheep,
 * deer and chicken differ only in the numbers and tree names they pass. Each BTTree subclass sets
 * root in its constructor. A Behaviour tree asks L for its wander, evade, death and, for the deer,
 * hit trees while it is constructed, and nests them with Sub.
 */
using Behave.Runtime;
using static BTNode;
using L = BLBehaviourLibraryCountryside;
using A = BLBehaviourLibraryCountryside.ActionType;
using D = BLBehaviourLibraryCountryside.DecoratorType;
using T = BLBehaviourLibraryCountryside.TreeType;

/// <summary>
/// The trees of the Countryside library (sheep, deer, chicken), built from its actions and
/// decorators. An animal wanders while unhurt; once hit it flees a target within range and wanders
/// when none is near; when its health is gone it dies.
/// </summary>
static class CountrysideTrees
{
    public static BTNode Wander(float speed, float walk, float idle)
    {
        // speed goes to WalkRandomDir, walk to the wander Duration, and idle to the closing Wait.
        // For example, the sheep's Wander(0.5f, 4, 3) walks at 0.5 for 4, then idles for 3.
        return Seq(Act(A.RandomRotate), Act(A.StartAnimation, "walk"), Dec(D.Duration, "wander", walk, Act(A.WalkRandomDir, "", speed)),
            Act(A.Stop), Act(A.StartAnimation, "idle"), Act(A.Wait, "idle", idle));
    }

    public static BTNode Evade(float range)
    {
        // range must match the range the animal's Behaviour tree passes: 10 for sheep, 15 for
        // deer, 6 for chicken.
        return Seq(Act(A.StartAnimation, "run"), Dec(D.WhileTargetInRange, "", range, Act(A.EvadeTarget)));
    }

    public static BTNode Death()
    {
        // The die Wait here is 1, where the NPC and Epic death trees wait 2.
        return Seq(Act(A.Stop), Act(A.NotifyDeath), Act(A.StartAnimation, "die"), Act(A.Wait, "die", 1),
            Act(A.AdjustExperience), Act(A.DieEffect), Act(A.Destroy));
    }

    public static BTNode Behaviour(IAgent agent, T wander, T evade, T death, float range, T hit = T.Unknown)
    {
        // Asks L for the wander tree twice: once under WhileHealth with 1, and once inside
        // WhileAlive when no target is near. When hit is Unknown, an empty Seq keeps its place, so
        // only the deer, which passes COUNTRYSIDE_DeerHit, gets a hit step.
        return Seq(Dec(D.WhileHealth, "", 1, Sub(L.InstantiateTree(wander, agent))),
            hit == T.Unknown ? Seq() : Sub(L.InstantiateTree(hit, agent)),
            Dec(D.WhileAlive, "", 0, Seq(Dec(D.WhileTargetInRange, "", range, Sub(L.InstantiateTree(evade, agent))),
                Dec(D.WhileTargetNotInRange, "", range, Sub(L.InstantiateTree(wander, agent))))),
            Sub(L.InstantiateTree(death, agent)));
    }
}

// COUNTRYSIDE_SheepDeath
public class BTBehaviourLibraryCountrysideC0T0 : BTTree
{
    public BTBehaviourLibraryCountrysideC0T0(IAgent agent) : base(agent, typeof(L)) { root = CountrysideTrees.Death(); }
}

// COUNTRYSIDE_SheepBehaviour
public class BTBehaviourLibraryCountrysideC0T1 : BTTree
{
    public BTBehaviourLibraryCountrysideC0T1(IAgent agent) : base(agent, typeof(L))
    {
        // 10 is the sheep's range, the same number COUNTRYSIDE_SheepEvade uses.
        root = CountrysideTrees.Behaviour(agent, T.COUNTRYSIDE_SheepWander, T.COUNTRYSIDE_SheepEvade, T.COUNTRYSIDE_SheepDeath, 10);
    }
}

// COUNTRYSIDE_SheepEvade
public class BTBehaviourLibraryCountrysideC0T2 : BTTree
{
    public BTBehaviourLibraryCountrysideC0T2(IAgent agent) : base(agent, typeof(L)) { root = CountrysideTrees.Evade(10); }
}

// COUNTRYSIDE_SheepWander
public class BTBehaviourLibraryCountrysideC0T3 : BTTree
{
    /// <summary>
    /// The sheep walks 4 at 0.5, then idles 3.
    /// </summary>
    public BTBehaviourLibraryCountrysideC0T3(IAgent agent) : base(agent, typeof(L)) { root = CountrysideTrees.Wander(0.5f, 4, 3); }
}

// COUNTRYSIDE_DeerBehaviour
public class BTBehaviourLibraryCountrysideC0T4 : BTTree
{
    public BTBehaviourLibraryCountrysideC0T4(IAgent agent) : base(agent, typeof(L))
    {
        // The fifth argument is the hit tree, passed only for the deer.
        root = CountrysideTrees.Behaviour(agent, T.COUNTRYSIDE_DeerWander, T.COUNTRYSIDE_DeerEvade, T.COUNTRYSIDE_DeerDeath, 15, T.COUNTRYSIDE_DeerHit);
    }
}

// COUNTRYSIDE_DeerDeath
public class BTBehaviourLibraryCountrysideC0T5 : BTTree
{
    public BTBehaviourLibraryCountrysideC0T5(IAgent agent) : base(agent, typeof(L)) { root = CountrysideTrees.Death(); }
}

// COUNTRYSIDE_DeerEvade
public class BTBehaviourLibraryCountrysideC0T6 : BTTree
{
    public BTBehaviourLibraryCountrysideC0T6(IAgent agent) : base(agent, typeof(L)) { root = CountrysideTrees.Evade(15); }
}

// COUNTRYSIDE_DeerHit: stops and shows the hit for half a second
public class BTBehaviourLibraryCountrysideC0T7 : BTTree
{
    public BTBehaviourLibraryCountrysideC0T7(IAgent agent) : base(agent, typeof(L))
    {
        // This tree is reached only through the deer's Behaviour tree, the only one that passes a
        // hit tree.
        root = Seq(Act(A.Stop), Act(A.StartAnimation, "hit"), Act(A.Wait, "hit", 0.5f));
    }
}

// COUNTRYSIDE_DeerWander
public class BTBehaviourLibraryCountrysideC0T8 : BTTree
{
    /// <summary>
    /// The deer walks faster and longer than the sheep (0.6 for 5) and idles less (2).
    /// </summary>
    public BTBehaviourLibraryCountrysideC0T8(IAgent agent) : base(agent, typeof(L)) { root = CountrysideTrees.Wander(0.6f, 5, 2); }
}

// BYRDS_ChickenBehaviour
public class BTBehaviourLibraryCountrysideC1T0 : BTTree
{
    public BTBehaviourLibraryCountrysideC1T0(IAgent agent) : base(agent, typeof(L))
    {
        // BLBehaviourLibraryByrds also builds these BYRDS_ trees, by parsing its own tree name
        // into this library's TreeType.
        root = CountrysideTrees.Behaviour(agent, T.BYRDS_ChickenWander, T.BYRDS_ChickenEvade, T.BYRDS_ChickenDeath, 6);
    }
}

// BYRDS_ChickenDeath
public class BTBehaviourLibraryCountrysideC1T1 : BTTree
{
    public BTBehaviourLibraryCountrysideC1T1(IAgent agent) : base(agent, typeof(L)) { root = CountrysideTrees.Death(); }
}

// BYRDS_ChickenWander
public class BTBehaviourLibraryCountrysideC1T2 : BTTree
{
    /// <summary>
    /// The chicken has the shortest wander of the three: 2 at 0.4, then 2 idle.
    /// </summary>
    public BTBehaviourLibraryCountrysideC1T2(IAgent agent) : base(agent, typeof(L)) { root = CountrysideTrees.Wander(0.4f, 2, 2); }
}

// BYRDS_ChickenEvade
public class BTBehaviourLibraryCountrysideC1T3 : BTTree
{
    /// <summary>
    /// 6 matches the range BYRDS_ChickenBehaviour passes.
    /// </summary>
    public BTBehaviourLibraryCountrysideC1T3(IAgent agent) : base(agent, typeof(L)) { root = CountrysideTrees.Evade(6); }
}
