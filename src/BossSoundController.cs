/*
 * Plays a random clip from the array and fades its volume toward full, or fades it down and then
 * stops playback.
 */
using System;
using System.Collections;
using UnityEngine;

public class BossSoundController : MonoBehaviour
{
	private void Awake()
	{
		this.source = base.gameObject.GetComponent<AudioSource>();
	}

	public void Play()
	{
		if (!this.source.isPlaying)
		{
			// Integer Random.Range excludes its maximum, so the index covers every clip.
			this.source.audio.clip = this.sounds[UnityEngine.Random.Range(0, this.sounds.Length)];
			this.source.audio.Play();
			base.StartCoroutine("PlaySound");
		}
	}

	private IEnumerator PlaySound()
	{
		// Fades in at 0.5 per second, so from zero volume it takes about two seconds.
		while (this.source.volume < 1f)
		{
			this.source.volume += Time.deltaTime * 0.5f;
			yield return new WaitForEndOfFrame();
		}
		yield break;
	}

	public void Stop()
	{
		if (this.source.isPlaying)
		{
			base.StartCoroutine("StopSound");
		}
	}

	private IEnumerator StopSound()
	{
		// Stops fading just under 0.1, so the next Play starts its fade-in from there, not from
		// silence.
		while (this.source.volume > 0.1)
		{
			this.source.volume -= Time.deltaTime * 0.5f;
			yield return new WaitForEndOfFrame();
		}
		this.source.audio.Stop();
		yield break;
	}

	private AudioSource source;

	public AudioClip[] sounds;
}
