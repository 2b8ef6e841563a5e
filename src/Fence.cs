using UnityEngine;

using Blocksters.Terrain;
using Blocksters.Terrain.chunk;

/// <summary>
/// Adds a plank toward each adjacent fence unless a plank tagged FencePlank is already in between.
/// This way a pair of fences shares one plank.
/// </summary>
public class Fence : MonoBehaviour
{
  public GameObject planks;
	
  TerrainLoader terrain;
  IWorld world;

	// Use this for initialization
	void Start () {
    terrain = GameObject.FindGameObjectWithTag("Terrain").GetComponent<TerrainLoader>();
    world = terrain.world;

    // Get current block pos.
    int x = Mathf.FloorToInt(transform.position.x);
    int y = Mathf.FloorToInt(transform.position.y);
    int z = Mathf.FloorToInt(transform.position.z);
	  
    // Get the open faces.
    // Open faces are either East,West,North or South. But this should suffice.
    // 0.9f > 0.5f because 0.5f will go over the fence.
    BlockType xfPos = world[x+1, y, z].type; // East
    BlockType xfNeg = world[x-1, y, z].type; // West
    BlockType zfPos = world[x, y, z+1].type; // North
    BlockType zfNeg = world[x, y, z-1].type; // South
    
    // Instantiate plank if the next block is also a fence.
    if ( xfPos.name == "Fence" )
    {
      // First, we have to check if there are no obstructions.
      bool makePlank = true;
      // The probe spots are not symmetric: +0.4 toward east and north, -0.5 toward west and south.
      // The plank positions are offset the same way, at +0.9 and -0.1.
      Vector3 plankLocation = new Vector3 ( transform.position.x + 0.4f, transform.position.y, transform.position.z );
      
      // Overlap sphere has 0.3 size so it will be centered well.
      Collider[] collider = Physics.OverlapSphere( plankLocation, 0.3f );
      foreach ( Collider c in collider )
      {
        if ( c.CompareTag("FencePlank") )
        {
          makePlank = false;
          break;
        }
      }

      if ( makePlank )
      {
        Vector3 pos = new Vector3 ( transform.position.x + 0.9f, transform.position.y, transform.position.z );
        // The north and south planks use a different, unnormalised quaternion.
        GameObject newPlank = Instantiate ( planks, pos, Quaternion.identity ) as GameObject;
        // The plank is parented to this fence, so moving the fence moves it too.
        newPlank.transform.parent = this.transform;
      }
    }

    // West
    if ( xfNeg.name == "Fence" )
    {
      // First, we have to check if there are no obstructions.
      bool makePlank = true;
      Vector3 plankLocation = new Vector3 ( transform.position.x - 0.5f, transform.position.y, transform.position.z );
      
      // Overlap sphere has 0.3 size so it will be centered well.
      Collider[] collider = Physics.OverlapSphere( plankLocation, 0.3f );
      foreach ( Collider c in collider )
      {
        if ( c.CompareTag("FencePlank") )
        {
          makePlank = false;
          break;
        }
      }

      if ( makePlank )
      {
        Vector3 pos = new Vector3 ( transform.position.x - 0.1f, transform.position.y, transform.position.z );
        GameObject newPlank = Instantiate ( planks, pos, Quaternion.identity ) as GameObject;
        newPlank.transform.parent = this.transform;
      }
    }

    // North
    if ( zfPos.name == "Fence" )
    {
      // First, we have to check if there are no obstructions.
      bool makePlank = true;
      Vector3 plankLocation = new Vector3 ( transform.position.x, transform.position.y, transform.position.z + 0.4f );
      
      // Overlap sphere has 0.3 size so it will be centered well.
      Collider[] collider = Physics.OverlapSphere( plankLocation, 0.3f );
      foreach ( Collider c in collider )
      {
        if ( c.CompareTag("FencePlank") )
        {
          makePlank = false;
          break;
        }
      }

      if ( makePlank )
      {
        Vector3 pos = new Vector3 ( transform.position.x, transform.position.y, transform.position.z + 0.9f );
        GameObject newPlank = Instantiate ( planks, pos, new Quaternion ( 45f, 0f, 45f, 0f ) ) as GameObject;
        newPlank.transform.parent = this.transform;
      }
    }

    // South
    if ( zfNeg.name == "Fence" )
    {
      // First, we have to check if there are no obstructions.
      bool makePlank = true;
      Vector3 plankLocation = new Vector3 ( transform.position.x, transform.position.y, transform.position.z - 0.5f );
      
      // Overlap sphere has 0.3 size so it will be centered well.
      Collider[] collider = Physics.OverlapSphere( plankLocation, 0.3f );
      foreach ( Collider c in collider )
      {
        if ( c.CompareTag("FencePlank") )
        {
          makePlank = false;
          break;
        }
      }

      if ( makePlank )
      {
        Vector3 pos = new Vector3 ( transform.position.x, transform.position.y, transform.position.z - 0.1f );
        GameObject newPlank = Instantiate ( planks, pos, new Quaternion ( 45f, 0f, 45f, 0f ) ) as GameObject;
        newPlank.transform.parent = this.transform;
      }
    }
  }
  
  //Destroy planks
  void OnDisable(){
      // Removes planks within 0.5 of this fence: each plank's collider sits on a child of the plank,
      // so the parent destroyed is the plank.
      Collider[] plankObj = Physics.OverlapSphere(transform.position, 0.5f);

      foreach(Collider c in plankObj){
        if(c.CompareTag("FencePlank")){
          Destroy(c.gameObject.transform.parent.gameObject);
        }   
      } 
  }
}
