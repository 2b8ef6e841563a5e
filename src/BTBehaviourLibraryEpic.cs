using Behave.Runtime;
using static BTNode;
using A = BLBehaviourLibraryEpic.ActionType;
using D = BLBehaviourLibraryEpic.DecoratorType;

// EPIC_BossBehaviour: the boss waits for a target to come within range; then it calls up to two
// goblins at a time, takes to the air when the target is high above, comes within reach and
// breathes fire on it once a second. When its health is gone it dies.
public class BTBehaviourLibraryEpicC0T0 : BTTree
{
    public BTBehaviourLibraryEpicC0T0(IAgent agent) : base(agent, typeof(BLBehaviourLibraryEpic))
    {
        root = Seq(Dec(D.WhileAlive, "", 0, Seq(
                Dec(D.WhileTargetNotInRange, "", 20, Act(A.Stop)),
                Dec(D.WhileTargetInRange, "", 20, Seq(Act(A.SpawnChild, "Mobs/Goblin", 2), Dec(D.IfTargetHigh, "", 0, Act(A.Fly)),
                    Act(A.StartAnimation, "run"), Act(A.DragonSeekTarget), Act(A.StartAnimation, "attack"), Act(A.EnableBreath, "True"),
                    Act(A.Attack), Act(A.Wait, "attack", 1))))),
            Seq(Act(A.Stop), Act(A.NotifyDeath), Act(A.StartAnimation, "die"), Act(A.Wait, "die", 2), Act(A.AdjustExperience),
                Act(A.DieEffect), Act(A.Destroy)));
    }
}
