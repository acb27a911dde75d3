/*
 * Shows the main menu. On entry it loads the player's selected role model under the shop root and
 * plays idle clips on it at random intervals. It also fills in the rank panel from stored
 * experience and flags new inventory with a red point. Every value comes from LocalDataManager and
 * the CSV tables, so the menu keeps no state of its own beyond the spawned model and its timers.
 * OnEnter and OnExit must pair up: OnEnter instantiates a fresh model each time, and OnExit
 * destroys it and stops the idle loop by clearing isShow. The rewarded-video path reads a stored
 * cooldown, plays an ad only when that cooldown has run out, then grants currency and restarts the
 * cooldown.
 */
using System;
using UnityEngine;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using UnityEngine.UI;

namespace _Scripts.UI
{
    public class StartMenu : ShellMenu
    {
        public UISprite[] star;
        public UILabel labelInfo;
        public UILabel labelName;
        public GameObject[] levelObj;
        public GameObject redPoint;
        public UISprite rankLogo;

        public GameObject adWhite;
        public GameObject fxObj;
        public GameObject adGray;
        public UILabel labelAdTime;

        public GameObject handObj;

        /// <summary>
        /// False only before the first OnEnter; it lets the first entry skip the camera switch that
        /// later entries make.
        /// </summary>
        private bool isInit;

        private GameObject roleObj;

        private Animator animator;

        // ReSharper disable once InconsistentNaming
        private int standNum;

        private int roleNum = -1;
        private int ballNum = -1;
        /// <summary>
        /// Local position under shopRoot where each new role model is placed.
        /// </summary>
        private Vector3 defPos = new Vector3(5, 0.5f, -360);

        private CharacterShadowTest shadow;

        private bool isShow;

        /// <summary>
        /// Remaining ad cooldown in the units GetAdTime computes, or -1 when no unlock time is
        /// stored; ShowAd plays an ad only at zero or below.
        /// </summary>
        private float adTime;
        private float fTime;

        /// <summary>
        /// Time since the last idle clip, compared in Update against standTimeDis, a random
        /// interval drawn again after each clip.
        /// </summary>
        private float standTime;
        private float standTimeDis;
        // ReSharper enable once InconsistentNaming


        public override void Refresh()
        {
            base.Refresh();
        }

        

        private void GetAdTime()
        {
            // The stored value is the time at which the next ad unlocks, kept in the same units as
            // now below; "0" is the default when nothing has been stored.
            long goalTime = long.Parse(LocalDataManager.GetLocalData(LocalDataType.VideoTime, "0"));
            long now = DateTime.Now.Ticks / HelpUtil.secTime;
            // Zero means no cooldown was ever set and gets the -1 sentinel, so ShowAd treats the
            // ad as available. Otherwise a goal of 1000 with now at 940 leaves 60, and now at 1010
            // gives -10, already open.
            if (goalTime == 0)
            {
                adTime = -1;
                return;
            }
            adTime = goalTime - now;
        }
        
        public override void OnEnter()
        {
            base.OnEnter();
            isShow = true;
            GetAdTime();

            shadow = GameManager.Instance.shopRoot.GetComponent<CharacterShadowTest>();
            GameManager.Instance.State = GameManager.E_State.UI;

            int id = LocalDataManager.GetInventoryId(E_InventoryType.Role);
            // The prefab path is "Actor/" plus the resource column of the role's CSV row; the
            // model is parented under shopRoot, placed at defPos and turned 10 degrees.
            roleObj = Instantiate(Resources.Load("Actor/" + CsvUtils.GetRole(id).resource)) as GameObject;
            roleObj.transform.parent = GameManager.Instance.shopRoot;
            roleObj.transform.localPosition = defPos;
            roleObj.transform.localRotation = Quaternion.Euler(0f, -10, 0f);
            roleObj.transform.localScale = HelpUtil.GetActorScale(CsvUtils.GetRole(id).modelType);
            animator = roleObj.GetComponentInChildren<Animator>();
            standNum = CsvUtils.GetRole(id).standAct;
            // Starting high makes Update play an idle clip on the first frame whenever the random
            // interval is below 100.
            standTime = 100;
            
            standTimeDis = UnityEngine.Random.Range(HelpUtil.standRdTime0, HelpUtil.standRdTime1);
            // A separate RoleShadow prefab is attached at the model's root only when the quality
            // setting has the shadow-and-outline effect off.
            if (!QualityManager.isShowShadowAndOutline())
            {
                GameObject roleShadow = Instantiate(Resources.Load("Misc/RoleShadow")) as GameObject;
                roleShadow.transform.parent = roleObj.transform;
                roleShadow.transform.localPosition = Vector3.zero;
            }

            GameManager.Instance.SetActorSkin(roleObj, false);
            shadow.Show();

            BgManager.Instance.Show(LocalDataManager.GetInventoryId(E_InventoryType.Scene));
            
            // The first entry leaves the camera alone. A return after a game clears isEndGame and
            // calls SwitchReadyNow, and any other return calls SwitchReady.
            if (!isInit)
            {
                isInit = true;
            }
            else if (ShellManager.Instance.isEndGame)
            {
                ShellManager.Instance.isEndGame = false;
                GameCamera.Instance.CameraBehaviour.SwitchReadyNow();
            }
            else
            {
                GameCamera.Instance.CameraBehaviour.SwitchReady();
            }

            UpdateInfo();

            if (HaveNewInventory())
            {
                redPoint.SetActive(true);
            }
            else
            {
                redPoint.SetActive(false);
            }

            // Once the FirstGame flag is stored as true, the hand object is hidden; nothing here
            // shows it again.
            if (LocalDataManager.GetLocalData(LocalDataType.FirstGame, false))
            {
                handObj.SetActive(false);
            }
        }

