/*
 * Shows a bar that fills from empty to full over the given duration, then hides itself and invokes
 * the callback once. Calling Reload again restarts the timer and replaces the callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReloadBar : MonoBehaviour 
{
	public Image bar;

	private float timer;
	private float duration;
	private bool reloading = false;
	private System.Action onReload;

	public void Reload(float duration, System.Action onReload)
	{
		gameObject.SetActive(true);

		this.duration = duration;
		this.timer = 0;
		this.reloading = true;
		this.onReload = onReload;
	}
		
	private void Update()
	{
		if (reloading)
		{
			timer += Time.deltaTime;
			bar.fillAmount = timer / duration;

			if (timer >= duration)
			{
				reloading = false;
				gameObject.SetActive(false);
				onReload();
			}
		}
	}
}
