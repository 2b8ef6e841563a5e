using System;
using Behave.Runtime;

/// <summary>
/// A node of a generated behaviour tree, ticked and reset as Behave's generated node methods are
/// (see BTBehaviourLibraryFantasyC0T5): an action or decorator asks the agent through the root
/// tree (the sender); a sequence runs its children in order, the next one on the next tick; a
/// subtree node ticks another tree with the same sender. Reset reaches a node only if it ticked
/// since its last reset.
/// </summary>
public abstract class BTNode
{
    protected bool rst;

    public abstract BehaveResult Tick(IAgent agent, Tree sender, object data);

    protected abstract void Clear(IAgent agent, Tree sender, object data);

    public virtual void Reset(IAgent agent, Tree sender, object data)
    {
        if (!rst)
            return;
        Clear(agent, sender, data);
        rst = false;
    }

    public static BTNode Act(Enum action, string stringParameter = "", float floatParameter = 0)
    {
        return new Leaf(Convert.ToInt32(action), stringParameter, floatParameter, null);
    }

    public static BTNode Dec(Enum decorator, string stringParameter, float floatParameter, BTNode child)
    {
        return new Leaf(Convert.ToInt32(decorator), stringParameter, floatParameter, child);
    }

    public static BTNode Seq(params BTNode[] children)
    {
        return new Sequence(children);
    }

    public static BTNode Sub(Tree tree)
    {
        return new Subtree(tree);
    }

    // A node written as a generated TickN/ResetN pair of methods.
    public static BTNode Call(Func<IAgent, Tree, object, BehaveResult> tick, Action<IAgent, Tree, object> reset)
    {
        return new Method(tick, reset);
    }

    // An action (no child) or a decorator over its child. A decorator that fails lets the parent
    // sequence move on (Success); while it runs, its child is restarted each time it ends.
    class Leaf : BTNode
    {
        int id;
        string stringParameter;
        float floatParameter;
        BTNode child;
        bool init = true;

        public Leaf(int id, string stringParameter, float floatParameter, BTNode child)
        {
            this.id = id;
            this.stringParameter = stringParameter;
            this.floatParameter = floatParameter;
            this.child = child;
        }

        public override BehaveResult Tick(IAgent agent, Tree sender, object data)
        {
            rst = true;
            BehaveResult result = sender.TickAgent(agent, id, init, sender, stringParameter, floatParameter, data);
            if (child == null)
            {
                sender.LastTickedAction = id;
                init = result != BehaveResult.Running;
                if (result != BehaveResult.Running)
                    Reset(agent, sender, data);
                return result;
            }
            sender.LastTickedDecorator = id;
            if (result == BehaveResult.Failure)
            {
                Reset(agent, sender, data);
                return BehaveResult.Success;
            }
            BehaveResult childResult = child.Tick(agent, sender, data);
            if (childResult != BehaveResult.Running && result == BehaveResult.Success)
            {
                Reset(agent, sender, data);
                return childResult;
            }
            if (childResult != BehaveResult.Running)
                child.Reset(agent, sender, data);
            init = false;
            return BehaveResult.Running;
        }

        protected override void Clear(IAgent agent, Tree sender, object data)
        {
            init = true;
            sender.ResetAgent(agent, id, sender, stringParameter, floatParameter, data);
            if (child != null)
                child.Reset(agent, sender, data);
        }
    }

    class Sequence : BTNode
    {
        BTNode[] children;
        int idx;

        public Sequence(BTNode[] children)
        {
            this.children = children;
        }

        public override BehaveResult Tick(IAgent agent, Tree sender, object data)
        {
            rst = true;
            BehaveResult result = idx < children.Length ? children[idx].Tick(agent, sender, data) : BehaveResult.Success;
            if (result == BehaveResult.Success && ++idx < children.Length)
                return BehaveResult.Running;
            if (result != BehaveResult.Running)
                Reset(agent, sender, data);
            return result;
        }

        protected override void Clear(IAgent agent, Tree sender, object data)
        {
            idx = 0;
            foreach (BTNode child in children)
                child.Reset(agent, sender, data);
        }
    }

    class Subtree : BTNode
    {
        Tree tree;

        public Subtree(Tree tree)
        {
            this.tree = tree;
        }

        public override BehaveResult Tick(IAgent agent, Tree sender, object data)
        {
            rst = true;
            BehaveResult result = tree.Tick(agent, sender, data);
            if (result != BehaveResult.Running)
                Reset(agent, sender, data);
            return result;
        }

        protected override void Clear(IAgent agent, Tree sender, object data)
        {
            tree.Reset(agent, sender, data);
        }
    }

    class Method : BTNode
    {
        Func<IAgent, Tree, object, BehaveResult> tick;
        Action<IAgent, Tree, object> reset;

        public Method(Func<IAgent, Tree, object, BehaveResult> tick, Action<IAgent, Tree, object> reset)
        {
            this.tick = tick;
            this.reset = reset;
        }

        public override BehaveResult Tick(IAgent agent, Tree sender, object data)
        {
            return tick(agent, sender, data);
        }

        protected override void Clear(IAgent agent, Tree sender, object data)
        {
        }

        public override void Reset(IAgent agent, Tree sender, object data)
        {
            reset(agent, sender, data);
        }
    }
}
