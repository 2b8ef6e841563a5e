/*
 * Places blocks where the player aims. Each look or press ray is traced through the voxel world,
 * and the empty cell beside the first hittable block within reach becomes the selection, marked by
 * moving this object's renderer to that cell's centre. A quick press-and-release places the
 * equipped block there after a capsule check against the player, with an experience message,
 * animation and sound. Subclasses override the virtual hooks to change which blocks stop or take
 * the ray, which cell is picked and what placing writes.
 */
using UnityEngine;
using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;

public class Placer : MonoBehaviour
{
	
	public AudioClip placeSound;
	public InventoryCollector collector;
	public InvEquipment equipment;
	public TerrainLoader terrain;
	public GameObject handTool;
	public Material selectorMaterial;
	private GameSettings settings;
	public MouseLook mouse;
	/// <summary>
	/// Compared with a squared distance, so a reach of 10 allows voxel centres up to 100 squared
	/// units from the ray origin.
	/// </summary>
	public int reach = 10;
	public bool highlight = true;
	public float placerate = 0.5f;
	public float touchClickThreshold = 40.0f;
	private bool forMe = false;
	private float pressStart;
	
	private UICamera.MouseOrTouch touch;
	private float mousePressed = 0.0f;
	
	/// <summary>
	/// The empty cell beside the hit face, not the hit block itself; written by HitBlocks and read
	/// when placing.
	/// </summary>
	protected Vector3i selected { get; set; }
	protected int prevFace { get; set; }
	protected int selFace { get; set; }
	
	public virtual void OnEnable()
	{
		settings = GameObject.Find("InventoryScript").GetComponent<GameSettings>();
		
		if(handTool != null)
		{
			handTool.SetActiveRecursively(true);
			handTool.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
		}
		
		selectorMaterial.SetColor("_BreakLevel", new Color(0.0f, 0.0f, 0.0f, 0.0f));
		forMe = false;
	}
	
