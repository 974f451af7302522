/*
 * Tracks the coin total, shows it as four-digit text, loads it from PlayerPrefs "coins" in Start
 * and saves it on quit. OnAwake builds one pool of 100 per coin prefab, indexed by CoinValue cast
 * to int. Burst spawns and lists coins, Update moves each listed coin toward the UI icon, and
 * OnCoinAdded removes the coin, plays sounds, pulses the icon and adds its value. Prepare hides
 * coins still in flight.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinManager : Singleton<CoinManager>
{
    public Text coinText;
    public AudioClip coinSound;

    public RectTransform coinWorldIconRect;
    public RectTransform coinImage;

    private int _amount;
    public int amount
    {
        get
        {
            return _amount;
        }
        set
        {
            _amount = value;
            // The "0000" format pads with zeros, so 42 shows as "0042".
            coinText.text = _amount.ToString("0000");
        }
    }

    public Coin[] coinPrefab;
    Pool<Coin>[] coinPools;

    List<Coin> activeCoins = new List<Coin>();

    AudioSource aSource;

    protected override void OnAwake()
    {
        base.OnAwake();
        aSource = GetComponent<AudioSource>();

        coinPools = new Pool<Coin>[coinPrefab.Length];
        for (int i = 0; i < coinPools.Length; i++)
        {
            coinPools[i] = new Pool<Coin>(new Coin[]{coinPrefab[i]}, 100);
        }
    }

    void Start()
    {
        amount = PlayerPrefs.GetInt("coins", 0);
    }
	public void Burst(int amount, Vector3 point, CoinValue value)
    {
        for (int i = 0; i < amount; i++)
        {
            // The CoinValue order must match the coinPrefab order, and a null from Pick is
            // skipped.
            Coin coin = coinPools[(int)value].Pick();
            if (coin != null)
            {
                coin.Spawn(point);
                activeCoins.Add(coin);
            }
        }
    }

    public void Prepare()
    {
        foreach(Coin coin in activeCoins) {
            coin.gameObject.SetActive(false);
        }
        activeCoins.Clear();
    }

    void Update()
    {
        Vector3 bonusCoinPos = coinWorldIconRect.position;
        
        for (int i = 0; i < activeCoins.Count; i++)
            activeCoins[i].Animate(bonusCoinPos);

        // Uses unscaled time so the pulse still eases back to 1 while time is paused.
        coinImage.localScale = Vector3.Lerp(coinImage.localScale, Vector3.one, Time.unscaledDeltaTime*10);
    }

    public void OnCoinAdded(Coin c)
    {
        aSource.Play();
        aSource.PlayOneShot(coinSound, 0.5f);

        activeCoins.Remove(c);
        PopUpCoin();

        amount += c.value;
    }

    public void PopUpCoin()
    {
        // Each collected coin adds 0.3 to the icon scale, which Update then eases back.
        coinImage.localScale += new Vector3(0.3f, 0.3f, 0.3f);
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.SetInt("coins", amount);
        PlayerPrefs.Save();
    }

    public void AlanCoinAdded()
    {
        // Adds a flat 300 coins, and the setter refreshes the text.
        amount += 300;
    }
}
