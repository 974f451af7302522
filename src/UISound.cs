/*
 * Plays the click sound at half volume whenever this object's button is clicked.
 */
using UnityEngine;

public class UISound : MonoBehaviour
{
	public AudioClip onClickSound;

	private void Start()
	{
		GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
		{
			Sound.Play(onClickSound, .5f);
		});
	}
}
