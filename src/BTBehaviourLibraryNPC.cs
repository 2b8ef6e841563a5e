/*
 * Builds every NPC tree from NPCTrees. Its helpers take a character's name and fetch that
 * character's sub-trees through Make, so the eight characters differ only in that name. Most
 * classes set root to a single helper's result. Each character's Behaviour class instead keeps its
 * own root and passes Tick and Reset straight to it. That class stores the character's Death tree
 * in ref18 and gives the Behaviour tree's death slot a BTNode.Call over Tick18 and Reset18. A
 * Behaviour tree asks Make for the character's Wander three times and for FacePlayer, Agressive
 * and Evade once each; Agressive in turn asks for Chase.
 */
using System;
using Behave.Runtime;
using static BTNode;
using L = BLBehaviourLibraryNPC;
using A = BLBehaviourLibraryNPC.ActionType;
using D = BLBehaviourLibraryNPC.DecoratorType;

/// <summary>
/// The trees of the NPC library, built from its actions and decorators: each character (Viking,
/// SourceOfLife, Hugo, Goblin, Thief, MWarrior, FWarrior, Skeleton) has the same seven. While not
/// angry an NPC wanders, and faces the player who comes near; once attacked it is angry and fights
/// a target within range while its health holds, and flees it when low, wandering while none is near;
/// it dies when its health is gone (node 18 of its Behaviour tree).
/// </summary>
static class NPCTrees
{
    /// <summary>
    /// Joins "NPC_", the name and the kind, so Make(agent, "Viking", "Wander") asks L for
    /// NPC_VikingWander. The kind must be spelled exactly as the enum does (Agressive, FacePlayer),
    /// because Enum.Parse is case-sensitive here. A joined name with no matching member makes
    /// Enum.Parse throw ArgumentException while the tree is being built.
    /// </summary>
    public static Tree Make(IAgent agent, string who, string kind)
    {
        return L.InstantiateTree((L.TreeType)Enum.Parse(typeof(L.TreeType), "NPC_" + who + kind), agent);
    }

    public static BTNode Behaviour(IAgent agent, string who, BTNode death)
    {
        // Under WhileAlive there are three guarded parts: calm (WhileNotAngry), fighting
        // (WhileHealth) and fleeing (WhileNotHealth). Each part pairs a check with its opposite on
        // one number: 5 for facing the player, 15 for fighting or fleeing, and 0.25 shared by
        // WhileHealth and WhileNotHealth. Keep each pair on the same number. The death node passed
        // in comes after the WhileAlive decorator.
        return Seq(Dec(D.WhileAlive, "", 0, Seq(
                Dec(D.WhileNotAngry, "", 0, Seq(Dec(D.WhileTargetNotInRange, "", 5, Sub(Make(agent, who, "Wander"))),
                    Dec(D.WhileTargetInRange, "", 5, Sub(Make(agent, who, "FacePlayer"))))),
                Dec(D.WhileHealth, "", 0.25f, Seq(Dec(D.WhileTargetInRange, "", 15, Sub(Make(agent, who, "Agressive"))),
                    Dec(D.WhileTargetNotInRange, "", 15, Sub(Make(agent, who, "Wander"))))),
                Dec(D.WhileNotHealth, "", 0.25f, Seq(Dec(D.WhileTargetInRange, "", 15, Sub(Make(agent, who, "Evade"))),
                    Dec(D.WhileTargetNotInRange, "", 15, Sub(Make(agent, who, "Wander"))))))),
            death);
    }

    public static BTNode Wander()
    {
        // Unlike the Countryside Wander, there is no RandomRotate first and the numbers are fixed
        // for every character: 4 of walking at 0.5, then 3 idle.
        return Seq(Act(A.StartAnimation, "walk"), Dec(D.Duration, "wander", 4, Act(A.WalkRandomDir, "", 0.5f)),
            Act(A.Stop), Act(A.StartAnimation, "idle"), Act(A.Wait, "idle", 3));
    }

    // Stands and looks at the player while the player is the target.
    public static BTNode FacePlayer()
    {
        // Behaviour uses this tree only under the range-5 check of the calm part.
        return Seq(Act(A.Stop), Act(A.StartAnimation, "idle"), Dec(D.WhileTargetIsPlayer, "", 0, Act(A.LookAtTarget)));
    }

