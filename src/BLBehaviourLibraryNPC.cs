/*
 * Maps behaviour-tree identifiers to concrete tree classes and back for an NPC behaviour library
 * built on Behave.Runtime. InstantiateTree turns a TreeType into a new tree bound to the given
 * agent. Type recovers the TreeType from an existing tree by testing its runtime class, so the two
 * tables must be kept in step when a tree is added. ActionType and DecoratorType share one integer
 * id space split at 15, which IsAction and IsDecorator test with fixed bounds. No state is held:
 * every member is a static method or a nested enum.
 */
using UnityEngine;
using System;

using Behave.Runtime;

public class BLBehaviourLibraryNPC
{
	/// <summary>
	/// Action ids start at 1 and run consecutively, so Stop is 1, DieEffect 2, EvadeTarget 13 and
	/// Unknown 14. IsAction accepts exactly this range, Unknown included.
	/// </summary>
	public enum ActionType : int
	{
		/// <summary>
		/// The explicit start at 1 keeps 0 outside the action range. Renumbering here shifts every
		/// later member, and the literal bounds in IsAction would then no longer match.
		/// </summary>
		Stop = 1,
		DieEffect,
		NotifyDeath,
		AdjustExperience,
		Wait,
		Destroy,
		StartAnimation,
		WalkRandomDir,
		SendMessage,
		LookAtTarget,
		SeekTarget,
		Attack,
		EvadeTarget,
		Unknown
	}

	/// <summary>
	/// Decorators continue the numbering where actions stop. WhileAlive is 15 and each following
	/// member adds one, so WhileNotCreative is 24 and Unknown lands on 25, the upper bound checked
	/// by IsDecorator.
	/// </summary>
	public enum DecoratorType : int
	{
		WhileAlive = 15,
		WhileNotAngry,
		Duration,
		WhileTargetNotInRange,
		WhileTargetInRange,
		WhileHealth,
		WhileNotHealth,
		WhileTargetIsPlayer,
		WhileTargetNotPlayer,
		WhileNotCreative,
		Unknown
	}

	/// <summary>
	/// Only the zero member exists, so any context id other than 0 has no named value here.
	/// </summary>
	public enum ContextType : int
	{
		Unknown = 0
	}

	/// <summary>
	/// Members take implicit values from 0 in declaration order: NPC_VikingBehaviour is 0,
	/// NPC_FWarriorAgressive is 55 and Unknown is 56. Each value matches the numeric suffix of the
	/// tree class built for it, so NPC_GoblinWander is 18 and builds BTBehaviourLibraryNPCC0T18.
	/// Inserting a member shifts the value of every later member.
	/// </summary>
	public enum TreeType : int
	{
		NPC_VikingBehaviour,
		NPC_VikingDeath,
		NPC_VikingEvade,
		NPC_VikingChase,
		NPC_VikingWander,
		NPC_VikingFacePlayer,
		NPC_SourceOfLifeBehaviour,
		NPC_SourceOfLifeChase,
		NPC_SourceOfLifeDeath,
		NPC_SourceOfLifeEvade,
		NPC_SourceOfLifeFacePlayer,
		NPC_SourceOfLifeWander,
		NPC_HugoBehaviour,
		NPC_HugoChase,
		NPC_HugoDeath,
		NPC_HugoEvade,
		NPC_HugoFacePlayer,
		NPC_HugoWander,
		/// <summary>
		/// The Goblin block lists Wander before Behaviour, unlike the other families. The class
		/// suffixes follow this declared order rather than the family pattern, so Wander is 18 and
		/// Behaviour 19.
		/// </summary>
		NPC_GoblinWander,
		NPC_GoblinBehaviour,
		NPC_GoblinChase,
		NPC_GoblinDeath,
		NPC_GoblinEvade,
		NPC_GoblinFacePlayer,
		NPC_ThiefBehaviour,
		NPC_ThiefChase,
		NPC_ThiefDeath,
		NPC_ThiefEvade,
		NPC_ThiefFacePlayer,
		NPC_ThiefWander,
		NPC_MWarriorBehaviour,
		NPC_MWarriorChase,
		NPC_MWarriorDeath,
		NPC_MWarriorEvade,
		NPC_MWarriorFacePlayer,
		NPC_MWarriorWander,
		NPC_FWarriorBehaviour,
		NPC_FWarriorChase,
		NPC_FWarriorDeath,
		NPC_FWarriorEvade,
		NPC_FWarriorFacePlayer,
		NPC_FWarriorWander,
		NPC_SkeletonBehaviour,
		NPC_SkeletonChase,
		NPC_SkeletonDeath,
		NPC_SkeletonEvade,
		NPC_SkeletonFacePlayer,
		NPC_SkeletonWander,
		/// <summary>
		/// The aggressive trees come after all the family blocks, with values 48 to 55, in their
		/// own family order: Viking, Thief, SourceOfLife, Skeleton, MWarrior, Hugo, Goblin,
		/// FWarrior.
		/// </summary>
		NPC_VikingAgressive,
		NPC_ThiefAgressive,
		NPC_SourceOfLifeAgressive,
		NPC_SkeletonAgressive,
		NPC_MWarriorAgressive,
		NPC_HugoAgressive,
		NPC_GoblinAgressive,
		NPC_FWarriorAgressive,
		Unknown
	}

