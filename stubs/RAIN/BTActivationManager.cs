// Stand-in for the RAIN AI plug-in: the behaviour-tree activation manager base, the agent, and the namespaces AI_Manager_1.cs imports.
namespace RAIN.Core
{
    // An AI agent; the game only passes it to its activation manager.
    public class Agent
    {
    }
}

namespace RAIN.BehaviorTrees
{
    using RAIN.Core;

    // Hooks of a behaviour tree: InitBehavior when the agent starts, PreAction before each step.
    public class BTActivationManager
    {
        public virtual void InitBehavior(Agent actor)
        {
        }

        protected virtual void PreAction(Agent actor, float deltaTime)
        {
        }
    }
}

// Namespaces imported but not used: one type each so they exist.
namespace RAIN.Action { internal sealed class Imported { } }
namespace RAIN.Perception.Sensors { internal sealed class Imported { } }
namespace RAIN.Navigation { internal sealed class Imported { } }
namespace RAIN.Navigation.Targets { internal sealed class Imported { } }
namespace RAIN.Navigation.Graph { internal sealed class Imported { } }
namespace RAIN.Navigation.NavMesh { internal sealed class Imported { } }
namespace RAIN.Motion { internal sealed class Imported { } }
namespace RAIN.Animation { internal sealed class Imported { } }
