using Behave.Runtime;
using static BTNode;
using L = BLBehaviourLibraryFantasy;
using A = BLBehaviourLibraryFantasy.ActionType;
using D = BLBehaviourLibraryFantasy.DecoratorType;
using T = BLBehaviourLibraryFantasy.TreeType;

/// <summary>
/// The trees of the Fantasy library (goblin warrior, visitors), built from its actions and
/// decorators. A goblin wanders while no target is near, fights one within range while its
/// health holds, flees it when low, and dies when its health is gone.
/// </summary>
static class FantasyTrees
{
    public static BTNode Wander()
    {
        return Seq(Act(A.StartAnimation, "walk"), Dec(D.Duration, "wander", 4, Act(A.WalkRandomDir, "", 0.5f)),
            Act(A.Stop), Act(A.StartAnimation, "idle"), Act(A.Wait, "idle", 2));
    }

    public static BTNode Chase()
    {
        return Seq(Act(A.StartAnimation, "run"), Act(A.SeekTarget));
    }

    public static BTNode Evade()
    {
        return Seq(Act(A.StartAnimation, "run"), Dec(D.Duration, "evade", 3, Act(A.EvadeTarget)));
    }

    public static BTNode Death()
    {
        return Seq(Act(A.Stop), Act(A.NotifyDeath), Act(A.StartAnimationOnce, "die"), Act(A.Wait, "die", 1),
            Act(A.AdjustExperience), Act(A.DieEffect), Act(A.Destroy));
    }

    // Chases the target until it can be hit, then hits it once a second; not in Titan worlds.
    public static BTNode Agressive(IAgent agent, T chase)
    {
        return Dec(D.WhileNotCreative, "", 0, Seq(Sub(L.InstantiateTree(chase, agent)), Act(A.StartAnimation, "attack"),
            Act(A.Attack), Act(A.Wait, "attack", 1)));
    }
}

// FANTASY_GoblinWarriorBehaviour
public class BTBehaviourLibraryFantasyC0T0 : BTTree
{
    public BTBehaviourLibraryFantasyC0T0(IAgent agent) : base(agent, typeof(L))
    {
        // The range holds the fight and the flight, so a target out of range ends both and the goblin wanders again.
        root = Seq(Dec(D.WhileAlive, "", 0, Seq(
                Dec(D.WhileTargetNotInRange, "", 15, Sub(L.InstantiateTree(T.FANTASY_GoblinWander, agent))),
                Dec(D.WhileTargetInRange, "", 15, Seq(Dec(D.WhileHealth, "", 0.2f, Sub(L.InstantiateTree(T.FANTASY_GoblinAgressive, agent))),
                    Dec(D.WhileNotHealth, "", 0.2f, Sub(L.InstantiateTree(T.FANTASY_GoblinEvade, agent))))))),
            Sub(L.InstantiateTree(T.FANTASY_GoblinDeath, agent)));
    }
}

// FANTASY_GoblinChase
public class BTBehaviourLibraryFantasyC0T1 : BTTree
{
    public BTBehaviourLibraryFantasyC0T1(IAgent agent) : base(agent, typeof(L)) { root = FantasyTrees.Chase(); }
}

// FANTASY_GoblinDeath
public class BTBehaviourLibraryFantasyC0T2 : BTTree
{
    public BTBehaviourLibraryFantasyC0T2(IAgent agent) : base(agent, typeof(L)) { root = FantasyTrees.Death(); }
}

// FANTASY_GoblinEvade
public class BTBehaviourLibraryFantasyC0T3 : BTTree
{
    public BTBehaviourLibraryFantasyC0T3(IAgent agent) : base(agent, typeof(L)) { root = FantasyTrees.Evade(); }
}

// FANTASY_GoblinWander
public class BTBehaviourLibraryFantasyC0T4 : BTTree
{
    public BTBehaviourLibraryFantasyC0T4(IAgent agent) : base(agent, typeof(L)) { root = FantasyTrees.Wander(); }
}

