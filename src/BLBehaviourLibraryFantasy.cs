/*
 * Maps the goblin and visitor behaviour-tree kinds to tree classes and back, and sorts numeric
 * node ids into actions or decorators. InstantiateTree builds a tree for an agent from a TreeType.
 * Type recovers the TreeType by testing the tree's class, so the two make a round trip for the
 * eleven named kinds. IsAction and IsDecorator test two separate id ranges that match the
 * ActionType and DecoratorType values.
 */
using Behave.Runtime;

public class BLBehaviourLibraryFantasy
{
	public enum TreeType
	{
		FANTASY_GoblinWarriorBehaviour = 0x0,
		FANTASY_GoblinChase = 0x1,
		FANTASY_GoblinDeath = 0x2,
		FANTASY_GoblinEvade = 0x3,
		FANTASY_GoblinWander = 0x4,
		FANTASY_Visitors = 0x5,
		FANTASY_VisitorsWander = 0x6,
		FANTASY_VisitorsAvade = 0x7,
		FANTASY_VisitorsDeath = 0x8,
		FANTASY_VisitorsChase = 0x9,
		FANTASY_GoblinAgressive = 0xA,
		Unknown = 0xB
	}

	/// <summary>
	/// Values run from 1 to 15, with Unknown as 15, and IsAction tests exactly this span.
	/// </summary>
	public enum ActionType
	{
		StartAnimation = 0x1,
		WalkRandomDir = 0x2,
		Stop = 0x3,
		Wait = 0x4,
		SendMessage = 0x5,
		DieEffect = 0x6,
		NotifyDeath = 0x7,
		AdjustExperience = 0x8,
		Destroy = 0x9,
		SeekTarget = 0xA,
		Attack = 0xB,
		EvadeTarget = 0xC,
		StartAnimationOnce = 0xD,
		TeleportToTarget = 0xE,
		Unknown = 0xF
	}

	/// <summary>
	/// Values go on from 16 (0x10) to 26 (0x1A), so they never clash with action ids, and
	/// IsDecorator tests this span.
	/// </summary>
	public enum DecoratorType
	{
		Duration = 0x10,
		WhileAlive = 0x11,
		WhileTargetIsPlayer = 0x12,
		WhileTargetNotPlayer = 0x13,
		WhileNotAngry = 0x14,
		WhileTargetNotInRange = 0x15,
		WhileTargetInRange = 0x16,
		WhileHealth = 0x17,
		WhileNotHealth = 0x18,
		WhileNotCreative = 0x19,
		Unknown = 0x1A
	}

	public enum PriorityType
	{
		PriorityOutput1 = 0x0,
		PriorityOutput3 = 0x1,
		PriorityOutput2 = 0x2,
		PriorityOutput4 = 0x3,
		PriorityOutput5 = 0x4,
		PriorityOutput6 = 0x5,
		PriorityOutput7 = 0x6,
		PriorityOutput8 = 0x7,
		Unknown = 0x8
	}

	public enum ContextType
	{
		Unknown = 0x0
	}

	/// <summary>
	/// Each named kind gets a new tree bound to the given agent. TreeType.Unknown, or any cast
	/// integer outside 0 to 10, falls through the switch and returns null, so callers must check
	/// the result.
	/// </summary>
	public static Tree InstantiateTree(TreeType treeType, IAgent agent)
	{
		switch (treeType)
		{
			case TreeType.FANTASY_GoblinWarriorBehaviour:
			{
				return new BTBehaviourLibraryFantasyC0T0(agent);
			}
			case TreeType.FANTASY_GoblinChase:
			{
				return new BTBehaviourLibraryFantasyC0T1(agent);
			}
			case TreeType.FANTASY_GoblinDeath:
			{
				return new BTBehaviourLibraryFantasyC0T2(agent);
			}
			case TreeType.FANTASY_GoblinEvade:
			{
				return new BTBehaviourLibraryFantasyC0T3(agent);
			}
			case TreeType.FANTASY_GoblinWander:
			{
				return new BTBehaviourLibraryFantasyC0T4(agent);
			}
			case TreeType.FANTASY_Visitors:
			{
				return new BTBehaviourLibraryFantasyC0T5(agent);
			}
			case TreeType.FANTASY_VisitorsWander:
			{
				return new BTBehaviourLibraryFantasyC0T6(agent);
			}
			case TreeType.FANTASY_VisitorsAvade:
			{
				return new BTBehaviourLibraryFantasyC0T7(agent);
			}
			case TreeType.FANTASY_VisitorsDeath:
			{
				return new BTBehaviourLibraryFantasyC0T8(agent);
			}
			case TreeType.FANTASY_VisitorsChase:
			{
				return new BTBehaviourLibraryFantasyC0T9(agent);
			}
			case TreeType.FANTASY_GoblinAgressive:
			{
				return new BTBehaviourLibraryFantasyC0T10(agent);
			}
		}
		return null;
	}

	/// <summary>
	/// A null tree, or a tree of any other class, fails every test and yields TreeType.Unknown.
	/// </summary>
	public static TreeType Type(Tree tree)
	{
		if (tree is BTBehaviourLibraryFantasyC0T0)
		{
			return TreeType.FANTASY_GoblinWarriorBehaviour;
		}
		if (tree is BTBehaviourLibraryFantasyC0T1)
		{
			return TreeType.FANTASY_GoblinChase;
		}
		if (tree is BTBehaviourLibraryFantasyC0T2)
		{
			return TreeType.FANTASY_GoblinDeath;
		}
		if (tree is BTBehaviourLibraryFantasyC0T3)
		{
			return TreeType.FANTASY_GoblinEvade;
		}
		if (tree is BTBehaviourLibraryFantasyC0T4)
		{
			return TreeType.FANTASY_GoblinWander;
		}
		if (tree is BTBehaviourLibraryFantasyC0T5)
		{
			return TreeType.FANTASY_Visitors;
		}
		if (tree is BTBehaviourLibraryFantasyC0T6)
		{
			return TreeType.FANTASY_VisitorsWander;
		}
		if (tree is BTBehaviourLibraryFantasyC0T7)
		{
			return TreeType.FANTASY_VisitorsAvade;
		}
		if (tree is BTBehaviourLibraryFantasyC0T8)
		{
			return TreeType.FANTASY_VisitorsDeath;
		}
		if (tree is BTBehaviourLibraryFantasyC0T9)
		{
			return TreeType.FANTASY_VisitorsChase;
		}
		if (tree is BTBehaviourLibraryFantasyC0T10)
		{
			return TreeType.FANTASY_GoblinAgressive;
		}
		return TreeType.Unknown;
	}

	/// <summary>
	/// Both bounds are inclusive, so 15 (ActionType.Unknown) counts as an action while 0 and 16 do
	/// not.
	/// </summary>
	public static bool IsAction(int id)
	{
		return id >= 1 && id <= 15;
	}

	/// <summary>
	/// For example 16 (Duration) and 26 (DecoratorType.Unknown) pass, while 15 and 27 fail.
	/// </summary>
	public static bool IsDecorator(int id)
	{
		return id >= 16 && id <= 26;
	}
}
