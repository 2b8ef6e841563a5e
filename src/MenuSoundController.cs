/*
 * Keeps the background source playing while the settings enable sound, and stops it otherwise,
 * checking every frame.
 */
using UnityEngine;

public class MenuSoundController : MonoBehaviour
{
    public AudioSource backgroundSoundsSource;
    
	public GameSettings settings;
	
	// Use this for initialization
	void Awake () {
	
		if (settings == null) {
			// When unassigned, settings comes from the GameSettings component on the object named
			// "InventoryScript".
			settings = GameObject.Find("InventoryScript").GetComponent<GameSettings>();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (settings.enableSound) {
            if (!backgroundSoundsSource.isPlaying)
            {
                backgroundSoundsSource.Play();
            }
        }
        else {
            backgroundSoundsSource.Stop();
        }
	}
}
