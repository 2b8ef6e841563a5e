/*
 * Turns this object toward the main camera every frame, using transforms cached at start.
 */
using UnityEngine;

public class FacePlayer : MonoBehaviour
{
    Transform camera;
    Transform tr;

	void Start()
    {
        camera = Camera.main.transform;
		tr = transform;
	}
	
	void Update()
    {
        tr.LookAt(camera);
	}
}
