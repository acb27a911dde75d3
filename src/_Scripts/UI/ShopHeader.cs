/*
 * Shop tab header. The three actions play a click and pass control to the role, ball or scene shop
 * menu. Entering the header refreshes the red dots.
 */
using UnityEngine;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class ShopHeader : ShellHeader
    {
        public GameObject[] redPoint;
        //role
        public void RoleAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            ShellManager.Instance.MenuPassed(E_MenuType.ShopRoleMenu);
        }

        //ball
        public void BallAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            ShellManager.Instance.MenuPassed(E_MenuType.ShopBallMenu);
        }

        //scene
        public void SceneAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            ShellManager.Instance.MenuPassed(E_MenuType.ShopSceneMenu);
        }

        public override void OnEnter()
        {
            base.OnEnter();
            
            RefreshRedPoint();
        }

        public override void RefreshRedPoint()
        {
            // Indices 0, 1 and 2 map to role, ball and scene, so redPoint needs at least three
            // entries in that order. A dot shows when that category's stored list of new ids is
            // non-empty.
            for (int i = 0; i < 3; i++)
            {
                // The switch overwrites this default for every i in 0–2.
                LocalDataType type = LocalDataType.NewBall;

                switch (i)
                {
                    case 0: type = LocalDataType.NewRole; break;
                    case 1: type = LocalDataType.NewBall; break;
                    case 2: type = LocalDataType.NewScene; break;
                }
                if (LocalDataManager.GetIntArray(type).Length != 0)
                {
                    redPoint[i].SetActive(true);
                }
                else
                {
                    redPoint[i].SetActive(false);
                }
            }
        }
    }

}
