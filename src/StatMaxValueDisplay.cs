/*
 * Scales the object's x to the stat's maximum in whole adjust steps, capped at maxCount, on each
 * StatChanged; max 95 with adjust 30 gives 3.
 */
using UnityEngine;

public class StatMaxValueDisplay : MonoBehaviour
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
		scale.x = count;
		transform.localScale = scale;
	}
}
