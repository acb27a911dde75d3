/*
 * Tab buttons for the shop's role, ball and scene pages. Clicking one plays a click and passes
 * control to that menu. It also disables the clicked button's collider and re-enables the one
 * disabled before, so the current tab can't be clicked again. Enabling the object marks the role
 * button as current without changing the menu.
 */
using UnityEngine;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class shopManager : MonoBehaviour
    {
        public GameObject boll;
        public GameObject player;
        public GameObject SceneBg;

        GameObject oldGameObject;

        // Use this for initialization
        public void Start()
        {
            UIEventListener.Get(boll).onClick = BallAction;
            UIEventListener.Get(player).onClick = RoleAction;
            UIEventListener.Get(SceneBg).onClick = SceneAction;
        }

        void OnEnable()
        {
            SetOldGo(player);
        }

        //role
        public void RoleAction(GameObject btn)
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);

            ShellManager.Instance.MenuPassed(E_MenuType.ShopRoleMenu);

            SetOldGo(btn);
        }

        //ball
        public void BallAction(GameObject btn)
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);

            ShellManager.Instance.MenuPassed(E_MenuType.ShopBallMenu);

            SetOldGo(btn);
        }

        //scene
        public void SceneAction(GameObject btn)
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);

            ShellManager.Instance.MenuPassed(E_MenuType.ShopSceneMenu);

            SetOldGo(btn);

        }
        
        /// <summary>
        /// At most one button has its collider disabled at a time. The first call finds
        /// oldGameObject unset and only disables. Each button needs a BoxCollider.
        /// </summary>
        private void SetOldGo(GameObject go)
        {
            if (oldGameObject)
            {
                oldGameObject.GetComponent<BoxCollider>().enabled = true;
            }
            
            go.GetComponent<BoxCollider>().enabled = false;
            
            oldGameObject = go;
        }
    }

}
