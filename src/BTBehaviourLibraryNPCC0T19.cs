/*
 * Forwards each tick to the subtree ref18, copies its active context, and resets it once it
 * finishes, with rst18 recording whether a reset is pending.
 */
using Behave.Runtime;

public partial class BTBehaviourLibraryNPCC0T19 : Tree
{
    BehaveResult Tick18 (IAgent agent, Tree sender, System.Object data)
    {
        // Marking a pending reset before ticking lets Reset18 actually reset the subtree after it
        // succeeds or fails.
        this.rst18 = true;
        BehaveResult res = ref18.Tick (agent, sender, data);
        activeContext = (BLBehaviourLibraryNPC.ContextType) ref18.ActiveContext;
        switch (res) {
            case BehaveResult.Success:
                Reset18 (agent, sender, data);
                return BehaveResult.Success;
            case BehaveResult.Failure:
                Reset18 (agent, sender, data);
                return BehaveResult.Failure;
            default: 
                return BehaveResult.Running; 
        }
    }
    void Reset18 (IAgent agent, Tree sender, System.Object data)
    {
        // With no tick since the last reset, this returns early, so repeated resets do not reach
        // ref18 twice.
        if (!rst18) { return; }
        ref18.Reset (agent, sender, data);
        this.rst18 = false;
    }
}
