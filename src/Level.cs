/*
 * Keeps the player's level, XP and skill points in PlayerPrefs under level, xp and skillPoints,
 * loading them on awake and saving on pause and quit. AddXP levels up while the total reaches
 * nextLevelXP, the cumulative requirement from GetLevelXP. Each level-up saves, refreshes the
 * texts and bar, plays a pulse animation, and flies the skill icon twice, granting one point per
 * flight. The animations run on unscaled time, so timeScale does not slow them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Level : Singleton<Level> {

	public AnimationCurve levelUpAnCurve;
	public AnimationCurve skillAddAnim;
	public Text skillPointsText;
	public RectTransform skillIcon;
	public RectTransform skillStartPos;
	public RectTransform skillEndPos;
	public bool deleteSaveData;
	public AudioClip skillAddSound;
	public AudioClip levelUpSound;
	public Image bar;
	public Text levelText;
	public Text xpText;
	public UnityEvent onLevelUp;

	bool animating;
	float levelUpAnimTime = 1;

	int _skillPoints;
	public int skillPoints {
		get {
			return _skillPoints;
		} set {
			_skillPoints = value;
			skillPointsText.text = value.ToString();
		}
	}

	public float levelMultiplier = 2;
	public int startXP = 10;

	public int nextLevelXP { get; private set; }
	public int XP { get; private set; }
	public int level { get; private set; }

	public void LevelUp() {
		// The two points arrive one per flight inside the coroutine, after the Save below, so a
		// later save is what stores them.
		StartCoroutine(AddSkillAnim(2));
		level++;
		onLevelUp.Invoke();
		Save();
		nextLevelXP = GetLevelXP(level);
		UpdateUI();
		AnimateBar();
		Sound.Play(levelUpSound, 1);
	}

	public void AnimateBar() {
		levelUpAnimTime = 0;
		animating = true;
	}

	public void PopSkillIcon() {
		skillEndPos.localScale += new Vector3(.3f, .3f, .3f);
	}

	protected override void OnAwake() {
		// Clearing the keys before Load makes it start fresh at level 1.
		if (deleteSaveData) {
			PlayerPrefs.DeleteKey("level");
			PlayerPrefs.DeleteKey("xp");
			PlayerPrefs.DeleteKey("skillPoints");
		}
		skillIcon.gameObject.SetActive(false);
		Load();
	}

	IEnumerator AddSkillAnim(int amount) {
		skillIcon.gameObject.SetActive(true);
		skillIcon.position = skillStartPos.position;
		while (amount > 0) {
			float speed = Random.Range(1.5f, 2f);
			// The flight position follows skillAddAnim. A speed of 1.5 to 2 makes each flight last
			// between 0.5 and about 0.67 s.
			for (float t = 0; t <= 1; ) {
				skillIcon.position = Vector3.Lerp(skillStartPos.position, skillEndPos.position, skillAddAnim.Evaluate(t));
				yield return null;
				t += Time.unscaledDeltaTime * speed;
			}
			skillPoints++;
			PopSkillIcon();
			Sound.Play(skillAddSound, 1);
			amount--;
		}
		skillIcon.gameObject.SetActive(false);
	}

	void Update () {
		skillEndPos.localScale = Vector3.Lerp(skillEndPos.localScale, Vector3.one, Time.unscaledDeltaTime * 5f);
		// levelUpAnimTime grows by 2 per second, so the pulse lasts half a second and ends at
		// scale one.
		if (animating && levelUpAnimTime <= 1) {
			float sc = levelUpAnCurve.Evaluate(levelUpAnimTime);
			transform.localScale = new Vector3(sc, sc, sc);
			levelUpAnimTime += Time.unscaledDeltaTime * 2;
			if (levelUpAnimTime > 1) {
				transform.localScale = Vector3.one;
				animating = false;
			}
		}
	}

	public void SpendSkillPoint () {
		skillPoints--;
		Save();
	}

	public void AddXP (int xp) {
		XP += xp;
		// Levels up as often as the XP covers: 100 XP at level 1 passes 10, 30 and 70.
		while (XP >= nextLevelXP) {
			LevelUp();
		}
		UpdateUI();
	}

	void Save() {
		PlayerPrefs.SetInt("level", level);
		PlayerPrefs.SetInt("xp", XP);
		PlayerPrefs.SetInt("skillPoints", skillPoints);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Sums the requirement of each level up to lvl, truncating each term. With startXP 10 and
	/// multiplier 2: lvl 0 gives 0, lvl 1 gives 10, lvl 3 gives 10 + 20 + 40 = 70.
	/// </summary>
	int GetLevelXP(int lvl) {
		float xp = startXP;
		int sum = 0;
		for (int i = 0; i < lvl; i++) {
			sum += (int)xp;
			xp *= levelMultiplier;
		}
		return sum;
	}

	void UpdateUI() {
		xpText.text = XP + "/" + nextLevelXP;
		levelText.text = "等级 " + level;
		// The bar shows progress within the current level. At level 2 with 20 XP, n = 10 and next
		// = 30, so the fill is 0.5.
		int n = GetLevelXP(level - 1);
		bar.fillAmount = (float)(XP - n) / (nextLevelXP - n);
	}

	void Load() {
		// With no saved level the player starts at 1, and XP and skill points read as 0 through
		// GetInt's default.
		if (!PlayerPrefs.HasKey("level")) {
			level = 1;
		} else {
			level = PlayerPrefs.GetInt("level");
		}
		XP = PlayerPrefs.GetInt("xp");
		skillPoints = PlayerPrefs.GetInt("skillPoints");
		nextLevelXP = GetLevelXP(level);
		UpdateUI();
	}

	private void OnApplicationPause(bool pause) {
		Save();
	}

	private void OnApplicationQuit() {
		Save();
	}
}
