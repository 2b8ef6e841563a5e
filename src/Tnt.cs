/*
 * Turns a TNT block into a timed explosion. TntCheck polls the block under the object every
 * second, spawns a blinking marker, and starts or stops the fuse depending on that block. It also
 * destroys the object if the TNT block is removed before detonation. After delay seconds,
 * PrepareToBlow clears a sphere of blocks in one world.Modify, plays the effects, damages
 * colliders through Hit, and destroys the object three seconds later. The blowed flag keeps the
 * check loop from deleting the object during that final wait.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;

public class Tnt : MonoBehaviour
{
	private Transform tr;
	
	private TerrainLoader terrain;
	private IWorld world;
	
	private Block none;
	
	private BlockType type;
	private bool canBlow;
	private bool preparing;
	
	public GameObject selection;
	private GameObject sel;
	private MeshRenderer renderer;
	
	public GameObject[] explotions;
	
	private bool blowed;
	
	private GameSettings settings;
	
	public float delay;
	public float explosionRadius = 5.0f;
	public float explosionDamage = 100.0f;
	
	public void Start() {
		tr = gameObject.transform;
		terrain = GameObject.FindGameObjectWithTag ("Terrain").GetComponent<TerrainLoader>();
		world = terrain.world;
		settings = GameObject.Find("InventoryScript").GetComponent<GameSettings>();
		// A single None block is reused as the value for every cleared cell.
		none = GetNoneBlock();		
		
		preparing = false;
		StartCoroutine(TntCheck());
	}
	
	IEnumerator<YieldInstruction> TntCheck()
	{
	
		yield return new WaitForSeconds(3f);
		
		while(true)
		{
			int x = Mathf.FloorToInt(tr.position.x);
			int y = Mathf.FloorToInt(tr.position.y);
			int z = Mathf.FloorToInt(tr.position.z);
			
			// The marker is created once, centred in the block, and parented so it is destroyed
			// with the TNT object.
			if (sel == null && selection != null)
			{
				sel = (GameObject)Instantiate(selection, new Vector3(x + 0.5f, y + 0.5f, z + 0.5f), transform.rotation);
				sel.transform.parent = transform;
				renderer = sel.GetComponent<MeshRenderer>();
			}
			
			type = world[x, y, z].type;
			canBlow = type.name != "Unknown";
			
			if (canBlow && !preparing)
			{
				// Both coroutines are started by name so the StopCoroutine calls with the same
				// names can stop them.
				StartCoroutine("PrepareToBlow");
				StartCoroutine("Bloom");
				preparing = true;
			}
			else if (!canBlow && preparing)
			{
				StopCoroutine("PrepareToBlow");
				StopCoroutine("Bloom");
				preparing = false;
			}
			
			// Removing the TNT block before it explodes cancels the explosion by destroying the
			// object.
			if (type.name != "TNT" && !blowed)
			{
				Destroy(gameObject);
			}
			
			yield return new WaitForSeconds(1f);
		}
	}
	
	IEnumerator Bloom()
	{
		// Without a marker there is nothing to blink.
		while(renderer != null)
		{
			yield return new WaitForSeconds(0.7f);
			
			renderer.enabled = false;
			
			yield return new WaitForSeconds(0.7f);
			
			renderer.enabled = true;
		}
	}
	
	IEnumerator PrepareToBlow()
	{
		yield return new WaitForSeconds(delay);
		
		int x = Mathf.FloorToInt(tr.position.x);
        int y = Mathf.FloorToInt(tr.position.y);
        int z = Mathf.FloorToInt(tr.position.z);
        Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
        int radius = Mathf.FloorToInt(explosionRadius);
        // With explosionRadius 5, radius2 is 27, so offset (5,1,0) gives 26 and is cleared, while
        // (5,1,1) gives 27 and is kept.
        int radius2 = (radius * radius) + 2;
        
        for(int xx = -radius; xx <= radius; ++xx)
        {
        	for(int yy = -radius; yy <= radius; ++yy)
        	{
        		for(int zz = -radius; zz <= radius; ++zz)
        		{
					float sqrMag = (new Vector3(xx, yy, zz)).sqrMagnitude;
        			if(sqrMag < radius2)
        			{
        				delta.Add(new Vector3i(xx + x, yy + y, zz + z), none);
        			}
        		}
        	}
        }
		
		world.Modify(delta);
		
		// This is set before the next yield, so TntCheck never sees the cleared cell without the
		// flag.
		blowed = true;
		StopCoroutine("Bloom");
		if (renderer != null)
			renderer.enabled = false;
		
		// The effect and its sound need the marker, because the sound plays from the marker's
		// audio source.
		if (explotions.Length > 0 && sel != null)
		{
			Instantiate(explotions[UnityEngine.Random.Range(0, explotions.Length)], new Vector3(x + 0.5f, y, z + 0.5f), transform.rotation);
			if (settings.enableSound)
			{
				sel.audio.Play();
			}
		}
		
		Hit();
		
		yield return new WaitForSeconds(3f);
		
		Destroy (gameObject);
		
		Debug.Log ("TNT blowed up");
	}
	
	void Hit()
	{
		Vector3 center = transform.position;
		
		Collider[] hitColliders = Physics.OverlapSphere(center, explosionRadius);
		
		foreach(Collider hit in hitColliders)
		{
			Vector3 closestPoint = hit.ClosestPointOnBounds(center);
			float distance = Vector3.Distance(closestPoint, center);
			
			// Damage falls off linearly. With radius 5 and damage 100, a bounds point 2 units away
			// takes (1 - 0.4) * 100 = 60, and anything at or beyond the radius takes 0.
			float damage = (1 - Mathf.Clamp01(distance / explosionRadius));
				damage *= explosionDamage;
			
			Health health = hit.GetComponent<Health>();
			PlayerHealth playerHealth = hit.GetComponent<PlayerHealth>();
			
			// An object with both components receives both calls, each given the negated damage.
			if(health != null)
			{
				health.Attacked(-damage, true);
			}
			
			if (playerHealth != null)
			{
				playerHealth.GetAttacked(-damage, false);
			}
		}
	}
	
	protected Block GetNoneBlock()
	{
		try
		{
			return new Block(BlockTypes.None);
		}
		catch (Exception ex)
		{
			return new Block(BlockTypes.None);
		}
	}
}