    public static BTNode Chase()
    {
        // Only Agressive reaches Chase, through Make; Behaviour never asks for it directly.
        return Seq(Act(A.StartAnimation, "run"), Act(A.SeekTarget));
    }

    // Chases the target until it can be hit, then hits it once a second; not in Titan worlds.
    public static BTNode Agressive(IAgent agent, string who)
    {
        // who selects the Chase tree: Agressive(agent, "Goblin") asks Make for NPC_GoblinChase.
        // That is why each Agressive class passes its own character's name.
        return Dec(D.WhileNotCreative, "", 0, Seq(Sub(Make(agent, who, "Chase")), Act(A.StartAnimation, "attack"),
            Act(A.Attack), Act(A.Wait, "attack", 1)));
    }

    public static BTNode Evade()
    {
        // This runs for a fixed 3 under the Duration named "evade", where the Countryside Evade
        // keeps going for as long as the target is in range.
        return Seq(Act(A.StartAnimation, "run"), Dec(D.Duration, "evade", 3, Act(A.EvadeTarget)));
    }

    public static BTNode Death()
    {
        // These are the same steps as the Countryside death, but with 2 on the die Wait instead of
        // 1.
        return Seq(Act(A.Stop), Act(A.NotifyDeath), Act(A.StartAnimation, "die"), Act(A.Wait, "die", 2),
            Act(A.AdjustExperience), Act(A.DieEffect), Act(A.Destroy));
    }
}

// NPC_VikingBehaviour: node 18, the death, is in BTBehaviourLibraryNPCC0T0.cs
public partial class BTBehaviourLibraryNPCC0T0
{
    bool rst18;
    /// <summary>
    /// Holds the character's Death tree, which the constructor makes before it builds root.
    /// </summary>
    Tree ref18;
    BTNode root;
    /// <summary>
    /// Setting activeContext stores the L.ContextType as an int in context; the property has no
    /// getter.
    /// </summary>
    L.ContextType activeContext { set { context = (int)value; } }

    /// <summary>
    /// Each Make call in this constructor must use the character's own name. Given another name, it
    /// would fetch that character's trees instead.
    /// </summary>
    public BTBehaviourLibraryNPCC0T0(IAgent agent) : base(agent, typeof(L), 10f)
    {
        ref18 = NPCTrees.Make(agent, "Viking", "Death");
        // The death slot gets a BTNode.Call over Tick18 and Reset18, not a Sub of ref18.
        root = NPCTrees.Behaviour(agent, "Viking", BTNode.Call(Tick18, Reset18));
    }

    /// <summary>
    /// Tick and Reset both go to root, so every call on this tree runs the Behaviour graph built in
    /// the constructor.
    /// </summary>
    public override BehaveResult Tick(IAgent agent, Tree sender, object data) { return root.Tick(agent, sender, data); }

    public override void Reset(IAgent agent, Tree sender, object data) { root.Reset(agent, sender, data); }
}

// NPC_SourceOfLifeBehaviour: node 18, the death, is in BTBehaviourLibraryNPCC0T6.cs
public partial class BTBehaviourLibraryNPCC0T6
{
    bool rst18;
    Tree ref18;
    BTNode root;
    L.ContextType activeContext { set { context = (int)value; } }

    public BTBehaviourLibraryNPCC0T6(IAgent agent) : base(agent, typeof(L), 10f)
    {
        // Same layout as the Viking class, with "SourceOfLife" as the joined name, for example
        // NPC_SourceOfLifeDeath for ref18.
        ref18 = NPCTrees.Make(agent, "SourceOfLife", "Death");
        root = NPCTrees.Behaviour(agent, "SourceOfLife", BTNode.Call(Tick18, Reset18));
    }

    public override BehaveResult Tick(IAgent agent, Tree sender, object data) { return root.Tick(agent, sender, data); }

    public override void Reset(IAgent agent, Tree sender, object data) { root.Reset(agent, sender, data); }
}

// NPC_HugoBehaviour: node 18, the death, is in BTBehaviourLibraryNPCC0T12.cs
public partial class BTBehaviourLibraryNPCC0T12
{
    bool rst18;
    Tree ref18;
    BTNode root;
    L.ContextType activeContext { set { context = (int)value; } }

