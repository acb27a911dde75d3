/*
 * Mid-game score dialog. Set stores a callback, hides the game menu, resets the ball's result and
 * shows both scores with the player label and a random opponent name.
 */
using System;
using UnityEngine;
using _Scripts.UI._UIBase;
using _Scripts.CsvDataUtil;
using _Scripts.CsvData;

namespace _Scripts.UI
{
    public class DialogScoreInGame : UIDialog
    {
        System.Action _action;

        public UILabel labelScore0;
        public UILabel labelScore1;
        public UILabel labelName0;
        public UILabel labelName1;

        public void Set(System.Action action, int score0, int score1)
        {
            _action = action;

            ShellManager.Instance.HideGameMenu();
            
            Ball.Instance.ResetResult();

            labelScore0.text = score0.ToString();
            labelScore1.text = score1.ToString();

            labelName0.text = "PLAYER";
            labelName1.text = GameManager.Instance.fakeRankManager.GetRandomName();
        }

        public override void CloseAction()
        {
            // The stored callback runs before the dialog closes, on every close.
            if (_action != null)
            {
                _action();
            }
            this.Close();
        }
    }

}