	/// <summary>
	/// Values follow declaration order, not the digit in a name. PriorityOutput1 is 0,
	/// PriorityOutput3 is 1, PriorityOutput2 is 2, p1 is 3, and Unknown ends at 20.
	/// </summary>
	public enum PriorityType : int
	{
		PriorityOutput1 = 0,
		PriorityOutput3,
		PriorityOutput2,
		p1,
		p2,
		d1,
		d2,
		d3,
		p3,
		p4,
		a1,
		a2,
		a3,
		a4,
		a5,
		a6,
		a7,
		w1,
		w2,
		w3,
		Unknown
	}
	
	/// <summary>
	/// Builds a new tree of the class paired with treeType and passes the agent to its constructor,
	/// so each call yields a separate instance. TreeType.Unknown, or any int cast to TreeType
	/// outside 0..55, reaches the default branch and gets null, which callers must check before
	/// using the result.
	/// </summary>
	public static Tree InstantiateTree(TreeType treeType, IAgent agent)
	{
		switch (treeType)
		{
			// Each case constructs the class whose suffix equals the enum's numeric value, and
			// Type below tests for the same class to map it back.
			case TreeType.NPC_VikingBehaviour:
				return new BTBehaviourLibraryNPCC0T0(agent);
			case TreeType.NPC_VikingDeath:
				return new BTBehaviourLibraryNPCC0T1(agent);
			case TreeType.NPC_VikingEvade:
				return new BTBehaviourLibraryNPCC0T2(agent);
			case TreeType.NPC_VikingChase:
				return new BTBehaviourLibraryNPCC0T3(agent);
			case TreeType.NPC_VikingWander:
				return new BTBehaviourLibraryNPCC0T4(agent);
			case TreeType.NPC_VikingFacePlayer:
				return new BTBehaviourLibraryNPCC0T5(agent);
			case TreeType.NPC_SourceOfLifeBehaviour:
				return new BTBehaviourLibraryNPCC0T6(agent);
			case TreeType.NPC_SourceOfLifeChase:
				return new BTBehaviourLibraryNPCC0T7(agent);
			case TreeType.NPC_SourceOfLifeDeath:
				return new BTBehaviourLibraryNPCC0T8(agent);
			case TreeType.NPC_SourceOfLifeEvade:
				return new BTBehaviourLibraryNPCC0T9(agent);
			case TreeType.NPC_SourceOfLifeFacePlayer:
				return new BTBehaviourLibraryNPCC0T10(agent);
			case TreeType.NPC_SourceOfLifeWander:
				return new BTBehaviourLibraryNPCC0T11(agent);
			case TreeType.NPC_HugoBehaviour:
				return new BTBehaviourLibraryNPCC0T12(agent);
			case TreeType.NPC_HugoChase:
				return new BTBehaviourLibraryNPCC0T13(agent);
			case TreeType.NPC_HugoDeath:
				return new BTBehaviourLibraryNPCC0T14(agent);
			case TreeType.NPC_HugoEvade:
				return new BTBehaviourLibraryNPCC0T15(agent);
			case TreeType.NPC_HugoFacePlayer:
				return new BTBehaviourLibraryNPCC0T16(agent);
			case TreeType.NPC_HugoWander:
				return new BTBehaviourLibraryNPCC0T17(agent);
			case TreeType.NPC_GoblinWander:
				return new BTBehaviourLibraryNPCC0T18(agent);
			case TreeType.NPC_GoblinBehaviour:
				return new BTBehaviourLibraryNPCC0T19(agent);
			case TreeType.NPC_GoblinChase:
				return new BTBehaviourLibraryNPCC0T20(agent);
			case TreeType.NPC_GoblinDeath:
				return new BTBehaviourLibraryNPCC0T21(agent);
			case TreeType.NPC_GoblinEvade:
				return new BTBehaviourLibraryNPCC0T22(agent);
			case TreeType.NPC_GoblinFacePlayer:
				return new BTBehaviourLibraryNPCC0T23(agent);
			case TreeType.NPC_ThiefBehaviour:
				return new BTBehaviourLibraryNPCC0T24(agent);
			case TreeType.NPC_ThiefChase:
				return new BTBehaviourLibraryNPCC0T25(agent);
			case TreeType.NPC_ThiefDeath:
				return new BTBehaviourLibraryNPCC0T26(agent);
			case TreeType.NPC_ThiefEvade:
				return new BTBehaviourLibraryNPCC0T27(agent);
			case TreeType.NPC_ThiefFacePlayer:
				return new BTBehaviourLibraryNPCC0T28(agent);
			case TreeType.NPC_ThiefWander:
				return new BTBehaviourLibraryNPCC0T29(agent);
			case TreeType.NPC_MWarriorBehaviour:
				return new BTBehaviourLibraryNPCC0T30(agent);
			case TreeType.NPC_MWarriorChase:
				return new BTBehaviourLibraryNPCC0T31(agent);
			case TreeType.NPC_MWarriorDeath:
				return new BTBehaviourLibraryNPCC0T32(agent);
			case TreeType.NPC_MWarriorEvade:
				return new BTBehaviourLibraryNPCC0T33(agent);
			case TreeType.NPC_MWarriorFacePlayer:
				return new BTBehaviourLibraryNPCC0T34(agent);
			case TreeType.NPC_MWarriorWander:
				return new BTBehaviourLibraryNPCC0T35(agent);
			case TreeType.NPC_FWarriorBehaviour:
				return new BTBehaviourLibraryNPCC0T36(agent);
			case TreeType.NPC_FWarriorChase:
				return new BTBehaviourLibraryNPCC0T37(agent);
			case TreeType.NPC_FWarriorDeath:
				return new BTBehaviourLibraryNPCC0T38(agent);
			case TreeType.NPC_FWarriorEvade:
				return new BTBehaviourLibraryNPCC0T39(agent);
			case TreeType.NPC_FWarriorFacePlayer:
				return new BTBehaviourLibraryNPCC0T40(agent);
			case TreeType.NPC_FWarriorWander:
				return new BTBehaviourLibraryNPCC0T41(agent);
			case TreeType.NPC_SkeletonBehaviour:
				return new BTBehaviourLibraryNPCC0T42(agent);
			case TreeType.NPC_SkeletonChase:
				return new BTBehaviourLibraryNPCC0T43(agent);
			case TreeType.NPC_SkeletonDeath:
				return new BTBehaviourLibraryNPCC0T44(agent);
			case TreeType.NPC_SkeletonEvade:
				return new BTBehaviourLibraryNPCC0T45(agent);
			case TreeType.NPC_SkeletonFacePlayer:
				return new BTBehaviourLibraryNPCC0T46(agent);
			case TreeType.NPC_SkeletonWander:
				return new BTBehaviourLibraryNPCC0T47(agent);
			case TreeType.NPC_VikingAgressive:
				return new BTBehaviourLibraryNPCC0T48(agent);
			case TreeType.NPC_ThiefAgressive:
				return new BTBehaviourLibraryNPCC0T49(agent);
			case TreeType.NPC_SourceOfLifeAgressive:
				return new BTBehaviourLibraryNPCC0T50(agent);
			case TreeType.NPC_SkeletonAgressive:
				return new BTBehaviourLibraryNPCC0T51(agent);
			case TreeType.NPC_MWarriorAgressive:
				return new BTBehaviourLibraryNPCC0T52(agent);
			case TreeType.NPC_HugoAgressive:
				return new BTBehaviourLibraryNPCC0T53(agent);
			case TreeType.NPC_GoblinAgressive:
				return new BTBehaviourLibraryNPCC0T54(agent);
			case TreeType.NPC_FWarriorAgressive:
				return new BTBehaviourLibraryNPCC0T55(agent);
			// Reached by Unknown (56) and by out-of-range casts such as (TreeType)100 or
			// (TreeType)(-1).
			default:
				return null;
		}
	}

