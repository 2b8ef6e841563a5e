using UnityEngine;

public class PlayerStatistics : MonoBehaviour
{
	public Experience experience;
	public DayTimeManager time;

	public UILabel currentLevel;
	public UILabel experienceStats;
	public UILabel daysPassed;

	public void OnEnable() {

		// Subscribes on every enable with no matching removal, so each re-enable adds another
		// handler.
		experience.LvlUpAction += CollectStats;

		CollectStats();
	}

	public void CollectStats()
	{
		currentLevel.text = "" + experience.curLvl;
		experienceStats.text = "" + experience.curExp + " / " + experience.maxExp;
		daysPassed.text = "" + time.daysPassed;
	}
}
