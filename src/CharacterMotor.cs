using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.collider;

[RequireComponent (typeof (TerrainCharacterController))]
[RequireComponent (typeof (CharacterController))]
[AddComponentMenu ("Character/Character Motor")]
public class CharacterMotor : MonoBehaviour {
	
	public GameObject soundReciever;
	public bool debug = false;
	public bool applyModifiers = false;
	[System.NonSerialized]
	public bool inputJump = false;

    public TerrainLoader terrainLoader;

	protected Transform tr;
	
	private TerrainCharacterController controller;
	private CharacterController characterController;
	
	private InvEquipment equipment;
	private SkillsModifier skills;
	
	private Inventory inventory;

    public float _maxForwardSpeed {
		get{
			// The skill bonus is added before the equipment modifier is applied.
			if(equipment != null && applyModifiers){
				return equipment.ApplyStats( InvStat.Identifier.Speed, movement.maxForwardSpeed + skills.forwardSpeed );
			}
			return movement.maxForwardSpeed;
		}
	}
	
	public float _maxBackwardSpeed {
		get{
			if(equipment != null && applyModifiers){
				return equipment.ApplyStats( InvStat.Identifier.Speed, movement.maxBackwardsSpeed + skills.backwardSpeed);
			}
			return movement.maxBackwardsSpeed;
		}
	}

	public float _maxSidewaySpeed {
		get{
			if(equipment != null && applyModifiers){
				return equipment.ApplyStats( InvStat.Identifier.Speed, movement.maxSidewaysSpeed + skills.sidewaySpeed);
			}
			return movement.maxSidewaysSpeed;
		}
	}
	
	public float _gravity {
		get{
			if(equipment != null && applyModifiers){
				return equipment.ApplyStats( InvStat.Identifier.Gravity, movement.gravity );
			}
			return movement.gravity;
		}
	}
	
	public float _jumpHeight {
		get{
			if(equipment != null && applyModifiers){
				return equipment.ApplyStats( InvStat.Identifier.JumpHeight, jumping.baseHeight);
			}
			return jumping.baseHeight;
		}
	}
	
	public float _jumpExtraHeight {
		get{
			if(equipment != null && applyModifiers){
				return equipment.ApplyStats( InvStat.Identifier.JumpHeight, jumping.extraHeight);
			}
			return jumping.extraHeight;
		}
	}
	
	public float _swimmingSpeed {
		get{
			if(equipment != null && applyModifiers){
				return equipment.ApplyStats( InvStat.Identifier.SwimSpeed, swimming.swimmingSpeed);
			}
			return swimming.swimmingSpeed;
		}
	}
	
	public float _swimmingGravity {
		get{
			if(equipment != null && applyModifiers){
				return equipment.ApplyStats( InvStat.Identifier.WaterGravity, swimming.gravity);
			}
			return swimming.gravity;
		}
	}
	
	/// <summary>
	/// Unlike the other stats, fly speed is modified for objects tagged Player whatever
	/// applyModifiers says.
	/// </summary>
	public float _flySpeed {
		get{
			if(equipment != null && gameObject.tag == "Player"){
				return equipment.ApplyStats( InvStat.Identifier.FlySpeed, flying.flySpeed + skills.flySpeed );
			}
			return flying.flySpeed;
		}
	}
	
	private bool canControl = true;

	public bool useFixedUpdate = true;
	
	[System.NonSerialized]
	public Vector3 groundNormal = Vector3.zero;
	private Dictionary<string,Vector3> inputMoveDirection = new Dictionary<string, Vector3>();
	
	private Vector3 lastGroundNormal = Vector3.zero;
	
	public enum MovementTransferOnJump {
		None, // The jump is not affected by velocity of floor at all.
		InitTransfer, // Jump gets the initial velocity of the floor when taking off.
		PermaTransfer, // Jump gets the initial velocity of the floor, and then slowly drifts in that direction.
		PermaLocked // Jump gets the velocity of the floor each frame.
	}
	
	public CharacterMotorMovement movement = new CharacterMotorMovement();
	
	public CharacterMotorJumping jumping = new CharacterMotorJumping();
	
	public CharacterMotorMovingPlatform movingPlatform = new CharacterMotorMovingPlatform();
	
	public CharacterMotorSwimming swimming = new CharacterMotorSwimming();

    public CharacterFlying flying = new CharacterFlying();

    public CharacterClimbing climb = new CharacterClimbing();
	
	public CharacterMotorSliding sliding = new CharacterMotorSliding();

	public bool grounded = true;

	private float zAxisEllipseMultiplier;

	void Start () {
        terrainLoader = GameObject.FindWithTag("Terrain").GetComponent<TerrainLoader>();
		characterController = GetComponent<CharacterController>();
		controller = GetComponent<TerrainCharacterController>();
		tr = transform;
		
		GameObject inventory = GameObject.FindWithTag("Inventory");
		
		this.inventory = GameObject.FindWithTag("Settings").GetComponent<Inventory>();
		
		if(inventory != null){
			equipment = inventory.GetComponent<InvEquipment>();
		} else {
			equipment = null;
		}

		skills = GameObject.FindWithTag("Tools").GetComponent<SkillsModifier>();
		
		// In creative mode flying hovers without sinking.
		if(TerrainLoader.Mode == WorldMode.Creative){
			flying.gravity = 0;
		}
			
	}
	
