/*
 * Ticks a referenced subtree, copies back its active context, and resets it once it succeeds or
 * fails, so the next tick starts fresh.
 */
using Behave.Runtime;



public partial class BTBehaviourLibraryNPCC0T24 : Tree
{
private BehaveResult Tick18(IAgent agent, Tree sender, object data)
{
    // Set before ticking so Reset18 knows the subtree has state to clear.
    rst18 = true;
    BehaveResult result = ref18.Tick(agent, sender, data);
    activeContext = (BLBehaviourLibraryNPC.ContextType)ref18.ActiveContext;
    
    switch (result)
    {
    case BehaveResult.Success: 
        Reset18(agent, sender, data);
        return BehaveResult.Success; 
    case BehaveResult.Failure: 
        Reset18(agent, sender, data);
        return BehaveResult.Failure; 
    default: return BehaveResult.Running;
    }
}
private void Reset18(IAgent agent, Tree sender, object data)
{
    // Skips repeated resets until another tick runs.
    if (!rst18) { return; }
    ref18.Reset(agent, sender, data);
    rst18 = false;
}
}
