/*
 * Scales the object's x to the filled share of the capped segment count on each StatChanged;
 * health 50 of max 95 with adjust 30 gives 50/95*3 ≈ 1.58.
 */
using UnityEngine;

public class StatValueDisplay : MonoBehaviour
{
	public CharStat stat;
	public float adjust = 30;
	public int maxCount = 10;
	
	void Start()
	{
		stat.StatChanged += UpdateHealth;
		UpdateHealth(stat.Value, stat.MaxValue);
	}
	
	void OnDestroy()
	{
		stat.StatChanged -= UpdateHealth;
	}
	
	void UpdateHealth(float health, float max)
	{
		Vector3 scale = transform.localScale;
		var count = Mathf.FloorToInt(max / adjust);
		count = Mathf.Clamp(count, 0, maxCount);
		scale.x = (health / max) * count;
		transform.localScale = scale;
	}
}
