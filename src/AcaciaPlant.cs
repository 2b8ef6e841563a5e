/*
 * Grows a tree out of a single plant block in a voxel world, one layer per timed step, and then
 * removes itself. Start caches the terrain's world and the three blocks it will place, then
 * launches GrowCheck. GrowCheck reads the block under the object once a second and starts or stops
 * the Growing coroutine through the shared growing and canGrow flags. Growing writes bark and leaf
 * blocks into the world, using the step field both to choose the shape and as the height offset,
 * so progress survives a pause and restart. After the ninth step, or if the plant block is
 * replaced before the first step, the GameObject is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

/// <summary>
/// The object's floored position is both the cell that is checked and the base of every write.
/// </summary>
public class AcaciaPlant : MonoBehaviour {

	/// <summary>
	/// Cached transform, read at every check and every step, so moving the object moves where later
	/// layers land.
	/// </summary>
	private Transform tr;
	/// <summary>
	/// Number of steps done, from 0 to 9. It is also the y offset of the layer written next, and 0
	/// means nothing has been placed yet.
	/// </summary>
	private int step;

	/// <summary>
	/// Found through the "Terrain" tag in Start and used only there to reach its world.
	/// </summary>
	private TerrainLoader terrain;
	/// <summary>
	/// Block store that GrowCheck reads by index and that Growing writes by index or through a
	/// batched Modify.
	/// </summary>
	private IWorld world;
	
	// Blocks
	private Block barkBlock;
	/// <summary>
	/// Placed for the canopy in steps 5 to 8, built from the BaobabLeaves type.
	/// </summary>
	private Block leavesBlock;
	/// <summary>
	/// Placed once, in step 8; it carries a mob type as well as its block type.
	/// </summary>
	private Block byrdSpawn;
	
	/// <summary>
	/// Type of the block under the object at the last check; its name alone decides canGrow and
	/// early removal.
	/// </summary>
	private BlockType type;
	
	/// <summary>
	/// Seconds Growing waits before each step; public so it can be set on the component. With 5,
	/// the first block appears 5 s after growth starts, and the ninth step, after which the object
	/// is destroyed, lands at 45 s if growth is never paused.
	/// </summary>
	public float growEvery;
	
	/// <summary>
	/// True when the block under the object was not named "Unknown" at the last check.
	/// </summary>
	private bool canGrow;
	/// <summary>
	/// Mirrors whether the Growing coroutine is running, so GrowCheck starts it only once and stops
	/// it only while it runs.
	/// </summary>
	private bool growing;
	
	/// <summary>
	/// FindGameObjectWithTag returns null when nothing carries the tag, so without an object tagged
	/// "Terrain" that has a TerrainLoader this throws and growth never starts.
	/// </summary>
	void Start () {
		tr = gameObject.transform;
		// The world reference is copied once here, so a later reassignment of the loader's world
		// does not reach this component.
		terrain = GameObject.FindGameObjectWithTag( "Terrain" ).GetComponent< TerrainLoader >();
		world = terrain.world;
		
		// Each block is built once here and reused for every write.
		barkBlock = GetBarkBlock();
		leavesBlock = GetLeavesBlock();
		byrdSpawn = GetByrdSpawnBlock();
		
		// Starting false lets the first check with canGrow true launch Growing.
		growing = false;
		// All later work is driven from this coroutine; nothing else starts Growing.
		StartCoroutine( GrowCheck() );
	}
	
	/// <summary>
	/// Polling loop that gates growth. It never ends by itself and stops only when the object is
	/// destroyed.
	/// </summary>
	IEnumerator< YieldInstruction > GrowCheck() {
		
		// The first check comes 2 s after Start.
		yield return new WaitForSeconds( 2f );
		
		Debug.Log( "Going to grow" );
		
		while( true ) {
			// FloorToInt rounds down, so a position of (10.6, 5.2, -3.4) checks cell (10, 5, -4),
			// not (10, 5, -3).
			var x = Mathf.FloorToInt( tr.position.x );
			var y = Mathf.FloorToInt( tr.position.y );
			var z = Mathf.FloorToInt( tr.position.z );
			
			// This is the base cell, without step added, so after step 0 it holds the bark written
			// there.
			type = world[ x, y, z ].type;
			
			// Only the literal name "Unknown" blocks growth; any other name allows it, including
			// the bark written by step 0.
			canGrow = type.name != "Unknown";
			
			if( canGrow && !growing ) {
				Debug.Log("Starting to grow");
				// Growing is started and stopped by name because StopCoroutine with a string only
				// stops coroutines started with the same string. A restart creates a fresh
				// enumerator that waits a full growEvery again, but it keeps the step field.
				StartCoroutine( "Growing" );
				growing = true;
			} else if( !canGrow && growing ) {
				// A pending step is not lost here, because step only advances after that step's
				// write.
				StopCoroutine( "Growing" );
				growing = false;	
			}
			
			// Before the first step, a known block other than the plant means the plant was
			// replaced, so the object removes itself. Once Growing has written bark here, step is
			// already 1 in the same frame, so this no longer fires.
			if( step == 0 && canGrow && type.name != "Acacia Plant" ) {
				Destroy( gameObject );
			}

			// Checks repeat once a second after the first one.
			yield return new WaitForSeconds( 1f );
		}
	}
	
	/// <summary>
	/// Each iteration is one step: wait growEvery, write the shape for the current step, then
	/// advance step. The base cell is recomputed from the current position every time.
	/// </summary>
	IEnumerator Growing() {
		while( true ) {
			
			// The wait comes before the write, so even step 0 lands growEvery seconds after
			// Growing starts, not at once.
			yield return new WaitForSeconds( growEvery );
			
			var x = Mathf.FloorToInt( tr.position.x );
			// Adding step raises each layer one cell. With the plant at y 5, step 0 writes at y 5
			// and step 8 at y 13.
			var y = Mathf.FloorToInt( tr.position.y + step );
			var z = Mathf.FloorToInt( tr.position.z );
			
			// Step 0 replaces the plant's own cell with bark through a single indexed write.
			if( step == 0 ) {
				world[ x, y , z ] = barkBlock;
			}
			//step 1
			if( step == 1 ) {
				// Steps 1 to 8 collect their cells in a dictionary keyed through
				// Vector3iEqualityComparer and pass it to Modify in one call. Dictionary.Add
				// throws if the comparer finds the key already present, which halts the coroutine,
				// so each coordinate may appear only once within a step.
				var delta = new Dictionary< Vector3i, Block >( new Vector3iEqualityComparer() );
				// Steps 1 to 5 lay bark arms that reach outward as they rise. The +x arm goes x+1,
				// x+2, x+3, x+3, x+4 over these steps and the +z and -z arms move out in the same
				// way. No bark is placed in the trunk column above step 0.
				delta.Add( new Vector3i( x+1, y, z ), barkBlock );
				delta.Add( new Vector3i( x, y, z+1 ), barkBlock );
				delta.Add( new Vector3i( x, y, z-1 ), barkBlock );
				world.Modify( delta );
			}
			// The +x and +z arms move out to 2, while the -z arm stays at z-1 for this layer.
			if( step == 2 ) {
				var delta = new Dictionary< Vector3i, Block >( new Vector3iEqualityComparer() );
				delta.Add( new Vector3i( x+2, y, z ), barkBlock );
				delta.Add( new Vector3i( x, y, z+2 ), barkBlock );
				delta.Add( new Vector3i( x, y, z-1 ), barkBlock );
				world.Modify( delta );
			}
			// A fourth arm starts here at (x-1, z-1) and moves one cell toward -x on each later
			// layer.
			if( step == 3 ) {
				var delta = new Dictionary< Vector3i, Block >( new Vector3iEqualityComparer() );
				delta.Add( new Vector3i( x+3, y, z ), barkBlock );
				delta.Add( new Vector3i( x, y, z+3 ), barkBlock );
				delta.Add( new Vector3i( x, y, z-2 ), barkBlock );
				delta.Add( new Vector3i( x-1, y, z-1 ), barkBlock );
				world.Modify( delta );
			}
			// The +x arm holds at x+3 for this layer, while +z and -z move one cell further out.
			if( step == 4 ) {
				var delta = new Dictionary< Vector3i, Block >( new Vector3iEqualityComparer() );
				delta.Add( new Vector3i( x+3, y, z ), barkBlock );
				delta.Add( new Vector3i( x, y, z+4 ), barkBlock );
				delta.Add( new Vector3i( x, y, z-3 ), barkBlock );
				delta.Add( new Vector3i( x-2, y, z-1 ), barkBlock );
				world.Modify( delta );
			}
			// The last bark layer: each of the four arm tips gets bark.
			if( step == 5 ) {
				var delta = new Dictionary< Vector3i, Block >( new Vector3iEqualityComparer() );
				delta.Add( new Vector3i( x+4, y, z ), barkBlock );
				delta.Add( new Vector3i( x, y, z+4 ), barkBlock );
				delta.Add( new Vector3i( x, y, z-4 ), barkBlock );
				delta.Add( new Vector3i( x-3, y, z-1 ), barkBlock );
				
				// The leaves sit in the cells just past or beside the arm tips, such as x+5 and
				// (x+4, z±1) around the +x tip.
				delta.Add( new Vector3i( x+5, y, z ), leavesBlock );
				delta.Add( new Vector3i( x, y, z+5 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z-5 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x-1, y, z+4 ), leavesBlock );
				delta.Add( new Vector3i( x+1, y, z+4 ), leavesBlock );
				delta.Add( new Vector3i( x-1, y, z-4 ), leavesBlock );
				delta.Add( new Vector3i( x+1, y, z-4 ), leavesBlock );
				delta.Add( new Vector3i( x-4, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z-2 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z ), leavesBlock );
				world.Modify( delta );
			}
			// Steps 6, 7 and 8 each fill one flat leaf layer centered on the trunk column. The
			// rows run along x and are grouped by the sign of the x and z offsets. This first
			// layer is the widest, reaching seven cells toward +x and six toward -x, from z-7 to
			// z+8.
			if( step == 6 ) {
				var delta = new Dictionary< Vector3i, Block >( new Vector3iEqualityComparer() );
				// Center
				delta.Add( new Vector3i( x, y, z ), leavesBlock );
				// Each group is listed row by row, and a row holds fewer cells the farther its z
				// offset is from the center, which rounds the outline of the layer.
				delta.Add( new Vector3i( x, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z-2 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z-3 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z-4 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z-5 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z-6 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z-7 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z+2 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z+3 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z+4 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z+5 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z+6 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z+7 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z+8 ), leavesBlock );
				// Plus x
				delta.Add( new Vector3i( x+1, y, z ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z ), leavesBlock );
				delta.Add( new Vector3i( x+5, y, z ), leavesBlock );
				delta.Add( new Vector3i( x+6, y, z ), leavesBlock );
				delta.Add( new Vector3i( x+7, y, z ), leavesBlock );
				// Plus x plus z
				delta.Add( new Vector3i( x+1, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x+5, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x+6, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x+7, y, z+1 ), leavesBlock );
				
				delta.Add( new Vector3i( x+1, y, z+2 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z+2 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z+2 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z+2 ), leavesBlock );
				delta.Add( new Vector3i( x+5, y, z+2 ), leavesBlock );
				delta.Add( new Vector3i( x+6, y, z+2 ), leavesBlock );
				
				delta.Add( new Vector3i( x+1, y, z+3 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z+3 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z+3 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z+3 ), leavesBlock );
				delta.Add( new Vector3i( x+5, y, z+3 ), leavesBlock );
				delta.Add( new Vector3i( x+6, y, z+3 ), leavesBlock );
				
				delta.Add( new Vector3i( x+1, y, z+4 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z+4 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z+4 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z+4 ), leavesBlock );
				delta.Add( new Vector3i( x+5, y, z+4 ), leavesBlock );
				delta.Add( new Vector3i( x+6, y, z+4 ), leavesBlock );
				
				delta.Add( new Vector3i( x+1, y, z+5 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z+5 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z+5 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z+5 ), leavesBlock );
				delta.Add( new Vector3i( x+5, y, z+5 ), leavesBlock );
				
				
				delta.Add( new Vector3i( x+1, y, z+6 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z+6 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z+6 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z+6 ), leavesBlock );
				
				
				delta.Add( new Vector3i( x+1, y, z+7 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z+7 ), leavesBlock );
				
				// Minus x
				delta.Add( new Vector3i( x-1, y, z ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z ), leavesBlock );
				delta.Add( new Vector3i( x-4, y, z ), leavesBlock );
				delta.Add( new Vector3i( x-5, y, z ), leavesBlock );
				delta.Add( new Vector3i( x-6, y, z ), leavesBlock );
				
				// Minus x plus z
				delta.Add( new Vector3i( x-1, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x-4, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x-5, y, z+1 ), leavesBlock );
				
				delta.Add( new Vector3i( x-1, y, z+2 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z+2 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z+2 ), leavesBlock );
				delta.Add( new Vector3i( x-4, y, z+2 ), leavesBlock );
				delta.Add( new Vector3i( x-5, y, z+2 ), leavesBlock );
				delta.Add( new Vector3i( x-6, y, z+2 ), leavesBlock );
				
				delta.Add( new Vector3i( x-1, y, z+3 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z+3 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z+3 ), leavesBlock );
				delta.Add( new Vector3i( x-4, y, z+3 ), leavesBlock );
				delta.Add( new Vector3i( x-5, y, z+3 ), leavesBlock );
				
				delta.Add( new Vector3i( x-1, y, z+4 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z+4 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z+4 ), leavesBlock );
				delta.Add( new Vector3i( x-4, y, z+4 ), leavesBlock );
				delta.Add( new Vector3i( x-5, y, z+4 ), leavesBlock );
				delta.Add( new Vector3i( x-6, y, z+4 ), leavesBlock );
				
				delta.Add( new Vector3i( x-1, y, z+5 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z+5 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z+5 ), leavesBlock );
				delta.Add( new Vector3i( x-4, y, z+5 ), leavesBlock );
				delta.Add( new Vector3i( x-5, y, z+5 ), leavesBlock );
				
				
				delta.Add( new Vector3i( x-1, y, z+6 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z+6 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z+6 ), leavesBlock );
				delta.Add( new Vector3i( x-4, y, z+6 ), leavesBlock );
				
				
				delta.Add( new Vector3i( x-1, y, z+7 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z+7 ), leavesBlock );
				
				// Plus x minus z
				delta.Add( new Vector3i( x+1, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x+5, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x+6, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x+7, y, z-1 ), leavesBlock );
				
				delta.Add( new Vector3i( x+1, y, z-2 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z-2 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z-2 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z-2 ), leavesBlock );
				delta.Add( new Vector3i( x+5, y, z-2 ), leavesBlock );
				delta.Add( new Vector3i( x+6, y, z-2 ), leavesBlock );
				
				delta.Add( new Vector3i( x+1, y, z-3 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z-3 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z-3 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z-3 ), leavesBlock );
				delta.Add( new Vector3i( x+5, y, z-3 ), leavesBlock );
				delta.Add( new Vector3i( x+6, y, z-3 ), leavesBlock );
				
				delta.Add( new Vector3i( x+1, y, z-4 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z-4 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z-4 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z-4 ), leavesBlock );
				delta.Add( new Vector3i( x+5, y, z-4 ), leavesBlock );
				delta.Add( new Vector3i( x+6, y, z-4 ), leavesBlock );
				
				delta.Add( new Vector3i( x+1, y, z-5 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z-5 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z-5 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z-5 ), leavesBlock );
				delta.Add( new Vector3i( x+5, y, z-5 ), leavesBlock );
				
				
				delta.Add( new Vector3i( x+1, y, z-6 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z-6 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z-6 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z-6 ), leavesBlock );
				
				
				delta.Add( new Vector3i( x+1, y, z-7 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z-7 ), leavesBlock );
				
				// Minus x minus z
				delta.Add( new Vector3i( x-1, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x-4, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x-5, y, z-1 ), leavesBlock );
				
				delta.Add( new Vector3i( x-1, y, z-2 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z-2 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z-2 ), leavesBlock );
				delta.Add( new Vector3i( x-4, y, z-2 ), leavesBlock );
				
				delta.Add( new Vector3i( x-1, y, z-3 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z-3 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z-3 ), leavesBlock );
				delta.Add( new Vector3i( x-4, y, z-3 ), leavesBlock );
				delta.Add( new Vector3i( x-5, y, z-3 ), leavesBlock );
				
				delta.Add( new Vector3i( x-1, y, z-4 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z-4 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z-4 ), leavesBlock );
				delta.Add( new Vector3i( x-4, y, z-4 ), leavesBlock );
				delta.Add( new Vector3i( x-5, y, z-4 ), leavesBlock );
				delta.Add( new Vector3i( x-6, y, z-4 ), leavesBlock );
				
				delta.Add( new Vector3i( x-1, y, z-5 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z-5 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z-5 ), leavesBlock );
				delta.Add( new Vector3i( x-4, y, z-5 ), leavesBlock );
				delta.Add( new Vector3i( x-5, y, z-5 ), leavesBlock );
				
				
				delta.Add( new Vector3i( x-1, y, z-6 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z-6 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z-6 ), leavesBlock );
				delta.Add( new Vector3i( x-4, y, z-6 ), leavesBlock );
				
				
				delta.Add( new Vector3i( x-1, y, z-7 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z-7 ), leavesBlock );
				
				// A single Modify call writes the whole layer.
				world.Modify( delta );
			}
			
			// A narrower layer, reaching five cells toward +x and four toward -x, from z-6 to z+6.
			if( step == 7 ) {
				var delta = new Dictionary< Vector3i, Block >( new Vector3iEqualityComparer() );
				
				// Center
				delta.Add( new Vector3i( x, y, z ), leavesBlock );
				delta.Add( new Vector3i( x, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z-2 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z-3 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z-4 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z-5 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z+2 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z+3 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z+4 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z+5 ), leavesBlock );
				
				// Plus x
				delta.Add( new Vector3i( x+1, y, z ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z ), leavesBlock );
				delta.Add( new Vector3i( x+5, y, z ), leavesBlock );
				
				// Plus x plus z
				delta.Add( new Vector3i( x+1, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x+5, y, z+1 ), leavesBlock );
				
				delta.Add( new Vector3i( x+1, y, z+2 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z+2 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z+2 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z+2 ), leavesBlock );
				
				delta.Add( new Vector3i( x+1, y, z+3 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z+3 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z+3 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z+3 ), leavesBlock );
				
				delta.Add( new Vector3i( x+1, y, z+4 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z+4 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z+4 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z+4 ), leavesBlock );
				
				delta.Add( new Vector3i( x+1, y, z+5 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z+5 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z+5 ), leavesBlock );

				
				delta.Add( new Vector3i( x+1, y, z+6 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z+6 ), leavesBlock );

				
				// Minus x
				delta.Add( new Vector3i( x-1, y, z ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z ), leavesBlock );
				delta.Add( new Vector3i( x-4, y, z ), leavesBlock );

				
				// Minus x plus z
				delta.Add( new Vector3i( x-1, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z+1 ), leavesBlock );

				
				delta.Add( new Vector3i( x-1, y, z+2 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z+2 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z+2 ), leavesBlock );
				delta.Add( new Vector3i( x-4, y, z+2 ), leavesBlock );
				
				delta.Add( new Vector3i( x-1, y, z+3 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z+3 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z+3 ), leavesBlock );
				
				delta.Add( new Vector3i( x-1, y, z+4 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z+4 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z+4 ), leavesBlock );
				delta.Add( new Vector3i( x-4, y, z+4 ), leavesBlock );
				
				delta.Add( new Vector3i( x-1, y, z+5 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z+5 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z+5 ), leavesBlock );
				
				
				delta.Add( new Vector3i( x-1, y, z+6 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z+6 ), leavesBlock );

				// Plus x minus z
				delta.Add( new Vector3i( x+1, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x+5, y, z-1 ), leavesBlock );
				
				delta.Add( new Vector3i( x+1, y, z-2 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z-2 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z-2 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z-2 ), leavesBlock );
				
				delta.Add( new Vector3i( x+1, y, z-3 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z-3 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z-3 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z-3 ), leavesBlock );
				
				delta.Add( new Vector3i( x+1, y, z-4 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z-4 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z-4 ), leavesBlock );
				delta.Add( new Vector3i( x+4, y, z-4 ), leavesBlock );
				
				delta.Add( new Vector3i( x+1, y, z-5 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z-5 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z-5 ), leavesBlock );

				// Minus x minus z
				delta.Add( new Vector3i( x-1, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z-1 ), leavesBlock );
				
				delta.Add( new Vector3i( x-1, y, z-2 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z-2 ), leavesBlock );

				delta.Add( new Vector3i( x-1, y, z-3 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z-3 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z-3 ), leavesBlock );

				delta.Add( new Vector3i( x-1, y, z-4 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z-4 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z-4 ), leavesBlock );
				delta.Add( new Vector3i( x-4, y, z-4 ), leavesBlock );
				
				delta.Add( new Vector3i( x-1, y, z-5 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z-5 ), leavesBlock );
				delta.Add( new Vector3i( x-3, y, z-5 ), leavesBlock );
				
				
				delta.Add( new Vector3i( x, y, z-6 ), leavesBlock );
				delta.Add( new Vector3i( x-1, y, z-6 ), leavesBlock );

				world.Modify( delta );
			}
			
			// The top and smallest layer, at most three cells from the trunk column and within z-4
			// to z+4.
			if( step == 8 ) {
				var delta = new Dictionary< Vector3i, Block >( new Vector3iEqualityComparer() );
				
				// Center
				delta.Add( new Vector3i( x, y, z ), leavesBlock );
				delta.Add( new Vector3i( x, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z-2 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z-3 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z+2 ), leavesBlock );
				delta.Add( new Vector3i( x, y, z+3 ), leavesBlock );

				// Plus x
				delta.Add( new Vector3i( x+1, y, z ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z ), leavesBlock );

				// Plus x plus z
				delta.Add( new Vector3i( x+1, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z+1 ), leavesBlock );

				delta.Add( new Vector3i( x+1, y, z+2 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z+2 ), leavesBlock );

				delta.Add( new Vector3i( x+1, y, z+3 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z+3 ), leavesBlock );

				delta.Add( new Vector3i( x+1, y, z+4 ), leavesBlock );

				// Minus x
				delta.Add( new Vector3i( x-1, y, z ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z ), leavesBlock );

				
				// Minus x plus z
				delta.Add( new Vector3i( x-1, y, z+1 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z+1 ), leavesBlock );
				

				delta.Add( new Vector3i( x-1, y, z+2 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z+2 ), leavesBlock );

				delta.Add( new Vector3i( x-1, y, z+3 ), leavesBlock );

				// The only spawner cell, placed in the top layer where a leaf would otherwise go
				// at (x-1, z+4).
				delta.Add( new Vector3i( x-1, y, z+4 ), byrdSpawn );

				// Plus x minus z
				delta.Add( new Vector3i( x+1, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z-1 ), leavesBlock );
				delta.Add( new Vector3i( x+3, y, z-1 ), leavesBlock );
				

				delta.Add( new Vector3i( x+1, y, z-2 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z-2 ), leavesBlock );

				delta.Add( new Vector3i( x+1, y, z-3 ), leavesBlock );
				delta.Add( new Vector3i( x+2, y, z-3 ), leavesBlock );

				delta.Add( new Vector3i( x+1, y, z-4 ), leavesBlock );

				// Minus x minus z
				delta.Add( new Vector3i( x-1, y, z-1 ), leavesBlock );

				delta.Add( new Vector3i( x-1, y, z-2 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z-2 ), leavesBlock );

				delta.Add( new Vector3i( x-1, y, z-3 ), leavesBlock );

				delta.Add( new Vector3i( x-1, y, z-4 ), leavesBlock );
				delta.Add( new Vector3i( x-2, y, z-4 ), leavesBlock );


				world.Modify( delta );
			}
			
			// Step advances only after the writes, so a stop during the wait neither repeats nor
			// skips a shape.
			step++;
			
			// Step 8 is the last shape, so the object is removed after it. Destroy takes effect at
			// the end of the frame and ends both coroutines with the object, so the log below
			// still runs once more.
			if( step >= 9 ) {
				Destroy( gameObject );
			}
			
			// This is logged after every step, not only the last.
			Debug.Log("Acacia tree is growed up");
			
			
		}
	}
	
	/// <summary>
	/// Returns a bark block, or a block of type None if the constructor throws. The two methods
	/// below use the same fallback.
	/// </summary>
	protected Block GetBarkBlock() {
		try {
			return new Block( BlockTypes.Bark );
		} catch( System.Exception ) {
			return new Block( BlockTypes.None );
		}
	}
	
	protected Block GetLeavesBlock() {
		try {
			return new Block( BlockTypes.BaobabLeaves );
		} catch( System.Exception ) {
			return new Block( BlockTypes.None );
		}
	}
	
	/// <summary>
	/// Pairs the spawner block type with Desert_Bird as its mob. Any exception yields a None block,
	/// which step 8 then writes in place of the spawner.
	/// </summary>
	protected Block GetByrdSpawnBlock() {
		try {
			return new Block( BlockTypes.DesertBirdSpawner, MOBTypes.Desert_Bird );
		} catch( System.Exception ) {
			return new Block( BlockTypes.None );
		}
	}
	
	
	
	
}
