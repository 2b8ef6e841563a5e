/*
 * A dropped item in the world that the player picks up by touching it. On contact it asks the
 * InventoryCollector to add its name, data and count. On success it turns off its ItemMotor and
 * flies toward the player each frame. Once within minDistance, it plays the pickup sound if sound
 * is enabled and destroys itself. Separately, it is destroyed after timeBeforeDestroy seconds, and
 * its trigger collider is resized every second from StatsCollector.colliderSize.
 */
using UnityEngine;

public class Loot : MonoBehaviour
{   
    public string lootName;
    public int count = 1;
    public float timeBeforeDestroy = 60.0F;

    private Transform player;
    private GameObject lootSoundSource;

    public float minDistance;
    public float speed;

    public BoxCollider collider;
	private GameSettings settings;
	private StatsCollector stats;

    public UILabel countLabel;

    InventoryCollector inventory;



	// Use this for initialization
	void Start()
    {
        GameObject go = GameObject.FindGameObjectWithTag("Inventory");
        Debug.Log("Inventory object I got is  " + go);
        inventory = go.GetComponent<InventoryCollector>();
        StartCoroutine(Kill());

		stats = GameObject.FindWithTag("Settings").GetComponent<StatsCollector>();
		StartCoroutine(ColliderSize());

		settings = GameObject.FindWithTag("Settings").GetComponent<GameSettings>();
		lootSoundSource = GameObject.FindWithTag("LootSounds");
		player = GameObject.FindWithTag("Player").GetComponent<Transform>();
	}
	
	/// <summary>
	/// Runs until the object is destroyed, so changes to colliderSize reach existing loot within a
	/// second.
	/// </summary>
	System.Collections.IEnumerator ColliderSize()
    {
		while (true) {
			collider.size = new Vector3(stats.colliderSize, stats.colliderSize, stats.colliderSize);

			yield return new WaitForSeconds(1f);
		}
	}

    byte data;
    /// <summary>
    /// Receives its value through BroadcastMessage from InventoryCollector.DropLoot, as does
    /// SetCount.
    /// </summary>
    void SetData(byte data)
    {
        this.data = data;
    }

    void SetCount(int count)
    {
        this.count = count;        
        // A count of 1 or less shows no label.
        if (count <= 1)
        {
            countLabel.text = string.Empty;
        }
        else
        {
            countLabel.text = count.ToString();
        }
    }

	System.Collections.IEnumerator Kill()
    {
		yield return new WaitForSeconds(timeBeforeDestroy);
		Destroy(gameObject);		
	}

    bool flyToPlayer = false;
    /// <summary>
    /// flyToPlayer stops the same loot from being added twice; if Collect fails, the loot stays and
    /// is tried again on the next contact.
    /// </summary>
    public void GetCollected()
    {
        if (flyToPlayer)
        {
            return;
        }

        if (inventory.Collect(lootName, data, count))
        {
            flyToPlayer = true;
            return;
        }
    }

    void OnTriggerEnter(Collider hit)
    {
        if (hit.transform.tag == "Player")
        {
            GetCollected();
        }
    }

    void Update()
    {
        if (!flyToPlayer)
        {
            return;
        }

        ItemMotor motor = gameObject.GetComponent<ItemMotor>();
        motor.enabled = false;

        Transform trans = transform;
        Vector3 lootPosToPlayer = player.position - trans.position;

        // minDistance is compared with the squared distance, so a value of 4 means within 2 units.
        if (lootPosToPlayer.sqrMagnitude < minDistance)
        {
            if (settings.enableSound)
            {
                lootSoundSource.audio.Play();
            }
            Destroy(gameObject);
        }
        else
        {
            trans.position += lootPosToPlayer.normalized * speed * Time.deltaTime;
        }
	}
}
