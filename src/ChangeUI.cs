/*
 * Plays a two-panel screen transition. playAnima resets both tweens and their child sprites to
 * white and plays them forward. Update then waits one tween duration of real time, runs
 * doneAction, and plays the tweens in reverse. After another duration it calls Hide, which
 * deactivates the object, clears the callback and sets Time.timeScale back to 1. Real time is used
 * for the deadlines so the sequence is unaffected by the slowed time scale.
 */
using System;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using UnityEngine;
using Random = UnityEngine.Random;

public class ChangeUI : MonoBehaviour
{
    [SerializeField] public Action doneAction;
    [SerializeField] private TweenPosition bg01Tween;
    [SerializeField] private TweenPosition bg02Tween;

    /// <summary>
    /// Real-time deadline for whichever phase is pending; the show and hide phases share it.
    /// </summary>
    private float fTime;
    private bool isShow;
    private bool isHide;

    private Color[] colorArry = new[]
    {
        new Color(57f / 255f, 54f / 255f, 64f / 255f),
        new Color(60f / 255f, 53f / 255f, 51f / 255f),
        new Color(52f / 255f, 57f / 255f, 64f / 255f),
        new Color(46f / 255f, 56f / 255f, 53f / 255f)
    };

    private void Update()
    {
        if (isShow && fTime < Time.realtimeSinceStartup)
        {
            isShow = false;
            ShowDisAppearAnima();
        }
        if (isHide && fTime < Time.realtimeSinceStartup)
        {
            isHide = false;
            Hide();
        }
    }

    public void InitAnima(bool isDelay = false)
    {
        if (isDelay)
        {
            // Invoke counts its 0.2-second delay in scaled time, unlike the real-time deadlines
            // used by Update.
            Invoke("playAnima", 0.2f);
        }
        else
        {
            playAnima();
        }
    }

    private void playAnima()
    {
        gameObject.SetActive(true);
        // Cancels a pending Hide from an earlier run so a replay is not cut off halfway.
        isHide = false;
        
        bg01Tween.enabled = false;
        bg02Tween.enabled = false;
        bg01Tween.transform.position = bg01Tween.from;
        bg02Tween.transform.position = bg02Tween.from;

        for (var i = 0; i < bg01Tween.transform.childCount; i++)
        {
            bg01Tween.transform.GetChild(i).GetComponent<UISprite>().color = Color.white;
        }

        for (var i = 0; i < bg02Tween.transform.childCount; i++)
        {
            bg02Tween.transform.GetChild(i).GetComponent<UISprite>().color = Color.white;
        }

        ShowAppearAnima();
        // Both phases are timed by bg01Tween.duration only; bg02Tween is assumed to finish within
        // it.
        fTime = Time.realtimeSinceStartup + bg01Tween.duration;
        isShow = true;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        // The callback is cleared after each run, so callers must assign doneAction again before
        // each show.
        doneAction = null;
        Time.timeScale = 1;
    }

    private void ShowAppearAnima()
    {
        bg01Tween.PlayForward();
        bg02Tween.PlayForward();
    }

    private void ShowDisAppearAnima()
    {
        // doneAction runs while the screen is fully covered, just before the panels slide back.
        if (doneAction != null)
        {
            doneAction();
        }

        bg01Tween.PlayReverse();
        bg02Tween.PlayReverse();
        fTime = Time.realtimeSinceStartup + bg01Tween.duration;
        isHide = true;
    }
}