    public BTBehaviourLibraryNPCC0T12(IAgent agent) : base(agent, typeof(L), 10f)
    {
        // "Hugo" is the name joined here, so ref18 comes from NPC_HugoDeath.
        ref18 = NPCTrees.Make(agent, "Hugo", "Death");
        root = NPCTrees.Behaviour(agent, "Hugo", BTNode.Call(Tick18, Reset18));
    }

    public override BehaveResult Tick(IAgent agent, Tree sender, object data) { return root.Tick(agent, sender, data); }

    public override void Reset(IAgent agent, Tree sender, object data) { root.Reset(agent, sender, data); }
}

// NPC_GoblinBehaviour: node 18, the death, is in BTBehaviourLibraryNPCC0T19.cs
public partial class BTBehaviourLibraryNPCC0T19
{
    bool rst18;
    Tree ref18;
    BTNode root;
    L.ContextType activeContext { set { context = (int)value; } }

    public BTBehaviourLibraryNPCC0T19(IAgent agent) : base(agent, typeof(L), 10f)
    {
        // For the goblin, ref18 comes from NPC_GoblinDeath, and Wander from NPC_GoblinWander.
        ref18 = NPCTrees.Make(agent, "Goblin", "Death");
        root = NPCTrees.Behaviour(agent, "Goblin", BTNode.Call(Tick18, Reset18));
    }

    public override BehaveResult Tick(IAgent agent, Tree sender, object data) { return root.Tick(agent, sender, data); }

    public override void Reset(IAgent agent, Tree sender, object data) { root.Reset(agent, sender, data); }
}

// NPC_ThiefBehaviour: node 18, the death, is in BTBehaviourLibraryNPCC0T24.cs
public partial class BTBehaviourLibraryNPCC0T24
{
    bool rst18;
    Tree ref18;
    BTNode root;
    L.ContextType activeContext { set { context = (int)value; } }

    public BTBehaviourLibraryNPCC0T24(IAgent agent) : base(agent, typeof(L), 10f)
    {
        // "Thief" is the name Make joins for every sub-tree of this Behaviour.
        ref18 = NPCTrees.Make(agent, "Thief", "Death");
        root = NPCTrees.Behaviour(agent, "Thief", BTNode.Call(Tick18, Reset18));
    }

    public override BehaveResult Tick(IAgent agent, Tree sender, object data) { return root.Tick(agent, sender, data); }

    public override void Reset(IAgent agent, Tree sender, object data) { root.Reset(agent, sender, data); }
}

// NPC_MWarriorBehaviour: node 18, the death, is in BTBehaviourLibraryNPCC0T30.cs
public partial class BTBehaviourLibraryNPCC0T30
{
    bool rst18;
    Tree ref18;
    BTNode root;
    L.ContextType activeContext { set { context = (int)value; } }

    public BTBehaviourLibraryNPCC0T30(IAgent agent) : base(agent, typeof(L), 10f)
    {
        // The name joined here is "MWarrior", giving NPC_MWarriorDeath, NPC_MWarriorWander and so
        // on.
        ref18 = NPCTrees.Make(agent, "MWarrior", "Death");
        root = NPCTrees.Behaviour(agent, "MWarrior", BTNode.Call(Tick18, Reset18));
    }

    public override BehaveResult Tick(IAgent agent, Tree sender, object data) { return root.Tick(agent, sender, data); }

    public override void Reset(IAgent agent, Tree sender, object data) { root.Reset(agent, sender, data); }
}

// NPC_FWarriorBehaviour: node 18, the death, is in BTBehaviourLibraryNPCC0T36.cs
public partial class BTBehaviourLibraryNPCC0T36
{
    bool rst18;
    Tree ref18;
    BTNode root;
    L.ContextType activeContext { set { context = (int)value; } }

    public BTBehaviourLibraryNPCC0T36(IAgent agent) : base(agent, typeof(L), 10f)
    {
        // "FWarrior" gives NPC_FWarriorDeath for ref18 and the matching names for the other kinds.
        ref18 = NPCTrees.Make(agent, "FWarrior", "Death");
        root = NPCTrees.Behaviour(agent, "FWarrior", BTNode.Call(Tick18, Reset18));
    }

    public override BehaveResult Tick(IAgent agent, Tree sender, object data) { return root.Tick(agent, sender, data); }

