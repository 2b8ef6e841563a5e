/*
 * Ticks subtree ref18, copies its active context, and resets it when it succeeds or fails, passing
 * that result up; otherwise reports Running.
 */
using Behave.Runtime;

public partial class BTBehaviourLibraryNPCC0T0 : Tree {
	BehaveResult Tick18(IAgent agent, Tree sender, object data) {
		// Marks ref18 as ticked so Reset18 resets it only once after use.
		rst18 = true;
		BehaveResult tickResult = ref18.Tick(agent, sender, data);
		activeContext = (BLBehaviourLibraryNPC.ContextType)ref18.ActiveContext;
		switch(tickResult) {
		case BehaveResult.Success:
			this.Reset18(agent, sender, data);
			return BehaveResult.Success;
		case BehaveResult.Failure:
			this.Reset18(agent, sender, data);
			return BehaveResult.Failure;
		}
		// Any other result leaves ref18 unreset, so the next tick continues it.
		return BehaveResult.Running;
	} // Tick18
	
	void Reset18(IAgent agent, Tree sender, object data){
		if (!rst18) {
			return;
		}
		ref18.Reset(agent, sender, data);
		rst18 = false;
	} // Reset18
} // BTBehaviourLibraryNPCC0T0
