/*
 * Runs one mob's AI by building a behaviour tree from a name string and ticking it on a timer, and
 * supplies the action and decorator callbacks that the tree calls. Start picks a tree library from
 * libraryType, parses the tree string into that library's TreeType and caches the motor, health,
 * manager and terrain. It then ticks the tree every 1/Frequency seconds until a tick returns
 * anything other than Running. A second coroutine re-chooses the target once a second from the
 * nearest candidates that mobType allows. The callbacks share state through the target and player
 * references, the direction vector, and the counter and timer dictionaries keyed by the tree's
 * string parameters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Behave.Runtime;
using Blocksters.Terrain.chunk;
using System;

/// <summary>
/// The motor and health that Start fetches with GetComponent come from these required components on
/// the same object.
/// </summary>
[RequireComponent(typeof(AICharacterMotor))]
[RequireComponent(typeof(Health))]
public class BehaviourController : BABehaviourLibrary_BehaviourImpl
{
    public int treeNumber = 0;
    public Animation animation;
    public GameObject dieEffect;
    public GameObject childEffect;
    /// <summary>
    /// Height above the parent at which spawned children appear. childRange is the inner radius of
    /// the ring they spawn on.
    /// </summary>
    public float childOffset;
    public float childRange;
    public GameObject teleportEffect;
    /// <summary>
    /// Vertical offset added to this object's position when the die effect is placed.
    /// </summary>
    public float effectOffset;
    /// <summary>
    /// Sent to the current target by InitAdjustExperienceAction.
    /// </summary>
    public int experienceGain;
    /// <summary>
    /// Switched on or off by InitEnableBreathAction.
    /// </summary>
    public GameObject breathEffect;
    /// <summary>
    /// Compared as a square in CanAttack, so the default 3 becomes a limit of 9 on the squared
    /// distance.
    /// </summary>
    public float attackRange = 3.0f;
    /// <summary>
    /// Lowest cosine between facing and the direction to the target that still counts as in front.
    /// The default 0.3 allows about 72.5 degrees to either side.
    /// </summary>
    public float attackForwardCosine = 0.3f;
    public bool instantHitAnimation = false;
    /// <summary>
    /// Passed negated to the target's health, and doubled in Creative mode.
    /// </summary>
    public float attackDamage;
    /// <summary>
    /// When false, the seek, look, evade, jump and teleport callbacks zero the vertical part of
    /// their direction so the mob only turns horizontally. InitFlyAction sets it and
    /// InitStopFlyingAction clears it.
    /// </summary>
    public bool seekUpDown = false;
    /// <summary>
    /// Parsed with Enum.Parse into the TreeType of the library that libraryType selects. The match
    /// is case-sensitive, and a name missing from that enum makes Parse throw.
    /// </summary>
    public string tree;
    private Tree m_Tree;
    private AICharacterMotor motor;
    /// <summary>
    /// Chosen by SearchForTarget and read by the attack, seek, range and experience callbacks.
    /// player always holds the object tagged Player found in Start.
    /// </summary>
    public GameObject target;
    public GameObject player;
    /// <summary>
    /// Refreshed on each search pass. It is null when nothing tagged Pet exists.
    /// </summary>
    public GameObject pet;
    private Health health;
    private TerrainLoader terrainLoader;
    /// <summary>
    /// Selects which behaviour library Start builds the tree from.
    /// </summary>
    public LibraryType libraryType = LibraryType.Terrestrial;
    /// <summary>
    /// Selects which kinds of nearby objects SearchForTarget may choose as the target.
    /// </summary>
    public MobType mobType = MobType.Enemy;
    /// <summary>
    /// Repeat counts, keyed by the counter name each repeater node passes in.
    /// </summary>
    private Dictionary<string, int> m_Counters = new Dictionary<string, int>();
    /// <summary>
    /// Start times from Time.time, keyed by the timer name passed to wait and duration nodes. A
    /// Tick reads the key its Init stored, so the Init must run first.
    /// </summary>
    private Dictionary<string, float> m_Timer = new Dictionary<string, float>();
    private MOBManagement manager;
    /// <summary>
    /// Heading shared between the random walk and fly Init and Tick pairs. Its length holds the
    /// chosen speed, while the Tick moves along the current facing.
    /// </summary>
    private Vector3 direction;
    /// <summary>
    /// Objects spawned by InitSpawnChildAction. Destroyed entries are pruned on the next spawn.
    /// </summary>
    private List<GameObject> children = new List<GameObject>();
    /// <summary>
    /// Health seen on the previous TickWhileNotHitDecorator call. It starts at 0.
    /// </summary>
    float previoushealth;
    /// <summary>
    /// One value per behaviour library. Start has a case for each of the eleven values.
    /// </summary>
    public enum LibraryType
	{
		Terrestrial,
        Aquatic,
        Epic,
        Wild,
        NPC,
        Prehistoric,
        Countryside,
        WildAngry,
        Byrds,
        Fantasy,
        Pets,
	}
	
    /// <summary>
    /// Decides which candidate pool SearchForTarget chooses from.
    /// </summary>
    public enum MobType
    {
        Enemy,
        Pet,
        Animal,
        NPC
    }

    /// <summary>
    /// Runs as a coroutine so that the tick loop at the end can wait between ticks. The tree must
    /// be built before its Frequency is read, and motor and health must be cached before any
    /// callback uses them.
    /// </summary>
    IEnumerator Start() 
    {
        // Each case parses the same string into a different enum type, so one name can select
        // different trees in different libraries.
        switch (libraryType)
        {
            case LibraryType.Terrestrial:
                    BLBehaviourLibrary.TreeType tree;
                    tree = (BLBehaviourLibrary.TreeType)System.Enum.Parse(typeof(BLBehaviourLibrary.TreeType), this.tree);
                    m_Tree = BLBehaviourLibrary.InstantiateTree(tree, this);
                break;
            case LibraryType.Aquatic:
                    BLBehaviourLibraryWater.TreeType waterTree;
                    waterTree = (BLBehaviourLibraryWater.TreeType)System.Enum.Parse(typeof(BLBehaviourLibraryWater.TreeType), this.tree);
                    m_Tree = BLBehaviourLibraryWater.InstantiateTree(waterTree, this);
                break;
            case LibraryType.Epic:
                    BLBehaviourLibraryEpic.TreeType epicTree;
                    epicTree = (BLBehaviourLibraryEpic.TreeType)System.Enum.Parse(typeof(BLBehaviourLibraryEpic.TreeType), this.tree);
                    m_Tree = BLBehaviourLibraryEpic.InstantiateTree(epicTree, this);
                break;
            case LibraryType.Wild:
                    BLBehaviourLibraryWild.TreeType wildTree;
                    wildTree = (BLBehaviourLibraryWild.TreeType)System.Enum.Parse(typeof(BLBehaviourLibraryWild.TreeType), this.tree);
                    m_Tree = BLBehaviourLibraryWild.InstantiateTree(wildTree, this);
                break;
            case LibraryType.NPC:
                    BLBehaviourLibraryNPC.TreeType npcTree;
                    npcTree = (BLBehaviourLibraryNPC.TreeType)System.Enum.Parse(typeof(BLBehaviourLibraryNPC.TreeType), this.tree);
                    m_Tree = BLBehaviourLibraryNPC.InstantiateTree(npcTree, this);
                break;
            case LibraryType.Prehistoric:
                    BLBehaviourLibraryPrehistoric.TreeType prehistoricTree;
                    prehistoricTree = (BLBehaviourLibraryPrehistoric.TreeType)System.Enum.Parse(typeof(BLBehaviourLibraryPrehistoric.TreeType), this.tree);
                    m_Tree = BLBehaviourLibraryPrehistoric.InstantiateTree(prehistoricTree, this);
                break;
            case LibraryType.Countryside:
                    BLBehaviourLibraryCountryside.TreeType countrysideTree;
                    countrysideTree = (BLBehaviourLibraryCountryside.TreeType)System.Enum.Parse(typeof(BLBehaviourLibraryCountryside.TreeType), this.tree);
                    m_Tree = BLBehaviourLibraryCountryside.InstantiateTree(countrysideTree, this);
                break;
            case LibraryType.WildAngry:
                    BLBehaviourLibraryWildAngry.TreeType wildAngryTree;
                    wildAngryTree = (BLBehaviourLibraryWildAngry.TreeType)System.Enum.Parse(typeof(BLBehaviourLibraryWildAngry.TreeType), this.tree);
                    m_Tree = BLBehaviourLibraryWildAngry.InstantiateTree(wildAngryTree, this);
                break;
            case LibraryType.Byrds:
                    BLBehaviourLibraryByrds.TreeType byrdsTree;
                    byrdsTree = (BLBehaviourLibraryByrds.TreeType)System.Enum.Parse(typeof(BLBehaviourLibraryByrds.TreeType), this.tree);
                    m_Tree = BLBehaviourLibraryByrds.InstantiateTree(byrdsTree, this);
                break;
            case LibraryType.Fantasy:
                    BLBehaviourLibraryFantasy.TreeType fantasyTree;
                    fantasyTree = (BLBehaviourLibraryFantasy.TreeType)System.Enum.Parse(typeof(BLBehaviourLibraryFantasy.TreeType), this.tree);
                    m_Tree = BLBehaviourLibraryFantasy.InstantiateTree(fantasyTree, this);
                break;
             case LibraryType.Pets:
                    BLBehaviourLibraryPets.TreeType petsTree;
                    petsTree = (BLBehaviourLibraryPets.TreeType)System.Enum.Parse(typeof(BLBehaviourLibraryPets.TreeType), this.tree);
                    m_Tree = BLBehaviourLibraryPets.InstantiateTree(petsTree, this);
                break;
        }
        motor = GetComponent<AICharacterMotor>();
        health = GetComponent<Health>();

        // Only logs. Start carries on to the tick loop.
        if (m_Tree.Frequency == 0)
        {
            Debug.LogError("Behaviour Tree " + this.tree + " Frequency is set to 0");
        }
        // Acts as a fallback target. StartCoroutine runs SearchForTarget up to its first yield
        // straight away, so if a manager exists the target is replaced before Start goes on.
        target = GameObject.FindGameObjectWithTag("Player");
        player = GameObject.FindGameObjectWithTag("Player");
        
        // manager supplies the nearest-mob queries for targeting, and terrainLoader supplies the
        // solid-block raycast that CanAttack uses.
        manager = GameObject.FindGameObjectWithTag("MOBManager").GetComponent<MOBManagement>();
        terrainLoader = GameObject.FindGameObjectWithTag("Terrain").GetComponent<TerrainLoader>();
        
        StartCoroutine(SearchForTarget());

        while (Application.isPlaying)
        {
            // Waits 1/Frequency seconds between ticks. A Frequency of 0 is logged above but still
            // reaches this line.
            yield return new WaitForSeconds(1/m_Tree.Frequency);

            // Any tick that does not return Running ends this loop, and the tree is not ticked
            // again for the life of this component. SearchForTarget keeps running on its own.
            if (AIUpdate() == false)
                break;
        }
    }
    
    /// <summary>
    /// Returns whichever of the two objects is nearer to pos, or the other one when either is null,
    /// so chained calls skip absent candidates. Ties go to mob2. Example: at pos (0,0,0), a mob1 at
    /// (3,0,0) with square 9 loses to a mob2 at (0,2,0) with square 4.
    /// </summary>
    GameObject Closest(GameObject mob1, GameObject mob2, Vector3 pos)
    {
        if(mob1 == null)
            return mob2;

        if(mob2 == null)
            return mob1;

        // Squared lengths order the same way as real distances and avoid a square root.
        var d1 = (mob1.transform.position - pos).sqrMagnitude;
        var d2 = (mob2.transform.position - pos).sqrMagnitude;
        return d1 < d2 ? mob1 : mob2;
    }
    
    /// <summary>
    /// Loops for the life of the component and re-chooses the target once a second. With no manager
    /// the target keeps its previous value.
    /// </summary>
    IEnumerator SearchForTarget()
    {   
        while(true)
        {
            if(manager != null)
            {
                pet = GameObject.FindGameObjectWithTag("Pet");
                GameObject animalMob = manager.closestAnimalMob(this.transform.position);
                GameObject enemyMob = manager.closestEnemyMob(this.transform.position);
                GameObject NPCMob = manager.closestNPCMob(this.transform.position);

                // Pets pick the nearest enemy or animal. NPCs pick among enemies, the player and
                // the pet. Enemies and animals pick among their allowed mob kinds, the pet and the
                // player. When every candidate is null the target becomes null, and target-based
                // callbacks then fail or succeed at once.
                switch(mobType){

                    case MobType.Pet:
                        target = Closest(enemyMob, animalMob, this.transform.position);
                        break;

                    case MobType.NPC:
                        target = Closest(enemyMob, player, this.transform.position);
                        target = Closest(target, pet, this.transform.position);
                        break;

                    case MobType.Enemy:
                        target = Closest(animalMob, NPCMob, this.transform.position);
                        target = Closest(target, pet, this.transform.position);
                        target = Closest(target, player, this.transform.position);
                        break;

                    case MobType.Animal:
                        target = Closest(enemyMob, NPCMob, this.transform.position);
                        target = Closest(target, pet, this.transform.position);
                        target = Closest(target, player, this.transform.position);
                        break;  
                }
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// True only while the tree reports Running, which keeps the loop in Start going.
    /// </summary>
    bool AIUpdate()
    {
        return m_Tree.Tick() == BehaveResult.Running;
    }

    /// <summary>
    /// Cross-fades over 0.3 seconds to the clip named by the string parameter, and stays Running
    /// until the tree moves on.
    /// </summary>
    public override BehaveResult InitStartAnimationAction(Tree sender, string stringParameter, float floatParameter,
                                                    IAgent agent, System.Object data)
    {
        animation.CrossFade(stringParameter, 0.3f);
        return BehaveResult.Running;
    }

    /// <summary>
    /// Succeeds as soon as the named clip is not playing, which is at once if it was never started.
    /// </summary>
    public BehaveResult TickWaitAnimationAction(Tree sender, string animationName, float floatParameter,
                                                IAgent agent, System.Object data)
    {
        if (animation.IsPlaying(animationName))
        {
            return BehaveResult.Running;
        }
        return BehaveResult.Success;
    }

    /// <summary>
    /// Makes clips stop after one play, so the matching wait can finish. The setting stays on this
    /// Animation component for later clips.
    /// </summary>
    public override BehaveResult InitStartAnimationOnceAction(Tree sender, string stringParameter, float floatParameter,
                                                                    IAgent agent, System.Object data)
    {
        animation.wrapMode = WrapMode.Once;
        animation.CrossFade(stringParameter, 0.3f);
        return BehaveResult.Running;
    }

    public BehaveResult TickWaitAnimationOnceAction(Tree sender, string animationName, float floatParameter,
                                                    IAgent agent, System.Object data)
    {
        if (animation.IsPlaying(animationName))
        {
            return BehaveResult.Running;
        }
        return BehaveResult.Success;
    }

    /// <summary>
    /// Picks a random horizontal heading and a speed of the motor's forward speed times maxspeed,
    /// then turns the motor toward it.
    /// </summary>
    public override BehaveResult InitWalkRandomDirAction(Tree sender,
                                                   string stringParameter, float maxspeed,
                                                   IAgent agent, System.Object data)
    {
        // insideUnitCircle can return the zero vector, and normalizing that leaves it zero, so the
        // length check below skips scaling and turning.
        Vector2 rand = UnityEngine.Random.insideUnitCircle;
        rand.Normalize();
        direction = new Vector3(rand.x, 0.0f, rand.y);
        direction.Normalize();

        if (direction.sqrMagnitude > 0.0001)
        {
            // Example: with a maxForwardSpeed of 4 and a maxspeed of 0.5, the direction gets
            // length 2, which the Tick uses as its speed.
            direction = direction * motor.movement.maxForwardSpeed * maxspeed;
            motor.lookat= (Quaternion.LookRotation(direction));
        }
        return BehaveResult.Running;
    }

    /// <summary>
    /// Moves along the current facing at the speed stored in direction's length, so the path
    /// follows wherever the motor has turned so far.
    /// </summary>
    public override BehaveResult TickWalkRandomDirAction(Tree sender,
                                   string stringParameter, float floatParameter,
                                   IAgent agent, System.Object data)
    {
        motor.SetInputMoveDirection("AI", transform.forward * direction.magnitude);
        return BehaveResult.Running;
    }

    /// <summary>
    /// Adds random jitter to the last heading, limits climbing, keeps the mob from heading down
    /// while on ground or in water, and sets speed to flySpeed times maxspeed.
    /// </summary>
    public BehaveResult InitFlyRandomDirAction(Tree sender,
                                                  string stringParameter, float maxspeed,
                                                  IAgent agent, System.Object data)
    {
        Vector3 randSphere = UnityEngine.Random.onUnitSphere;
        // The old direction still carries its previous speed as its length, so a faster last
        // heading weighs more against the 1.5-length jitter before normalizing.
        direction = direction + randSphere * 1.5f;
        direction.Normalize();
        
        // Cuts a steep climb and renormalizes, which tilts the heading toward horizontal. Example:
        // (0.436, 0.9, 0) becomes about (0.74, 0.68, 0).
        if (direction.y > 0.4f)
        {
            direction.y = 0.4f;
            direction.Normalize();
        }
            
        // While grounded or swimming, a downward heading is mirrored upward.
        if(motor.grounded || motor.swimming.swimming)
            direction.y = Mathf.Abs(direction.y);

        direction = direction * motor.flying.flySpeed * maxspeed;
        motor.lookat = Quaternion.LookRotation(direction);
        return BehaveResult.Running;
    }

    public BehaveResult TickFlyRandomDirAction(Tree sender,
                                  string stringParameter, float floatParameter,
                                  IAgent agent, System.Object data)
    {
        // Uses the speed stored in direction's length along the current facing, as the walk
        // version does.
        motor.SetInputMoveDirection("AI", transform.forward * direction.magnitude);
        return BehaveResult.Running;
    }


    /// <summary>
    /// Works like InitFlyRandomDirAction but drops the vertical part, so the new heading is level.
    /// </summary>
    public override BehaveResult InitFlyRandomDirHorisontalAction(Tree sender,
                                                string stringParameter, float maxspeed,
                                                IAgent agent, System.Object data)
    {
        Vector3 randSphere = UnityEngine.Random.onUnitSphere;
        direction = direction + randSphere * 1.5f;
        direction.Normalize();

        // Any non-zero vertical part is removed before renormalizing, so the result has length 1
        // in the horizontal plane.
        if (direction.y > 0 || direction.y < 0)
        {
            direction.y = 0; 
            direction.Normalize();
        }
        
        if (motor.grounded || motor.swimming.swimming)
            direction.y = Mathf.Abs(direction.y);

        direction = direction * motor.flying.flySpeed * maxspeed;

        motor.lookat = Quaternion.LookRotation(direction);
        return BehaveResult.Running;
    }

    public override BehaveResult TickFlyRandomDirHorisontalAction(Tree sender,
                                  string stringParameter, float floatParameter,
                                  IAgent agent, System.Object data)
    {
        motor.SetInputMoveDirection("AI", transform.forward * direction.magnitude);
        return BehaveResult.Running;
    }

    /// <summary>
    /// Clears both the AI input and the current velocity, so the mob halts at once instead of
    /// coasting. It succeeds on the same call.
    /// </summary>
    public override BehaveResult InitStopAction(Tree sender,
                                                   string stringParameter, float floatParameter,
                                                   IAgent agent, System.Object data)
    {
         motor.SetInputMoveDirection("AI", Vector3.zero);
         motor.movement.velocity = Vector3.zero;
        return BehaveResult.Success;
    }

    /// <summary>
    /// Succeeds on every call.
    /// </summary>
    public override BehaveResult Tick(Tree sender, bool init)
    {
        return BehaveResult.Success;
    }

    public override void Reset(Tree sender)
    {
    }

    /// <summary>
    /// Ignores priority and picks one of the given ids uniformly at random, so at least one id has
    /// to be passed.
    /// </summary>
    public override int SelectTopPriority(Tree sender, params int[] ids)
    {
        int i = UnityEngine.Random.Range(0, ids.Length);
        return ids[i];
    }

    /// <summary>
    /// Counts how many times the repeater under this counter name has started. It allows max starts
    /// and fails on the next one.
    /// </summary>
    public BehaveResult InitRepeaterDecorator(Tree sender, string counter, float max,
                                                    IAgent agent, System.Object data)
    {
        if (!m_Counters.ContainsKey(counter))
        {
            m_Counters[counter] = 0;
        }
        // The count is incremented before the comparison. Example: with max 3, calls 1, 2 and 3
        // return Running and call 4 fails, until ResetRepeaterDecorator sets the count back to 0.
        if (++m_Counters[counter] > max)
        {
            return BehaveResult.Failure;
        }
        return BehaveResult.Running;
    }

    public BehaveResult TickRepeaterDecorator(Tree sender)
    {
        return BehaveResult.Running;
    }

    public void ResetRepeaterDecorator(Tree sender, string counter, float max,
                                                    IAgent agent, System.Object data)
    {
        m_Counters[counter] = 0;
    }

    /// <summary>
    /// Stores the start time under the timer name. Starting again under the same name overwrites
    /// it.
    /// </summary>
    public override BehaveResult InitWaitAction(Tree sender, string timer, float totalTime,
                                               IAgent agent, System.Object data)
    {
        m_Timer[timer] = Time.time;
        return BehaveResult.Running;
    }

    public override BehaveResult TickWaitAction(Tree sender, string timer, float totalTime,
                                               IAgent agent, System.Object data)
    {
        // Example: started at 10.0 with a totalTime of 2, it stays Running until Time.time reaches
        // 12.0, then succeeds.
        if (Time.time - m_Timer[timer] < totalTime)
        {
            return BehaveResult.Running;
        }
        return BehaveResult.Success;
    }

    /// <summary>
    /// Stores the start time that TickDurationDecorator measures from.
    /// </summary>
    public override BehaveResult InitDurationDecorator(Tree sender, string timer, float floatParameter,
                                               IAgent agent, System.Object data)
    {
        m_Timer[timer] = Time.time;
        return BehaveResult.Running;
    }

    /// <summary>
    /// Times the same way as TickWaitAction but ends with Failure. The decorated branch therefore
    /// runs for at most totalTime seconds and then fails.
    /// </summary>
    public override BehaveResult TickDurationDecorator(Tree sender, string timer, float totalTime,
                                               IAgent agent, System.Object data)
    {
        if (Time.time - m_Timer[timer] < totalTime)
        {
            return BehaveResult.Running;
        }
        return BehaveResult.Failure;
    }

    /// <summary>
    /// Checks in order the world mode, that a target exists, the distance, the facing angle and the
    /// line of sight. It returns true only when every check passes.
    /// </summary>
    public bool CanAttack()
    {
        // In Titan world mode no attack is allowed.
        if(TerrainLoader.Mode == WorldMode.Titan)
            return false;

        // No target, or one destroyed since the last search, cannot be attacked.
        if (target == null)
            return false;

        // The full 3D offset is used here, so height difference counts toward range even when
        // seekUpDown is false.
        var distance = target.transform.position - transform.position;

        if (distance.sqrMagnitude > attackRange * attackRange) {
            return false;
        }

        var forward = transform.forward;
        // The cosine of the angle between facing and the target direction. 1 is straight ahead and
        // 0 is side-on.
        var cos_angle = Vector3.Dot(distance.normalized, forward);
        if (cos_angle < attackForwardCosine)
            return false;

        // A solid block between the two positions blocks the attack.
        if (terrainLoader.RayCastForSolid(target.transform.position, transform.position)) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Turns the motor to a random horizontal heading and leaves the shared direction field
    /// untouched, because a local variable of the same name is used.
    /// </summary>
    public override BehaveResult InitRandomRotateAction(Tree sender,
                                                  string stringParameter, float floatParameter,
                                                  IAgent agent, System.Object data)
    {
        Vector3 direction = new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), 0, UnityEngine.Random.Range(-1.0f, 1.0f));
        motor.lookat = Quaternion.LookRotation(direction);
        return BehaveResult.Running;
    }

    /// <summary>
    /// Turns toward the target and walks forward at full speed every tick. It succeeds as soon as
    /// CanAttack passes and fails when there is no target.
    /// </summary>
    public override BehaveResult TickSeekTargetAction(Tree sender, string stringParameter, float distance,
                                                        IAgent agent, System.Object data)
    {
        if (target == null)
            return BehaveResult.Failure;

        Vector3 direction = target.transform.position - transform.position;
        if (!seekUpDown)
            direction.y = 0;

        motor.lookat = Quaternion.LookRotation(direction);
        // Movement follows the current facing, which the motor turns toward lookat, so the path
        // curves while the turn catches up.
        motor.SetInputMoveDirection("AI", transform.forward * motor.movement.maxForwardSpeed);

        if (CanAttack())
        {
            return BehaveResult.Success;
        }

        return BehaveResult.Running;
    }

    /// <summary>
    /// Seeks like TickSeekTargetAction but also succeeds once the target is more than 5 units
    /// higher, leaving the tree to switch to a flying branch.
    /// </summary>
    public override BehaveResult TickDragonSeekTargetAction(Tree sender, string stringParameter, float distance,
                                                        IAgent agent, System.Object data)
    {
        if (target == null)
            return BehaveResult.Failure;

        Vector3 direction = target.transform.position - transform.position;
        if (!seekUpDown)
            direction.y = 0;

        motor.lookat = Quaternion.LookRotation(direction);
        motor.SetInputMoveDirection("AI", transform.forward * motor.movement.maxForwardSpeed);

        if (CanAttack())
        {
            return BehaveResult.Success;
        }

        if(target.transform.position.y > transform.position.y + 5.0f)
        {
            return BehaveResult.Success;
        }

        return BehaveResult.Running;
    }

    /// <summary>
    /// Unlike the target version, a missing player counts as Success. With a player it never
    /// finishes on its own, so a decorator has to end it.
    /// </summary>
    public override BehaveResult TickSeekPlayerAction(Tree sender, string stringParameter, float distance,
                                                        IAgent agent, System.Object data)
    {
        if(player == null)
            return BehaveResult.Success;

        Vector3 direction = player.transform.position - transform.position;
        if (!seekUpDown)
            direction.y = 0;

        motor.lookat = Quaternion.LookRotation(direction);
        motor.SetInputMoveDirection("AI", transform.forward * motor.movement.maxForwardSpeed);

        return BehaveResult.Running;
    }

    public override BehaveResult TickDragonSeekPlayerAction(Tree sender, string stringParameter, float distance,
                                                        IAgent agent, System.Object data)
    {
        if(player == null)
            return BehaveResult.Success;

        Vector3 direction = player.transform.position - transform.position;
        if (!seekUpDown)
            direction.y = 0;

        motor.lookat = Quaternion.LookRotation(direction);
        motor.SetInputMoveDirection("AI", transform.forward * motor.movement.maxForwardSpeed);

        if(player.transform.position.y > transform.position.y + 5.0f)
        {
            return BehaveResult.Success;
        }

        return BehaveResult.Running;
    }

    /// <summary>
    /// No setup is needed. The Tick does all the work.
    /// </summary>
    public BehaveResult InitLookAtTargetAction(Tree sender, string timer, float distance,
                                               IAgent agent, System.Object data)
    {
        return BehaveResult.Running;
    }

    /// <summary>
    /// Keeps facing the target without moving. It succeeds only when the target is gone.
    /// </summary>
    public BehaveResult TickLookAtTargetAction(Tree sender, string timer, float totalTime,
                                               IAgent agent, System.Object data)
    {
        if (target == null)
            return BehaveResult.Success;

        Vector3 direction = target.transform.position - transform.position;
        if (!seekUpDown)
            direction.y = 0;

        motor.lookat = Quaternion.LookRotation(direction);
        return BehaveResult.Running;
    }

    /// <summary>
    /// No setup is needed. The Tick does all the work.
    /// </summary>
    public override BehaveResult InitFacePlayerAction(Tree sender, string timer, float distance,
                                               IAgent agent, System.Object data)
    {
        return BehaveResult.Running;
    }

    /// <summary>
    /// Keeps facing the player without moving. It succeeds only when the player is gone.
    /// </summary>
    public override BehaveResult TickFacePlayerAction(Tree sender,string timer, float totalTime,
                                               IAgent agent, System.Object data)
    {
        if (player == null)
            return BehaveResult.Success;

        Vector3 direction = player.transform.position - transform.position;
        if (!seekUpDown)
            direction.y = 0;

        motor.lookat = Quaternion.LookRotation(direction);
        return BehaveResult.Running;
    }

    /// <summary>
    /// Fails only in Titan world mode, the same mode in which CanAttack refuses attacks.
    /// </summary>
    public override BehaveResult TickWhileNotCreativeDecorator(Tree sender, string stringParameter, float distance,
                                                        IAgent agent, System.Object data)
    {
        if(TerrainLoader.Mode == WorldMode.Titan)
            return BehaveResult.Failure;

        return BehaveResult.Running;
    }

    /// <summary>
    /// Runs while the target is at least distance away. It fails once the target is nearer, or when
    /// there is none.
    /// </summary>
    public override BehaveResult TickWhileTargetNotInRangeDecorator(Tree sender, string stringParameter, float distance,
                                                        IAgent agent, System.Object data)
    {
        if (target == null)
            return BehaveResult.Failure;

        var sqrDistance = (target.transform.position - transform.position).sqrMagnitude;
        // Example: a distance of 10 compares the squared distance against 100. A target exactly 10
        // away still counts as not in range.
        if (sqrDistance < distance*distance)
            return BehaveResult.Failure;

        return BehaveResult.Running;
    }

    public override BehaveResult TickWhilePlayerNotInRangeDecorator(Tree sender, string stringParameter, float distance,
                                                        IAgent agent, System.Object data)
    {
        if (player == null)
            return BehaveResult.Failure;

        var sqrDistance = (player.transform.position - transform.position).sqrMagnitude;
        if (sqrDistance < distance * distance)
            return BehaveResult.Failure;

        return BehaveResult.Running;
    }

    /// <summary>
    /// Runs while the target is tagged Player or Pet.
    /// </summary>
    public override BehaveResult TickWhileTargetIsPlayerDecorator(Tree sender, string stringParameter, float floatParameter,
                                                        IAgent agent, System.Object data)
    {
        if (target == null)
            return BehaveResult.Failure;

        if(target.CompareTag("Player") || target.CompareTag("Pet"))
            return BehaveResult.Running;

        return BehaveResult.Failure;
    }

    /// <summary>
    /// Runs while the target is tagged Enemy, NPC or Animal. A target with any other tag fails both
    /// this and the Player check.
    /// </summary>
    public override BehaveResult TickWhileTargetNotPlayerDecorator(Tree sender, string stringParameter, float floatParameter,
                                                        IAgent agent, System.Object data)
    {
        if (target == null)
            return BehaveResult.Failure;

        if(target.CompareTag("Enemy") || target.CompareTag("NPC") || target.CompareTag("Animal") )
            return BehaveResult.Running;

        return BehaveResult.Failure;
    }

    /// <summary>
    /// The branch runs only while current health is above zero. At exactly 0 it fails.
    /// </summary>
    public override BehaveResult TickWhileAliveDecorator(Tree sender, string stringParameter, float floatParameter,
                                                        IAgent agent, System.Object data)
    {
        if (health.curHealth > 0)
            return BehaveResult.Running;

        return BehaveResult.Failure;
    }

    /// <summary>
    /// Wraps CanAttack as a decorator that keeps the branch running while an attack is possible.
    /// </summary>
    public override BehaveResult TickIfCanAttackDecorator(Tree sender, string stringParameter, float floatParameter,
                                                        IAgent agent, System.Object data)
    {
        if (CanAttack())
            return BehaveResult.Running;

        return BehaveResult.Failure;
    }

    /// <summary>
    /// The reverse of TickWhileTargetNotInRangeDecorator. At exactly distance this fails, so at
    /// every distance exactly one of the two runs.
    /// </summary>
    public override BehaveResult TickWhileTargetInRangeDecorator(Tree sender, string stringParameter, float distance,
                                                        IAgent agent, System.Object data)
    {
        if (target == null)
            return BehaveResult.Failure;

        var sqrDistance = (target.transform.position - transform.position).sqrMagnitude;
        if (sqrDistance >= distance*distance)
            return BehaveResult.Failure;

        return BehaveResult.Running;
    }

    public override BehaveResult TickWhilePlayerInRangeDecorator(Tree sender, string stringParameter, float distance,
                                                        IAgent agent, System.Object data)
    {
        if (player == null)
            return BehaveResult.Failure;

        var sqrDistance = (player.transform.position - transform.position).sqrMagnitude;
        if (sqrDistance >= distance * distance)
            return BehaveResult.Failure;

        return BehaveResult.Running;
    }

    /// <summary>
    /// Example: with a maxHealth of 200 and a percent of 0.25 the threshold is 50. This runs at 50
    /// and above, and TickWhileNotHealthDecorator runs below 50.
    /// </summary>
    public override BehaveResult TickWhileHealthDecorator(Tree sender, string stringParameter, float percent,
                                                        IAgent agent, System.Object data)
    {
        if (health.curHealth >= health.maxHealth * percent) {
            return BehaveResult.Running;
        }
        return BehaveResult.Failure;
    }

    public override BehaveResult TickWhileNotHealthDecorator(Tree sender, string stringParameter, float percent,
                                                        IAgent agent, System.Object data)
    {
        if (health.curHealth < health.maxHealth * percent) {
            return BehaveResult.Running;
        }

        return BehaveResult.Failure;
    }

    /// <summary>
    /// No setup is needed. The Tick does all the work.
    /// </summary>
    public override BehaveResult InitEvadeTargetAction(Tree sender, string timer, float totalTime,
                                               IAgent agent, System.Object data)
    {
        return BehaveResult.Running;
    }

    /// <summary>
    /// Turns directly away from the target and moves at full forward speed. This needs a target to
    /// exist.
    /// </summary>
    public override BehaveResult TickEvadeTargetAction(Tree sender,string stringParameter, float totalTime,
                                               IAgent agent, System.Object data)
    {
        Vector3 direction = -target.transform.position + transform.position;
        if (!seekUpDown)
            direction.y = 0;

        motor.lookat = Quaternion.LookRotation(direction);
        motor.SetInputMoveDirection("AI", transform.forward * motor.movement.maxForwardSpeed);
        // The string parameter "Once" makes this a single step that succeeds. Any other value
        // keeps fleeing until the tree stops it.
        if(stringParameter == "Once")
            return BehaveResult.Success;

        return BehaveResult.Running;
    }

    /// <summary>
    /// Deals damage only when CanAttack passes at the moment the node starts. It returns Success
    /// either way, so a missed swing still counts as done.
    /// </summary>
    public override BehaveResult InitAttackAction(Tree sender, string stringParameter, float floatParameter,
                                                    IAgent agent, System.Object data)
    {
        if ( CanAttack() ) {
            // This local variable hides the health field and refers to the target's component, not
            // this mob's own.
            Health health = target.GetComponent<Health>();
            PlayerHealth playerHealth = target.GetComponent<PlayerHealth>();
            if (health != null) {
                // Damage is passed as a negative amount. Example: an attackDamage of 5 sends -5,
                // or -10 in Creative mode.
                if (TerrainLoader.Mode == WorldMode.Creative)
                    health.Attacked(-attackDamage*2, false);
                else
                    health.Attacked(-attackDamage, false);
            }

            // A target that has both components is damaged through each of them.
            if (playerHealth != null) {
                if (TerrainLoader.Mode == WorldMode.Creative)
                    playerHealth.Attacked(-attackDamage * 2, false);
                else
                    playerHealth.Attacked(-attackDamage, false);
            }
        }

        return BehaveResult.Success;
    }

    /// <summary>
    /// Starts the animation and an automatic jump. The Tick then steers toward the target while the
    /// node runs.
    /// </summary>
    public override BehaveResult InitJumpTowardTargetAction(Tree sender, string stringParameter, float floatParameter,
                                                    IAgent agent, System.Object data)
    {
        animation.CrossFade(stringParameter, 0.3f);
        motor.SetInputJumpAuto();
        return BehaveResult.Running;
    }

    /// <summary>
    /// Triggers one automatic jump and finishes at once.
    /// </summary>
    public override BehaveResult InitJumpAction(Tree sender, string stringParameter, float floatParameter,
                                                    IAgent agent, System.Object data)
    {
        motor.SetInputJumpAuto();
        return BehaveResult.Success;
    }

    /// <summary>
    /// Steers toward the target at full forward speed times speed. This needs a target to exist.
    /// </summary>
    public override BehaveResult TickJumpTowardTargetAction(Tree sender, string stringParameter, float speed,
                                                        IAgent agent, System.Object data)
    {
        Vector3 direction = target.transform.position - transform.position;
        if (!seekUpDown)
            direction.y = 0;

        motor.lookat = Quaternion.LookRotation(direction);
        motor.SetInputMoveDirection("AI", transform.forward * motor.movement.maxForwardSpeed * speed);

        return BehaveResult.Running;
    }

    /// <summary>
    /// Keeps up to floatParameter spawned children alive, adding at most one per call. It loads the
    /// prefab at the Resources path given by the string parameter and stays Running.
    /// </summary>
    public override BehaveResult InitSpawnChildAction(Tree sender, string stringParameter, float floatParameter,
                                                     IAgent agent, System.Object data)
    {
        // Destroyed children compare equal to null in Unity, so this drops them before counting.
        children = children.Where(c => c != null).ToList();

        // Example: with a floatParameter of 3 and two children still alive, one more is spawned.
        if(children.Count < floatParameter)
        {
            Vector3 parentPosition = transform.position;
            // A random horizontal point on a ring between childRange and childRange+2 from the
            // parent. circlePosition.y becomes the z offset on the next line.
            Vector3 circlePosition = UnityEngine.Random.insideUnitCircle.normalized * UnityEngine.Random.Range(childRange, childRange+2); 
            Vector3 spawnPosition = new Vector3(circlePosition.x, childOffset, circlePosition.y) + parentPosition;
            GameObject child = (GameObject)Resources.Load(stringParameter);
            Instantiate(childEffect, spawnPosition, transform.rotation);
            GameObject instChild = (GameObject)Instantiate(child, spawnPosition, transform.rotation);            
            children.Add(instChild);
        }
        return BehaveResult.Running;
    }

    /// <summary>
    /// Unity also calls OnDisable when the object is destroyed, so children are handled both on
    /// disable and on destruction.
    /// </summary>
    public void OnDisable()
    {
        OnDestory();
    }

    /// <summary>
    /// Sends a large negative health change to every surviving child. Children without a receiver
    /// for the message are skipped silently.
    /// </summary>
    public void OnDestory()
    {
        foreach (var child in children)
        {
            if(child != null)
                child.SendMessage("AddjustCurrentHealth", -10000, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Unity removes the object at the end of the frame, so this call still returns Success to the
    /// tree.
    /// </summary>
    public override BehaveResult InitDestroyAction(Tree sender, string stringParameter, float floatParameter,
                                                    IAgent agent, System.Object data)
    {
        Destroy(gameObject);
        return BehaveResult.Success;
    }

    public override BehaveResult InitNotifyDeathAction(Tree sender, string stringParameter, float floatParameter,
                                                    IAgent agent, System.Object data)
    {
        health.NotifyDeath();
        return BehaveResult.Success;
    }

    /// <summary>
    /// Gives the current target experienceGain points. This needs a target to exist.
    /// </summary>
    public override BehaveResult InitAdjustExperienceAction(Tree sender, string stringParameter, float floatParameter,
                                                    IAgent agent, System.Object data)
    {
        target.SendMessage("AddjustCurrentExperience", experienceGain, SendMessageOptions.DontRequireReceiver);
        return BehaveResult.Success;
    }

    /// <summary>
    /// Sends experience to this object itself. The amount is truncated from floatParameter, so 2.9
    /// becomes 2.
    /// </summary>
    public override BehaveResult InitPetExperienceAction(Tree sender, string stringParameter, float floatParameter,
                                                    IAgent agent, System.Object data)
    {
        gameObject.SendMessage("AddjustCurrentExperience", (int)floatParameter, SendMessageOptions.DontRequireReceiver);
        return BehaveResult.Success;
    }

    public override BehaveResult InitPetLoseExperienceAction(Tree sender, string stringParameter, float floatParameter,
                                                    IAgent agent, System.Object data)
    {
        gameObject.SendMessage("LostExp", SendMessageOptions.DontRequireReceiver);
        return BehaveResult.Success;
    }

    /// <summary>
    /// Spawns the death effect at this object's position raised by effectOffset.
    /// </summary>
    public override BehaveResult InitDieEffectAction(Tree sender, string stringParameter, float floatParameter,
                                                    IAgent agent, System.Object data)
    {
        Instantiate(dieEffect, new Vector3(transform.position.x, transform.position.y + effectOffset, transform.position.z), transform.rotation);
        return BehaveResult.Success;
    }

    /// <summary>
    /// Returns Running as long as health has not dropped since the previous call, and records the
    /// current health every time. The first call compares against 0, and a drop between two calls
    /// gives a single Failure.
    /// </summary>
    public override BehaveResult TickWhileNotHitDecorator(Tree sender, string stringParameter, float floatParameter,
                                                        IAgent agent, System.Object data)
    {
        if ((health.curHealth >= previoushealth && instantHitAnimation == false) || (health.curHealth >= previoushealth && instantHitAnimation == true)) {
            previoushealth = health.curHealth;
            return BehaveResult.Running;
        }
        previoushealth = health.curHealth;
        return BehaveResult.Failure;
    }

    /// <summary>
    /// Runs while the health component is not marked angry.
    /// </summary>
    public override BehaveResult TickWhileNotAngryDecorator(Tree sender, string stringParameter, float floatParameter,
                                                        IAgent agent, System.Object data)
    {
        if (health.angry == false) {
            return BehaveResult.Running;
        }
        return BehaveResult.Failure;
    }

    /// <summary>
    /// A condition rather than a loop: it answers Success or Failure on the first tick.
    /// </summary>
    public BehaveResult TickIfFlyingDecorator(Tree sender, string stringParameter, float floatParameter,
                                                        IAgent agent, System.Object data)
    {
        if (motor.flying.flying == true) {
            return BehaveResult.Success;
        }
        return BehaveResult.Failure;
    }

    public BehaveResult TickIfNotFlyingDecorator(Tree sender, string stringParameter, float floatParameter,
                                                        IAgent agent, System.Object data)
    {
        if (motor.flying.flying == true) {
            return BehaveResult.Failure;
        }
        return BehaveResult.Success;
    }

    /// <summary>
    /// Succeeds when the target is more than 5 units above this object, the same height rule the
    /// dragon seek uses. This needs a target to exist.
    /// </summary>
    public override BehaveResult TickIfTargetHighDecorator(Tree sender, string stringParameter, float floatParameter,
                                                        IAgent agent, System.Object data)
    {        
        if(target.transform.position.y > transform.position.y + 5.0f)
            return BehaveResult.Success;
        
        return BehaveResult.Failure;
    }

    /// <summary>
    /// A missing player counts as not high.
    /// </summary>
    public override BehaveResult TickIfPlayerHighDecorator(Tree sender, string stringParameter, float floatParameter,
                                                        IAgent agent, System.Object data)
    {
        if(player == null)
            return BehaveResult.Failure;
        
        if(player.transform.position.y > transform.position.y + 5.0f)
            return BehaveResult.Success;
        
        return BehaveResult.Failure;
    }

    /// <summary>
    /// Example: a floatParameter of 0.25 succeeds on about a quarter of calls. A value of 0 never
    /// succeeds.
    /// </summary>
    public BehaveResult TickIfRandomDecorator(Tree sender, string stringParameter, float floatParameter,
                                                        IAgent agent, System.Object data)
    {
        if (UnityEngine.Random.value < floatParameter) {
            return BehaveResult.Success;
        }

        return BehaveResult.Failure;
    }

    /// <summary>
    /// Swimming counts as grounded here, as it does in the fly callbacks.
    /// </summary>
    public BehaveResult TickIfGroundedDecorator(Tree sender, string stringParameter,float floatParameter,
                                                IAgent agent, System.Object data)
    {                                                 
        if (motor.grounded || motor.swimming.swimming)
        {
            return BehaveResult.Success;
        }

        return BehaveResult.Failure;
    }

    /// <summary>
    /// Calls the method named by the string parameter on this object and all of its children.
    /// </summary>
    public override BehaveResult InitSendMessageAction(Tree sender, string stringParameter, float floatParameter,
                                                        IAgent agent, System.Object data)
    {
        BroadcastMessage(stringParameter);
        return BehaveResult.Success;
    }

    /// <summary>
    /// Turns on motor flight and vertical steering together, so the later seek and look calls aim
    /// up and down.
    /// </summary>
    public BehaveResult InitFlyAction(Tree sender, string stringParameter, float floatParameter,
                                                        IAgent agent, System.Object data)
    {
        motor.flying.flying = true;
        seekUpDown = true;
        return BehaveResult.Success;
    }

    /// <summary>
    /// The string parameter is parsed as a boolean, such as "true" or "false", and switches the
    /// breath effect and its children. Other text makes Boolean.Parse throw.
    /// </summary>
    public BehaveResult InitEnableBreathAction(Tree sender, string stringParameter, float floatParameter,
                                                        IAgent agent, System.Object data)
    {
        breathEffect.SetActiveRecursively(Boolean.Parse(stringParameter));
        return BehaveResult.Success;
    }

    /// <summary>
    /// Turns off flight and vertical steering, and levels the stored heading so the mob faces
    /// horizontally.
    /// </summary>
    public BehaveResult InitStopFlyingAction(Tree sender, string stringParameter, float floatParameter,
                                                        IAgent agent, System.Object data)
    {
        motor.flying.flying = false;
        seekUpDown = false;
        direction.y = 0;
        motor.lookat = Quaternion.LookRotation(direction);
        return BehaveResult.Success;
    }

    /// <summary>
    /// Plays the teleport effect as a child of this object so it moves along, then moves onto a
    /// random ring around the target and faces it. This needs a target to exist.
    /// </summary>
    public BehaveResult InitTeleportToTargetAction(Tree sender, string stringParameter, float floatParameter,
                                                        IAgent agent, System.Object data)
    {
        if(teleportEffect != null)
        {
            GameObject tele = Instantiate(teleportEffect, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation) as GameObject;
            tele.transform.parent = gameObject.transform;
        }

        // The ring radius falls between floatParameter and floatParameter+2. The new position
        // takes the target's height because the y offset is 0.
        Vector3 circlePosition = UnityEngine.Random.insideUnitCircle.normalized * UnityEngine.Random.Range(floatParameter, floatParameter+2); 
        Vector3 spawnPosition = new Vector3(circlePosition.x, 0, circlePosition.y) + target.transform.position;
        gameObject.transform.position = spawnPosition;
        // Recomputed from the new position, so the mob faces the target after arriving.
        Vector3 direction = target.transform.position - transform.position;
        if (!seekUpDown)
            direction.y = 0;
        motor.lookat = Quaternion.LookRotation(direction);
        return BehaveResult.Success;
    }

    /// <summary>
    /// Works the same way as InitTeleportToTargetAction but around the player.
    /// </summary>
    public BehaveResult InitTeleportToPlayerAction(Tree sender, string stringParameter, float floatParameter,
                                                        IAgent agent, System.Object data)
    {
        if(teleportEffect != null)
        {
            GameObject tele = Instantiate(teleportEffect, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation) as GameObject;
            tele.transform.parent = gameObject.transform;
        }

        Vector3 circlePosition = UnityEngine.Random.insideUnitCircle.normalized * UnityEngine.Random.Range(floatParameter, floatParameter+2); 
        Vector3 spawnPosition = new Vector3(circlePosition.x, 0, circlePosition.y) + player.transform.position;
        gameObject.transform.position = spawnPosition;
        Vector3 direction = player.transform.position - transform.position;
        if (!seekUpDown)
            direction.y = 0;
        motor.lookat = Quaternion.LookRotation(direction);
        return BehaveResult.Success;
    }
}