    public override void Reset(IAgent agent, Tree sender, object data) { root.Reset(agent, sender, data); }
}

// NPC_SkeletonBehaviour: node 18, the death, is in BTBehaviourLibraryNPCC0T42.cs
public partial class BTBehaviourLibraryNPCC0T42
{
    bool rst18;
    Tree ref18;
    BTNode root;
    L.ContextType activeContext { set { context = (int)value; } }

    public BTBehaviourLibraryNPCC0T42(IAgent agent) : base(agent, typeof(L), 10f)
    {
        // "Skeleton" is the last of the eight names; ref18 comes from NPC_SkeletonDeath.
        ref18 = NPCTrees.Make(agent, "Skeleton", "Death");
        root = NPCTrees.Behaviour(agent, "Skeleton", BTNode.Call(Tick18, Reset18));
    }

    /// <summary>
    /// As in every Behaviour class, both overrides go straight to root.
    /// </summary>
    public override BehaveResult Tick(IAgent agent, Tree sender, object data) { return root.Tick(agent, sender, data); }

    public override void Reset(IAgent agent, Tree sender, object data) { root.Reset(agent, sender, data); }
}

// NPC_VikingDeath
public class BTBehaviourLibraryNPCC0T1 : BTTree
{
    /// <summary>
    /// The Viking Behaviour class fills ref18 from this tree's name, using Make(agent, "Viking",
    /// "Death").
    /// </summary>
    public BTBehaviourLibraryNPCC0T1(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Death(); }
}

// NPC_VikingEvade
public class BTBehaviourLibraryNPCC0T2 : BTTree
{
    /// <summary>
    /// Only the WhileNotHealth part of NPC_VikingBehaviour asks for this tree.
    /// </summary>
    public BTBehaviourLibraryNPCC0T2(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Evade(); }
}

// NPC_VikingChase
public class BTBehaviourLibraryNPCC0T3 : BTTree
{
    /// <summary>
    /// This tree is reached only as the first step of NPC_VikingAgressive.
    /// </summary>
    public BTBehaviourLibraryNPCC0T3(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Chase(); }
}

// NPC_VikingWander
public class BTBehaviourLibraryNPCC0T4 : BTTree
{
    /// <summary>
    /// NPC_VikingBehaviour asks for this tree three times, once in each guarded part.
    /// </summary>
    public BTBehaviourLibraryNPCC0T4(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Wander(); }
}

// NPC_VikingFacePlayer
public class BTBehaviourLibraryNPCC0T5 : BTTree
{
    /// <summary>
    /// Asked for once, under the range-5 check of the calm part.
    /// </summary>
    public BTBehaviourLibraryNPCC0T5(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.FacePlayer(); }
}

// NPC_SourceOfLifeChase
public class BTBehaviourLibraryNPCC0T7 : BTTree
{
    /// <summary>
    /// Reached only through NPC_SourceOfLifeAgressive, which passes "SourceOfLife" to Make.
    /// </summary>
    public BTBehaviourLibraryNPCC0T7(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Chase(); }
}

// NPC_SourceOfLifeDeath
public class BTBehaviourLibraryNPCC0T8 : BTTree
{
    public BTBehaviourLibraryNPCC0T8(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Death(); }
}

// NPC_SourceOfLifeEvade
public class BTBehaviourLibraryNPCC0T9 : BTTree
{
    public BTBehaviourLibraryNPCC0T9(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Evade(); }
}

// NPC_SourceOfLifeFacePlayer
public class BTBehaviourLibraryNPCC0T10 : BTTree
{
    public BTBehaviourLibraryNPCC0T10(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.FacePlayer(); }
}

// NPC_SourceOfLifeWander
public class BTBehaviourLibraryNPCC0T11 : BTTree
{
    /// <summary>
    /// The same fixed Wander as every character: 4 at 0.5, then 3 idle.
    /// </summary>
    public BTBehaviourLibraryNPCC0T11(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Wander(); }
}

// NPC_HugoChase
public class BTBehaviourLibraryNPCC0T13 : BTTree
{
    /// <summary>
    /// The first step of NPC_HugoAgressive.
    /// </summary>
    public BTBehaviourLibraryNPCC0T13(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Chase(); }
}