// FANTASY_Visitors: the node methods are in BTBehaviourLibraryFantasyC0T5.cs and .FleeCrouchAttack.cs;
// this part holds the tree's state, its subtrees and its entry points.
public partial class BTBehaviourLibraryFantasyC0T5
{
    bool rst0, rst1, rst2, rst3, rst4, rst5, rst6, rst7, rst8, rst9, rst10, rst11, rst12, rst13, rst14, rst15, rst16,
        rst17, rst18, rst19, rst20, rst21, rst22, rst23;
    int idx0, idx2, idx6, idx16, idx18, idx21;
    bool init1 = true, init3 = true, init5 = true, init7 = true, init8 = true, init10 = true, init14 = true,
        init15 = true, init17 = true, init19 = true, init20 = true, init22 = true;
    Tree ref4, ref9, ref12, ref13, ref23;

    L.ContextType activeContext
    {
        set { context = (int)value; }
    }

    // Flee, Crouch and Conditional are in no list of the library: fleeing is its EvadeTarget,
    // crouching a Wait, and the condition, which no agent handles, passes through the agent's Tick.
    int FleeNode = (int)A.EvadeTarget;
    int CrouchNode = (int)A.Wait;
    int ConditionalNode = (int)D.Unknown;

    // The agent's handlers (forwards) as Behave caches them; ResetForwards clears them.
    System.Delegate AIFStartAnimation, AIFSStartAnimation, ATFStartAnimation, ATFSStartAnimation, ATFPStartAnimation,
        ARFStartAnimation, ARFSStartAnimation, ARFPStartAnimation, AIFWalkRandomDir, AIFSWalkRandomDir, ATFWalkRandomDir,
        ATFSWalkRandomDir, ATFPWalkRandomDir, ARFWalkRandomDir, ARFSWalkRandomDir, ARFPWalkRandomDir, AIFStop, AIFSStop,
        ATFStop, ATFSStop, ATFPStop, ARFStop, ARFSStop, ARFPStop, AIFWait, AIFSWait, ATFWait, ATFSWait, ATFPWait, ARFWait,
        ARFSWait, ARFPWait, AIFSeekTarget, AIFSSeekTarget, ATFSeekTarget, ATFSSeekTarget, ATFPSeekTarget, ARFSeekTarget,
        ARFSSeekTarget, ARFPSeekTarget, AIFAttack, AIFSAttack, ATFAttack, ATFSAttack, ATFPAttack, ARFAttack, ARFSAttack,
        ARFPAttack, AIFEvadeTarget, AIFSEvadeTarget, ATFEvadeTarget, ATFSEvadeTarget, ATFPEvadeTarget, ARFEvadeTarget,
        ARFSEvadeTarget, ARFPEvadeTarget, AIFDieEffect, AIFSDieEffect, ATFDieEffect, ATFSDieEffect, ATFPDieEffect,
        ARFDieEffect, ARFSDieEffect, ARFPDieEffect, AIFNotifyDeath, AIFSNotifyDeath, ATFNotifyDeath, ATFSNotifyDeath,
        ATFPNotifyDeath, ARFNotifyDeath, ARFSNotifyDeath, ARFPNotifyDeath, AIFAdjustExperience, AIFSAdjustExperience,
        ATFAdjustExperience, ATFSAdjustExperience, ATFPAdjustExperience, ARFAdjustExperience, ARFSAdjustExperience,
        ARFPAdjustExperience, AIFDestroy, AIFSDestroy, ATFDestroy, ATFSDestroy, ATFPDestroy, ARFDestroy, ARFSDestroy,
        ARFPDestroy, AIFStartAnimationOnce, AIFSStartAnimationOnce, ATFStartAnimationOnce, ATFSStartAnimationOnce,
        ATFPStartAnimationOnce, ARFStartAnimationOnce, ARFSStartAnimationOnce, ARFPStartAnimationOnce, AIFTeleportToTarget,
        AIFSTeleportToTarget, ATFTeleportToTarget, ATFSTeleportToTarget, ATFPTeleportToTarget, ARFTeleportToTarget,
        ARFSTeleportToTarget, ARFPTeleportToTarget, DIFDuration, DIFSDuration, DTFDuration, DTFSDuration, DTFPDuration,
        DRFDuration, DRFSDuration, DRFPDuration, DIFWhileAlive, DIFSWhileAlive, DTFWhileAlive, DTFSWhileAlive,
        DTFPWhileAlive, DRFWhileAlive, DRFSWhileAlive, DRFPWhileAlive, DIFWhileTargetNotInRange, DIFSWhileTargetNotInRange,
        DTFWhileTargetNotInRange, DTFSWhileTargetNotInRange, DTFPWhileTargetNotInRange, DRFWhileTargetNotInRange,
        DRFSWhileTargetNotInRange, DRFPWhileTargetNotInRange, DIFWhileTargetInRange, DIFSWhileTargetInRange,
        DTFWhileTargetInRange, DTFSWhileTargetInRange, DTFPWhileTargetInRange, DRFWhileTargetInRange, DRFSWhileTargetInRange,
        DRFPWhileTargetInRange, DIFWhileHealth, DIFSWhileHealth, DTFWhileHealth, DTFSWhileHealth, DTFPWhileHealth,
        DRFWhileHealth, DRFSWhileHealth, DRFPWhileHealth, DIFWhileNotHealth, DIFSWhileNotHealth, DTFWhileNotHealth,
        DTFSWhileNotHealth, DTFPWhileNotHealth, DRFWhileNotHealth, DRFSWhileNotHealth, DRFPWhileNotHealth,
        DIFWhileNotCreative, DIFSWhileNotCreative, DTFWhileNotCreative, DTFSWhileNotCreative, DTFPWhileNotCreative,
        DRFWhileNotCreative, DRFSWhileNotCreative, DRFPWhileNotCreative;

