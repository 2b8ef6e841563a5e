/*
 * Requires a UIRadios on the same object; its Awake does nothing.
 */
using UnityEngine;

[RequireComponent(typeof(UIRadios))]
public class ResolutionInitializer : MonoBehaviour {

	void Awake () {
	}
}
