public partial class BTBehaviourLibraryNPCC0T36 : Behave.Runtime.Tree
{
    /// <summary>
    /// Forwards the tick to ref18, copies its active context into activeContext, and resets ref18
    /// once it ends in Failure or Success; any other result is passed on as Running.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick18(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        // Marks ref18 as ticked so that Reset18 actually resets it.
        rst18 = true;
        var result = ref18.Tick(agent, sender, data);
        activeContext = (BLBehaviourLibraryNPC.ContextType)ref18.ActiveContext;
        switch (result)
        {
        case Behave.Runtime.BehaveResult.Failure:
            this.Reset18(agent, sender, data);
            return Behave.Runtime.BehaveResult.Failure;
        case Behave.Runtime.BehaveResult.Success:
            this.Reset18(agent, sender, data);
            return Behave.Runtime.BehaveResult.Success;
        default:
            return Behave.Runtime.BehaveResult.Running;
        }
    }
    private void Reset18(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        // Skips the reset when ref18 has not been ticked since the last reset, so repeated calls
        // reset it only once.
        if (!rst18) return;
        ref18.Reset(agent, sender, data);
        rst18 = false;
    }
}
