/*
 * Game-over screen that fades its CanvasGroup in over about one second using unscaled time, so the
 * fade runs even when timeScale is zero. Restart starts a new round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameOverScreen : Screen
{
    CanvasGroup canvas;
    protected override void OnAwake()
    {
        base.OnAwake();
        canvas = GetComponent<CanvasGroup>();
    }

    protected override void OnShow()
    {
        base.OnShow();
        StartCoroutine(FadeIn());
    }

    IEnumerator FadeIn()
    {
        canvas.alpha = 0;
        for (float t = 0; t < 1; t += Time.unscaledDeltaTime)
        {
            canvas.alpha = Mathf.Lerp(0, 1, t);
            yield return null;
        }
        // The loop stops just short of 1, so this sets full opacity.
        canvas.alpha = 1;
    }

    public void RestartGame()
    {
        Game.Begin();
    }
}
