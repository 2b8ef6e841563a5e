/*
 * Shows a text asset's content in this object's GUIText, inserted into Format at start.
 */
using UnityEngine;

[RequireComponent(typeof(GUIText))]
public class TextDisplay : MonoBehaviour {
	
	public TextAsset text;
	
	public string Format;
	
	// Use this for initialization
	void Start () {
		// Format needs a {0} placeholder where the asset's text goes.
		guiText.text = string.Format(Format, text.text);
	}
}
