/*
 * Slowly drifts the material's main texture offset toward random points, easing between a new
 * random target at each fixed time interval.
 */
using UnityEngine;

public class MenuBackground : MonoBehaviour
{
	private Vector2 prevValue = Vector2.zero;
	private Vector2 nextValue = Vector2.zero;
	private float prevTime = -100000;

	public float timeFreq = 1.0f/30.0f;
	public float waveSpeed = 3.0f;
	
	// Update is called once per frame
	void Update ()
	{
        renderer.material.SetTextureOffset("_MainTex", GetDir());
	}

    Vector2 GetDir()
	{
		float curTime = Time.time;
		// Interval index is floor(time × timeFreq). With timeFreq 1/30, a new interval starts
		// every 30 seconds.
		int curInterval = (int)(curTime * timeFreq);
		int prevInterval = (int)(prevTime * timeFreq);
		
		// The initial prevTime of -100000 triggers this on the first call. The interval indices
		// then differ, so prevValue and nextValue both get random values immediately.
		if(prevTime < 0)
		{
			nextValue = Random.insideUnitCircle;
		}
		
		if(curInterval != prevInterval)
		{
			prevValue = nextValue;
			nextValue = Random.insideUnitCircle;
		}
        
		prevTime = curTime;
		// k is the fraction through the current interval, in [0,1). At t=45 with timeFreq 1/30,
		// 1.5 gives interval 1 and k 0.5, the smoothstep midpoint.
		float k = curTime * timeFreq - curInterval;
		
		return new Vector2(Mathf.SmoothStep(prevValue.x, nextValue.x, k), Mathf.SmoothStep(prevValue.y, nextValue.y, k)) * waveSpeed;
	}

	
}
