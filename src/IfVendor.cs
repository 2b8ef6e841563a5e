/*
 * Removes this object at start or enable unless the Full flag is set; the other vendor flags are
 * not read.
 */
using UnityEngine;

public class IfVendor : MonoBehaviour
{
	public bool Full = false;
    public bool GooglePlay = false;
    public bool Amazon = false;
    public bool Apple = false;
	public bool BarnesAndNobles=false;

	// Use this for initialization
	void Start ()
	{
        bool enabled = false;

		enabled |= Full;

	    if (!enabled)
	    {
	        DestroyObject(gameObject);
	    }
	}

    void OnEnable()
    {
        Start();
    }
}
