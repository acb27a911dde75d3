/*
 * In-match HUD menu. OnEnter resets the mode and name init flags, sets the game state, spawns the
 * ball and teams, and switches to the third-person camera. It also shows the hand hint at full
 * alpha and marks the first game as played. It then hides every panel and fills the one for the
 * current mode: opponent name and icons for Five, zeroed scores and names for Time, and a tutorial
 * prompt chosen by tutorNum for Tutorial. UpdateItem then shows the Five or Time panel and sets
 * isShow, which Update needs before it refreshes the Time clock each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using _Scripts.UI._UIBase;
using _Scripts.CsvDataUtil;
using _Scripts.CsvData;

namespace _Scripts.UI
{
    public class GameMenu : ShellMenu
    {
        public GameObject fiveObj;
        public GameObject timeObj;

        public GameObject handObj;

        public UILabel[] timeLabelScore;
        public UILabel[] timeLabelName;
        public UILabel timeLabelTime;

        public UILabel fiveLabelName;
        public UISprite fiveSpriteIcon;

        //tutorials
        public UILabel tutorLabel;
        public GameObject tutorObjNew;
        public UISprite playerIcon;


        ModeStateManager manager;

        bool isShow;

        public override void Init()
        {
            base.Init();
        }

        public override void Refresh()
        {
            base.Refresh();
        }

        public override void OnEnter()
        {
            // Update and UpdateItem read manager, so it must be assigned first. Both OnEnter and
            // UpdateItem take it again from modeManager.
            manager = GameManager.Instance.modeManager;
            base.OnEnter();

            GameManager.Instance.modeManager.isInit = false;

            GameManager.Instance.fakeRankManager.isInitName = false;

            GameManager.Instance.State = GameManager.E_State.GAME;
            GameManager.Instance.GenBall();
            GameManager.Instance.GenTeams();
            GameManager.Instance.shadow.Show();
            GameCamera.Instance.CameraBehaviour.Switch3RD();
            handObj.SetActive(true);
            handObj.GetComponent<UIWidget>().alpha = 1;
            LocalDataManager.SetLocalData(LocalDataType.FirstGame, true);

            // HideAll clears isShow, so the Time clock stops updating until UpdateItem runs at the
            // end of OnEnter.
            HideAll();

            tutorObjNew.SetActive(false);

            if (manager.type == E_ModeStateType.Five)
            {
                fiveLabelName.text = GameManager.Instance.fakeRankManager.GetRandomName();
                playerIcon.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(GameManager.Instance.skinIdPlayer);
                fiveSpriteIcon.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(GameManager.Instance.skinIdEnemy);
            }
            else if (manager.type == E_ModeStateType.Time)
            {
                SetTimeScore(0, 0);
                timeLabelName[0].text = "玩家";
                timeLabelName[1].text = GameManager.Instance.fakeRankManager.GetRandomName();

            }
            else if (manager.type == E_ModeStateType.Tutorial)
            {
                tutorObjNew.SetActive(true);

                // Only tutorNum 0 gets the first prompt; every other value gets the second.
                if(GameManager.Instance.modeManager.tutorNum == 0)
                {
                    tutorLabel.text = "拿起球扣篮";
                }
                else
                {
                    tutorLabel.text = "灌篮击败对手";
                }
            }

            UpdateItem();
        }

        IEnumerator HideHand()
        {
            float time = 1;
            
            while (time > 0)
            {
                time -= Time.deltaTime;
                
                // time starts at 1 and is lowered before this check, so the fade starts on the
                // first frame. Alpha falls from just under 1 to 0 over about one second, and then
                // the hand is deactivated.
                if (time < 1)
                {
                    handObj.GetComponent<UIWidget>().alpha = time;
                }
                
                yield return null;
            }
            
            handObj.SetActive(false);
        }

        public void StartHideHand()
        {
            StartCoroutine(HideHand());
        }

        public void UpdateItem()
        {
            manager = GameManager.Instance.modeManager;
            
            isShow = true;

            if (manager.type == E_ModeStateType.Five)
            {
                fiveObj.SetActive(true);
            }
            else if (manager.type == E_ModeStateType.Time)
            {
                timeObj.SetActive(true);
            }
        }

        /// <summary>
        /// HideAll also hides the tutorial object, so a mode panel only comes back through
        /// UpdateItem or OnEnter.
        /// </summary>
        public void HideAll()
        {
            Debug.Log("hide all");

            isShow = false;

            fiveObj.SetActive(false);
            timeObj.SetActive(false);
            tutorObjNew.SetActive(false);
        }

        void Update()
        {
            if (isShow)
            {
                if (manager.type == E_ModeStateType.Time)
                {
                    timeLabelTime.text = manager.GetTime();
                }
            }
        }

        /// <summary>
        /// Index 0 is the player's side and index 1 the opponent's, matching the name labels set in
        /// OnEnter.
        /// </summary>
        public void SetTimeScore(int a, int b)
        {
            timeLabelScore[0].text = a.ToString();
            timeLabelScore[1].text = b.ToString();
        }

        public override void OnExit()
        {
            base.OnExit();

        }

    }
}
