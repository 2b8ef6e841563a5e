/*
 * Runs a behaviour tree as pairs of TickN and ResetN methods, one pair per node, which call each
 * other to walk the tree on each tick and return Success, Failure or Running. Sequence nodes keep
 * a step index (idxN). Decorator and action nodes pass an init flag (initN) to sender.TickAgent so
 * the handler can tell a fresh start from a continuation. Referenced trees (refN) are ticked
 * directly, and their ActiveContext is copied into activeContext. Each Tick sets its rstN flag,
 * and the matching Reset does its work only when that flag is set. ResetForwards sets a fixed list
 * of 160 fields to null.
 */
using static BLBehaviourLibraryFantasy;
public partial class BTBehaviourLibraryFantasyC0T5 : Behave.Runtime.Tree
{
    /// <summary>
    /// Sets to null each of 160 fields: thirteen action names and seven decorator names, each with
    /// eight prefixed variants. Nothing is ticked or reset here, so it leaves the idx, init and rst
    /// state of the nodes below unchanged.
    /// </summary>
    public override void ResetForwards()
    {
        AIFStartAnimation = null;
        AIFSStartAnimation = null;
        ATFStartAnimation = null;
        ATFSStartAnimation = null;
        ATFPStartAnimation = null;
        ARFStartAnimation = null;
        ARFSStartAnimation = null;
        ARFPStartAnimation = null;
        AIFWalkRandomDir = null;
        AIFSWalkRandomDir = null;
        ATFWalkRandomDir = null;
        ATFSWalkRandomDir = null;
        ATFPWalkRandomDir = null;
        ARFWalkRandomDir = null;
        ARFSWalkRandomDir = null;
        ARFPWalkRandomDir = null;
        AIFStop = null;
        AIFSStop = null;
        ATFStop = null;
        ATFSStop = null;
        ATFPStop = null;
        ARFStop = null;
        ARFSStop = null;
        ARFPStop = null;
        AIFWait = null;
        AIFSWait = null;
        ATFWait = null;
        ATFSWait = null;
        ATFPWait = null;
        ARFWait = null;
        ARFSWait = null;
        ARFPWait = null;
        AIFSeekTarget = null;
        AIFSSeekTarget = null;
        ATFSeekTarget = null;
        ATFSSeekTarget = null;
        ATFPSeekTarget = null;
        ARFSeekTarget = null;
        ARFSSeekTarget = null;
        ARFPSeekTarget = null;
        AIFAttack = null;
        AIFSAttack = null;
        ATFAttack = null;
        ATFSAttack = null;
        ATFPAttack = null;
        ARFAttack = null;
        ARFSAttack = null;
        ARFPAttack = null;
        AIFEvadeTarget = null;
        AIFSEvadeTarget = null;
        ATFEvadeTarget = null;
        ATFSEvadeTarget = null;
        ATFPEvadeTarget = null;
        ARFEvadeTarget = null;
        ARFSEvadeTarget = null;
        ARFPEvadeTarget = null;
        AIFDieEffect = null;
        AIFSDieEffect = null;
        ATFDieEffect = null;
        ATFSDieEffect = null;
        ATFPDieEffect = null;
        ARFDieEffect = null;
        ARFSDieEffect = null;
        ARFPDieEffect = null;
        AIFNotifyDeath = null;
        AIFSNotifyDeath = null;
        ATFNotifyDeath = null;
        ATFSNotifyDeath = null;
        ATFPNotifyDeath = null;
        ARFNotifyDeath = null;
        ARFSNotifyDeath = null;
        ARFPNotifyDeath = null;
        AIFAdjustExperience = null;
        AIFSAdjustExperience = null;
        ATFAdjustExperience = null;
        ATFSAdjustExperience = null;
        ATFPAdjustExperience = null;
        ARFAdjustExperience = null;
        ARFSAdjustExperience = null;
        ARFPAdjustExperience = null;
        AIFDestroy = null;
        AIFSDestroy = null;
        ATFDestroy = null;
        ATFSDestroy = null;
        ATFPDestroy = null;
        ARFDestroy = null;
        ARFSDestroy = null;
        ARFPDestroy = null;
        AIFStartAnimationOnce = null;
        AIFSStartAnimationOnce = null;
        ATFStartAnimationOnce = null;
        ATFSStartAnimationOnce = null;
        ATFPStartAnimationOnce = null;
        ARFStartAnimationOnce = null;
        ARFSStartAnimationOnce = null;
        ARFPStartAnimationOnce = null;
        AIFTeleportToTarget = null;
        AIFSTeleportToTarget = null;
        ATFTeleportToTarget = null;
        ATFSTeleportToTarget = null;
        ATFPTeleportToTarget = null;
        ARFTeleportToTarget = null;
        ARFSTeleportToTarget = null;
        ARFPTeleportToTarget = null;
        DIFDuration = null;
        DIFSDuration = null;
        DTFDuration = null;
        DTFSDuration = null;
        DTFPDuration = null;
        DRFDuration = null;
        DRFSDuration = null;
        DRFPDuration = null;
        DIFWhileAlive = null;
        DIFSWhileAlive = null;
        DTFWhileAlive = null;
        DTFSWhileAlive = null;
        DTFPWhileAlive = null;
        DRFWhileAlive = null;
        DRFSWhileAlive = null;
        DRFPWhileAlive = null;
        DIFWhileTargetNotInRange = null;
        DIFSWhileTargetNotInRange = null;
        DTFWhileTargetNotInRange = null;
        DTFSWhileTargetNotInRange = null;
        DTFPWhileTargetNotInRange = null;
        DRFWhileTargetNotInRange = null;
        DRFSWhileTargetNotInRange = null;
        DRFPWhileTargetNotInRange = null;
        DIFWhileTargetInRange = null;
        DIFSWhileTargetInRange = null;
        DTFWhileTargetInRange = null;
        DTFSWhileTargetInRange = null;
        DTFPWhileTargetInRange = null;
        DRFWhileTargetInRange = null;
        DRFSWhileTargetInRange = null;
        DRFPWhileTargetInRange = null;
        DIFWhileHealth = null;
        DIFSWhileHealth = null;
        DTFWhileHealth = null;
        DTFSWhileHealth = null;
        DTFPWhileHealth = null;
        DRFWhileHealth = null;
        DRFSWhileHealth = null;
        DRFPWhileHealth = null;
        DIFWhileNotHealth = null;
        DIFSWhileNotHealth = null;
        DTFWhileNotHealth = null;
        DTFSWhileNotHealth = null;
        DTFPWhileNotHealth = null;
        DRFWhileNotHealth = null;
        DRFSWhileNotHealth = null;
        DRFPWhileNotHealth = null;
        DIFWhileNotCreative = null;
        DIFSWhileNotCreative = null;
        DTFWhileNotCreative = null;
        DTFSWhileNotCreative = null;
        DTFPWhileNotCreative = null;
        DRFWhileNotCreative = null;
        DRFSWhileNotCreative = null;
        DRFPWhileNotCreative = null;
    }
    /// <summary>
    /// Two-step sequence: Tick1 (decorator WhileAlive over Tick21), then Tick13 (referenced tree
    /// ref13). Only one step is ticked per call, chosen by idx0.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick0(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        // Marks this node as touched, so a later Reset0 does its work instead of returning at
        // once.
        rst0 = true;
        Behave.Runtime.BehaveResult lResult;
        switch (idx0)
        {
            case 0:
                lResult = Tick1(agent, sender, data);
                break;
            case 1:
                lResult = Tick13(agent, sender, data);
                break;
            // An idx0 outside 0..1 means the sequence has no step left, so it resets and reports
            // Success without ticking a child.
            default:
                Reset0(agent, sender, data);
                return Behave.Runtime.BehaveResult.Success;
        }
        switch (lResult)
        {
            case Behave.Runtime.BehaveResult.Success:
                // A finished step moves idx0 on but returns Running, so the next step runs on the
                // next tick. For example, Tick1 succeeds with idx0 0, idx0 becomes 1, and Running
                // is returned. The next call ticks Tick13, and its Success makes idx0 2, which
                // resets and returns Success.
                idx0++;
                if (idx0 >= 2)
                {
                    Reset0(agent, sender, data);
                    return Behave.Runtime.BehaveResult.Success;
                }

                return Behave.Runtime.BehaveResult.Running;
            case Behave.Runtime.BehaveResult.Failure:
                // Any failing step ends the whole sequence: state is reset so the next run starts
                // again at Tick1.
                Reset0(agent, sender, data);
                return Behave.Runtime.BehaveResult.Failure;
            default:
                return Behave.Runtime.BehaveResult.Running;
        }
    }

    /// <summary>
    /// Clears sequence state and resets both children. Reset1 and Reset13 each check their own rst
    /// flag, so children that were never ticked are left alone.
    /// </summary>
    private void Reset0(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        // Returns at once when Tick0 has not run since the last reset, which makes repeated resets
        // cost nothing and keeps them from reaching unticked children.
        if (!rst0)
        {
            return;
        }

        idx0 = 0;
        Reset1(agent, sender, data);
        Reset13(agent, sender, data);
        rst0 = false;
    }

    /// <summary>
    /// Decorator node. If the decorator reports Success, Tick21 is ticked and its Success or
    /// Failure ends this node. If the decorator reports Failure, the guarded child is skipped and
    /// the node reports Success. Any other decorator result keeps the node Running while Tick21 is
    /// still ticked.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick1(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst1 = true;
        // Decorator WhileAlive is queried with init1, so it can tell a fresh entry from a continued one;
        // its result decides whether Tick21 runs as the guarded child.
        Behave.Runtime.BehaveResult tickResult = sender.TickAgent(agent, (int)DecoratorType.WhileAlive, init1, sender, string.Empty, 0.0f, data);
        sender.LastTickedDecorator = (int)DecoratorType.WhileAlive;
        switch (tickResult)
        {
            case Behave.Runtime.BehaveResult.Success:
                switch (Tick21(agent, sender, data))
                {
                    case Behave.Runtime.BehaveResult.Success:
                        // The child finished, so the decorator and child are both reset before its
                        // result is passed up.
                        Reset1(agent, sender, data);
                        return Behave.Runtime.BehaveResult.Success;
                    case Behave.Runtime.BehaveResult.Failure:
                        Reset1(agent, sender, data);
                        return Behave.Runtime.BehaveResult.Failure;
                    default:
                        // After a Running child, the decorator has been entered, so later
                        // TickAgent calls receive init1 false.
                        init1 = false;
                        return Behave.Runtime.BehaveResult.Running;
                }

            // A failing decorator does not fail the parent: the branch is reset and treated as
            // done, so an enclosing sequence moves on to its next step.
            case Behave.Runtime.BehaveResult.Failure:
                Reset1(agent, sender, data);
                return Behave.Runtime.BehaveResult.Success;
            // While the decorator is still running, the child keeps being ticked. A finished child
            // resets only itself, so it restarts on the next tick while the decorator's own state
            // is kept. This case always returns Running.
            default:
                switch (Tick21(agent, sender, data))
                {
                    case Behave.Runtime.BehaveResult.Success:
                        Reset21(agent, sender, data);
                        break;
                    case Behave.Runtime.BehaveResult.Failure:
                        Reset21(agent, sender, data);
                        break;
                }

                init1 = false;
                return Behave.Runtime.BehaveResult.Running;
        }
    }

    /// <summary>
    /// Resets the decorator handler through sender.ResetAgent and then the guarded child. This runs
    /// only if Tick1 has run since the last reset.
    /// </summary>
    private void Reset1(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if (!rst1)
        {
            return;
        }

        // init1 goes back to true before ResetAgent, so the next TickAgent for decorator WhileAlive is
        // treated as a fresh start.
        init1 = true;
        sender.ResetAgent(agent, (int)DecoratorType.WhileAlive, sender, string.Empty, 0.0f, data);
        Reset21(agent, sender, data);
        rst1 = false;
    }

    /// <summary>
    /// Two-step sequence with the same stepping rules as Tick0. First comes Tick3
    /// (WhileTargetNotInRange 10.0f over ref4), then Tick5 (WhileTargetInRange 10.0f over the Tick6
    /// sequence).
    /// </summary>
    private Behave.Runtime.BehaveResult Tick2(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst2 = true;
        Behave.Runtime.BehaveResult lResult;
        switch (idx2)
        {
            case 0:
                lResult = Tick3(agent, sender, data);
                break;
            case 1:
                lResult = Tick5(agent, sender, data);
                break;
            default:
                Reset2(agent, sender, data);
                return Behave.Runtime.BehaveResult.Success;
        }
        switch (lResult)
        {
            case Behave.Runtime.BehaveResult.Success:
                idx2++;
                if (idx2 >= 2)
                {
                    Reset2(agent, sender, data);
                    return Behave.Runtime.BehaveResult.Success;
                }

                return Behave.Runtime.BehaveResult.Running;
            case Behave.Runtime.BehaveResult.Failure:
                Reset2(agent, sender, data);
                return Behave.Runtime.BehaveResult.Failure;
            default:
                return Behave.Runtime.BehaveResult.Running;
        }
    }

    /// <summary>
    /// Sets idx2 back to 0 and resets both steps. Each step checks its own rst flag.
    /// </summary>
    private void Reset2(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if (!rst2)
        {
            return;
        }

        idx2 = 0;
        Reset3(agent, sender, data);
        Reset5(agent, sender, data);
        rst2 = false;
    }

    private Behave.Runtime.BehaveResult Tick3(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst3 = true;
        // Decorator WhileTargetNotInRange is ticked here with parameter 10.0f and again in Tick14 with
        // 6.0f; each node keeps its own init flag, so the two uses do not share start state.
        Behave.Runtime.BehaveResult tickResult = sender.TickAgent(agent, (int)DecoratorType.WhileTargetNotInRange, init3, sender, string.Empty, 10.0f, data);
        sender.LastTickedDecorator = (int)DecoratorType.WhileTargetNotInRange;
        switch (tickResult)
        {
            case Behave.Runtime.BehaveResult.Success:
                switch (Tick4(agent, sender, data))
                {
                    case Behave.Runtime.BehaveResult.Success:
                        Reset3(agent, sender, data);
                        return Behave.Runtime.BehaveResult.Success;
                    case Behave.Runtime.BehaveResult.Failure:
                        Reset3(agent, sender, data);
                        return Behave.Runtime.BehaveResult.Failure;
                    default:
                        init3 = false;
                        return Behave.Runtime.BehaveResult.Running;
                }

            // As in Tick1, a failing decorator makes this branch count as Success, so the Tick2
            // sequence continues to Tick5.
            case Behave.Runtime.BehaveResult.Failure:
                Reset3(agent, sender, data);
                return Behave.Runtime.BehaveResult.Success;
            default:
                // The decorator is still running: ref4 keeps ticking, and a finished ref4 resets
                // only itself.
                switch (Tick4(agent, sender, data))
                {
                    case Behave.Runtime.BehaveResult.Success:
                        Reset4(agent, sender, data);
                        break;
                    case Behave.Runtime.BehaveResult.Failure:
                        Reset4(agent, sender, data);
                        break;
                }

                init3 = false;
                return Behave.Runtime.BehaveResult.Running;
        }
    }

    /// <summary>
    /// The value 10.0f passed to ResetAgent matches the one used in Tick3's TickAgent call, so the
    /// handler is reset with the same parameter it was ticked with.
    /// </summary>
    private void Reset3(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if (!rst3)
        {
            return;
        }

        init3 = true;
        sender.ResetAgent(agent, (int)DecoratorType.WhileTargetNotInRange, sender, string.Empty, 10.0f, data);
        Reset4(agent, sender, data);
        rst3 = false;
    }

    /// <summary>
    /// Wraps referenced tree ref4. Its result is passed up unchanged, and its state is reset once
    /// it finishes.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick4(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst4 = true;
        Behave.Runtime.BehaveResult tickResult = ref4.Tick(agent, sender, data);
        // After each tick, activeContext takes ref4's ActiveContext, so whichever referenced tree
        // was ticked last decides the value.
        activeContext = (BLBehaviourLibraryFantasy.ContextType) ref4.ActiveContext;
        switch (tickResult)
        {
            case Behave.Runtime.BehaveResult.Success:
                Reset4(agent, sender, data);
                return Behave.Runtime.BehaveResult.Success;
            case Behave.Runtime.BehaveResult.Failure:
                Reset4(agent, sender, data);
                return Behave.Runtime.BehaveResult.Failure;
            default:
                return Behave.Runtime.BehaveResult.Running;
        }
    }

    /// <summary>
    /// Delegates to ref4.Reset, only when Tick4 has run since the last reset.
    /// </summary>
    private void Reset4(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if (!rst4)
        {
            return;
        }

        ref4.Reset(agent, sender, data);
        rst4 = false;
    }

    /// <summary>
    /// Decorator node following the Tick1 pattern, guarding the Tick6 sequence.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick5(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst5 = true;
        // Decorator WhileTargetInRange with 10.0f; Tick15 uses the same id with 6.0f and its own init15
        // flag.
        Behave.Runtime.BehaveResult tickResult = sender.TickAgent(agent, (int)DecoratorType.WhileTargetInRange, init5, sender, string.Empty, 10.0f, data);
        sender.LastTickedDecorator = (int)DecoratorType.WhileTargetInRange;
        switch (tickResult)
        {
            case Behave.Runtime.BehaveResult.Success:
                switch (Tick6(agent, sender, data))
                {
                    case Behave.Runtime.BehaveResult.Success:
                        Reset5(agent, sender, data);
                        return Behave.Runtime.BehaveResult.Success;
                    case Behave.Runtime.BehaveResult.Failure:
                        Reset5(agent, sender, data);
                        return Behave.Runtime.BehaveResult.Failure;
                    default:
                        init5 = false;
                        return Behave.Runtime.BehaveResult.Running;
                }

            // Target out of the decorator's reach: the Tick6 subtree is reset and skipped, and
            // this node reports Success.
            case Behave.Runtime.BehaveResult.Failure:
                Reset5(agent, sender, data);
                return Behave.Runtime.BehaveResult.Success;
            default:
                switch (Tick6(agent, sender, data))
                {
                    case Behave.Runtime.BehaveResult.Success:
                        Reset6(agent, sender, data);
                        break;
                    case Behave.Runtime.BehaveResult.Failure:
                        Reset6(agent, sender, data);
                        break;
                }

                init5 = false;
                return Behave.Runtime.BehaveResult.Running;
        }
    }

    private void Reset5(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if (!rst5)
        {
            return;
        }

        // init5 goes back to true before ResetAgent, so the next TickAgent call for this node is
        // treated as a fresh start.
        init5 = true;
        sender.ResetAgent(agent, (int)DecoratorType.WhileTargetInRange, sender, string.Empty, 10.0f, data);
        Reset6(agent, sender, data);
        rst5 = false;
    }

    /// <summary>
    /// Two-step sequence: Tick7 (WhileHealth 0.05f over Tick16), then Tick10 (WhileNotHealth 0.05f
    /// over ref12). Each step takes at least one tick.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick6(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst6 = true;
        Behave.Runtime.BehaveResult lResult;
        switch (idx6)
        {
            case 0:
                lResult = Tick7(agent, sender, data);
                break;
            case 1:
                lResult = Tick10(agent, sender, data);
                break;
            default:
                Reset6(agent, sender, data);
                return Behave.Runtime.BehaveResult.Success;
        }
        switch (lResult)
        {
            case Behave.Runtime.BehaveResult.Success:
                // For example, when Tick7 succeeds, idx6 becomes 1 and Running is returned. Tick10
                // runs on the following tick.
                idx6++;
                if (idx6 >= 2)
                {
                    Reset6(agent, sender, data);
                    return Behave.Runtime.BehaveResult.Success;
                }

                return Behave.Runtime.BehaveResult.Running;
            case Behave.Runtime.BehaveResult.Failure:
                Reset6(agent, sender, data);
                return Behave.Runtime.BehaveResult.Failure;
            default:
                return Behave.Runtime.BehaveResult.Running;
        }
    }

    /// <summary>
    /// Sets idx6 back to 0 and resets Tick7 and Tick10 when this sequence has run since the last
    /// reset.
    /// </summary>
    private void Reset6(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if (!rst6)
        {
            return;
        }

        idx6 = 0;
        Reset7(agent, sender, data);
        Reset10(agent, sender, data);
        rst6 = false;
    }

    private Behave.Runtime.BehaveResult Tick7(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst7 = true;
        // Decorator WhileHealth guards the Tick16 sequence with parameter 0.05f, the same value that Reset7
        // must pass.
        Behave.Runtime.BehaveResult tickResult = sender.TickAgent(agent, (int)DecoratorType.WhileHealth, init7, sender, string.Empty, 0.05f, data);
        sender.LastTickedDecorator = (int)DecoratorType.WhileHealth;
        switch (tickResult)
        {
            case Behave.Runtime.BehaveResult.Success:
                switch (Tick16(agent, sender, data))
                {
                    case Behave.Runtime.BehaveResult.Success:
                        Reset7(agent, sender, data);
                        return Behave.Runtime.BehaveResult.Success;
                    case Behave.Runtime.BehaveResult.Failure:
                        Reset7(agent, sender, data);
                        return Behave.Runtime.BehaveResult.Failure;
                    default:
                        init7 = false;
                        return Behave.Runtime.BehaveResult.Running;
                }

            // A failing WhileHealth decorator skips Tick16 and lets the Tick6 sequence continue to
            // Tick10.
            case Behave.Runtime.BehaveResult.Failure:
                Reset7(agent, sender, data);
                return Behave.Runtime.BehaveResult.Success;
            default:
                // The Tick16 sequence is restarted on its own when it finishes while the decorator
                // keeps running. The node still returns Running.
                switch (Tick16(agent, sender, data))
                {
                    case Behave.Runtime.BehaveResult.Success:
                        Reset16(agent, sender, data);
                        break;
                    case Behave.Runtime.BehaveResult.Failure:
                        Reset16(agent, sender, data);
                        break;
                }

                init7 = false;
                return Behave.Runtime.BehaveResult.Running;
        }
    }

    /// <summary>
    /// Resets the decorator with the same 0.05f parameter and then the Tick16 sequence beneath it.
    /// </summary>
    private void Reset7(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if (!rst7)
        {
            return;
        }

        init7 = true;
        sender.ResetAgent(agent, (int)DecoratorType.WhileHealth, sender, string.Empty, 0.05f, data);
        Reset16(agent, sender, data);
        rst7 = false;
    }

    /// <summary>
    /// Single action StartAnimation with the argument "surprised". The init flag stays false only while
    /// the action reports Running, so any finished result makes the next call a fresh start.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick8(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst8 = true;
        Behave.Runtime.BehaveResult tickResult = sender.TickAgent(agent, (int)ActionType.StartAnimation, init8, sender, "surprised", 0.0f, data);
        sender.LastTickedAction = (int)ActionType.StartAnimation;
        // For example, Running leaves init8 false so the handler continues. Success or Failure
        // sets it true and also goes through Reset8.
        init8 = tickResult != Behave.Runtime.BehaveResult.Running;
        if (tickResult == Behave.Runtime.BehaveResult.Success)
        {
            Reset8(agent, sender, data);
            return Behave.Runtime.BehaveResult.Success;
        }

        if (tickResult == Behave.Runtime.BehaveResult.Failure)
        {
            Reset8(agent, sender, data);
            return Behave.Runtime.BehaveResult.Failure;
        }

        return Behave.Runtime.BehaveResult.Running;
    }

    private void Reset8(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if (!rst8)
        {
            return;
        }

        init8 = true;
        // ResetAgent receives the same action id and "surprised" argument that Tick8 passed to
        // TickAgent.
        sender.ResetAgent(agent, (int)ActionType.StartAnimation, sender, "surprised", 0.0f, data);
        rst8 = false;
    }

    /// <summary>
    /// Wraps referenced tree ref9, which Tick15 runs under decorator WhileTargetInRange.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick9(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        // Marks ref9 as ticked so Reset9, called from Tick15 or Reset15, actually resets it.
        rst9 = true;
        Behave.Runtime.BehaveResult tickResult = ref9.Tick(agent, sender, data);
        // Copies ref9's ActiveContext into activeContext after each tick, whatever the result.
        activeContext = (BLBehaviourLibraryFantasy.ContextType) ref9.ActiveContext;
        switch (tickResult)
        {
            case Behave.Runtime.BehaveResult.Success:
                Reset9(agent, sender, data);
                return Behave.Runtime.BehaveResult.Success;
            case Behave.Runtime.BehaveResult.Failure:
                Reset9(agent, sender, data);
                return Behave.Runtime.BehaveResult.Failure;
            default:
                return Behave.Runtime.BehaveResult.Running;
        }
    }

    /// <summary>
    /// Delegates to ref9.Reset only when Tick9 has run since the last reset.
    /// </summary>
    private void Reset9(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if (!rst9)
        {
            return;
        }

        ref9.Reset(agent, sender, data);
        rst9 = false;
    }

    private Behave.Runtime.BehaveResult Tick10(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst10 = true;
        // Decorator WhileNotHealth with 0.05f guards Tick11; it mirrors Tick7 but wraps a plain passthrough
        // instead of a sequence.
        Behave.Runtime.BehaveResult tickResult = sender.TickAgent(agent, (int)DecoratorType.WhileNotHealth, init10, sender, string.Empty, 0.05f, data);
        sender.LastTickedDecorator = (int)DecoratorType.WhileNotHealth;
        switch (tickResult)
        {
            case Behave.Runtime.BehaveResult.Success:
                switch (Tick11(agent, sender, data))
                {
                    case Behave.Runtime.BehaveResult.Success:
                        Reset10(agent, sender, data);
                        return Behave.Runtime.BehaveResult.Success;
                    case Behave.Runtime.BehaveResult.Failure:
                        Reset10(agent, sender, data);
                        return Behave.Runtime.BehaveResult.Failure;
                    default:
                        init10 = false;
                        return Behave.Runtime.BehaveResult.Running;
                }

            // A failing WhileNotHealth decorator skips ref12 and reports Success, which ends the
            // Tick6 sequence with Success.
            case Behave.Runtime.BehaveResult.Failure:
                Reset10(agent, sender, data);
                return Behave.Runtime.BehaveResult.Success;
            default:
                switch (Tick11(agent, sender, data))
                {
                    case Behave.Runtime.BehaveResult.Success:
                        Reset11(agent, sender, data);
                        break;
                    case Behave.Runtime.BehaveResult.Failure:
                        Reset11(agent, sender, data);
                        break;
                }

                init10 = false;
                return Behave.Runtime.BehaveResult.Running;
        }
    }

    private void Reset10(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if (!rst10)
        {
            return;
        }

        // init10 is set to true before ResetAgent so the next entry is a fresh start for the
        // decorator handler.
        init10 = true;
        sender.ResetAgent(agent, (int)DecoratorType.WhileNotHealth, sender, string.Empty, 0.05f, data);
        Reset11(agent, sender, data);
        rst10 = false;
    }

    /// <summary>
    /// Passthrough with a single child: returns Tick12's result unchanged, resetting itself on
    /// Success or Failure.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick11(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst11 = true;
        switch (Tick12(agent, sender, data))
        {
            case Behave.Runtime.BehaveResult.Success:
                Reset11(agent, sender, data);
                return Behave.Runtime.BehaveResult.Success;
            case Behave.Runtime.BehaveResult.Failure:
                Reset11(agent, sender, data);
                return Behave.Runtime.BehaveResult.Failure;
            default:
                return Behave.Runtime.BehaveResult.Running;
        }
    }

    /// <summary>
    /// Only forwards the reset to Tick12. This node keeps no state except its rst flag.
    /// </summary>
    private void Reset11(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if (!rst11)
        {
            return;
        }

        Reset12(agent, sender, data);
        rst11 = false;
    }

    /// <summary>
    /// Ticks referenced tree ref12 and copies its ActiveContext into activeContext. Running leaves
    /// ref12 untouched so it can continue on the next tick.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick12(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst12 = true;
        Behave.Runtime.BehaveResult tickResult = ref12.Tick(agent, sender, data);
        activeContext = (BLBehaviourLibraryFantasy.ContextType) ref12.ActiveContext;
        switch (tickResult)
        {
            case Behave.Runtime.BehaveResult.Success:
                Reset12(agent, sender, data);
                return Behave.Runtime.BehaveResult.Success;
            case Behave.Runtime.BehaveResult.Failure:
                Reset12(agent, sender, data);
                return Behave.Runtime.BehaveResult.Failure;
            default:
                return Behave.Runtime.BehaveResult.Running;
        }
    }

    private void Reset12(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if (!rst12)
        {
            return;
        }

        // Resets ref12 once, then clears rst12 so further calls do nothing until Tick12 runs
        // again.
        ref12.Reset(agent, sender, data);
        rst12 = false;
    }

    /// <summary>
    /// Second step of Tick0: ticks referenced tree ref13 and copies its ActiveContext into
    /// activeContext.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick13(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst13 = true;
        Behave.Runtime.BehaveResult tickResult = ref13.Tick(agent, sender, data);
        activeContext = (BLBehaviourLibraryFantasy.ContextType) ref13.ActiveContext;
        switch (tickResult)
        {
            case Behave.Runtime.BehaveResult.Success:
                Reset13(agent, sender, data);
                return Behave.Runtime.BehaveResult.Success;
            case Behave.Runtime.BehaveResult.Failure:
                Reset13(agent, sender, data);
                return Behave.Runtime.BehaveResult.Failure;
            default:
                return Behave.Runtime.BehaveResult.Running;
        }
    }

    private void Reset13(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if (!rst13)
        {
            return;
        }

        // Reached from Tick13 on a finished result or from Reset0. Either way ref13 is reset at
        // most once per run.
        ref13.Reset(agent, sender, data);
        rst13 = false;
    }

    private Behave.Runtime.BehaveResult Tick14(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst14 = true;
        // The same decorator WhileTargetNotInRange as Tick3, with parameter 6.0f; LastTickedDecorator
        // cannot tell the two apart.
        Behave.Runtime.BehaveResult tickResult = sender.TickAgent(agent, (int)DecoratorType.WhileTargetNotInRange, init14, sender, string.Empty, 6.0f, data);
        sender.LastTickedDecorator = (int)DecoratorType.WhileTargetNotInRange;
        switch (tickResult)
        {
            case Behave.Runtime.BehaveResult.Success:
                switch (Tick18(agent, sender, data))
                {
                    case Behave.Runtime.BehaveResult.Success:
                        Reset14(agent, sender, data);
                        return Behave.Runtime.BehaveResult.Success;
                    case Behave.Runtime.BehaveResult.Failure:
                        Reset14(agent, sender, data);
                        return Behave.Runtime.BehaveResult.Failure;
                    default:
                        init14 = false;
                        return Behave.Runtime.BehaveResult.Running;
                }

            // Failure of this decorator skips the Tick18 sequence and reports Success, so Tick16
            // moves on to Tick15.
            case Behave.Runtime.BehaveResult.Failure:
                Reset14(agent, sender, data);
                return Behave.Runtime.BehaveResult.Success;
            default:
                // While the decorator is running, the four-step Tick18 sequence keeps ticking. A
                // finished sequence resets only itself and starts again at action Stop.
                switch (Tick18(agent, sender, data))
                {
                    case Behave.Runtime.BehaveResult.Success:
                        Reset18(agent, sender, data);
                        break;
                    case Behave.Runtime.BehaveResult.Failure:
                        Reset18(agent, sender, data);
                        break;
                }

                init14 = false;
                return Behave.Runtime.BehaveResult.Running;
        }
    }

    private void Reset14(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if (!rst14)
        {
            return;
        }

        // Both init14 and the 6.0f parameter must match the values used in Tick14's TickAgent call
        // for the handler to reset the right node.
        init14 = true;
        sender.ResetAgent(agent, (int)DecoratorType.WhileTargetNotInRange, sender, string.Empty, 6.0f, data);
        Reset18(agent, sender, data);
        rst14 = false;
    }

    private Behave.Runtime.BehaveResult Tick15(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst15 = true;
        // Decorator WhileTargetInRange with 6.0f guards ref9; a failing decorator skips ref9 and still lets
        // the sequence in Tick16 succeed.
        Behave.Runtime.BehaveResult tickResult = sender.TickAgent(agent, (int)DecoratorType.WhileTargetInRange, init15, sender, string.Empty, 6.0f, data);
        sender.LastTickedDecorator = (int)DecoratorType.WhileTargetInRange;
        switch (tickResult)
        {
            case Behave.Runtime.BehaveResult.Success:
                switch (Tick9(agent, sender, data))
                {
                    case Behave.Runtime.BehaveResult.Success:
                        Reset15(agent, sender, data);
                        return Behave.Runtime.BehaveResult.Success;
                    case Behave.Runtime.BehaveResult.Failure:
                        Reset15(agent, sender, data);
                        return Behave.Runtime.BehaveResult.Failure;
                    default:
                        init15 = false;
                        return Behave.Runtime.BehaveResult.Running;
                }

            case Behave.Runtime.BehaveResult.Failure:
                Reset15(agent, sender, data);
                return Behave.Runtime.BehaveResult.Success;
            default:
                // With the decorator still running, ref9 is ticked again. A finished ref9 is reset
                // on its own and this node stays Running.
                switch (Tick9(agent, sender, data))
                {
                    case Behave.Runtime.BehaveResult.Success:
                        Reset9(agent, sender, data);
                        break;
                    case Behave.Runtime.BehaveResult.Failure:
                        Reset9(agent, sender, data);
                        break;
                }

                init15 = false;
                return Behave.Runtime.BehaveResult.Running;
        }
    }

    private void Reset15(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if (!rst15)
        {
            return;
        }

        // Resets the decorator with 6.0f and then ref9 through Reset9, which checks rst9.
        init15 = true;
        sender.ResetAgent(agent, (int)DecoratorType.WhileTargetInRange, sender, string.Empty, 6.0f, data);
        Reset9(agent, sender, data);
        rst15 = false;
    }

    /// <summary>
    /// Two-step sequence: Tick14, then Tick15. For example, Tick14 succeeds, idx16 becomes 1 and
    /// Running is returned. The next tick runs Tick15, whose Success makes idx16 2, resets the
    /// sequence and returns Success to Tick7.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick16(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst16 = true;
        Behave.Runtime.BehaveResult lResult;
        switch (idx16)
        {
            case 0:
                lResult = Tick14(agent, sender, data);
                break;
            case 1:
                lResult = Tick15(agent, sender, data);
                break;
            default:
                Reset16(agent, sender, data);
                return Behave.Runtime.BehaveResult.Success;
        }
        switch (lResult)
        {
            case Behave.Runtime.BehaveResult.Success:
                idx16++;
                if (idx16 >= 2)
                {
                    Reset16(agent, sender, data);
                    return Behave.Runtime.BehaveResult.Success;
                }

                return Behave.Runtime.BehaveResult.Running;
            case Behave.Runtime.BehaveResult.Failure:
                Reset16(agent, sender, data);
                return Behave.Runtime.BehaveResult.Failure;
            default:
                return Behave.Runtime.BehaveResult.Running;
        }
    }

    /// <summary>
    /// Sets idx16 back to 0 and resets both decorator steps. Each reset does nothing unless its
    /// node was ticked since the last reset.
    /// </summary>
    private void Reset16(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if (!rst16)
        {
            return;
        }

        idx16 = 0;
        Reset14(agent, sender, data);
        Reset15(agent, sender, data);
        rst16 = false;
    }

    /// <summary>
    /// Single action Stop with no string argument; it is the first step of the Tick18 sequence,
    /// so it must succeed before "surprised" runs.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick17(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst17 = true;
        Behave.Runtime.BehaveResult tickResult = sender.TickAgent(agent, (int)ActionType.Stop, init17, sender, string.Empty, 0.0f, data);
        sender.LastTickedAction = (int)ActionType.Stop;
        // init17 stays false only while Stop is Running. Any finished result makes the next tick a
        // fresh start.
        init17 = tickResult != Behave.Runtime.BehaveResult.Running;
        if (tickResult == Behave.Runtime.BehaveResult.Success)
        {
            Reset17(agent, sender, data);
            return Behave.Runtime.BehaveResult.Success;
        }

        if (tickResult == Behave.Runtime.BehaveResult.Failure)
        {
            Reset17(agent, sender, data);
            return Behave.Runtime.BehaveResult.Failure;
        }

        return Behave.Runtime.BehaveResult.Running;
    }

    private void Reset17(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if (!rst17)
        {
            return;
        }

        init17 = true;
        // The ResetAgent arguments match those passed to TickAgent in Tick17: action Stop, an
        // empty string and 0.0f.
        sender.ResetAgent(agent, (int)ActionType.Stop, sender, string.Empty, 0.0f, data);
        rst17 = false;
    }

    /// <summary>
    /// Four-step sequence: action Stop, action StartAnimation with "surprised", then Tick20 and Tick19. Any
    /// failure resets all four steps and fails the sequence.
    /// </summary>
    private Behave.Runtime.BehaveResult Tick18(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        rst18 = true;
        Behave.Runtime.BehaveResult lResult;
        switch (idx18)
        {
            case 0:
                lResult = Tick17(agent, sender, data);
                break;
            case 1:
                lResult = Tick8(agent, sender, data);
                break;
            case 2:
                lResult = Tick20(agent, sender, data);
                break;
            case 3:
                lResult = Tick19(agent, sender, data);
                break;
            default:
                Reset18(agent, sender, data);
                return Behave.Runtime.BehaveResult.Success;
        }
        switch (lResult)
        {
            case Behave.Runtime.BehaveResult.Success:
                // After a step succeeds, the sequence ends once idx18 reaches 4. Otherwise it
                // continues within the same tick.
                idx18++;
                if (idx18 >= 4)
                {
                    Reset18(agent, sender, data);
                    return Behave.Runtime.BehaveResult.Success;
                }

                // idx18 - 1 can only be 0, 1 or 2 here, and each branch calls Tick18 again so the
                // next step runs without waiting for a new tick. For example, Stop succeeds, idx18
                // becomes 1, and the recursive call ticks "surprised" at once. If that returns
                // Running, the next tick resumes at step 1.
                if (idx18 - 1 == 0)
                {
                    return Tick18(agent, sender, data);
                }
                else if (idx18 - 1 == 1)
                {
                    return Tick18(agent, sender, data);
                }
                else if (idx18 - 1 == 2)
                {
                    return Tick18(agent, sender, data);
                }
                else if (idx18 - 1 == 3)
                {
                    return Tick18(agent, sender, data);
                }

                // Reached only when idx18 - 1 matches none of the checks above, in which case the
                // sequence reports Running and waits for the next tick.
                return Behave.Runtime.BehaveResult.Running;
            case Behave.Runtime.BehaveResult.Failure:
                Reset18(agent, sender, data);
                return Behave.Runtime.BehaveResult.Failure;
            default:
                return Behave.Runtime.BehaveResult.Running;
        }
    }

    private void Reset18(Behave.Runtime.IAgent agent, Behave.Runtime.Tree sender, object data)
    {
        if (!rst18)
        {
            return;
        }

        // idx18 is cleared first, so a sequence stopped midway starts again from action Stop.
        idx18 = 0;
        // All four steps are reset. Each checks its own rst flag, so steps not reached in this run
        // are left unchanged.
        Reset17(agent, sender, data);
        Reset8(agent, sender, data);
        Reset20(agent, sender, data);
        Reset19(agent, sender, data);
        rst18 = false;
    }
}
