/*
 * Damages the player when they touch listed block types. Start subscribes to the controller's
 * touch event and fills a 256-slot table indexed by block id, and OnTouch applies at most one hit
 * per second.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;

public class Allergy : MonoBehaviour {
	public TerrainCharacterController controller;
	public PlayerHealth health;
	public BlockAllergy[] blockAllergy;
	float lastDamage;
	float[] damageTable = new float[256];

	[System.Serializable]
	public class BlockAllergy {
		public string blockType;
		public float damage;
		public InvStat.Identifier type;
	}

	// Use this for initialization
	void Start () {
		controller.OnTouching += OnTouch;
		foreach (BlockAllergy ba in blockAllergy) {
			damageTable [(int)BlockTypes.GetByName (ba.blockType).id] = ba.damage;
		}
	}

	void OnTouch( Block block ) {
		if (Time.time - lastDamage > 1) {
			float damage = damageTable [(int)block.type.id];
			// Unlisted blocks keep 0, deal nothing and leave the cooldown untouched.
			if (damage != 0) {
				health.GetAttacked( damage,false );
				lastDamage = Time.time;
			}
		}
	}
}
