/*
 * Draws an editor gizmo for a waypoint: a sphere of the set colour and radius, plus icons above it
 * that mark a delay, a function call, or both.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour
{
	public Color color;
	public float radius = 0.25f;
	public float delay;
	public string callFunction;
	public float callTime;
	
	void OnDrawGizmos()
	{
		Gizmos.color = color;
		Gizmos.DrawSphere (transform.position, radius);
		
		// A delay alone shows the coffee icon and a call alone shows the action icon. Both show
		// the two icons, offset by half a unit each way in x and z. Neither shows only the sphere.
		if (delay != 0 && callFunction == string.Empty)
		{
			Gizmos.DrawIcon (new Vector3(transform.position.x, transform.position.y+radius*1.5f, transform.position.z), "coffee", true );
		}
		else if (delay == 0 && callFunction != string.Empty)
		{
			Gizmos.DrawIcon (new Vector3(transform.position.x, transform.position.y+radius*1.5f, transform.position.z), "action", true );
		}
		else if (delay != 0 && callFunction != string.Empty)
		{
			Gizmos.DrawIcon (new Vector3(transform.position.x-0.5f, transform.position.y+radius*1.5f, transform.position.z+0.5f), "coffee", true );
			Gizmos.DrawIcon (new Vector3(transform.position.x+0.5f, transform.position.y+radius*1.5f, transform.position.z-0.5f), "action", true );
		}
		
		
	}
}