	protected float DeltaTime(){
		return useFixedUpdate ? Time.fixedDeltaTime : Time.deltaTime;
	}

	/// <summary>
	/// Entering a ladder drops grounded so ground-only logic stops at once.
	/// </summary>
	void OnTriggerEnter(Collider hit){
		if(hit.transform.tag == "Ladders"){
			grounded = false;
			climb.climb = true;
		}
	}	
	
	/// <summary>
	/// Any other trigger clears climbing, so with overlapping triggers the flag ends up set by
	/// whichever stay callback ran last.
	/// </summary>
	void OnTriggerStay(Collider hit){
		if(hit.transform.tag == "Ladders"){
			climb.climb = true;
		}
		else{
			climb.climb = false;
		}
	}
	
	void OnTriggerExit(Collider hit){
		if(hit.transform.tag == "Ladders"){
			climb.climb = false;
		}
	}

	void StopClimbing(){
		climb.climb = false;
	}

	
	virtual protected void UpdateFunction () {

		// While the inventory window is open, movement, water checks and sounds all stop.
		if(inventory.isWindowOpen())
			return;
		
		float preWaterOffsetY = tr.position.y + swimming.inWaterOffsetY;
		
		bool preWaterState = swimming.swimming;
		
		if(terrainLoader != null){
			// The liquid test probes the voxel inWaterOffsetY above the position, so the character
			// counts as swimming only once slightly deeper.
			swimming.swimming = terrainLoader.world[Mathf.FloorToInt(tr.position.x), Mathf.FloorToInt(preWaterOffsetY), Mathf.FloorToInt(tr.position.z)].IsLiquid;
		}
		
		// Boats get no water-entry or dive sounds, but the leave and surface sounds still play.
		if((preWaterState == false) && swimming.swimming && soundReciever != null && !swimming.isBoat){
			soundReciever.SendMessage("OnEnterWater", SendMessageOptions.DontRequireReceiver);
		} else if(preWaterState == true && swimming.swimming == false && soundReciever != null){
			soundReciever.SendMessage("OnLeaveWater", SendMessageOptions.DontRequireReceiver);
		}
		
		//Check if player is submerged
		//Player is considered submerged when the players position is inside of a liquid voxel
		//Or when the position is above a voxel, but is in the upper half of that voxel.
		
		if(swimming.swimming){
			float postWaterOffsetYUpper = tr.position.y + swimming.inWaterOffsetYUpper;
			bool upperPostWaterState = terrainLoader.world[Mathf.FloorToInt(tr.position.x), Mathf.FloorToInt(postWaterOffsetYUpper), Mathf.FloorToInt(tr.position.z)].IsLiquid;

			if(swimming.headUnderwater && !upperPostWaterState && soundReciever != null){
				soundReciever.SendMessage("OnWaterSurface", SendMessageOptions.DontRequireReceiver);
			}
			if(swimming.headUnderwater == false && upperPostWaterState == true && soundReciever != null && !swimming.isBoat){
				soundReciever.SendMessage("OnWaterDive", SendMessageOptions.DontRequireReceiver);
			}
			swimming.headUnderwater = upperPostWaterState;
			if(upperPostWaterState){
					swimming.waterSubmersion = 1f;
			}else {
				// This is the fraction of the probe span still inside the liquid voxel. With
				// offsets 0.2 and 0.5 at y = 10.6, the probes are at 10.8 and 11.1, so (11 - 10.8)
				// / 0.3 is about 0.67. inWaterOffsetYUpper must differ from inWaterOffsetY, or
				// this divides by zero.
				float lowerWaterDistance = Mathf.CeilToInt(preWaterOffsetY) - preWaterOffsetY;
				
				swimming.waterSubmersion = lowerWaterDistance / (postWaterOffsetYUpper - preWaterOffsetY);
			}
		}else {
			if(swimming.headUnderwater && soundReciever != null){
				soundReciever.SendMessage("OnWaterSurface", SendMessageOptions.DontRequireReceiver);
			}
			swimming.headUnderwater = false;
			swimming.waterSubmersion = 0;
		}
		
		Vector3 velocity = movement.velocity;
		
		if(debug){
			Debug.Log( "Prev velocicty "  + velocity.ToString("F7") );
		}
		
        velocity = ApplyInputVelocityChange(velocity);
		
		if(debug){
			Debug.Log( "applied velocity "  + velocity.ToString("F7") );
		}
		
		velocity = ApplyGravityAndJumping(velocity);
		
		if(debug){
			Debug.Log( "gravity velocity "  + velocity.ToString("F7") );
		}
		
		Vector3 moveMoveDistance = Vector3.zero;
        if (MoveWithPlatform()) {
            // The character is moved by the displacement of its stored local point and turned only
            // around the y axis.
            Vector3 newGlobalPoint = movingPlatform.activePlatform.TransformPoint(movingPlatform.activeLocalPoint);
			moveMoveDistance = (newGlobalPoint - movingPlatform.activeGlobalPoint);
            if (moveMoveDistance != Vector3.zero) {
				controller.Move(moveMoveDistance);
			}
            Quaternion newGlobalRotation = movingPlatform.activePlatform.rotation * movingPlatform.activeLocalRotation;
            Quaternion rotationDiff = newGlobalRotation * Quaternion.Inverse(movingPlatform.activeGlobalRotation);

            float yRotation = rotationDiff.eulerAngles.y;
            if (yRotation != 0) {
                tr.Rotate(0f, yRotation, 0);
            }
        }
		Vector3 lastPos = tr.position;
		Vector3 oneFrameMovingDistance = velocity * DeltaTime();
		
		// The character is pushed down by the larger of stepOffset and this frame's horizontal
		// travel, so it keeps ground contact walking down slopes up to 45°. For example,
		// stepOffset 0.3 at 3 m/s and a 0.02 s step gives max(0.3, 0.06) = 0.3.
		float stepHeight = Mathf.Max(characterController.stepOffset, new Vector3(oneFrameMovingDistance.x, 0, oneFrameMovingDistance.z).magnitude);
		
		if(grounded && !swimming.swimming && !flying.flying && !climb.climb){
			oneFrameMovingDistance -= stepHeight * Vector3.up;
		}
		movingPlatform.hitPlatform = null;
		// groundNormal and hitPlatform must be cleared before Move, because the hit callbacks
		// raised during Move rebuild them for this frame.
		groundNormal = Vector3.zero;

		if(debug){
			Debug.Log( "gravity velocity "  + velocity.ToString("F7") );
			Debug.Log( "Current position "  + lastPos.ToString("F7") );
			Debug.Log( "delta time "  + DeltaTime() );
			Debug.Log( "Movement offset "  + oneFrameMovingDistance.ToString("F7") );
		}
		
		movement.collisionFlags = controller.Move(oneFrameMovingDistance);
		
		movement.lastHitPoint = movement.hitPoint;
		lastGroundNormal = groundNormal;
        // A new platform is only adopted when one is hit. Leaving a platform does not clear
        // activePlatform.
        if (movingPlatform.enabled && movingPlatform.activePlatform != movingPlatform.hitPlatform) {
            if (movingPlatform.hitPlatform != null) {
                movingPlatform.activePlatform = movingPlatform.hitPlatform;
                movingPlatform.lastMatrix = movingPlatform.hitPlatform.localToWorldMatrix;
                movingPlatform.newPlatform = true;
            }
		}

        if (swimming.swimming || flying.flying || climb.climb){
			if(debug){
				Debug.Log( "Ending position "  + tr.position.ToString("F7") );
				Debug.Log( "Delta time "  + DeltaTime() );
				Debug.Log( "Difference "  + (tr.position - lastPos).ToString("F7") );
				Debug.Log( "from charcontroller "  + characterController.velocity.ToString("F7") );
			}
			// In water, in flight and on ladders the controller's velocity is taken as is, with no
			// jump cap.
			movement.velocity = characterController.velocity;
        } else {
			Vector3 flatVelocity = new Vector3(velocity.x, 0, velocity.z);
			
			movement.velocity = characterController.velocity;
			
			// With no horizontal input, any horizontal velocity the controller reports is dropped
			// so it does not carry into the next frame.
			if(flatVelocity == Vector3.zero){
				movement.velocity = new Vector3(0, movement.velocity.y, 0);
			}

            // This keeps the computed fall speed when the controller reports a faster drop, for
            // example from the step-down push.
            if (movement.velocity.y < velocity.y - 0.001) {
                if (movement.velocity.y < 0) {
                    // Something is forcing the CharacterController down faster than it should.
                    // Ignore this
                    movement.velocity.y = velocity.y;
                } else {
                    // The upwards jump was slowed by something, stop tracking jump button.
                    jumping.holdingJumpButton = false;
                }
            }

			// Upward speed is capped at the speed that reaches base plus extra height. With the
			// defaults that is sqrt(2 * 5.1 * 9.81), about 10 m/s.
			float targetJumpHeight = _jumpHeight + _jumpExtraHeight;
			float tarVelocity = CalculateJumpVerticalSpeed(targetJumpHeight);
			
			if(movement.velocity.y > tarVelocity){
				movement.velocity = new Vector3(movement.velocity.x, tarVelocity, movement.velocity.z);
			}
        }
		
		if(debug){
			Debug.Log( "new velocity "  + movement.velocity.ToString("F7") );
		}
		if (grounded && !IsGroundedTest()) {
			grounded = false;
			
			// Apply inertia from platform
            if (movingPlatform.enabled && (movingPlatform.movementTransfer == MovementTransferOnJump.InitTransfer || movingPlatform.movementTransfer == MovementTransferOnJump.PermaTransfer)) {
				movement.frameVelocity = movingPlatform.platformVelocity;
				movement.velocity += movingPlatform.platformVelocity;
			}
			
			gameObject.SendMessage("OnFall", SendMessageOptions.DontRequireReceiver);
			// We pushed the character down to ensure it would stay on the ground if there was any.
			// But there wasn't so now we cancel the downwards offset to make the fall smoother.
            if (!swimming.swimming && !flying.flying && !climb.climb) {
                // This cancels the downward push from above when no ground was found, so walking
                // off a ledge does not snap down by stepHeight.
                tr.position += stepHeight * Vector3.up;
            }
		} else if (!grounded && IsGroundedTest()) {
			grounded = true;
			jumping.jumping = false;
			jumping.autojumping = false;
			StartCoroutine(SubtractNewPlatformVelocity());
			gameObject.SendMessage("OnLand", SendMessageOptions.DontRequireReceiver);
		}
	}

