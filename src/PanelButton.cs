/*
 * Makes a set of buttons act as tabs. Clicking one hides the panel of activeButton, a static
 * shared by every instance, then shows its own panel, tints itself activeColor, and asks the panel
 * to run UpdatePerks if it has one.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelButton : MonoBehaviour {

	static PanelButton activeButton;

	public bool showOnStart;
	public Color activeColor;
	public GameObject panel;

	Color defaultColor;
	Button button;

	void Start () {
		button = GetComponent<Button>();
		defaultColor = button.image.color;
		button.onClick.AddListener(OnClick);
		if (showOnStart) {
			Show();
		} else {
			Hide();
		}
	}

	void Show () {
		panel.SetActive(true);
		panel.SendMessage("UpdatePerks", SendMessageOptions.DontRequireReceiver);
		button.image.color = activeColor;
		activeButton = this;
	}

	void Hide() {
		button.image.color = defaultColor;
		panel.SetActive(false);
	}

	void OnClick () {
		// Clicking the already active button skips the hide and just shows its panel again.
		if (activeButton != null && activeButton != this) {
			activeButton.Hide();
		}
		Show();
	}
}
