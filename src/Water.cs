/*
 * Each frame this writes the z value of the material's _WaveOffset, easing with SmoothStep between
 * -1 and 1 over each 60-second interval and scaling the result by waveSpeed.
 */
using UnityEngine;

public class Water : MonoBehaviour {
	const float timeFreq = 1f/60f;

	public Material material;
	public float prevValue, nextValue;
	public float waveSpeed;
	private float prevTime = -100000;
	private int swich;

	void Update() {

		if(material!=null)
		material.SetVector("_WaveOffset",new Vector4(0,0,GetFloat(),0));	
	}
	float GetFloat() {

	
		float t = Time.time;
		int	i,j;


		i = (int)(t*timeFreq);
		j = (int)(prevTime*timeFreq);
		if(prevTime<0) nextValue = -1;
		if(i!=j) {
			prevValue = nextValue;
			if(swich==0) {
				nextValue = 1;
				swich = 1;
			}
			else if(swich==1) {
				nextValue = -1;
				swich = 0;
			}

		}
		prevTime = t;
		// r is the fraction of the current interval; at t=90, i=1 and r=0.5.
		float r = t*timeFreq - i;
		return Mathf.SmoothStep(prevValue,nextValue,r)*waveSpeed;

	}

}
