/*
 * Spawns a burst of child particles when the component wakes, then removes the whole object after
 * timeBeforeDestroy seconds. Each particle is a copy of effectObject pushed outward by its
 * ItemMotor. Its offset radius, speed and scale are all multiplied by the same size factor.
 */
using System;
using System.Collections;
using Blocksters.Interaction;
using UnityEngine;

public class BlockDestroyParticle : MonoBehaviour
{
    [HideInInspector]
    public Vector3 startVelocity = Vector3.zero;
    public Vector3 velocity = Vector3.zero;
    public float timeBeforeDestroy = 1.0f;
    public GameObject effectObject;
    public float detail = 1.0f;
    public float size = 1.0f;
    public int count = 10;
    public float minScale = 1f;
    public float maxScale = 1f;
    public float startingRadius = 0f;
    private float _explodeDelay;
    private Vector3 _explosionPosition = new Vector3();
    private float _tmpScale;

    public void Awake()
    {
        // Truncated toward zero: detail 0.5 with count 10 gives 5 particles, and detail 0.05 gives
        // none.
        int particleCount = (int)(detail * count);
        for (int i = 0; i < particleCount; i++)
        {
            // Calculate the velocity of this object.		
            Vector3 newPos = UnityEngine.Random.onUnitSphere * (startingRadius * size);
            Vector3 newVelocity = new Vector3(velocity.x * size, velocity.y * size, velocity.z * size);
            // Instantiate the gameobject
            GameObject particle = Instantiate(effectObject, transform.position + newPos + transform.localScale / 2, transform.rotation) as GameObject;
            particle.transform.parent = gameObject.transform;

            // A random scale between minScale and maxScale, then multiplied by size: min 1, max 2,
            // random 0.25 and size 0.5 give 0.625.
            _tmpScale = minScale + (UnityEngine.Random.value * (maxScale - minScale));
            _tmpScale = _tmpScale * size;
            particle.transform.localScale = new Vector3(_tmpScale, _tmpScale, _tmpScale);

            ItemMotor motor = particle.GetComponent<ItemMotor>();
            // This is the component-wise product of the outward direction and the scaled velocity.
            // With startingRadius 0 the direction is the zero vector, so the particle starts at
            // rest.
            motor.velocity = Vector3.Scale(newPos.normalized, newVelocity);
            StartCoroutine(Kill());
        }
    }

    IEnumerator Kill()
    {
        yield return new WaitForSeconds(timeBeforeDestroy);
        // Destroying this object also removes the particles, since they were parented to it.
        Destroy(gameObject);
    }

    public void DestroyLoot()
    {
        Destroy(gameObject);
    }
}
