/*
 * Represents a dropped loot item that holds a block and a stack count and shows that count on a
 * label. When the player touches it, it offers the block to the inventory collector; once the
 * collector accepts, the item flies toward the player. Close enough, it plays a sound if enabled
 * and asks a parent to destroy it. Touch collection stays off until the player has left the
 * trigger, unless the item spawned clear of the player or SetPickup turns it on.
 */
using UnityEngine;
using System.Collections;
using Blocksters.Terrain.chunk;

public class BlockLoot : MonoBehaviour {


	public GameObject lootSoundSource;
	public Transform player;
	public float minDistance;
	public float speed;
	public int count = 1;
	private Block lootBlock; 
	public string tagLoot;
	public StatsCollector stats;
	private GameSettings settings;
	public UILabel countlabel;
	private InventoryCollector collector;
	private BoxCollider collider;


	// Use this for initialization
	void Start () {
		settings = GameObject.FindGameObjectWithTag("Settings").GetComponent<GameSettings>();
		collector = GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryCollector>();
		collider = gameObject.GetComponent<BoxCollider>();
		StartCoroutine(ColliderSize());
		// Loot that spawns overlapping the player cannot be collected until OnTriggerExit fires.
		collectOnTouch = collectOnTouch || !collider.bounds.Intersects(player.collider.bounds);
	}

	IEnumerator ColliderSize()
	{
		while(true)
		{
			// Re-reads the stats value every second, so the pickup box follows changes for the
			// object's whole lifetime.
			collider.size = new Vector3(stats.colliderSize, stats.colliderSize, stats.colliderSize);
			yield return new WaitForSeconds(1.0f);
		}
	}

	public void SelectBlock(Block block)
	{
		lootBlock = block;
	}


	public void SetCount(int count)
	{
		this.count = count;
		// A count of one or less shows an empty label; a count of 3 shows "3".
		if(this.count <= 1)
		{
			countlabel.text = string.Empty;
		}
		if(this.count > 1)
		{
			countlabel.text = string.Empty+this.count;
		}
	}

	public void SelectBlock(Block block, int count)
	{
		Debug.Log("creating loot "+ block.type.name + " data" + block.data);
		Debug.Log("this object is " + GetInstanceID());

		lootBlock = block;
		
		this.count = count;
		
		if(this.count <= 1)
		{
			countlabel.text = string.Empty;
		}
		if(this.count > 1)
		{
			countlabel.text = string.Empty+this.count;
		}
	}

	public void SetPickup(bool pickup)
	{
		collectOnTouch = pickup;
	}
	

	private bool collectOnTouch;

	void OnTriggerExit(Collider hit)
	{
		if(hit.transform.tag == "Player")
		{
			collectOnTouch = true;
		}
	}

	void OnTriggerEnter(Collider hit)
	{
		// The flyToPlayer check stops loot that is already flying from being collected twice.
		if(collectOnTouch && hit.transform.tag == "Player" && !flyToPlayer)
		{
			if(collector.CollectBlock(lootBlock, count))
			{
				flyToPlayer = true;
			}
		}
	}

	private bool flyToPlayer;
	void Update()
	{
		if(flyToPlayer)
		{
			var motor = gameObject.GetComponent<ItemMotor>();
			motor.enabled = false;

			var tr = transform;

			var dir = player.position - tr.position;

			// sqrMagnitude is compared directly, so minDistance is a squared distance: 0.25 means
			// within 0.5 units.
			if(dir.sqrMagnitude < minDistance)
			{
				if(settings.enableSound)
				{
					lootSoundSource.audio.Play();
				}
				gameObject.SendMessageUpwards("DestroyLoot");
			}
			else
			{
				tr.position += dir.normalized * speed * Time.deltaTime;
			}
		}
	}
}