   void Update()
   {
		if(!useFixedUpdate){
			UpdateFunction();
		}
   }

	Vector3 ApplyInputVelocityChange (Vector3 velocity) {
		// Find desired velocity

		Vector3 desiredVelocity;
		
		// Enforce that the character moves away from the hit normal when on a too steep slope.
		
		if (grounded && TooSteep() && !swimming.swimming && !flying.flying && !climb.climb) {
			// The direction we're sliding in.
			desiredVelocity = new Vector3(groundNormal.x, 0, groundNormal.z).normalized;
			// Find the input movement direction projected onto the sliding direction.
			Vector3 correctedMovement = Vector3.Project(GetDirection(), desiredVelocity);
			// Add the sliding direction, the spped control, and the sideways control vectors.
			desiredVelocity = desiredVelocity + correctedMovement * sliding.speedControl + (GetDirection() - correctedMovement) * sliding.sidewaysControl;
			// Multiply with the sliding speed.
	
			desiredVelocity = desiredVelocity * sliding.slidingSpeed;
		} else {
			desiredVelocity = GetDesiredHorizontalVelocity();
		}
		
        if (movingPlatform.enabled && movingPlatform.movementTransfer == MovementTransferOnJump.PermaTransfer) {
			desiredVelocity += movement.frameVelocity;
			if(!swimming.swimming && !flying.flying && !climb.climb){
				desiredVelocity.y = 0;
			}
			
		}
		
		if (grounded && !swimming.swimming && !flying.flying && !climb.climb){
			desiredVelocity = AdjustGroundVelocityToNormal(desiredVelocity, groundNormal);
		}
		else if(!swimming.swimming && !flying.flying && !climb.climb){
			// When airborne on foot, vertical speed is dropped here. ApplyGravityAndJumping then
			// rebuilds it from movement.velocity.
			velocity.y = 0;
		}
		else if(swimming.swimming){
			// Swim gravity defaults to a negative value, so this pushes upward and acts as
			// buoyancy.
			desiredVelocity += Vector3.down * _swimmingGravity;
		}
		else if(flying.flying){
			desiredVelocity += Vector3.down * flying.gravity;
		}
		else if(climb.climb){
			desiredVelocity += Vector3.down * climb.gravity;
		}
		
		float maxTimeAccel = GetMaxAcceleration(grounded, swimming.swimming, flying.flying, climb.climb) * DeltaTime();
		
		Vector3 deltaVelocity = desiredVelocity - velocity;

		// This caps the velocity change per step. For example, ground acceleration 30 at 0.02 s
		// allows 0.6 m/s per step.
		if (deltaVelocity.sqrMagnitude > maxTimeAccel * maxTimeAccel){
			deltaVelocity = deltaVelocity.normalized * maxTimeAccel;
		}
		
		// air control
        if (grounded || canControl || swimming.swimming || flying.flying || climb.climb){
			velocity += deltaVelocity;
		}
		
		if (grounded && !swimming.swimming && !flying.flying && !climb.climb){
			// Input never adds upward speed while grounded; only jumping does.
			velocity.y = Mathf.Min(velocity.y, 0);
		}
		
		
		
		return velocity;
	}

