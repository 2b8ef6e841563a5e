/*
 * Moves a loose item with gravity through an AABBCharacterController, one step per frame. Each
 * Update chooses the gravity value by whether the block at the item's floored position is liquid.
 * It then caps the speed, moves, and applies water drag or ground friction. grounded is public so
 * other components can react to the item resting on a block.
 */
using UnityEngine;

[RequireComponent(typeof(AABBCharacterController))]
[AddComponentMenu("Physics/Item Motor")]

public class ItemMotor : MonoBehaviour
{
    public float gravity = 9.8f;
    public float waterGravity = -0.3f;
    public Vector3 velocity = Vector3.zero;
    public float friction = 0.1f;
    public float maxWaterSpeed = 1.0f;
    public float waterFriction = 0.3f;    
    public float maxVelocity = 10f;
    /// <summary>
    /// Cap on upward speed, applied after the overall speed clamp.
    /// </summary>
    public float maxyVelocity = 2.0f;
    
    private Transform tr;
    
	private AABBCharacterController controller;
	public TerrainLoader terrainLoader;

    public bool grounded;

    void Start()
    {
        tr = transform;
		controller = GetComponent<AABBCharacterController>();

		// Falls back to the object tagged Terrain when no TerrainLoader was assigned.
		if (terrainLoader == null) {
			GameObject go = GameObject.FindGameObjectWithTag("Terrain");
			terrainLoader = go.GetComponent<TerrainLoader>();
		}
	}

    void Update()
    {
		bool blockIsWater = terrainLoader.world[Mathf.FloorToInt(tr.position.x), Mathf.FloorToInt(tr.position.y), Mathf.FloorToInt(tr.position.z)].IsLiquid;
		float velocityGravity = blockIsWater ? waterGravity : gravity;
		
		// With the default waterGravity of -0.3, subtracting it pushes the item upward by 0.3
		// units per second squared while in liquid.
		velocity = velocity - (Vector3.up * velocityGravity * Time.deltaTime);
        if (velocity.sqrMagnitude > maxVelocity * maxVelocity)
        {
            velocity = velocity.normalized * maxVelocity;
        }

		if (velocity.y > maxyVelocity) {
			velocity.y = maxyVelocity;
		}

		Vector3 oldPos = tr.position;
        CollisionFlags flags = controller.Move(velocity * Time.deltaTime);
		Vector3 newPos = tr.position;

		// Velocity is rebuilt from the distance moved, so speed lost against blocks is dropped. A
		// paused frame moves nothing and keeps the velocity.
		if (Time.deltaTime > 0f)
			velocity = (newPos - oldPos) / Time.deltaTime;


		if (blockIsWater) {
			grounded = false;
			
			// Drag grows with how far the squared speed exceeds maxWaterSpeed squared. Example:
			// speed 2 with the default max of 1 gives an excess of 3, so velocity loses velocity ×
			// 3 × 0.3 per second.
			float excessSqrSpeed = velocity.sqrMagnitude - maxWaterSpeed * maxWaterSpeed;
			if (excessSqrSpeed > 0) {
				Vector3 drag = -velocity * excessSqrSpeed * waterFriction;
				velocity = velocity + drag * Time.deltaTime;
			}		
			
			return;			
		}
		
		// On the ground, horizontal speed loses friction times itself per second (10% by default),
		// and any total speed under 1 snaps to zero so the item comes to rest.
		if ((flags & CollisionFlags.CollidedBelow) != 0) {
			grounded = true;
			Vector3 xzVelocity = new Vector3(-velocity.x, 0f, -velocity.z) * friction;			
			velocity = velocity + xzVelocity * Time.deltaTime;
			
			if (velocity.sqrMagnitude < 1f) {
				velocity = Vector3.zero;
			}
		}
		else {
			grounded = false;
		}
    }
}
