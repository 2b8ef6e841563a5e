/*
 * Maps between TreeType values and the concrete Tree classes of this library in both directions,
 * and sorts integer node ids into actions or decorators. InstantiateTree builds a tree for an
 * agent from a TreeType, and Type recovers the TreeType from an existing tree. The two methods
 * must stay paired case for case whenever a tree class is added or renumbered. ActionType and
 * DecoratorType use separate numeric ranges, and IsAction and IsDecorator test those ranges by
 * hard-coded bounds, not through the enums.
 */
using System;
using UnityEngine;
using Behave;
using Behave.Runtime;
using Tree = Behave.Runtime.Tree;


	public class BLBehaviourLibraryCountryside
	{
		/// <summary>
		/// Returns a new tree built with the given agent for each of the thirteen named TreeType
		/// values. TreeType.Unknown, or any int cast to TreeType outside 0 to 12, falls out of the
		/// switch.
		/// </summary>
		public static Tree InstantiateTree(TreeType treeType, IAgent agent)
		{
		    switch (treeType)
		    {
                case TreeType.COUNTRYSIDE_SheepDeath:
                    return new BTBehaviourLibraryCountrysideC0T0(agent);
		
                case TreeType.COUNTRYSIDE_SheepBehaviour:
                    return new BTBehaviourLibraryCountrysideC0T1(agent);
		
                case TreeType.COUNTRYSIDE_SheepEvade:
                    return new BTBehaviourLibraryCountrysideC0T2(agent);
		
                case TreeType.COUNTRYSIDE_SheepWander:
                    return new BTBehaviourLibraryCountrysideC0T3(agent);
		
                case TreeType.COUNTRYSIDE_DeerBehaviour:
                    return new BTBehaviourLibraryCountrysideC0T4(agent);
		
                case TreeType.COUNTRYSIDE_DeerDeath:
                    return new BTBehaviourLibraryCountrysideC0T5(agent);
		
                case TreeType.COUNTRYSIDE_DeerEvade:
                    return new BTBehaviourLibraryCountrysideC0T6(agent);
		
                case TreeType.COUNTRYSIDE_DeerHit:
                    return new BTBehaviourLibraryCountrysideC0T7(agent);
		
                case TreeType.COUNTRYSIDE_DeerWander:
                    return new BTBehaviourLibraryCountrysideC0T8(agent);
		
                case TreeType.BYRDS_ChickenBehaviour:
                    return new BTBehaviourLibraryCountrysideC1T0(agent);
		
                case TreeType.BYRDS_ChickenDeath:
                    return new BTBehaviourLibraryCountrysideC1T1(agent);
		
                case TreeType.BYRDS_ChickenWander:
                    return new BTBehaviourLibraryCountrysideC1T2(agent);
		
                case TreeType.BYRDS_ChickenEvade:
                    return new BTBehaviourLibraryCountrysideC1T3(agent);
		    }
		
		    // Null, not an exception, marks an unmapped type, so callers must check the result
		    // before using the tree.
		    return null;
		
		}
		
		/// <summary>
		/// Checks the runtime class in enum order, and the first match wins. Because `is` also
		/// matches subclasses, a class deriving from one listed earlier would report the earlier
		/// type. A null tree fails every check and yields Unknown.
		/// </summary>
		public static TreeType Type(Tree tree)
		{
		    if(tree is BTBehaviourLibraryCountrysideC0T0)
		        return TreeType.COUNTRYSIDE_SheepDeath;
		
		    if(tree is BTBehaviourLibraryCountrysideC0T1)
		        return TreeType.COUNTRYSIDE_SheepBehaviour;
		
		    if(tree is BTBehaviourLibraryCountrysideC0T2)
		        return TreeType.COUNTRYSIDE_SheepEvade;
		
		    if(tree is BTBehaviourLibraryCountrysideC0T3)
		        return TreeType.COUNTRYSIDE_SheepWander;
		
		    if(tree is BTBehaviourLibraryCountrysideC0T4)
		        return TreeType.COUNTRYSIDE_DeerBehaviour;
		
		    if(tree is BTBehaviourLibraryCountrysideC0T5)
		        return TreeType.COUNTRYSIDE_DeerDeath;
		
		    if(tree is BTBehaviourLibraryCountrysideC0T6)
		        return TreeType.COUNTRYSIDE_DeerEvade;
		
		    if(tree is BTBehaviourLibraryCountrysideC0T7)
		        return TreeType.COUNTRYSIDE_DeerHit;
		
		    if(tree is BTBehaviourLibraryCountrysideC0T8)
		        return TreeType.COUNTRYSIDE_DeerWander;
		
		    if(tree is BTBehaviourLibraryCountrysideC1T0)
		        return TreeType.BYRDS_ChickenBehaviour;
		
		    if(tree is BTBehaviourLibraryCountrysideC1T1)
		        return TreeType.BYRDS_ChickenDeath;
		
		    if(tree is BTBehaviourLibraryCountrysideC1T2)
		        return TreeType.BYRDS_ChickenWander;
		
		    if(tree is BTBehaviourLibraryCountrysideC1T3)
		        return TreeType.BYRDS_ChickenEvade;
		
		    return TreeType.Unknown;
		
		}
		
		/// <summary>
		/// Values 0 to 12 match the switch cases in InstantiateTree one for one. Unknown (13) has
		/// no tree class.
		/// </summary>
		public enum TreeType
		{
		    COUNTRYSIDE_SheepDeath = 0,
		    COUNTRYSIDE_SheepBehaviour = 1,
		    COUNTRYSIDE_SheepEvade = 2,
		    COUNTRYSIDE_SheepWander = 3,
		    COUNTRYSIDE_DeerBehaviour = 4,
		    COUNTRYSIDE_DeerDeath = 5,
		    COUNTRYSIDE_DeerEvade = 6,
		    COUNTRYSIDE_DeerHit = 7,
		    COUNTRYSIDE_DeerWander = 8,
		    BYRDS_ChickenBehaviour = 9,
		    BYRDS_ChickenDeath = 10,
		    BYRDS_ChickenWander = 11,
		    BYRDS_ChickenEvade = 12,
		    Unknown = 13
		}
		
		public enum ActionType
		{
		    Wait = 1,
		    Destroy = 2,
		    Stop = 3,
		    NotifyDeath = 4,
		    AdjustExperience = 5,
		    DieEffect = 6,
		    StartAnimation = 7,
		    WalkRandomDir = 8,
		    EvadeTarget = 9,
		    RandomRotate = 10,
		    Unknown = 11
		}
		
		/// <summary>
		/// Numbering continues after ActionType.Unknown (11), so any id from 1 to 18 belongs to at
		/// most one of the two enums.
		/// </summary>
		public enum DecoratorType
		{
		    WhileAlive = 12,
		    WhileTargetNotInRange = 13,
		    Duration = 14,
		    WhileTargetInRange = 15,
		    WhileHealth = 16,
		    WhileNotHealth = 17,
		    Unknown = 18
		}
		
		public enum ContextType
		{
		    Unknown = 0
		}
		
		/// <summary>
		/// Values do not follow name order: PriorityOutput3 is 1 and PriorityOutput2 is 2.
		/// </summary>
		public enum PriorityType
		{
		    PriorityOutput1 = 0,
		    PriorityOutput3 = 1,
		    PriorityOutput2 = 2,
		    Unknown = 3
		}

		/// <summary>
		/// The bounds repeat ActionType's range, including its Unknown value. For example, 11 gives
		/// true, while 12 gives false and belongs to IsDecorator.
		/// </summary>
		public static bool IsAction(int id)
		{
		    return id >=1 && id <= 11;

		}

        /// <summary>
        /// Covers 12 to 18, including DecoratorType.Unknown. An id of 0, a negative id or an id
        /// above 18 is neither an action nor a decorator.
        /// </summary>
        public static bool IsDecorator(int id)
		{
		    return id >= 12 && id <= 18;

		}
	}
