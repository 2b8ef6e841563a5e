// Stand-in for the Behave runtime: the tree base the generated trees derive from, the agent interface, the results, and the asset interface.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Behave.Runtime
{
    public enum BehaveResult
    {
        Running,
        Success,
        Failure
    }

    // The agent a tree acts through; Tick and Reset answer for the nodes it has no handler for.
    public interface IAgent
    {
        BehaveResult Tick(Tree sender, bool init);
        void Reset(Tree sender);
        int SelectTopPriority(Tree sender, params int[] ids);
    }

    // A tree of a behaviour library. Its nodes reach the agent through the root tree (the sender), which turns an
    // action or decorator id into the agent's Init/Tick/Reset<Name>Action|Decorator method, Name being the id's
    // member in the root's own library (ids differ between libraries).
    public abstract class Tree
    {
        public float Frequency;
        public int LastTickedAction { get; set; }
        public int LastTickedDecorator { get; set; }
        public int ActiveContext { get { return context; } }
        protected int context;

        private IAgent agent;
        private Type actions, decorators;
        private Dictionary<string, MethodInfo> forwards = new Dictionary<string, MethodInfo>();

        protected Tree(IAgent agent, Type library, float frequency)
        {
            this.agent = agent;
            actions = library.GetNestedType("ActionType");
            decorators = library.GetNestedType("DecoratorType");
            Frequency = frequency;
        }

        // One tick of the whole tree for the agent it was built for.
        public BehaveResult Tick()
        {
            return Tick(agent, this, null);
        }

        public abstract BehaveResult Tick(IAgent agent, Tree sender, object data);

        public abstract void Reset(IAgent agent, Tree sender, object data);

        // Forgets the handlers looked up so far.
        public virtual void ResetForwards()
        {
            forwards.Clear();
        }

        // A fresh start (init) goes to Init<Name>, or to Tick<Name> where the agent has no Init handler.
        public BehaveResult TickAgent(IAgent agent, int id, bool init, Tree sender, string stringParameter, float floatParameter, object data)
        {
            MethodInfo handler = init ? Forward(agent, "Init", id) : null;
            if (handler == null)
                handler = Forward(agent, "Tick", id);
            if (handler == null)
                return agent.Tick(sender, init);
            return (BehaveResult)Call(handler, agent, sender, stringParameter, floatParameter, data);
        }

        public void ResetAgent(IAgent agent, int id, Tree sender, string stringParameter, float floatParameter, object data)
        {
            MethodInfo handler = Forward(agent, "Reset", id);
            if (handler == null)
                agent.Reset(sender);
            else
                Call(handler, agent, sender, stringParameter, floatParameter, data);
        }

        private MethodInfo Forward(IAgent agent, string stage, int id)
        {
            string name;
            if (Enum.IsDefined(actions, id))
                name = stage + Enum.GetName(actions, id) + "Action";
            else if (Enum.IsDefined(decorators, id))
                name = stage + Enum.GetName(decorators, id) + "Decorator";
            else
                return null;
            MethodInfo handler;
            if (!forwards.TryGetValue(name, out handler))
            {
                handler = agent.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance);
                forwards[name] = handler;
            }
            return handler;
        }

        // A handler takes the full form (sender, string, float, agent, data) or the short one (sender).
        private static object Call(MethodInfo handler, IAgent agent, Tree sender, string stringParameter, float floatParameter, object data)
        {
            if (handler.GetParameters().Length == 1)
                return handler.Invoke(agent, new object[] { sender });
            return handler.Invoke(agent, new object[] { sender, stringParameter, floatParameter, agent, data });
        }
    }
}

namespace Behave.Assets
{
    // A serialized behaviour library.
    public interface IBehaveAsset
    {
        byte[] Data { get; set; }
        string Path { get; }
    }
}
