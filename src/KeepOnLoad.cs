using UnityEngine;

public class KeepOnLoad : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
		// Keeps this object alive across scene loads, starting from its first Start.
		Object.DontDestroyOnLoad(gameObject);
	}
}