	/// <summary>
	/// The reverse of InstantiateTree. It tests the runtime class of tree against each generated
	/// class in suffix order and returns the first match. Each branch returns the TreeType whose
	/// InstantiateTree case builds that class, so a tree made with NPC_HugoEvade (15), a
	/// BTBehaviourLibraryNPCC0T15, yields NPC_HugoEvade.
	/// </summary>
	public static TreeType Type(Tree tree)
	{
		if (tree is BTBehaviourLibraryNPCC0T0)
		{
			return TreeType.NPC_VikingBehaviour;
		}
		if (tree is BTBehaviourLibraryNPCC0T1)
		{
			return TreeType.NPC_VikingDeath;
		}
		if (tree is BTBehaviourLibraryNPCC0T2)
		{
			return TreeType.NPC_VikingEvade;
		}
		if (tree is BTBehaviourLibraryNPCC0T3)
		{
			return TreeType.NPC_VikingChase;
		}
		if (tree is BTBehaviourLibraryNPCC0T4)
		{
			return TreeType.NPC_VikingWander;
		}
		if (tree is BTBehaviourLibraryNPCC0T5)
		{
			return TreeType.NPC_VikingFacePlayer;
		}
		if (tree is BTBehaviourLibraryNPCC0T6)
		{
			return TreeType.NPC_SourceOfLifeBehaviour;
		}
		if (tree is BTBehaviourLibraryNPCC0T7)
		{
			return TreeType.NPC_SourceOfLifeChase;
		}
		if (tree is BTBehaviourLibraryNPCC0T8)
		{
			return TreeType.NPC_SourceOfLifeDeath;
		}
		if (tree is BTBehaviourLibraryNPCC0T9)
		{
			return TreeType.NPC_SourceOfLifeEvade;
		}
		if (tree is BTBehaviourLibraryNPCC0T10)
		{
			return TreeType.NPC_SourceOfLifeFacePlayer;
		}
		if (tree is BTBehaviourLibraryNPCC0T11)
		{
			return TreeType.NPC_SourceOfLifeWander;
		}
		if (tree is BTBehaviourLibraryNPCC0T12)
		{
			return TreeType.NPC_HugoBehaviour;
		}
		if (tree is BTBehaviourLibraryNPCC0T13)
		{
			return TreeType.NPC_HugoChase;
		}
		if (tree is BTBehaviourLibraryNPCC0T14)
		{
			return TreeType.NPC_HugoDeath;
		}
		if (tree is BTBehaviourLibraryNPCC0T15)
		{
			return TreeType.NPC_HugoEvade;
		}
		if (tree is BTBehaviourLibraryNPCC0T16)
		{
			return TreeType.NPC_HugoFacePlayer;
		}
		if (tree is BTBehaviourLibraryNPCC0T17)
		{
			return TreeType.NPC_HugoWander;
		}
		if (tree is BTBehaviourLibraryNPCC0T18)
		{
			return TreeType.NPC_GoblinWander;
		}
		if (tree is BTBehaviourLibraryNPCC0T19)
		{
			return TreeType.NPC_GoblinBehaviour;
		}
		if (tree is BTBehaviourLibraryNPCC0T20)
		{
			return TreeType.NPC_GoblinChase;
		}
		if (tree is BTBehaviourLibraryNPCC0T21)
		{
			return TreeType.NPC_GoblinDeath;
		}
		if (tree is BTBehaviourLibraryNPCC0T22)
		{
			return TreeType.NPC_GoblinEvade;
		}
		if (tree is BTBehaviourLibraryNPCC0T23)
		{
			return TreeType.NPC_GoblinFacePlayer;
		}
		if (tree is BTBehaviourLibraryNPCC0T24)
		{
			return TreeType.NPC_ThiefBehaviour;
		}
		if (tree is BTBehaviourLibraryNPCC0T25)
		{
			return TreeType.NPC_ThiefChase;
		}
		if (tree is BTBehaviourLibraryNPCC0T26)
		{
			return TreeType.NPC_ThiefDeath;
		}
		if (tree is BTBehaviourLibraryNPCC0T27)
		{
			return TreeType.NPC_ThiefEvade;
		}
		if (tree is BTBehaviourLibraryNPCC0T28)
		{
			return TreeType.NPC_ThiefFacePlayer;
		}
		if (tree is BTBehaviourLibraryNPCC0T29)
		{
			return TreeType.NPC_ThiefWander;
		}
		if (tree is BTBehaviourLibraryNPCC0T30)
		{
			return TreeType.NPC_MWarriorBehaviour;
		}
		if (tree is BTBehaviourLibraryNPCC0T31)
		{
			return TreeType.NPC_MWarriorChase;
		}
		if (tree is BTBehaviourLibraryNPCC0T32)
		{
			return TreeType.NPC_MWarriorDeath;
		}
		if (tree is BTBehaviourLibraryNPCC0T33)
		{
			return TreeType.NPC_MWarriorEvade;
		}
		if (tree is BTBehaviourLibraryNPCC0T34)
		{
			return TreeType.NPC_MWarriorFacePlayer;
		}
		if (tree is BTBehaviourLibraryNPCC0T35)
		{
			return TreeType.NPC_MWarriorWander;
		}
		if (tree is BTBehaviourLibraryNPCC0T36)
		{
			return TreeType.NPC_FWarriorBehaviour;
		}
		if (tree is BTBehaviourLibraryNPCC0T37)
		{
			return TreeType.NPC_FWarriorChase;
		}
		if (tree is BTBehaviourLibraryNPCC0T38)
		{
			return TreeType.NPC_FWarriorDeath;
		}
		if (tree is BTBehaviourLibraryNPCC0T39)
		{
			return TreeType.NPC_FWarriorEvade;
		}
		if (tree is BTBehaviourLibraryNPCC0T40)
		{
			return TreeType.NPC_FWarriorFacePlayer;
		}
		if (tree is BTBehaviourLibraryNPCC0T41)
		{
			return TreeType.NPC_FWarriorWander;
		}
		if (tree is BTBehaviourLibraryNPCC0T42)
		{
			return TreeType.NPC_SkeletonBehaviour;
		}
		if (tree is BTBehaviourLibraryNPCC0T43)
		{
			return TreeType.NPC_SkeletonChase;
		}
		if (tree is BTBehaviourLibraryNPCC0T44)
		{
			return TreeType.NPC_SkeletonDeath;
		}
		if (tree is BTBehaviourLibraryNPCC0T45)
		{
			return TreeType.NPC_SkeletonEvade;
		}
		if (tree is BTBehaviourLibraryNPCC0T46)
		{
			return TreeType.NPC_SkeletonFacePlayer;
		}
		if (tree is BTBehaviourLibraryNPCC0T47)
		{
			return TreeType.NPC_SkeletonWander;
		}
		if (tree is BTBehaviourLibraryNPCC0T48)
		{
			return TreeType.NPC_VikingAgressive;
		}
		if (tree is BTBehaviourLibraryNPCC0T49)
		{
			return TreeType.NPC_ThiefAgressive;
		}
		if (tree is BTBehaviourLibraryNPCC0T50)
		{
			return TreeType.NPC_SourceOfLifeAgressive;
		}
		if (tree is BTBehaviourLibraryNPCC0T51)
		{
			return TreeType.NPC_SkeletonAgressive;
		}
		if (tree is BTBehaviourLibraryNPCC0T52)
		{
			return TreeType.NPC_MWarriorAgressive;
		}
		if (tree is BTBehaviourLibraryNPCC0T53)
		{
			return TreeType.NPC_HugoAgressive;
		}
		if (tree is BTBehaviourLibraryNPCC0T54)
		{
			return TreeType.NPC_GoblinAgressive;
		}
		if (tree is BTBehaviourLibraryNPCC0T55)
		{
			return TreeType.NPC_FWarriorAgressive;
		}

		// A null tree fails every is test and ends here, as does a tree whose class is none of the
		// listed ones, so Unknown stands for both cases.
		return TreeType.Unknown;
	}

	/// <summary>
	/// True for 1 through 14 inclusive, which covers every ActionType member including Unknown.
	/// Zero, negative ids and decorator ids from 15 up return false: 13 (EvadeTarget) passes and 15
	/// (WhileAlive) fails. The bounds are literals, so adding an action member requires raising 14
	/// here and shifting the decorator range.
	/// </summary>
	public static bool IsAction(int id)
	{
		return id >= 1 && id <= 14;
	}

	/// <summary>
	/// True for 15 through 25, the full DecoratorType span with Unknown at 25, so 24
	/// (WhileNotCreative) passes and 26 fails. With IsAction this splits ids into two ranges that
	/// do not overlap, and an id can never satisfy both. Adding a decorator member requires raising
	/// 25 here.
	/// </summary>
	public static bool IsDecorator(int id)
	{
		return id >= 15 && id <= 25;
	}
}