// NPC_HugoDeath
public class BTBehaviourLibraryNPCC0T14 : BTTree
{
    public BTBehaviourLibraryNPCC0T14(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Death(); }
}

// NPC_HugoEvade
public class BTBehaviourLibraryNPCC0T15 : BTTree
{
    public BTBehaviourLibraryNPCC0T15(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Evade(); }
}

// NPC_HugoFacePlayer
public class BTBehaviourLibraryNPCC0T16 : BTTree
{
    public BTBehaviourLibraryNPCC0T16(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.FacePlayer(); }
}

// NPC_HugoWander
public class BTBehaviourLibraryNPCC0T17 : BTTree
{
    public BTBehaviourLibraryNPCC0T17(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Wander(); }
}

// NPC_GoblinWander
public class BTBehaviourLibraryNPCC0T18 : BTTree
{
    /// <summary>
    /// Its name, NPC_GoblinWander, is the one Make(agent, "Goblin", "Wander") parses.
    /// </summary>
    public BTBehaviourLibraryNPCC0T18(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Wander(); }
}

// NPC_GoblinChase
public class BTBehaviourLibraryNPCC0T20 : BTTree
{
    public BTBehaviourLibraryNPCC0T20(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Chase(); }
}

// NPC_GoblinDeath
public class BTBehaviourLibraryNPCC0T21 : BTTree
{
    public BTBehaviourLibraryNPCC0T21(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Death(); }
}

// NPC_GoblinEvade
public class BTBehaviourLibraryNPCC0T22 : BTTree
{
    public BTBehaviourLibraryNPCC0T22(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Evade(); }
}

// NPC_GoblinFacePlayer
public class BTBehaviourLibraryNPCC0T23 : BTTree
{
    public BTBehaviourLibraryNPCC0T23(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.FacePlayer(); }
}

// NPC_ThiefChase
public class BTBehaviourLibraryNPCC0T25 : BTTree
{
    /// <summary>
    /// NPC_ThiefAgressive reaches this tree by passing "Thief".
    /// </summary>
    public BTBehaviourLibraryNPCC0T25(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Chase(); }
}

// NPC_ThiefDeath
public class BTBehaviourLibraryNPCC0T26 : BTTree
{
    public BTBehaviourLibraryNPCC0T26(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Death(); }
}

// NPC_ThiefEvade
public class BTBehaviourLibraryNPCC0T27 : BTTree
{
    public BTBehaviourLibraryNPCC0T27(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Evade(); }
}

// NPC_ThiefFacePlayer
public class BTBehaviourLibraryNPCC0T28 : BTTree
{
    public BTBehaviourLibraryNPCC0T28(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.FacePlayer(); }
}

// NPC_ThiefWander
public class BTBehaviourLibraryNPCC0T29 : BTTree
{
    public BTBehaviourLibraryNPCC0T29(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Wander(); }
}

// NPC_MWarriorChase
public class BTBehaviourLibraryNPCC0T31 : BTTree
{
    public BTBehaviourLibraryNPCC0T31(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Chase(); }
}

// NPC_MWarriorDeath
public class BTBehaviourLibraryNPCC0T32 : BTTree
{
    /// <summary>
    /// ref18 in the MWarrior Behaviour class is made from this name.
    /// </summary>
    public BTBehaviourLibraryNPCC0T32(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Death(); }
}

// NPC_MWarriorEvade
public class BTBehaviourLibraryNPCC0T33 : BTTree
{
    public BTBehaviourLibraryNPCC0T33(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Evade(); }
}

// NPC_MWarriorFacePlayer
public class BTBehaviourLibraryNPCC0T34 : BTTree
{
    public BTBehaviourLibraryNPCC0T34(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.FacePlayer(); }
}

// NPC_MWarriorWander
public class BTBehaviourLibraryNPCC0T35 : BTTree
{
    public BTBehaviourLibraryNPCC0T35(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Wander(); }
}

// NPC_FWarriorChase
public class BTBehaviourLibraryNPCC0T37 : BTTree
{
    public BTBehaviourLibraryNPCC0T37(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Chase(); }
}

// NPC_FWarriorDeath
public class BTBehaviourLibraryNPCC0T38 : BTTree
{
    public BTBehaviourLibraryNPCC0T38(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Death(); }
}

