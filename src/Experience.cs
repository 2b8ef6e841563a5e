using UnityEngine;

/// <summary>
/// The player's level and experience. Experience past maxExp raises the level, grants skill points
/// and makes the next level 5% dearer. Loaded from the character's CharPrefs (PlayerStateSave
/// stores it); Digger and Placer send AddjustCurrentExperience, PlayerHealth sends LostExp.
/// </summary>
public class Experience : MonoBehaviour
{
    public delegate void LvlUpDelegate();
    public event LvlUpDelegate LvlUpAction;

    public delegate void SkillDelegate(int skillPoints);
    public event SkillDelegate OnSkill;

    public int curLvl;
    public int curExp;
    public int maxExp = 100;
    const int pointsEachLvl = 1;

    int _skillPoints;
    public int skillPoints
    {
        get { return _skillPoints; }
        set
        {
            _skillPoints = value;
            if (OnSkill != null)
            {
                OnSkill(_skillPoints);
            }
        }
    }

    void Awake()
    {
        curLvl = CharPrefs.Current().GetInt("Current Level", curLvl);
        curExp = CharPrefs.Current().GetInt("Current Experience", curExp);
        maxExp = CharPrefs.Current().GetInt("Max Experience", maxExp);
        _skillPoints = CharPrefs.Current().GetInt("Skill Points", 0);
    }

    public void AddjustCurrentExperience(int adj)
    {
        curExp = Mathf.Max(0, curExp + adj);

        while (curExp > maxExp)
        {
            curExp -= maxExp;
            curLvl++;
            maxExp = maxExp * 105 / 100;
            skillPoints += pointsEachLvl;
            if (LvlUpAction != null)
            {
                LvlUpAction();
            }
        }
    }

    /// <summary>
    /// Death costs 5% of the experience toward the next level; levels are kept.
    /// </summary>
    public void LostExp()
    {
        AddjustCurrentExperience(-(int)(curExp * 0.05f));
    }
}
