/*
 * Declares, as abstract members, every handler a mob's agent must offer, so any concrete subclass
 * has to override each one before it can serve as the component that also implements IAgent. Most
 * actions have only an Init handler (StartAnimation, Stop, Attack, Destroy and the like).
 * WalkRandomDir, FlyRandomDirHorisontal, Wait, FacePlayer, EvadeTarget and JumpTowardTarget have
 * both Init and Tick, and the four seek actions have Tick alone. Every decorator is Tick only,
 * except Duration. The trees in this document pass a string and a number with each action or
 * decorator, for example Act(A.Wait, "idle", 3).
 */
using UnityEngine;
using Behave.Runtime;

/// <summary>
/// Agent blueprint of the BehaviourLibrary library (blueprint BehaviourImpl): the handlers a tree
/// reaches by its actions' and decorators' names (Init when a node starts, Tick while it runs),
/// each taking (sender, stringParameter, floatParameter, agent, data). BehaviourController
/// implements them; Tick and Reset answer for the nodes without a handler.
/// </summary>
public abstract class BABehaviourLibrary_BehaviourImpl : MonoBehaviour, IAgent
{
    /// <summary>
    /// Unlike the named handlers, it gets no node parameters, only the tree and the init flag, so
    /// it cannot tell nodes apart by their string or number.
    /// </summary>
    public abstract BehaveResult Tick(Tree sender, bool init);

    /// <summary>
    /// It takes the tree alone, like Tick, and returns nothing, so a reset has no result to report.
    /// </summary>
    public abstract void Reset(Tree sender);

    /// <summary>
    /// It takes any number of int ids through params and answers with a single int. Called with no
    /// ids, it gets an empty array, not null.
    /// </summary>
    public abstract int SelectTopPriority(Tree sender, params int[] ids);

    /// <summary>
    /// StartAnimation and its Once variant below are Init only. The trees here pass animation names
    /// such as "walk", "run", "idle", "attack", "hit" and "die", with no number.
    /// </summary>
    public abstract BehaveResult InitStartAnimationAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult InitStartAnimationOnceAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    /// <summary>
    /// WalkRandomDir has an Init and a Tick handler. In the trees it sits under a Duration
    /// decorator with the walking speed as its number, for example 0.5 for the sheep and the NPCs.
    /// </summary>
    public abstract BehaveResult InitWalkRandomDirAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult TickWalkRandomDirAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    /// <summary>
    /// This is the flying counterpart of WalkRandomDir, with the same Init and Tick pair. An
    /// override must use this exact spelling, Horisontal, or it won't compile as an override.
    /// </summary>
    public abstract BehaveResult InitFlyRandomDirHorisontalAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult TickFlyRandomDirHorisontalAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult InitStopAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    /// <summary>
    /// Wait has both handlers. The trees pass a name and a length, such as ("idle", 3), ("hit",
    /// 0.5), ("attack", 1) or ("die", 2).
    /// </summary>
    public abstract BehaveResult InitWaitAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult TickWaitAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    /// <summary>
    /// Duration is the only decorator with an Init handler; every other decorator declared below
    /// has Tick alone.
    /// </summary>
    public abstract BehaveResult InitDurationDecorator(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult TickDurationDecorator(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult InitRandomRotateAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    /// <summary>
    /// SeekTarget and the three seek handlers after it are Tick only, with no Init.
    /// </summary>
    public abstract BehaveResult TickSeekTargetAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult TickDragonSeekTargetAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult TickSeekPlayerAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult TickDragonSeekPlayerAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    /// <summary>
    /// FacePlayer has an Init and a Tick handler, like Wait.
    /// </summary>
    public abstract BehaveResult InitFacePlayerAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult TickFacePlayerAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    /// <summary>
    /// WhileNotCreative wraps the whole attack run in every NPC Agressive tree.
    /// </summary>
    public abstract BehaveResult TickWhileNotCreativeDecorator(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    /// <summary>
    /// The trees pair each range decorator with its opposite on the same number, for example
    /// WhileTargetInRange and WhileTargetNotInRange, both with 15 in the NPC Behaviour trees.
    /// </summary>
    public abstract BehaveResult TickWhileTargetNotInRangeDecorator(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult TickWhilePlayerNotInRangeDecorator(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult TickWhileTargetIsPlayerDecorator(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult TickWhileTargetNotPlayerDecorator(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult TickWhileAliveDecorator(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult TickIfCanAttackDecorator(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult TickWhileTargetInRangeDecorator(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult TickWhilePlayerInRangeDecorator(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    /// <summary>
    /// In the NPC trees, WhileHealth and WhileNotHealth get the same number, 0.25. The Countryside
    /// Behaviour passes 1 to WhileHealth.
    /// </summary>
    public abstract BehaveResult TickWhileHealthDecorator(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult TickWhileNotHealthDecorator(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    /// <summary>
    /// EvadeTarget has both handlers. NPCs wrap it in a 3-second Duration, while Countryside
    /// animals wrap it in WhileTargetInRange.
    /// </summary>
    public abstract BehaveResult InitEvadeTargetAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult TickEvadeTargetAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    /// <summary>
    /// Attack is Init only. In the trees it comes after the attack animation and before a
    /// one-second Wait.
    /// </summary>
    public abstract BehaveResult InitAttackAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult InitJumpTowardTargetAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult InitJumpAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult TickJumpTowardTargetAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    /// <summary>
    /// The Epic boss tree passes "Mobs/Goblin" and 2 to SpawnChild.
    /// </summary>
    public abstract BehaveResult InitSpawnChildAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    /// <summary>
    /// Each death tree runs Stop, NotifyDeath, the die animation, a Wait, AdjustExperience,
    /// DieEffect and finally Destroy. All of these are Init-only handlers here.
    /// </summary>
    public abstract BehaveResult InitDestroyAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult InitNotifyDeathAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult InitAdjustExperienceAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult InitPetExperienceAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult InitPetLoseExperienceAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult InitDieEffectAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    /// <summary>
    /// WhileNotHit and WhileNotAngry are Tick only. WhileNotAngry guards the calm part of every NPC
    /// Behaviour tree.
    /// </summary>
    public abstract BehaveResult TickWhileNotHitDecorator(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult TickWhileNotAngryDecorator(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    /// <summary>
    /// IfTargetHigh wraps the Fly action in the Epic boss tree, with 0 as its number.
    /// </summary>
    public abstract BehaveResult TickIfTargetHighDecorator(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    public abstract BehaveResult TickIfPlayerHighDecorator(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
    /// <summary>
    /// SendMessage is Init only, like most actions declared above.
    /// </summary>
    public abstract BehaveResult InitSendMessageAction(Tree sender, string stringParameter, float floatParameter, IAgent agent, object data);
}