// NPC_FWarriorEvade
public class BTBehaviourLibraryNPCC0T39 : BTTree
{
    /// <summary>
    /// Runs for 3 under Duration whenever the FWarrior's fleeing part asks for it.
    /// </summary>
    public BTBehaviourLibraryNPCC0T39(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Evade(); }
}

// NPC_FWarriorFacePlayer
public class BTBehaviourLibraryNPCC0T40 : BTTree
{
    public BTBehaviourLibraryNPCC0T40(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.FacePlayer(); }
}

// NPC_FWarriorWander
public class BTBehaviourLibraryNPCC0T41 : BTTree
{
    public BTBehaviourLibraryNPCC0T41(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Wander(); }
}

// NPC_SkeletonChase
public class BTBehaviourLibraryNPCC0T43 : BTTree
{
    public BTBehaviourLibraryNPCC0T43(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Chase(); }
}

// NPC_SkeletonDeath
public class BTBehaviourLibraryNPCC0T44 : BTTree
{
    /// <summary>
    /// The death tree behind ref18 of the Skeleton Behaviour class.
    /// </summary>
    public BTBehaviourLibraryNPCC0T44(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Death(); }
}

// NPC_SkeletonEvade
public class BTBehaviourLibraryNPCC0T45 : BTTree
{
    public BTBehaviourLibraryNPCC0T45(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Evade(); }
}

// NPC_SkeletonFacePlayer
public class BTBehaviourLibraryNPCC0T46 : BTTree
{
    /// <summary>
    /// Faces the player once a target comes within 5 while the Skeleton is calm.
    /// </summary>
    public BTBehaviourLibraryNPCC0T46(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.FacePlayer(); }
}

// NPC_SkeletonWander
public class BTBehaviourLibraryNPCC0T47 : BTTree
{
    /// <summary>
    /// The last of the eight Wander classes; each one builds the same tree.
    /// </summary>
    public BTBehaviourLibraryNPCC0T47(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Wander(); }
}

// NPC_VikingAgressive
public class BTBehaviourLibraryNPCC0T48 : BTTree
{
    /// <summary>
    /// Its Chase step is NPC_VikingChase, because the name passed here is "Viking".
    /// </summary>
    public BTBehaviourLibraryNPCC0T48(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Agressive(agent, "Viking"); }
}

// NPC_ThiefAgressive
public class BTBehaviourLibraryNPCC0T49 : BTTree
{
    public BTBehaviourLibraryNPCC0T49(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Agressive(agent, "Thief"); }
}

// NPC_SourceOfLifeAgressive
public class BTBehaviourLibraryNPCC0T50 : BTTree
{
    public BTBehaviourLibraryNPCC0T50(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Agressive(agent, "SourceOfLife"); }
}

// NPC_SkeletonAgressive
public class BTBehaviourLibraryNPCC0T51 : BTTree
{
    /// <summary>
    /// With "Skeleton", the Chase step comes from NPC_SkeletonChase.
    /// </summary>
    public BTBehaviourLibraryNPCC0T51(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Agressive(agent, "Skeleton"); }
}

// NPC_MWarriorAgressive
public class BTBehaviourLibraryNPCC0T52 : BTTree
{
    public BTBehaviourLibraryNPCC0T52(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Agressive(agent, "MWarrior"); }
}

// NPC_HugoAgressive
public class BTBehaviourLibraryNPCC0T53 : BTTree
{
    public BTBehaviourLibraryNPCC0T53(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Agressive(agent, "Hugo"); }
}

// NPC_GoblinAgressive
public class BTBehaviourLibraryNPCC0T54 : BTTree
{
    /// <summary>
    /// The goblin's attack run starts with NPC_GoblinChase.
    /// </summary>
    public BTBehaviourLibraryNPCC0T54(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Agressive(agent, "Goblin"); }
}

// NPC_FWarriorAgressive
public class BTBehaviourLibraryNPCC0T55 : BTTree
{
    /// <summary>
    /// The last of the eight Agressive classes. Each passes the name from its own tree name, here
    /// "FWarrior".
    /// </summary>
    public BTBehaviourLibraryNPCC0T55(IAgent agent) : base(agent, typeof(L)) { root = NPCTrees.Agressive(agent, "FWarrior"); }
}
