/*
 * Shop page for scenes. Unlike the ball and role pages it builds no models: sceneList comes from
 * the public field. Init, run once, passes that list and the scene inventory keys to a new
 * ShopItem. It also routes drag and press on the box to the camera's scene controls. OnExit hides
 * the scene objects and shows the background of the scene stored in inventory again.
 */
using System.Collections.Generic;
using UnityEngine;
using _Scripts.UI._UIBase;
using _Scripts.CsvDataUtil;
using _Scripts.CsvData;

namespace _Scripts.UI
{
    public class ShopSceneMenu : ShellMenu
    {
        private ShopItem shopItem;

        private bool IsInit;

        private List<int> indexList;

        public List<GameObject> sceneList;

        public GameObject box;

        public override void Init()
        {
            base.Init();

            if (!IsInit)
            {
                IsInit = true;

                indexList = CsvUtils.GetInventoryKey(E_InventoryType.Scene);

                GameObject shopItemAsset = Resources.Load("UI/Item/ShopItem") as GameObject;
                GameObject shopItemObj = GameObject.Instantiate(shopItemAsset);

                shopItemObj.transform.parent = mainController.transform;
                shopItemObj.transform.localPosition = Vector3.zero;
                shopItemObj.transform.localScale = Vector3.one;
                shopItem = shopItemObj.GetComponent<ShopItem>();
                shopItem.Init(indexList, sceneList);

                UIEventListener.Get(box).onDrag += onDrag;
                UIEventListener.Get(box).onPress += onPress;
            }
        }

        public override void Refresh()
        {
            base.Refresh();

        }
        
        public override void OnEnter()
        {
            base.OnEnter();
            
            Init();

            GameCamera.Instance.CameraBehaviour.SwitchShopScene();
            shopItem.onEnter();
        }


        public override void OnExit()
        {

            base.OnExit();

            // The loop runs over indexList's count, so sceneList needs at least as many entries as
            // there are scene keys.
            for (int i = 0; i < indexList.Count; i++)
            {
                sceneList[i].SetActive(false);
            }

            shopItem.onExit();

            // Shows the background for the stored scene id again after the previews are hidden.
            BgManager.Instance.Show(LocalDataManager.GetInventoryId(E_InventoryType.Scene));
        }

        public void onDrag(GameObject go, Vector2 delta)
        {
            GameCamera.Instance.CameraBehaviour.OnDragScene(delta);
        }

        public void onPress(GameObject go, bool isPress)
        {
            GameCamera.Instance.CameraBehaviour.isPressInScene = isPress;
        }
    }

}
