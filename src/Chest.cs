/*
 * Plays a chest sequence as one coroutine: it scales in, rises along a curve, opens its cap,
 * bursts coins one at a time through CoinManager, then shrinks and hides. animating is true for
 * the length of the sequence. Prepare is hooked to onGameWillBegin in Awake, so each game start
 * stops any running sequence and hides the chest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Chest : MonoBehaviour 
{

    public Transform cap;
    public bool animating {get; private set;}
    public AudioClip openSound;
    public AudioClip appearSound;
    public AudioClip coinBurst;
    public AnimationCurve spawnCurve;
    public AnimationCurve appearCurve;
    public AnimationCurve dissapearCurve;
    void Awake()
    {
        Game.onGameWillBegin += Prepare;
    }

    void Prepare()
    {
        animating = false;
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    public void Spawn(Vector3 pos, int coins)
    {
        gameObject.SetActive(true);
        StartCoroutine(BurstingCoins(pos, coins));
    }

    System.Collections.IEnumerator BurstingCoins(Vector3 pos, int coins)
    {
        animating = true;
        cap.localEulerAngles = new Vector3(-90, 0, 0);
        transform.position = pos;
        transform.localScale = Vector3.zero;
        // The step is three times deltaTime, so this takes about a third of a second.
        for (float t = 0; t <= 1; t += Time.deltaTime * 3)
        {
            float animVal = appearCurve.Evaluate(t);
            transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, animVal);
            yield return null;
        }
        Sound.Play(appearSound, 1f);
        
        for (float t = 0; t <= 1; t += Time.deltaTime)
        {
            // spawnCurve gives the absolute height, not an offset, over about one second.
            pos.y = spawnCurve.Evaluate(t); 
            transform.position = pos;
            yield return null;
        }
        
        for (float t = 0; t <= 1; t += Time.deltaTime * 3)
        {
            Vector3 easy = cap.localEulerAngles;
            // Swings the cap's X angle from -90 to 0 over about a third of a second.
            easy.x = Mathf.LerpAngle(-90, 0, t);
            cap.localEulerAngles = easy;
            yield return null;
        }
        Sound.Play(openSound, 1f);
        
        for (int i = 0; i < coins; i++)
        {
            // Starts at Coin_1, a 40% roll upgrades it to Coin_5, and a separate 10% roll
            // overrides either with Coin_10. That gives roughly 10% Coin_10, 36% Coin_5 and 54%
            // Coin_1.
            CoinValue value = CoinValue.Coin_1;
            if(Random.value < 0.4f)
                value = CoinValue.Coin_5;
            if(Random.value < 0.1f)
                value = CoinValue.Coin_10;

            Singleton<CoinManager>.Instance.Burst(1, transform.position, value);
            Sound.Play(coinBurst, 1f);
            // Coins come out one at a time, with a random 0.1 to 0.3 second gap.
            yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
        }

        yield return new WaitForSeconds(2);
        
        // The step is twice deltaTime, so the chest shrinks over about half a second.
        for (float t = 0; t < 1; t += Time.deltaTime * 2)
        {
            float animVal = dissapearCurve.Evaluate(t);
            transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, animVal);
            yield return null;
        }
        
        gameObject.SetActive(false);
        animating = false;
    }
}