    // ref4 wanders while the target is far, ref9 avoids it when close, ref12 flees it on low
    // health, ref23 attacks it (the library has no ranged tree: the chase), ref13 is the death.
    public BTBehaviourLibraryFantasyC0T5(IAgent agent) : base(agent, typeof(L), 10f)
    {
        ref4 = L.InstantiateTree(T.FANTASY_VisitorsWander, agent);
        ref9 = L.InstantiateTree(T.FANTASY_VisitorsAvade, agent);
        ref12 = L.InstantiateTree(T.FANTASY_VisitorsAvade, agent);
        ref13 = L.InstantiateTree(T.FANTASY_VisitorsDeath, agent);
        ref23 = L.InstantiateTree(T.FANTASY_VisitorsChase, agent);
    }

    public override BehaveResult Tick(IAgent agent, Tree sender, object data)
    {
        return Tick0(agent, sender, data);
    }

    public override void Reset(IAgent agent, Tree sender, object data)
    {
        Reset0(agent, sender, data);
    }
}

// FANTASY_VisitorsWander
public class BTBehaviourLibraryFantasyC0T6 : BTTree
{
    public BTBehaviourLibraryFantasyC0T6(IAgent agent) : base(agent, typeof(L)) { root = FantasyTrees.Wander(); }
}

// FANTASY_VisitorsAvade
public class BTBehaviourLibraryFantasyC0T7 : BTTree
{
    public BTBehaviourLibraryFantasyC0T7(IAgent agent) : base(agent, typeof(L)) { root = FantasyTrees.Evade(); }
}

// FANTASY_VisitorsDeath
public class BTBehaviourLibraryFantasyC0T8 : BTTree
{
    public BTBehaviourLibraryFantasyC0T8(IAgent agent) : base(agent, typeof(L)) { root = FantasyTrees.Death(); }
}

// FANTASY_VisitorsChase: comes within reach of the target and hits it
public class BTBehaviourLibraryFantasyC0T9 : BTTree
{
    public BTBehaviourLibraryFantasyC0T9(IAgent agent) : base(agent, typeof(L))
    {
        root = Seq(Act(A.StartAnimation, "run"), Act(A.SeekTarget), Act(A.StartAnimation, "attack"), Act(A.Attack));
    }
}

// FANTASY_GoblinAgressive
public class BTBehaviourLibraryFantasyC0T10 : BTTree
{
    public BTBehaviourLibraryFantasyC0T10(IAgent agent) : base(agent, typeof(L)) { root = FantasyTrees.Agressive(agent, T.FANTASY_GoblinChase); }
}
