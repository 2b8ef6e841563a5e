/*
 * Holds references to a label and a slider, with no behaviour.
 */
using UnityEngine;

public class LoadWithProgress : MonoBehaviour {

	public UILabel lable;	
	public UISlider slider;
	
}