	Vector3 ApplyGravityAndJumping (Vector3 velocity) {
		// -100 marks the button as not pressed. The press time is stored only on the first held
		// frame, so one press gives at most one jump.
		if (!inputJump || !canControl) {
			jumping.holdingJumpButton = false;
			jumping.lastButtonDownTime = -100;
		}
		
		if (inputJump && jumping.lastButtonDownTime < 0 && canControl){
			jumping.lastButtonDownTime = Time.time;
		}
		
		// Autojump is dropped in water unless jumpUnderwater is set.
		if (jumping.autojumping && swimming.swimming && !jumping.jumpUnderwater){
			jumping.jumpLeft = _jumpHeight;
			jumping.autojumping = false;
		}
		
		if (grounded && !swimming.swimming && !flying.flying) {
			// A small downward velocity is kept on the ground so the next Move still hits the
			// floor.
			velocity.y = Mathf.Min(0, velocity.y) - _gravity * DeltaTime();
		} else {
			// Apply gravity
			
			float prevVelocity = velocity.y;
			
			//set the velocity to fall or rising
			
			float resVelocity = movement.velocity.y - _gravity * DeltaTime();

			// if we are not flying or climbing
			if(!flying.flying && !climb.climb){
				//smoothly change the velocity as we leave the land and enter the water
                velocity.y = Mathf.Lerp(resVelocity, prevVelocity, swimming.waterSubmersion);
			}
			// This is the time window in seconds during which holding jump keeps lifting. With
			// base height 1, extra height 4.1 and gravity 9.81, the take-off speed is about 4.43
			// and the window about 0.93 s.
			float jumpHoldWindow = _jumpExtraHeight / CalculateJumpVerticalSpeed(_jumpHeight);
			
			if (jumping.jumping && jumping.holdingJumpButton && Time.time < jumping.lastStartTime + jumpHoldWindow) {
				// While the button is held inside the window, this adds gravity along jumpDir,
				// cancelling gravity for that time.
				velocity += jumping.jumpDir * _gravity * DeltaTime();
			}
			
			velocity.y = Mathf.Max (velocity.y, -movement.maxFallSpeed);
		}
		
		if (grounded || swimming.swimming || flying.flying || climb.climb) {
			// Jump only if the jump button was pressed down in the last 0.2 seconds.
			// We use this check instead of checking if it's pressed down right now
			// because players will often try to jump in the exact moment when hitting the ground after a jump
			// and if they hit the button a fraction of a second too soon and no new jump happens as a consequence,
			// it's confusing and it feels like the game is buggy.
			if (jumping.enabled && canControl && (grounded || swimming.swimming || flying.flying || climb.climb)) {
				// Autojumps bypass the 0.2 s button buffer.
				if (((Time.time - jumping.lastButtonDownTime) < 0.2f) || jumping.autojumping ) {
					if (grounded) {
						gameObject.SendMessage("OnJumped", SendMessageOptions.DontRequireReceiver);
					}
					grounded = false;
					jumping.jumping = true;
					jumping.lastStartTime = Time.time;
					jumping.lastButtonDownTime = -100;
					jumping.holdingJumpButton = true;
					
					// Calculate the jumping direction
					if (TooSteep()) {
						jumping.jumpDir = Vector3.Slerp(Vector3.up, groundNormal, jumping.steepPerpAmount);
					} else {
						jumping.jumpDir = Vector3.Slerp(Vector3.up, groundNormal, jumping.perpAmount);
					}
					
					if(jumping.autojumping){
						velocity.y = 0;
                        Vector3 jumpVelocity = jumping.jumpDir * CalculateJumpVerticalSpeed(_jumpHeight);
						velocity += jumpVelocity;
					}else{
						velocity.y = 0;
						if(swimming.swimming){
							Vector3 jumpVelocity = jumping.jumpDir * CalculateJumpVerticalSpeed(jumping.waterJumpHeight);
							velocity += jumpVelocity;
						}else{
							Vector3 jumpVelocity = jumping.jumpDir * CalculateJumpVerticalSpeed(_jumpHeight);
							velocity += jumpVelocity;
						}
					}

                    if (movingPlatform.enabled && (movingPlatform.movementTransfer == MovementTransferOnJump.InitTransfer || movingPlatform.movementTransfer == MovementTransferOnJump.PermaTransfer)) {
						movement.frameVelocity = movingPlatform.platformVelocity;
						velocity += movingPlatform.platformVelocity;						
					}		
					gameObject.SendMessage("OnJump", SendMessageOptions.DontRequireReceiver);
				} else {
					jumping.holdingJumpButton = false;
				}
			} else {
				jumping.holdingJumpButton = false;
			}
		}
		// The autojump flag set by hit callbacks lasts for one gravity step only.
		jumping.autojumping = false;
		return velocity;
	}
	
