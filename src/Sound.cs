/*
 * Sends static Play calls to the AudioSource of the last Sound object to wake, as one-shot clips.
 */
using UnityEngine;

public class Sound : MonoBehaviour 
{
	private AudioSource aSource;
	private static Sound instance;

	private void Awake()
	{
		instance = this;
		aSource = GetComponent<AudioSource>();
	}

	public static void Play(AudioClip clip, float volume = 1f)
	{
		instance.aSource.PlayOneShot(clip, volume);
	}
}
