/*
 * Plays a random clip from sounds on this object's audio source in an endless loop. Each pass
 * waits a fixed 5 seconds, plays a clip only if sound is enabled, then pauses for a random time
 * between soundsLengthFrom and soundsLengthTo seconds.
 */
using System.Collections;
using UnityEngine;

public class MobsSoundController : MonoBehaviour
{
    public AudioClip[] sounds;
    public float soundsLengthFrom = 20f;
    public float soundsLengthTo = 50f;

    GameSettings settings;

    void Start()
    {
        settings = GameObject.FindWithTag("Settings").GetComponent<GameSettings>();
        StartCoroutine(Play());

    }

    IEnumerator Play()
    {
        while (true)
        {
            yield return new WaitForSeconds(5);
            if (settings.enableSound)
            {
                // Integer Random.Range excludes its upper bound, so the index always falls inside
                // the array.
                audio.clip = sounds[Random.Range(0, sounds.Length)];
                audio.Play();
            }
            yield return new WaitForSeconds(Random.Range(soundsLengthFrom, soundsLengthTo));
        }
    }
}