	void DoAutojump()
	{
		jumping.autojumping = true;
	}

	public virtual void SetInputJump(bool jumping){
		inputJump = jumping;
	}

	public virtual void SetInputJumpAuto(){
			StartCoroutine(Jump());
	}

	/// <summary>
	/// The jump is held for one second, which uses the full extra-height window.
	/// </summary>
	IEnumerator Jump(){
		inputJump = true;
		yield return new WaitForSeconds(1f);
		inputJump = false;
	}

	void OnControllerColliderHit (ControllerColliderHit hit) {

		if(climb.climb){
			return;
		}
		
		if(jumping.autojump && hit.transform.tag != "Stair"){
			// Autojump off a wall needs a near-vertical face, movement into it (a dot below the
			// threshold, about 45° from head-on at -0.7), and a contact less than 0.1 above the
			// transform's position.
			if(Mathf.Abs(hit.normal.y) < 0.5){
				if(Vector3.Dot(hit.normal, GetDirection().normalized ) < jumping.autoJumpThreshold){
					if((hit.point.y - this.transform.position.y) < 0.1){
						jumping.autojumping = true;
					}
				}
			}
		}
		
		// Only the most upward-facing contact from a downward move is kept as ground.
		if (hit.normal.y > 0 && hit.normal.y > groundNormal.y) {
			if (hit.moveDirection.y < 0) {
				// When the contact point moved less than about 0.03 units since the last frame,
				// the previous normal is reused to keep it from jittering.
				if ((hit.point - movement.lastHitPoint).sqrMagnitude > 0.001 || lastGroundNormal == Vector3.zero){
					groundNormal = hit.normal;
				}else{
					groundNormal = lastGroundNormal;
				}
				
				movingPlatform.hitPlatform = hit.collider.transform;
				movement.hitPoint = hit.point;
				movement.frameVelocity = Vector3.zero;
			}
		}
	}

