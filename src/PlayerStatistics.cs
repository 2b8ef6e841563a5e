/*
 * Fills three labels with the level, experience toward the next level and days passed, refreshing
 * them on enable and on each level-up while enabled.
 */
using UnityEngine;

public class PlayerStatistics : MonoBehaviour
{
	public Experience experience;
	public DayTimeManager time;

	public UILabel currentLevel;
	public UILabel experienceStats;
	public UILabel daysPassed;

	public void OnEnable() {

		// Subscribes on every enable; OnDisable removes the handler again.
		experience.LvlUpAction += CollectStats;

		CollectStats();
	}

	public void OnDisable() {
		experience.LvlUpAction -= CollectStats;
	}

	public void CollectStats()
	{
		currentLevel.text = "" + experience.curLvl;
		// Shown as current over threshold, for example "40 / 100".
		experienceStats.text = "" + experience.curExp + " / " + experience.maxExp;
		daysPassed.text = "" + time.daysPassed;
	}
}
