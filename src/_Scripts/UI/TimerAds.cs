/*
 * Runs a countdown on a rewarded-ad button. The button stays disabled until the timer reaches
 * zero, the remaining time is shown as minutes and seconds, and a finished ad grants the
 * diaCountAD reward and restarts the countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class TimerAds : MonoBehaviour
    {
        private float timer;
        /// <summary>
        /// Shared by all instances; every reset, including the first one in Start, copies its
        /// current value, 120 seconds by default.
        /// </summary>
        public static float starttimer = 120f;
        public Button GetCoins;

        string timerFormatted;
        public Text timertxt;

        // Start is called before the first frame update
        void Start()
        {
            timer =
            starttimer;
            GetCoins.onClick.AddListener(() => ADManager.Instance.ShowRewardedVideo(CompleteMethod));
        }

        // Update is called once per frame
        void Update()
        {

            if (timer > 0)
            {
                // Unscaled time keeps the countdown running when Time.timeScale is zero. Once
                // timer reaches zero or below, it is no longer decremented and the button is
                // enabled.
                timer -= Time.unscaledDeltaTime;
                GetCoins.interactable = false;
            }
            else
            {
                GetCoins.interactable = true;
            }

            TimeSpan timespan = TimeSpan.FromSeconds(timer);
            // For example, 75.4 seconds shows as 01:15. The text is rewritten every frame, so text
            // set in AdDone or CompleteMethod lasts only until the next Update.
            timerFormatted = string.Format("{0:00}:{1:00}", timespan.Minutes, timespan.Seconds);
            timertxt.text = timerFormatted;
        }

        public void AdDone()
        {
            timertxt.text = "No Ads";
            timer = starttimer;
        }
        /// <summary>
        /// On a completed ad, the stored Money (20 if none is stored) rises by diaCountAD and the
        /// video cooldown is stored; in both branches the countdown restarts from starttimer.
        /// </summary>
        private void CompleteMethod(bool completed, string advertiser)
        {
            if (completed)
            {
                ShellManager.Instance.stopUpdateMoney = true;
                // ReSharper disable once InconsistentNaming
                int moneyAD = GlobalCsv.Get().diaCountAD;
                int oldNum = LocalDataManager.GetLocalData(LocalDataType.Money, 20);
                LocalDataManager.SetLocalData(LocalDataType.Money, oldNum + moneyAD);
                LocalDataManager.UpdateVideoTime();
                ShellManager.Instance.ShowDialogGetMoney(0);
                timer = starttimer;
            }
            else
            {
                timertxt.text = "No Ads";
                timer = starttimer;
            }
        }
    }
}