	void OnTerrainColliderHit(TerrainColliderHit hit){
	
		if(climb.climb){
			return;
		}

		if(debug && hit.overlap){
			Debug.Log("Overlapping " + hit.point + "block type " + hit.block.type.name);
		}
		
		if (hit.normal.y > 0 && hit.normal.y > groundNormal.y && hit.velocity.y < 0) {

			if ((hit.point - movement.lastHitPoint).sqrMagnitude > 0.001 || lastGroundNormal == Vector3.zero){
				groundNormal = hit.normal;
			}else{
				groundNormal = lastGroundNormal;
			}
			movement.hitPoint = hit.point;
			movement.frameVelocity = Vector3.zero;
		}
		
		if(jumping.autojump){
			
			Vector3 normalHorizontal = hit.normal;
			normalHorizontal.y = 0;
			//The normal must not have 0 as a magnitude.
			if(normalHorizontal.sqrMagnitude < 0.00001f){
				return;
			}
			normalHorizontal.Normalize();
			
			// Our movement normal we want flattened
			Vector3 movementHorizontal = GetDirection();
			movementHorizontal.y = 0;
			
			if(movementHorizontal.sqrMagnitude < 0.00001f){
				return;
			}
			movementHorizontal.Normalize();

			// No step-up happens when the block above the hit voxel is solid, since the character
			// could not land there.
			if(terrainLoader.world[hit.voxel.X, hit.voxel.Y + 1, hit.voxel.Z].IsSolid){
				return;
			}
			
			float dot = Vector3.Dot(normalHorizontal, movementHorizontal);
			
			// Normals with y between 0.5 and 0.9 are slopes of roughly 26° to 60°.
			if(hit.normal.y > 0.5f && hit.normal.y < 0.9f && dot < jumping.autoJumpThreshold){
				jumping.autojumping = true;
			}
			if(hit.normal.y < 0.5f && hit.normal.y > -0.0001f && dot < jumping.autoJumpThreshold){
				if((hit.point.y - this.transform.position.y) < 0.1){
					jumping.autojumping = true;
				}
			}
		}
	}

    IEnumerator SubtractNewPlatformVelocity() {
        if (movingPlatform.enabled) {
            if (movingPlatform.movementTransfer == MovementTransferOnJump.InitTransfer || movingPlatform.movementTransfer == MovementTransferOnJump.PermaTransfer) {
                if (movingPlatform.newPlatform) {
                    Transform platform = movingPlatform.activePlatform;
                    yield return new WaitForFixedUpdate();
                    // Waiting two fixed steps lets a brief touch be told apart from really landing
                    // on the new platform.
                    yield return new WaitForFixedUpdate();
                    if (grounded && platform == movingPlatform.activePlatform) {
                        yield break;
                    }
                }
                movement.velocity -= movingPlatform.platformVelocity;
            }
        }
    }

    private bool MoveWithPlatform() {
        return (
            movingPlatform.enabled
            && (grounded || movingPlatform.movementTransfer == MovementTransferOnJump.PermaLocked)
            && movingPlatform.activePlatform != null
            );
    }
	
	private Vector3 GetDesiredHorizontalVelocity () {
		// Find desired velocity
		Vector3 desiredLocalDirection = tr.InverseTransformDirection(GetDirection());
		float maxSpeed = MaxSpeedInDirection(desiredLocalDirection);
		if (grounded) {
			// Modify max speed on slopes based on slope speed multiplier curve
			float movementSlopeAngle = Mathf.Asin(movement.velocity.normalized.y)  * Mathf.Rad2Deg;
			maxSpeed *= movement.slopeSpeedMultiplier.Evaluate(movementSlopeAngle);
		}
		return tr.TransformDirection(desiredLocalDirection * maxSpeed);
	}

