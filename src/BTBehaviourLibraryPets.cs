using Behave.Runtime;
using static BTNode;
using A = BLBehaviourLibraryPets.ActionType;
using D = BLBehaviourLibraryPets.DecoratorType;

// PETS_WolfBehaviour: near its owner a pet fights a target within range, each hit worth a point of
// experience, and otherwise runs back to its owner and waits there; left far behind, it comes to its
// owner's side. It loses experience when it dies.
public class BTBehaviourLibraryPetsC0T0 : BTTree
{
    public BTBehaviourLibraryPetsC0T0(IAgent agent) : base(agent, typeof(BLBehaviourLibraryPets))
    {
        root = Seq(Dec(D.WhileAlive, "", 0, Seq(Dec(D.WhilePlayerInRange, "", 30, Seq(
                    Dec(D.WhileTargetInRange, "", 10, Seq(Act(A.StartAnimation, "run"), Act(A.SeekTarget), Act(A.StartAnimation, "attack"),
                        Act(A.Attack), Act(A.PetExperience, "", 1), Act(A.Wait, "attack", 1))),
                    Dec(D.WhilePlayerNotInRange, "", 4, Seq(Act(A.StartAnimation, "run"), Act(A.SeekPlayer))),
                    Act(A.Stop), Act(A.StartAnimation, "idle"), Act(A.Wait, "idle", 1))),
                Act(A.TeleportToPlayer, "", 3))),
            Seq(Act(A.Stop), Act(A.PetLoseExperience), Act(A.NotifyDeath), Act(A.StartAnimation, "die"), Act(A.Wait, "die", 1),
                Act(A.DieEffect), Act(A.Destroy)));
    }
}
