using System.Collections.Generic;
using UnityEngine;
using Blocksters.Terrain.chunk;

/// <summary>
/// Moves a mob as its AI asks: turns toward lookat, walks by the sum of the input directions
/// (in units a second), falls unless flying or swimming, and jumps when asked or walking into a block,
/// once on the ground.
/// It moves through the mob's TerrainCharacterController, which stops at blocks.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class AICharacterMotor : MonoBehaviour
{
    [System.Serializable]
    public class AIMotorMovement
    {
        public float maxForwardSpeed = 3.0f;
        public float gravity = 9.81f;
        public float maxFallSpeed = 20.0f;
        public float jumpHeight = 1.2f;
        [System.NonSerialized]
        public Vector3 velocity;
    }

    [System.Serializable]
    public class AIMotorSwimming
    {
        public bool swimming = false;
    }

    [System.Serializable]
    public class AIMotorFlying
    {
        public float flySpeed = 5.0f;
        public bool flying = false;
    }

    public AIMotorMovement movement = new AIMotorMovement();
    public AIMotorSwimming swimming = new AIMotorSwimming();
    public AIMotorFlying flying = new AIMotorFlying();
    // Share of the remaining turn made in a second.
    public float turnSpeed = 8.0f;

    [System.NonSerialized]
    public bool grounded = false;
    [System.NonSerialized]
    public Quaternion lookat;

    private Dictionary<string, Vector3> inputMoveDirection = new Dictionary<string, Vector3>();
    private bool jump;
    private TerrainCharacterController terrainController;

    void Awake()
    {
        terrainController = GetComponent<TerrainCharacterController>();
        lookat = transform.rotation;
    }

    public void SetInputMoveDirection(string input, Vector3 direction)
    {
        inputMoveDirection[input] = direction;
    }

    public void SetInputJumpAuto()
    {
        jump = true;
    }

    void Update()
    {
        transform.rotation = Quaternion.Slerp(transform.rotation, lookat, turnSpeed * Time.deltaTime);

        Vector3 move = Vector3.zero;
        foreach (Vector3 direction in inputMoveDirection.Values)
            move += direction;

        Vector3 velocity = movement.velocity;
        velocity.x = move.x;
        velocity.z = move.z;
        if (flying.flying || swimming.swimming)
            velocity.y = move.y;
        else if (grounded && jump)
        {
            velocity.y = Mathf.Sqrt(2 * movement.gravity * movement.jumpHeight);
            jump = false;
        }
        else
            velocity.y = Mathf.Max(velocity.y - movement.gravity * Time.deltaTime, -movement.maxFallSpeed);

        Vector3 step = velocity * Time.deltaTime;
        CollisionFlags flags = terrainController.Move(step);
        grounded = (flags & CollisionFlags.Below) != 0;
        // A block in the way of a walk on the ground is jumped (the auto jump).
        if (grounded && (flags & CollisionFlags.Sides) != 0)
            jump = true;
        if (grounded && velocity.y < 0 || (flags & CollisionFlags.Above) != 0 && velocity.y > 0)
            velocity.y = 0;
        movement.velocity = velocity;
    }
}
