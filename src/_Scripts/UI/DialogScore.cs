/*
 * End-of-match score dialog. Set hides the game menu, resets the ball's result and shows both
 * scores and names. It hides the retry object on a win and the white object on a loss. While the
 * dialog is shown, Update drains a countdown from adTime into the rematch sprite's fill. Retry
 * plays a rewarded video, and its completion flags watchAdInTimeMode, runs the stored callback and
 * closes. Continue reports the result and opens the result dialog.
 */
using System;
using UnityEngine;
using _Scripts.UI._UIBase;
using _Scripts.CsvDataUtil;
using _Scripts.CsvData;

namespace _Scripts.UI
{
    public class DialogScore : UIDialog
    {
        bool _isWin;
        System.Action _action;

        public GameObject retryObj;
        public GameObject whiteObj;
        public GameObject grayObj;

        public UILabel labelScore0;
        public UILabel labelScore1;
        public UILabel labelName0;
        public UILabel labelName1;

        public UISprite spriteRematch;

        float fTime;

        public void Set(bool isWin, System.Action action, int score0, int score1)
        {
            _isWin = isWin;
            _action = action;
            
            ShellManager.Instance.HideGameMenu();
            
            Ball.Instance.ResetResult();

            if (isWin)
            {
                retryObj.SetActive(false);
            }
            else
            {
                whiteObj.SetActive(false);
            }

            labelScore0.text = score0.ToString();
            labelScore1.text = score1.ToString();

            labelName0.text = "PLAYER";
            labelName1.text = GameManager.Instance.fakeRankManager.GetRandomName();

            // Starts the countdown that Update drains. If adTime is zero or less, Update never
            // changes the fill.
            fTime = GameManager.Instance.adTime;
        }

        public void RetryAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            // The completion lambda ignores both of its parameters, so AdDone runs on every call
            // of it.
            ADManager.Instance.ShowRewardedVideo((done, ad) => AdDone());
        }
                
        void Update()
        {
            if (fTime > 0)
            {
                fTime -= Time.deltaTime;

                // The fill is floored at 0.01 and never reaches zero. With adTime 5 and 0.03 s
                // left, the ratio is 0.006, so 0.01 is shown.
                if (fTime / GameManager.Instance.adTime < 0.01f)
                {
                    spriteRematch.fillAmount = 0.01f;
                }
                else
                {
                    spriteRematch.fillAmount = fTime / GameManager.Instance.adTime;
                }
            }
        }

        void AdDone()
        {
            GameManager.Instance.watchAdInTimeMode = true;
            ShellManager.Instance.UpdateGameMenu();

            if (_action != null) { _action(); }
            this.CloseAction();
        }

        public void ContinueAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);


            GameManager.Instance.statusManager.ResultGame(_isWin);
            ShellManager.Instance.ShowDialogResult(_isWin);

            this.CloseAction();
        }

        public override void CloseAction()
        {
            this.Close();
        }
    }

}
