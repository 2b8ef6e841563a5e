/*
 * Runs a referenced subtree as one node, copies its active context, and resets the subtree when it
 * succeeds or fails.
 */
using Behave.Runtime;

public partial class BTBehaviourLibraryNPCC0T30 : Tree {
	private BehaveResult Tick18(IAgent agent, Tree sender, object data) { 
		// This flag lets Reset18 skip a subtree that has not been ticked since its last reset.
		rst18 = true;
		BehaveResult result = ref18.Tick(agent, sender, data);
		activeContext = (BLBehaviourLibraryNPC.ContextType)ref18.ActiveContext;
		switch(result) { 
			case BehaveResult.Success: 
				Reset18(agent, sender, data);
				return BehaveResult.Success;
			case BehaveResult.Failure: 
				Reset18(agent, sender, data);
				return BehaveResult.Failure;
		}
		return BehaveResult.Running;
	}
	private void Reset18(IAgent agent, Tree sender, object data) { if (!rst18) { return; }
		ref18.Reset(agent, sender, data);
		rst18 = false;
	}
}
