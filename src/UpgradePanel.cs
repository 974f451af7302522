/*
 * Upgrade holds a named ladder of prices and values with delegates for spending, checking the
 * balance and reacting to a shortfall, and stores its level index in PlayerPrefs. Save and Load
 * both clamp the index to the last value and apply that value through setter. UpgradePanel makes
 * six bars on Awake and, on Start, loads one bar per upgrade from GetUpgrades and hides the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class Upgrade
{
	public string name;
	public int[] prices;
	public float[] values;
	public System.Action<float> setter;

	public System.Func<int> resource;
	public System.Action onCantUpgrade;
	public System.Action<int> charge;

	public int index { get; set; }

	public void Save()
	{
		index = Mathf.Min(index, values.Length - 1);
		PlayerPrefs.SetInt(name + "_upgrade", index);
		setter(values[index]);
	}

	public void Load()
	{
		// An upgrade with nothing saved reads 0, the first level.
		index = PlayerPrefs.GetInt(name + "_upgrade");
		index = Mathf.Min(index, values.Length - 1);
		setter(values[index]);
	}
}

public abstract class UpgradePanel : MonoBehaviour
{
	public UpgradeBar barPrefab;

	private List<UpgradeBar> bars;

	public abstract Upgrade[] GetUpgrades();

	protected void Awake()
	{
		bars = new List<UpgradeBar>(6);

		for (int i = 0; i < 6; i++)
		{
			var bar = Instantiate(barPrefab);
			bar.gameObject.SetActive(false);
			bar.transform.SetParent(transform);
			bar.transform.localPosition = Vector3.zero;
			bar.transform.localRotation = Quaternion.identity;
			bar.transform.localScale = barPrefab.transform.localScale;
			bars.Add(bar);
		}

		barPrefab.gameObject.SetActive(false);
	}

	private void Start()
	{
		LoadUpgrades();
	}

	public void LoadUpgrades()
	{
		var ups = GetUpgrades();
		for (int i = 0; i < bars.Count; i++)
		{
			// Bars without an upgrade are hidden, and any upgrade past the sixth gets no bar.
			bars[i].gameObject.SetActive(i < ups.Length);

			if (i < ups.Length)
				bars[i].Load(ups[i]);
		}
	}
}
