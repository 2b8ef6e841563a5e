/*
 * Runs part of the Visitors tree as pairs of Tick and Reset methods: two leaf actions handed to
 * the agent through sender.TickAgent, a two-step sequence, a conditional decorator guarding node
 * 2, and a node that ticks the subtree held in ref23. Each Tick sets its rst flag, and the
 * matching Reset does nothing unless that flag is set. A child that finishes is reset before its
 * result goes up, so its next tick starts it from the beginning.
 */
using Behave.Runtime;  
using static BLBehaviourLibraryFantasy;
public partial class BTBehaviourLibraryFantasyC0T5 : Behave.Runtime.Tree 
{
	 //LeafNode || Flee
	private Behave.Runtime.BehaveResult Tick19(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, System.Object data)
	{		
		rst19 = true; 
		// init19 tells the agent whether the flee is starting fresh; the 1 is passed unchanged as
		// the node's parameter.
		Behave.Runtime.BehaveResult tickResult = sender.TickAgent(agent, FleeNode, init19, sender, string.Empty,            1, data); //LeafNode | Flee
            sender.LastTickedAction = FleeNode; 
		// init19 stays false only while the agent reports Running, so the next tick carries on
		// with the same flee instead of restarting it.
		init19 = tickResult != BehaveResult.Running;
		
		if(tickResult == BehaveResult.Success)
		{
			// Resetting here sets init19 back to true and lets the agent reset the action, so a
			// later tick begins a new flee.
			Reset19(agent, sender, data);
			return BehaveResult.Success;
		}
		if(tickResult == BehaveResult.Failure)
		{
			Reset19(agent, sender, data);
			return BehaveResult.Failure;
		}
		
		return BehaveResult.Running;
	}
	private void Reset19(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, System.Object data)
	{
		//Node has been reset or interrupted and needs resetting
		if(rst19 == false)
		{
			// Parents reset all their children, so this early return leaves any node that has not
			// been ticked since its last reset untouched.
			return;
		}
		
		init19 = true;
		sender.ResetAgent(agent, FleeNode, sender, string.Empty,            1, data); //LeafNode | Flee
		 
		rst19 = false;
	}

	 //LeafNode || Crouch
	private Behave.Runtime.BehaveResult Tick20(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, System.Object data)
	{		
		rst20 = true; 
		// Works like the flee leaf, with 0.5f passed to the agent and init20 tracking a fresh
		// start.
		Behave.Runtime.BehaveResult tickResult = sender.TickAgent(agent, CrouchNode, init20, sender, string.Empty,          0.5f, data); //LeafNode | Crouch
            sender.LastTickedAction = CrouchNode; 
		init20 = tickResult != BehaveResult.Running;
		
		if(tickResult == BehaveResult.Success)
		{
			Reset20(agent, sender, data);
			return BehaveResult.Success;
		}
		if(tickResult == BehaveResult.Failure)
		{
			Reset20(agent, sender, data);
			return BehaveResult.Failure;
		}
		
		return BehaveResult.Running;
	}
	private void Reset20(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, System.Object data)
	{
		//Node has been reset or interrupted and needs resetting
		if(rst20 == false)
		{
			return;
		}
		
		init20 = true;
		sender.ResetAgent(agent, CrouchNode, sender, string.Empty,          0.5f, data); //LeafNode | Crouch
		 
		rst20 = false;
	}

	 //SequenceNode || ?
	private Behave.Runtime.BehaveResult Tick21(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, System.Object data)
	{	
		rst21 = true; 
		
		Behave.Runtime.BehaveResult lResult;
	
		// idx21 selects the child to run: 0 is the conditional (node 22), 1 is the attack subtree
		// (node 23), and any other value counts as finished.
		switch(idx21)
		{
			case 0:
				lResult = Tick22(agent, sender, data);
				break;
			case 1:
				lResult = Tick23(agent, sender, data);
				break;
			default:
				Reset21(agent, sender, data);
				return Behave.Runtime.BehaveResult.Success;			
		
		}
		
		switch(lResult)
		{
			case Behave.Runtime.BehaveResult.Success:
				// Only one child runs per tick. For example, on tick 1 child 0 succeeds, idx21
				// becomes 1 and the result is Running; on tick 2 child 1 succeeds, idx21 becomes
				// 2, and the sequence resets and returns Success.
				idx21++;
				
				if(idx21>=2)
				{
					Reset21(agent, sender, data);
					return Behave.Runtime.BehaveResult.Success;
				}
				return Behave.Runtime.BehaveResult.Running;
			case Behave.Runtime.BehaveResult.Failure:
				// A failing child fails the whole sequence, and the reset returns idx21 to 0 for
				// the next attempt.
				Reset21(agent, sender, data);
				return Behave.Runtime.BehaveResult.Failure;
			
			default:
				return Behave.Runtime.BehaveResult.Running;
		}
	}
			
