/*
 * The UI singleton: it can wipe saved PlayerPrefs on wake, hides the reload widgets, runs Start on
 * every child screen, hides them all, then shows the start screen. A reload button that is shown
 * grows by 0.3 and eases back to unit scale each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI : Singleton<UI>
{
	public bool deletePlayerPrefs;
	public RectTransform coinIcon;
	public ReloadBar reloadingBar;
	public Text ammoText;
	public Button shootButton;
	public Button reloadButton;
	public GameOverScreen gameOverScreen;
	public StartScreen startScreen;
	public PlayScreen playScreen;
	public UpgradeScreen upgradeScreen;

	private List<Screen> screens;

	protected override void OnAwake()
	{
		base.OnAwake();

		if (deletePlayerPrefs)
		{
			PlayerPrefs.DeleteAll();
		}
	}

	private void Start()
	{
		reloadingBar.gameObject.SetActive(false);
		reloadButton.gameObject.SetActive(false);

		// The true argument includes inactive screens.
		screens = new List<Screen>(GetComponentsInChildren<Screen>(true));

		// init
		foreach (var scr in screens)
		{
			// Calls each screen's Start, if it has one, before hiding it.
			scr.SendMessage("Start", SendMessageOptions.DontRequireReceiver);
			scr.Hide();
		}

		startScreen.Show();
	}

	public void ShowReloadButton()
	{
		reloadButton.gameObject.SetActive(true);
		var rt = reloadButton.image.rectTransform;
		// Adds to the current scale, so repeat calls before it settles grow it further.
		rt.localScale += new Vector3(0.3f, 0.3f, 0.3f);
	}

	private void Update()
	{
		if (reloadButton.gameObject.activeSelf)
			reloadButton.image.rectTransform.localScale = Vector3.Lerp(reloadButton.image.rectTransform.localScale, Vector3.one, Time.deltaTime * 5);
	}
}
