/*
 * Places the player at a randomly chosen preset position at start.
 */
using UnityEngine;

public class MenuStartPosition : MonoBehaviour
{
    public Transform player;
	
	public Vector3[] startPosition;

	// Use this for initialization
	void Start ()
	{
		// The integer Range excludes its maximum, so any index from 0 to Length-1 can be chosen;
		// the array must be non-empty.
		player.transform.position = startPosition[Random.Range(0, startPosition.Length)];
	}
}
