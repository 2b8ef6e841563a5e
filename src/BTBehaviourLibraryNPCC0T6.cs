/*
 * Forwards each tick to the subtree ref18, copies its active context, and resets it once it
 * succeeds or fails.
 */
using Behave.Runtime;
public partial class BTBehaviourLibraryNPCC0T6 : Tree
{
    private BehaveResult Tick18(IAgent agent,Tree sender,object data)
    {
        rst18=true; BehaveResult result=ref18.Tick(agent,sender,data); activeContext=(BLBehaviourLibraryNPC.ContextType)ref18.ActiveContext;
        switch(result)
        {
        case BehaveResult.Failure: Reset18(agent,sender,data); return BehaveResult.Failure;
        case BehaveResult.Success: Reset18(agent,sender,data); return BehaveResult.Success;
        // Any other result reports Running and leaves ref18 unreset, so it resumes on the next
        // tick.
        default: return BehaveResult.Running;
        }
    }
    private void Reset18(IAgent agent,Tree sender,object data)
    {
        // rst18 is set on each tick, so the subtree is reset at most once per ticked run.
        if(!rst18){return;}
        ref18.Reset(agent,sender,data); rst18=false;
    }
}