	private Vector3 AdjustGroundVelocityToNormal (Vector3 hVelocity, Vector3 groundNormal) {
		// This re-projects the horizontal velocity onto the ground plane and keeps its length. A
		// zero input stays zero.
		Vector3 sideways = Vector3.Cross(Vector3.up, hVelocity);
		return Vector3.Cross(sideways, groundNormal).normalized * hVelocity.magnitude;
	}

	private bool IsGroundedTest () {
		// A zero normal means nothing was stood on during the last Move.
		return (groundNormal.y > 0.01);
	}

	private float GetMaxAcceleration (bool grounded, bool swimming, bool flying, bool climbing) {
		if(swimming){
			return movement.maxSwimAcceleration;
		}
		else if(flying){
			return movement.maxFlyAcceleration;
		}
		else if(climbing){
			return movement.maxClimbAcceleration;
		}
		else if(grounded){
			return movement.maxGroundAcceleration;
		}
		
		// Air control only possible when moving.
		// Makes it possible for the character to reverse, but
		// prevents speeding up uncontrollably by jumping and moving
		
		return movement.maxAirAcceleration;
	}
	
	private float GetGravity(){
		if (flying.flying){
			return flying.gravity;
		}
		if (climb.climb){
			return climb.gravity;
		}
		if(swimming.swimming){
			return Mathf.Lerp(movement.gravity, _swimmingGravity, swimming.waterSubmersion);
		}
		
		return _gravity;
	}
	
	private float CalculateJumpVerticalSpeed (float targetJumpHeight) {
		// From the jump height and gravity we deduce the upwards speed 
		// for the character to reach at the apex.
		// v = sqrt(2gh). A negative height or gravity from modifiers gives NaN, and zero gives 0.
		return Mathf.Sqrt(2 * targetJumpHeight * _gravity);
	}

	private bool IsJumping () {
		return jumping.jumping;
	}
	
	private bool IsSliding () {
		return (grounded && sliding.enabled && TooSteep());
	}
	
	private bool IsTouchingCeiling () {
		return (movement.collisionFlags & CollisionFlags.CollidedAbove) != 0;
	}

	private bool IsGrounded () {
		return grounded;
	}

	private bool TooSteep () {
		// With slopeLimit 45 the limit is a normal.y of 0.707. A zero normal, as when airborne,
		// counts as too steep.
		return (groundNormal.y <= Mathf.Cos(characterController.slopeLimit * Mathf.Deg2Rad));
	}

	public virtual Vector3 GetDirection () {
		if(!canControl){
			return Vector3.zero;
		}

		Vector3 resultdirection = Vector3.zero;
		float longestMagnitude = 0;

		// The longest vector among the input sources wins instead of a sum. Ties keep whichever is
		// enumerated first, and no entries gives zero.
		foreach (KeyValuePair<string,Vector3> direction in inputMoveDirection) {
			float magnitude = direction.Value.sqrMagnitude;
			if(magnitude > longestMagnitude){
				longestMagnitude = magnitude;
				resultdirection = direction.Value;
			}
		}

		return resultdirection;
	}
	
	void SetControllabel (bool controllabel) {
		canControl = controllabel;
	}

	float MaxSpeedInDirection (Vector3 desiredMovementDirection) {
		if(desiredMovementDirection == Vector3.zero){
			return 0;
		}
		
		if(swimming.swimming){
			return _swimmingSpeed;
		}

		if(flying.flying){
			return this._flySpeed;
		}
		if(climb.climb){
			return climb.climbSpeed;
		}

		// The ratio between the forward (or backward) speed and the sideways speed stretches a
		// circle into an ellipse. _maxSidewaySpeed must be nonzero because it is the divisor. With
		// forward 3 and sideways 2 the ratio is 1.5: straight ahead gives 3, and a 45° input gives
		// about 2.35.
		zAxisEllipseMultiplier = (desiredMovementDirection.z > 0 ? _maxForwardSpeed : _maxBackwardSpeed) / _maxSidewaySpeed;
		// The input is normalized here, so any nonzero stick magnitude yields full speed in that
		// direction.
		Vector3 temp = new Vector3(desiredMovementDirection.x, 0, desiredMovementDirection.z / zAxisEllipseMultiplier).normalized;
		return new Vector3(temp.x, 0, temp.z * zAxisEllipseMultiplier).magnitude * _maxSidewaySpeed;
	}

	public virtual void SetInputMoveDirection (string input, Vector3 direction) {
		// Each input source overwrites its own slot. A zero vector stays stored but never wins.
		inputMoveDirection[input] = direction;
	}

	/// <summary>
	/// Setting a velocity from outside always makes the character airborne and clears platform
	/// inertia.
	/// </summary>
	void SetVelocity (Vector3 velocity) {
		grounded = false;
		movement.velocity = velocity;
		movement.frameVelocity = Vector3.zero;
		SendMessage("OnExternalVelocity");
	}

	[System.Serializable]
	public class CharacterMotorMovement {
		// The last collision flags returned from controller.Move
		[System.NonSerialized]
		public CollisionFlags collisionFlags;

