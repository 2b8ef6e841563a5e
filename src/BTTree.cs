using System;
using Behave.Runtime;

/// <summary>
/// Base of the generated behaviour trees that no first-commit file declares: the tree is its root
/// node, ticked ten times a second, its ids read in the given library.
/// </summary>
public abstract class BTTree : Tree
{
    protected BTNode root;

    protected BTTree(IAgent agent, Type library) : base(agent, library, 10f)
    {
    }

    public override BehaveResult Tick(IAgent agent, Tree sender, object data)
    {
        return root.Tick(agent, sender, data);
    }

    public override void Reset(IAgent agent, Tree sender, object data)
    {
        root.Reset(agent, sender, data);
    }
}