	void OnDisable()
	{
		//stop animation
		if(handTool != null)
		{
			handTool.BroadcastMessage("Disable", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Consumes one equipped item and builds a block from its base item name and data; any
	/// exception on the way yields a None block instead of propagating.
	/// </summary>
	protected Block TakeEquippedBlock()
	{
		try{
			InvGameItem tool = collector.equiped();
			string type = tool.baseItem.name;
			byte data = tool.data;
			
			collector.Consume();
			Debug.Log("block equipped is " + type);
			return new Block(BlockTypes.GetByName(type), data);
		}
		catch(System.Exception){
			return new Block(BlockTypes.None);
		}
	}
	
	protected virtual void PlaceBlock(Blocksters.Terrain.chunk.IWorld world, Vector3i placePos, GameObject player)
	{
		Block block = TakeEquippedBlock();
		
		world[placePos.X, placePos.Y, placePos.Z] = block;
	}

	protected void PlaceBlock()
	{
		Debug.Log("Trying to place a block");
		Vector3i placePos = selected;
		IWorld world = terrain.world;
		GameObject player = GameObject.FindWithTag("Player");
		CharacterController charc = (CharacterController) player.collider;
		Vector3 ppos = player.transform.position;
		Vector3d p = new Vector3d(ppos.x, ppos.y, ppos.z);
		Capsule c = new Capsule(p, charc.height, charc.radius);
		Vector3d dist;
		float h;
		// Are we trying to place a block inside us?  If so don't do it...
		if (c.CollidesVoxel(placePos, out dist, out h))
		{
			// Placement is refused only when the cell overlaps the player's capsule, the overlap
			// is more than 0.1 vertically, and the block above the head is solid; at ppos.y 10.3
			// that is the block at height 12.
			if (dist.Y > 0.1)
			{
				if(world[Mathf.FloorToInt(ppos.x), Mathf.CeilToInt(ppos.y+1), Mathf.FloorToInt(ppos.z)].IsSolid)
					return;
			}
		}
		
		player.SendMessage("AddjustCurrentExperience",1);
		
		if(handTool != null)
		{
			handTool.BroadcastMessage("PlaceAnim", SendMessageOptions.DontRequireReceiver);
		}
		
		if(settings.enableSound == true)
		{
			gameObject.audio.clip = placeSound;
			gameObject.audio.Play();
		}
		
		// The world write stays in the virtual overload, so subclasses inherit the overlap check,
		// experience message, animation and sound.
		PlaceBlock(world, placePos, player);
	}
	
	protected virtual bool RayCanHit(Block block)
	{
		return block.type.diggable;
	}
	
	/// <summary>
	/// A hit on block (2,5,7) through a face whose normal is (0,1,0) selects (2,6,7).
	/// </summary>
	protected virtual Vector3i GetSelected(RayTracer.Hit hit)
	{
		Vector3i normal = BlockFace.normal[hit.face];
		return new Vector3i(hit.x + normal.X, hit.y + normal.Y, hit.z + normal.Z);
	}
	
	protected virtual bool ContinueRay(Block block)
	{
		return true;
	}
	
	protected virtual void HitBlocks(Vector3 pos, Vector3 dir)
	{
		IWorld world = terrain.world;
		foreach (RayTracer.Hit hit in RayTracer.trace(pos, dir)) {
				// Squared distance from ray origin to voxel centre: origin (0.5,0.5,0.5) and voxel
				// (3,4,5) give 9+16+25 = 50.
				double dx = hit.x + 0.5 - pos.x;
				double dy = hit.y + 0.5 - pos.y;
				double dz = hit.z + 0.5 - pos.z;
				double dist = (dx * dx) + (dy * dy) + (dz * dz);
				
				if (dist > reach * reach) {
						// Hiding the selector also cancels placement, since Releasing only places
						// while the renderer is enabled.
						renderer.enabled = false;
						break;
				}

				Block block = world[hit.x, hit.y, hit.z];
				if (ContinueRay(block) == false)
				{
					renderer.enabled = false;
					break;
				}
				
				if(RayCanHit(block))	
				{
					Vector3i newSelected = GetSelected(hit);
					selFace = hit.face;
					prevFace = hit.prevFace;

					// Early return if it is already selected
					if (selected.X == newSelected.X && selected.Y == newSelected.Y && selected.Z == newSelected.Z && renderer.enabled)
					{
						transform.position = new Vector3(selected.X + 0.5f, selected.Y + 0.5f, selected.Z + 0.5f);
						break;
					}
					
					selected = newSelected;
					transform.position = new Vector3(selected.X + 0.5f, selected.Y + 0.5f, selected.Z + 0.5f);
					renderer.enabled = true;
					break;
				}
			}
	}
	
	void Pressed(Ray ray)
	{
		if(UICamera.currentTouchID == -1)
		{
			return;
		}
		
		Debug.Log(string.Format("Clicked to place, for me? {0}", forMe));
		
		pressStart = Time.time;
		HitBlocks(ray.origin, ray.direction);
	}
	void Releasing()
	{
		if(UICamera.currentTouchID == -1)
		{
			return;
		}
		
		// Only a press released within 0.2 seconds of Pressed counts as a place tap.
		if(Time.time - pressStart > 0.2)
		{
			return;
		}
		
		if (renderer.enabled) {
			PlaceBlock();
		}
	}
	
	void Looking(Ray ray)
	{
		if (!highlight)
			return;
			
		
		Vector3 pos = ray.origin;
		Vector3 dir = ray.direction;
		
		
		//if we are pressing the mouse but have "clicked" incorrectly, return
		if(touch != null)
		{
			if(touch.pressed != null)
			{
				
				if(touch.clickTime > 0.2)
				{
					return;
				}
			}
		}
		
		HitBlocks(pos, dir);
	}
}
