/*
 * Destroys its GameObject unless the running platform is listed in platforms; an empty array
 * always destroys it.
 */
using UnityEngine;

public class IfPlatform: MonoBehaviour {
	public RuntimePlatform[] platforms;

	void Start() {
		bool actualPlatformListed = false;
		foreach (RuntimePlatform cur in platforms) {
			if (Application.platform == cur) {
				actualPlatformListed = true;
			}
		}

		if (!actualPlatformListed) {
			GameObject.Destroy(gameObject);
		}
	}

	void OnEnable() {
		// Repeats the platform check on every enable, not only at startup.
		Start();
	}
}
