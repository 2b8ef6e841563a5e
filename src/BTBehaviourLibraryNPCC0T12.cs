public partial class BTBehaviourLibraryNPCC0T12 : Behave.Runtime.Tree
{
    Behave.Runtime.BehaveResult Tick18(Behave.Runtime.IAgent agent,Behave.Runtime.Tree sender,object data)
    {
        // Flags ref18 as ticked so a later Reset18 call actually resets it.
        rst18= true;
        Behave.Runtime.BehaveResult result=ref18.Tick(agent,sender,data);
        // The active context is copied from ref18 after every tick, whatever the result.
        activeContext=(BLBehaviourLibraryNPC.ContextType)ref18.ActiveContext;
        switch (result)
        {
            case Behave.Runtime.BehaveResult.Success: Reset18(agent,sender,data);return Behave.Runtime.BehaveResult.Success;
            case Behave.Runtime.BehaveResult.Failure: Reset18(agent,sender,data);return Behave.Runtime.BehaveResult.Failure;
        }
        // Any other result is reported as Running, and ref18 is left unreset.
        return Behave.Runtime.BehaveResult.Running;
    }
    void Reset18(Behave.Runtime.IAgent agent,Behave.Runtime.Tree sender,object data)
    {
        // Repeated resets without an intervening tick do nothing.
        if (!rst18) return;
        ref18.Reset(agent,sender,data);
        rst18= false;
    }
}