		// We will keep track of the character's current velocity,
		public Vector3 velocity;
		
		// This keeps track of our current velocity while we're not grounded
		[System.NonSerialized]
		public Vector3 frameVelocity = Vector3.zero;
		
		[System.NonSerialized]
		public Vector3 hitPoint = Vector3.zero;
		
		[System.NonSerialized]
		public Vector3 lastHitPoint = new Vector3(Mathf.Infinity, 0, 0);
		
		public float maxForwardSpeed = 3.0f;
		public float maxSidewaysSpeed = 2.0f;
		public float maxBackwardsSpeed = 2.0f;
		
		// Curve for multiplying speed based on slope (negative = downwards)
		public AnimationCurve slopeSpeedMultiplier = new AnimationCurve(new Keyframe(-90, 1), new Keyframe(0, 1), new Keyframe(90, 0));
		
		// How fast does the character change speeds?  Higher is faster.
		public float maxGroundAcceleration = 30.0f;
		public float maxAirAcceleration = 20.0f;
		public float maxSwimAcceleration = 20.0f;
		public float maxFlyAcceleration = 20.0f;
		public float maxClimbAcceleration = 20.0f;
		
		// The gravity for the character
		public float gravity = 9.81f;
		public float maxFallSpeed = 20.0f;
		
	}
	
	[System.Serializable]
	public class CharacterMotorJumping {
		// Can the character jump?
		public bool enabled = true;
		
		public bool autojump = true;
		
		public bool jumpUnderwater = true;
		
		public float autoJumpThreshold = -0.7f;
		
		// How high do we jump when pressing jump and letting go immediately
		public float baseHeight = 1;
		public float extraHeight = 4.1f;
		// Water jump height
		public float waterJumpHeight = 3.0f;
		
		// Bool variable to determine is the autojump is triggered or not 		
		public bool autojumping = false;

		[System.NonSerialized]
		public float jumpLeft = 0;
		public float perpAmount = 0;
		[System.NonSerialized]
		public bool jumping = false; 
		[System.NonSerialized]
		public bool holdingJumpButton = false;
		// Last time the jump button was clicked down
		[System.NonSerialized]
		public float lastButtonDownTime = -100;
		[System.NonSerialized]
		public Vector3 jumpDir = Vector3.up;
		// Last time we performed a jump
		[System.NonSerialized]
		public float lastStartTime;
		public float steepPerpAmount = 0.5f;
	}
	
	[System.Serializable]
	public class CharacterMotorMovingPlatform {
		public bool enabled = true;
		public MovementTransferOnJump movementTransfer = MovementTransferOnJump.PermaTransfer;
		[System.NonSerialized]
		public Transform hitPlatform;
		[System.NonSerialized]
		public Transform activePlatform;
		[System.NonSerialized]
		public Vector3 activeLocalPoint;
		[System.NonSerialized]
		public Vector3 activeGlobalPoint;
		[System.NonSerialized]
		public Quaternion activeLocalRotation;
		[System.NonSerialized]
		public Quaternion activeGlobalRotation;
		[System.NonSerialized]
		public Matrix4x4 lastMatrix;
		[System.NonSerialized]
		public Vector3 platformVelocity;
		[System.NonSerialized]
		public bool newPlatform;
	}
	
	[System.Serializable]
	public class CharacterMotorSwimming{
		//define swimmaning speed
		public float swimmingSpeed = 5.0f;
		//gravity when you are swimming
		public float gravity = -0.3f;
		//if the toy is a boat for diving sounds, otherwise swimming sounds
		public bool isBoat;
		//the offset of the position of the character in the world to force the character to swim slightly deeper
		public float inWaterOffsetY = 0.2f;
		//the offset to check if the character is submerged to a level that will count as diving
		public float inWaterOffsetYUpper = 0.5f;
		//between 1 and 0 depending if the players is submerged. 1 is fully submerged, 0 is on the suface.
		public float waterSubmersion = 0;
		//if the player is swimming
		public bool swimming = false;
		//if the players head (where the camera is) is underwater
		public bool headUnderwater = false;
	}

	[System.Serializable]
	public class CharacterFlying {
		public float flySpeed = 5.0f;
		public float gravity = 0.3f;
		public bool flying = false;
	}
	
	[System.Serializable]
	public class CharacterClimbing {
		public float climbSpeed = 5.0f;
		public float gravity = 0.3f;
		public bool climb = false;
	}
	
	[System.Serializable]
	public class CharacterMotorSliding {

		// Does this character slide on too steep surfaces?
		public bool enabled = true;
		
		// How fast does this character slide
		public float slidingSpeed = 15.0f;
		
		// How much can the player control the sliding direction?
		// If the value is 0.5 the player can slide sideways with half the speed of the downwards sliding speed.  
		public float sidewaysControl = 1.0f;
		
		// How much can the player influence the sliding speed?
		// If the value is 0.5 the player can speed the sliding up to 150% or slow it down to 50%.
		public float speedControl = 0.4f;
	}

}
