/*
 * Adds connector pieces between an electric pipe block and the blocks around it. Start finds the
 * world through the object tagged "Terrain" and floors its own position to a block cell. It then
 * checks the six neighbouring cells for blocks named "Electric Pipe" or "Generator". For each
 * match, it probes the shared boundary with a small sphere and spawns the pipe prefab as a child
 * of this object, unless a collider tagged "Pipe" is already there. Refresh reruns that scan after
 * a delay, and OnDisable destroys the parent of each "Pipe"-tagged collider near the pipe.
 */
using UnityEngine;
using System.Collections;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.renderer;

//Pipe is a temporary measure until we are happy with the pipe placement system
//It does work well I suppose, but it could be refined.
public class Pipe : MonoBehaviour {
	/// <summary>
	/// Prefab spawned once for each connected side; every copy is parented to this pipe's
	/// transform.
	/// </summary>
	public GameObject pipe;
	/// <summary>
	/// Filled in by Start, which Reload also calls, so the terrain and world are looked up again on
	/// every refresh.
	/// </summary>
	TerrainLoader terrain;
	IWorld world;
	/// <summary>
	/// Refresh this instance.
	/// </summary>
	public void Refresh() {
		// Runs as a coroutine so the caller returns at once; the generator placer sends this
		// message to the parents of nearby "PipeConnector" colliders after it writes a generator
		// block.
		StartCoroutine(Reload());
	}
	/// <summary>
	/// Reload this instance after a delay so pipe to generator works better.
	/// </summary>
	IEnumerator Reload() {
		// The rescan runs one second after Refresh, not in the same frame as the block placement.
		yield return new WaitForSeconds(1);
		Debug.Log("Refreshing pipes");
		Start();
	}
	/// <summary>
	/// Start this instance. 
	/// Used to place pipe pipecoupler game objects
	/// to finish up the graphical process of placing pipes
	/// and the pipe couplings in my opinion should be an item
	/// that will be placed like a ladder
	/// </summary>
	void Start() {

		terrain = GameObject.FindGameObjectWithTag("Terrain").GetComponent<TerrainLoader>();
		world = terrain.world;
		// Flooring maps the world position to its block cell, e.g. x = 3.5 gives cell 3 and x =
		// -0.2 gives cell -1.
		int x = Mathf.FloorToInt(transform.position.x);
		int y = Mathf.FloorToInt(transform.position.y);
		int z = Mathf.FloorToInt(transform.position.z);

		// Right and left step along x, front and back along z, and top and bottom along y.
		BlockType right = world[x + 1, y, z].type;
		BlockType left = world[x - 1, y, z].type;
		BlockType front = world[x, y, z + 1].type;
		BlockType back = world[x, y, z - 1].type;
		BlockType top = world[x, y + 1, z].type;
		BlockType bottom = world[x, y - 1, z].type;


		// Connection is decided by the block type's name, so a neighbour only counts if its name
		// is exactly one of these two strings.
		if (right.name == "Electric Pipe" || right.name == "Generator") {

			bool growPfu = true;
			Vector3 pfPosition;


				// The probe point sits halfway toward the neighbour, on the face the two cells
				// share.
				pfPosition = new Vector3(this.transform.position.x + .5f, this.transform.position.y, this.transform.position.z);
				Collider[] hitColliders = Physics.OverlapSphere(pfPosition, 0.2f);
				foreach (Collider collider in hitColliders) {
						// A "Pipe" collider already at the boundary means a connector exists
						// there, so repeated refreshes do not stack duplicates.
						if (collider.CompareTag("Pipe")) {
							growPfu = false;

						}
				}
			
			if (growPfu == true)
			{
			// Each spawn point is the cell with the larger coordinate of the pair: right uses x +
			// 1 while left uses this cell's own x.
			Vector3 spawnPos = new Vector3(this.transform.position.x + 1, this.transform.position.y, this.transform.position.z);
			GameObject child = Instantiate(pipe, spawnPos, Quaternion.identity) as GameObject;
			child.transform.parent = this.transform;
			}
		}

		if (left.name == "Electric Pipe" || left.name == "Generator") {
			bool growPfu = true;
			Vector3 pfPosition;
      
			
			pfPosition = new Vector3(this.transform.position.x - .5f, this.transform.position.y, this.transform.position.z);
			Collider[] hitColliders = Physics.OverlapSphere(pfPosition, 0.2f);
			foreach (Collider collider in hitColliders) {
				if (collider.CompareTag("Pipe")) {
					growPfu = false;
					
				}
			}
			
			if (growPfu == true)
			{
			Vector3 spawnPos = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
			GameObject child = Instantiate(pipe, spawnPos, Quaternion.identity) as GameObject;
			child.transform.parent = this.transform;
			}
		}

		if (front.name == "Electric Pipe" || front.name == "Generator") {
			bool growPfu = true;
			Vector3 pfPosition;
      
			
			pfPosition = new Vector3(this.transform.position.x, this.transform.position.y , this.transform.position.z + .5f);
			Collider[] hitColliders = Physics.OverlapSphere(pfPosition, 0.2f);
			foreach (Collider collider in hitColliders) {
				if (collider.CompareTag("Pipe")) {
					growPfu = false;
					
				}
			}
			
			if (growPfu == true)
			{
			Vector3 spawnPos = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z + 1);
				// Quaternion's constructor takes raw x, y, z, w components, not angles. Front and
				// back share one rotation, and top and bottom share another.
				GameObject child = Instantiate(pipe, spawnPos, new Quaternion(45, 0, 45, 0)) as GameObject;
				child.transform.parent = this.transform;
			}
		}
		if (back.name == "Electric Pipe" || back.name == "Generator") {
			bool growPfu = true;
			Vector3 pfPosition;
			
			
			pfPosition = new Vector3(this.transform.position.x, this.transform.position.y , this.transform.position.z - .5f);
			Collider[] hitColliders = Physics.OverlapSphere(pfPosition, 0.2f);
			foreach (Collider collider in hitColliders) {
				if (collider.CompareTag("Pipe")) {
					growPfu = false;
					
				}
			}
			
			if (growPfu == true)
			{
			Vector3 spawnPos = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
			GameObject child = Instantiate(pipe, spawnPos, new Quaternion(45, 0, 45, 0)) as GameObject;
			child.transform.parent = this.transform;
			}
		}
		if (bottom.name == "Electric Pipe" || bottom.name == "Generator") {
			bool growPfu = true;
			Vector3 pfPosition;


			pfPosition = new Vector3(this.transform.position.x, this.transform.position.y - .5f, this.transform.position.z);
			Collider[] hitColliders = Physics.OverlapSphere(pfPosition, 0.2f);
			foreach (Collider collider in hitColliders) {
				if (collider.CompareTag("Pipe")) {
					growPfu = false;
					
				}
			}
			
			if (growPfu == true)
			{
			Vector3 spawnPos = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
			GameObject child = Instantiate(pipe, spawnPos, new Quaternion(0, 0, 45, 45)) as GameObject;
			child.transform.parent = this.transform;
			}
		}
		if (top.name == "Electric Pipe" || top.name == "Generator") {
			bool growPfu = true;
			Vector3 pfPosition;
			
			
			pfPosition = new Vector3(this.transform.position.x, this.transform.position.y + .5f, this.transform.position.z);
			Collider[] hitColliders = Physics.OverlapSphere(pfPosition, 0.2f);
			foreach (Collider collider in hitColliders) {
				if (collider.CompareTag("Pipe")) {
					growPfu = false;
					
				}
			}
			
			if (growPfu == true)
			{
			Vector3 spawnPos = new Vector3(this.transform.position.x, this.transform.position.y  + 1, this.transform.position.z);
			GameObject child = Instantiate(pipe, spawnPos, new Quaternion(0, 0, 45, 45)) as GameObject;
			child.transform.parent = this.transform;
			}
			
		}
	}
	/// <summary>
	/// Raises the disable event.
	/// Destroys pipes when disabled.
	/// </summary>
	void OnDisable() {
		// Sphere of radius 0.5 around this pipe's position; the parent object of each
		// "Pipe"-tagged collider found inside it is destroyed.
		Collider[] pipes = Physics.OverlapSphere(this.transform.position, 0.5f);
		foreach (Collider collider in pipes) {
			if (collider.CompareTag("Pipe")) {
				Destroy(collider.gameObject.transform.parent.gameObject);
				
			}
		}
	}
}