	private void Reset21(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, System.Object data)
	{
		//Node has been reset or interrupted and needs resetting
		if(rst21 == false)
		{
			return;
		}
		
		idx21 = 0;
		
		Reset22(agent, sender, data);
		Reset23(agent, sender, data);
		 
		rst21 = false;
	}

	 //DecoratorNode || Conditional
	private Behave.Runtime.BehaveResult Tick22(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, System.Object data)
	{		
		rst22 = true; 
		// The condition is ticked every time; node 2 runs only after the condition has answered.
		Behave.Runtime.BehaveResult tickResult = sender.TickAgent(agent, ConditionalNode, init22, sender, string.Empty,            0, data); //DecoratorNode | Conditional
            sender.LastTickedDecorator = ConditionalNode; 
		
		switch(tickResult)
		{
			case Behave.Runtime.BehaveResult.Success:
				
				

				//LeafNode | aboveEnemyMedium
				Behave.Runtime.BehaveResult lSubResult = Tick2(agent, sender, data);


				switch(lSubResult)
				{
					case Behave.Runtime.BehaveResult.Success:
						Reset22(agent, sender, data);
						return Behave.Runtime.BehaveResult.Success;					
						
					case Behave.Runtime.BehaveResult.Failure:
						Reset22(agent, sender, data);
						return Behave.Runtime.BehaveResult.Failure;	
					
					default:
						init22 = false;
						return Behave.Runtime.BehaveResult.Running;
				}
			
			case Behave.Runtime.BehaveResult.Failure:
				Reset22(agent, sender, data);
				// A failed condition returns Success, so the sequence skips the guarded node and
				// moves on to the attack.
				return Behave.Runtime.BehaveResult.Success;	
			
			default:


				//LeafNode | aboveEnemyMedium
			Behave.Runtime.BehaveResult lRunningSubResult = Tick2(agent, sender, data);


				switch(lRunningSubResult)
				{
					case Behave.Runtime.BehaveResult.Failure:
						Reset2(agent, sender, data);
						break;
					case Behave.Runtime.BehaveResult.Success:
						Reset2(agent, sender, data);
						break;
				}
				
				init22 = false;
				return Behave.Runtime.BehaveResult.Running;
		}
	}
	private void Reset22(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, System.Object data)
	{
		//Node has been reset or interrupted and needs resetting
		if(rst22 == false)
		{
			return;
		}
		
		init22 = true;
		sender.ResetAgent(agent, ConditionalNode, sender, string.Empty,            0, data); //DecoratorNode | Conditional
		//LeafNode | aboveEnemyMedium
			Reset2(agent, sender, data);
		rst22 = false;
	}

	 //TreeNode || ?
	private Behave.Runtime.BehaveResult Tick23(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, System.Object data)
	{		
		rst23 = true; 
		Behave.Runtime.BehaveResult tickResult = this.ref23.Tick(agent, sender, data);  //TreeNode | BehaviourLibraryFantasy_RangedAttacking
		
		// The subtree's active context is copied into this tree through the activeContext setter
		// after every tick.
		activeContext = (BLBehaviourLibraryFantasy.ContextType)  ref23.ActiveContext; //Set Context in Parent
		
		//TreeNode
		switch(tickResult)
		{
			case Behave.Runtime.BehaveResult.Success: // On Success
				

				Reset23(agent, sender, data);
				return Behave.Runtime.BehaveResult.Success;
				
			case Behave.Runtime.BehaveResult.Failure: // On Failure

				Reset23(agent, sender, data);
				return Behave.Runtime.BehaveResult.Failure;
				
				
			default:
				return Behave.Runtime.BehaveResult.Running;
		}
		
	}
	private void Reset23(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, System.Object data)
	{
		//Node has been reset or interrupted and needs resetting
		if(rst23 == false)
		{
			return;
		}
		
		// Resetting the subtree lets its next tick start from its first node.
		ref23.Reset(agent, sender, data);//TreeNode | BehaviourLibraryFantasy_RangedAttacking
		
		rst23 = false;
	}
}
