/*
 * When a door object starts, it reads the facing of its own door block and looks at the two cells
 * on its sides to decide whether it forms half of a double door. A wood door on the left side
 * removes leftDoor. A wood door only on the right removes rightDoor and rewrites that neighbour.
 * Otherwise, including any facing other than 2 to 5, rightDoor is removed.
 */
using System;
using UnityEngine;

using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.renderer;

public class Doors : MonoBehaviour
{
  public GameObject leftDoor;
  public GameObject rightDoor;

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

    // Get this door block.
    Block b = world[ x, y , z ];
	  
    // Get face.
    int face = RYBUtil.getFace(b.data);

    // Facings 4 and 5 look along x and facings 3 and 2 along z; each pair swaps which side counts
    // as left.
    if ( face == 4 )
    {
      BlockType left = world[ x - 1, y, z ].type;
      BlockType right = world[ x + 1, y, z ].type;

      // A door on the left wins even if the right side is a door too.
      if ( left.name == "Wood Door" )
      {
        Destroy ( leftDoor );
      }
      else if ( right.name == "Wood Door" )
      {
        Destroy ( rightDoor );

        // Force update neighbour door renderer.
        Block neighbourDoor = new Block( b.type, b.data );
        // The neighbour is written back with this door's type and data, not its own, so it takes
        // this door's facing.
        world[ x + 1, y, z ] = GetNoneBlock();
        world[ x + 1, y, z ] = neighbourDoor;
      }
      else
      {
        // No wood door on either side: a single door, so the right half goes.
        Destroy ( rightDoor );
      }
    }
    else if ( face == 3 )
    {
      BlockType left = world[ x, y, z - 1 ].type;
      BlockType right = world[ x, y, z + 1 ].type;

      if ( left.name == "Wood Door" )
      {
        Destroy ( leftDoor );
      }
      else if ( right.name == "Wood Door" )
      {
        Destroy ( rightDoor );

        // Force update neighbour door renderer.
        Block neighbourDoor = new Block( b.type, b.data );
        world[ x, y, z + 1 ] = GetNoneBlock();
        world[ x, y, z + 1 ] = neighbourDoor;
      }
      else
      {
        Destroy ( rightDoor );
      }

    }
    else if ( face == 2 )
    {
      BlockType left = world[ x, y, z + 1 ].type;
      BlockType right = world[ x, y, z - 1 ].type;

      if ( left.name == "Wood Door" )
      {
        Destroy ( leftDoor );
      }
      else if ( right.name == "Wood Door" )
      {
        Destroy ( rightDoor );

        // Force update neighbour door renderer.
        Block neighbourDoor = new Block( b.type, b.data );
        world[ x, y, z - 1 ] = GetNoneBlock();
        world[ x, y, z - 1 ] = neighbourDoor;
      }
      else
      {
        Destroy ( rightDoor );
      }

    }
    else if ( face == 5 )
    {
      BlockType left = world[ x + 1, y, z ].type;
      BlockType right = world[ x - 1, y, z ].type;

      if ( left.name == "Wood Door" )
      {
        Destroy ( leftDoor );
      }
      else if ( right.name == "Wood Door" )
      {
        Destroy ( rightDoor );

        // Force update neighbour door renderer.
        Block neighbourDoor = new Block( b.type, b.data );
        world[ x - 1, y, z ] = GetNoneBlock();
        world[ x - 1, y, z ] = neighbourDoor;
      }
      else
      {
        Destroy ( rightDoor );
      }

    }
    else // For good measure
    {
      Destroy ( rightDoor );
    }
  }

  /// <summary>
  /// Supplies the empty block written into a cell before the neighbour door is put back.
  /// </summary>
  protected Block GetNoneBlock()
  {
    try
    {
      return new Block( BlockTypes.None );
    }
    catch ( Exception )
    {
      return new Block( BlockTypes.None );
    }
  }
}
