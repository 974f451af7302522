/*
 * Base for UI screens that shares the last shown screen in a static: Show hides that one,
 * activates this one and records it. Awake centres the rect before the OnAwake hook.
 */
using UnityEngine;

public class Screen : MonoBehaviour 
{
	private static Screen activeScreen;

	private void Awake()
	{
		GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
		OnAwake();
	}

	public void Show()
	{
		if (activeScreen != null && activeScreen != this)
			activeScreen.Hide();

		gameObject.SetActive(true);

		activeScreen = this;
		OnShow();
	}

	public void Hide()
	{
		gameObject.SetActive(false);

		OnHide();
	}

	protected virtual void OnAwake()
	{
		// clear
	}

	protected virtual void OnShow()
	{
		// clear
	}

	protected virtual void OnHide()
	{
		// clear
	}
}