        /// <summary>
        /// Rank ids come in groups of three levels per rank. For rank id 5, levelOrder is (5-1)%3 =
        /// 1 and rankNum is (5-1)/3 = 1, so stars 0 and 1 get the lit sprite, star 2 gets the dark
        /// one, and only levelObj[1] is shown.
        /// </summary>
        void UpdateInfo()
        {
            Rank rank = CsvUtils.GetRankByScore(LocalDataManager.GetLocalData(LocalDataType.Exp, 0));
            int levelOrder = (rank.id - 1) % 3;
            int rankNum = (rank.id - 1) / 3;

            for (int i = 0; i < 3; i++)
            {
                if (i <= levelOrder)
                {
                    star[i].spriteName = "xingxing";
                }
                else
                {
                    star[i].spriteName = "xingxingan";
                }

                star[i].gameObject.SetActive(false);
            }

            // With no next rank, the label shows total experience. Otherwise it shows progress
            // within the rank: 250 exp at a rank starting at 200, with the next at 400, reads
            // 50/200.
            if (CsvUtils.GetRank(rank.id + 1) == null)
            {
                labelInfo.text = LocalDataManager.GetLocalData(LocalDataType.Exp, 0).ToString();
            }
            else
            {
                labelInfo.text = (LocalDataManager.GetLocalData(LocalDataType.Exp, 0) - rank.rankExp) + "/" +
                                   (CsvUtils.GetRank(rank.id + 1).rankExp - rank.rankExp);
            }

            labelName.text = rank.stepName;
            rankLogo.spriteName = HelpUtil.GetRankLogoName(rankNum);
            rankLogo.MakePixelPerfect();
            rankLogo.transform.localPosition = new Vector3(0, HelpUtil.GetRankLogoHight(rankNum), 0);

            for (int i = 0; i < 3; i++)
            {
                if (i == levelOrder)
                {
                    levelObj[i].SetActive(true);
                }
                else
                {
                    levelObj[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Clearing isShow stops Update from playing clips on the model that is destroyed here.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();
            isShow = false;
            shadow.enabled = false;

            Destroy(roleObj);
        }

        // ReSharper disable once InconsistentNaming
        public void StartAction()
        {
            ShellManager.Instance.SetActiveMenu(E_MenuType.GameMenu);
        }

        // ReSharper disable once InconsistentNaming
        public void InfoAction()
        {
            ShellManager.Instance.ShowDialogInfo();
        }

        // ReSharper disable once InconsistentNaming
        public void ShopAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            ShellManager.Instance.SetActiveMenu(E_MenuType.ShopRoleMenu);
        }
        
        // ReSharper disable once InconsistentNaming
        public void RankAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_open);
            ShellManager.Instance.ShowDialogRank();
        }

        /// <summary>
        /// Returns true as soon as any of the NewRole, NewBall or NewScene lists holds an entry,
        /// checked in that order; false only when all three are empty.
        /// </summary>
        public bool HaveNewInventory()
        {
            for (int i = 0; i < 3; i++)
            {
                LocalDataType dataType = LocalDataType.NewBall;
                switch (i)
                {
                    case 0:
                        dataType = LocalDataType.NewRole;
                        break;
                    case 1:
                        dataType = LocalDataType.NewBall;
                        break;
                    default:
                        dataType = LocalDataType.NewScene;
                        break;
                }

                if (LocalDataManager.GetIntArray(dataType).Length > 0)
                {
                    return true;
                }
            }

            return false;
        }

        private void ShowAdObj()
        {
        }

        private void NoAd()
        {
        }

        /// <summary>
        /// Plays the role's idle clip, named MyAnimationName.Free plus standNum as two digits
        /// (standNum 3 gives a 03 suffix), each time standTime passes the current random interval.
        /// </summary>
        private void Update()
        {
            if (isShow)
            {
                standTime += Time.deltaTime;
                if (standTime > standTimeDis)
                {
                    standTime = 0;
                    standTimeDis = UnityEngine.Random.Range(HelpUtil.standRdTime0, HelpUtil.standRdTime1);
                    animator.Play(MyAnimationName.Free + standNum.ToString("00"));
                }
            }
        }
        // ReSharper enable once InconsistentNaming
        public void ShowAd()
        {
            // The cooldown is read again at press time, so the decision uses the current clock
            // rather than the value from OnEnter.
            GetAdTime();
            if (adTime <= 0)
            {
                ADManager.Instance.ShowRewardedVideo((done, ad) => AdDone());
            }
        }

        /// <summary>
        /// Setting stopUpdateMoney stops TopMenu's half-second polling of the money label before
        /// the balance changes. The reward is the diaCountAD global, added to the stored Money (50
        /// if none is stored). UpdateVideoTime then restarts the cooldown and GetAdTime reads it
        /// back.
        /// </summary>
        void AdDone()
        {
            ShellManager.Instance.stopUpdateMoney = true;
            // ReSharper disable once InconsistentNaming
            int moneyAD = GlobalCsv.Get().diaCountAD;
            int oldNum = LocalDataManager.GetLocalData(LocalDataType.Money, 50);
            LocalDataManager.SetLocalData(LocalDataType.Money, oldNum + moneyAD);
            LocalDataManager.UpdateVideoTime();
            GetAdTime();
            ShellManager.Instance.ShowDialogGetMoney(0);
        }
    }
}
