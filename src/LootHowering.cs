/*
 * Bobs the object around initialLocalPos in x and y and can also spin it. When howerFromStart is
 * off, it bobs only while the referenced ItemMotor is grounded and otherwise sits at
 * initialLocalPos.
 */
using UnityEngine;

public class LootHowering : MonoBehaviour
{
    public ItemMotor motor;

	public bool howerFromStart = true;
	public bool enableRotating;
    
    public Vector2 bobDistance = new Vector2(0.2F, 0.3F);
    public float bobSpeed = 1.0F;
    public float rotationAmount = 50.0F;

	public Vector3 initialLocalPos;

	Transform t;
	float percentage;
    
	void Awake()
	{
	    t = transform;
	}
	// Update is called once per frame
	void Update()
    {
        if (howerFromStart)
        {
			percentage = 1f;
		}
        else
        {
            if (motor.grounded)
            {
                percentage = 1f;
            }
            if (!motor.grounded)
            {
                percentage = 0f;
            }
        }

		// x leads by π/2 and y runs at twice the frequency, so the path is a figure-eight; with
		// percentage 0 the result is exactly initialLocalPos.
		float bobX = initialLocalPos.x + (bobDistance.x * Mathf.Sin((Time.time * bobSpeed) + Mathf.PI / 2f));        
		float x = (initialLocalPos.x * (1f - percentage)) + (bobX * percentage);
        
		float bobY =  initialLocalPos.y + (bobDistance.y * Mathf.Sin(Time.time * 2f * bobSpeed));
        float y = (initialLocalPos.y * (1f - percentage)) + (bobY * percentage);

		t.localPosition = new Vector3(x, y, t.localPosition.z);
		
		// Spinning happens only while fully bobbing.
		if (percentage == 1f && enableRotating == true){
			t.transform.Rotate(0f, rotationAmount * Time.deltaTime, 0f);
		}
	}
}
