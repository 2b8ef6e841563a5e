public partial class BTBehaviourLibraryNPCC0T42 : Behave.Runtime.Tree {
    private Behave.Runtime.BehaveResult Tick18(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data) {
		// Marks ref18 as ticked so Reset18 knows there is state to clear.
		rst18 = true;
        Behave.Runtime.BehaveResult result = ref18.Tick(agent, sender, data);
        // Copies the referenced tree's context after every tick, whatever the result.
        activeContext = (BLBehaviourLibraryNPC.ContextType)ref18.ActiveContext;
        switch (result)
        {
            case Behave.Runtime.BehaveResult.Failure:
                // A finished run resets ref18 so the next tick starts it afresh.
                Reset18(agent, sender, data);
                return Behave.Runtime.BehaveResult.Failure;
            case Behave.Runtime.BehaveResult.Success:
                Reset18(agent, sender, data);
                return Behave.Runtime.BehaveResult.Success;
        }
        // Any result other than Failure or Success is reported as Running.
        return Behave.Runtime.BehaveResult.Running;
	}
    
	private void Reset18(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data) {
        // Skips the reset when ref18 has not ticked since its last reset, so repeated calls do
        // nothing.
        if (!rst18)
        {
            return;
        }
        ref18.Reset(agent, sender, data);
        rst18 = false;
	}
    
}
