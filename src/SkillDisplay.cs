/*
 * Keeps a UILabel showing the experience object's skill points, refreshed on each OnSkill event
 * while enabled; a non-empty translationKey formats the number into a localized template.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UILabel))]
public class SkillDisplay : MonoBehaviour
{
	public Experience experience;
	
	public string translationKey;
	
	void OnEnable()
	{
		experience.OnSkill += OnSkill;
		OnSkill(experience.skillPoints);
	}
	
	void OnDisable()
	{
		experience.OnSkill -= OnSkill;
	}
	
	void OnSkill(int value)
	{
		string result = String.Empty + value;
		if (translationKey != null && translationKey != String.Empty)
			result = String.Format(Language.Get(translationKey), value);
		GetComponent<UILabel>().text = result;
	}
}
