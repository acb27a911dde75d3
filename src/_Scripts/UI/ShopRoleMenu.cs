/*
 * Shop page for characters, built like the ball page. Init runs once: it instantiates each role
 * key's model under the shop root at the default role position, scaled by its model type, and
 * applies the actor skin. It adds a simple shadow when quality turns off shadows and outlines,
 * leaves each model inactive, and hands them all to a new ShopItem. OnEnter switches to the shop
 * camera and lets ShopItem take over, and OnExit hides every model. Dragging the box rotates the
 * current model.
 */
using System.Collections.Generic;
using UnityEngine;
using _Scripts.UI._UIBase;
using _Scripts.CsvDataUtil;
using _Scripts.CsvData;

namespace _Scripts.UI
{
    public class ShopRoleMenu : ShellMenu
    {
        public GameObject box;

        private ShopItem shopItem;

        private bool IsInit;

        private List<int> indexList;
        private List<GameObject> roleList;


        Vector3 rot = Vector3.zero;
        float speed = 1;
        private int onNum;
        private int rangeNum;

        GameObject currentObj;

        public override void Init()
        {
            base.Init();

            // Models and the drag handler are created only on the first call; later calls run only
            // base.Init.
            if (IsInit) { return; }

            IsInit = true;

            indexList = CsvUtils.GetInventoryKey(E_InventoryType.Role);

            roleList = new List<GameObject>();

            for (int i = 0; i < indexList.Count; i++)
            {
                GameObject playerAsset = Resources.Load("Actor/" + CsvUtils.GetRole(indexList[i]).resource) as GameObject;
                GameObject player = GameObject.Instantiate(playerAsset);
                player.transform.parent = GameManager.Instance.shopRoot;
                player.transform.localPosition = HelpUtil.defRolePos;
                player.transform.localScale = HelpUtil.GetActorScale(CsvUtils.GetRole(indexList[i]).modelType);

                GameManager.Instance.SetActorSkin(player, false);
                player.SetActive(false);

                // This shadow is parented to the model, so it moves and hides with it.
                if (!QualityManager.isShowShadowAndOutline())
                {
                    GameObject asset = Resources.Load("Misc/RoleShadow") as GameObject;
                    GameObject go = GameObject.Instantiate(asset);
                    go.transform.parent = player.transform;
                    go.transform.localPosition = Vector3.zero;
                }

                roleList.Add(player);
            }

            GameObject shopItemAsset = Resources.Load("UI/Item/ShopItem") as GameObject;
            GameObject shopItemObj = GameObject.Instantiate(shopItemAsset);
            shopItemObj.transform.parent = mainController.transform;
            shopItemObj.transform.localPosition = Vector3.zero;
            shopItemObj.transform.localScale = Vector3.one;
            shopItem = shopItemObj.GetComponent<ShopItem>();
            shopItem.Init(indexList, roleList);

            UIEventListener.Get(box).onDrag += onDrag;
            
        }
        
        public override void Refresh()
        {
            base.Refresh();

        }

        public override void OnEnter()
        {
            base.OnEnter();

            Init();
            
            GameCamera.Instance.CameraBehaviour.SwitchShop();
            shopItem.onEnter();
        }

        public override void OnExit()
        {
            base.OnExit();

            for (int i = 0; i < indexList.Count; i++)
            {
                roleList[i].SetActive(false);
            }

            shopItem.onExit();
        }

        public void onDrag(GameObject go, Vector2 delta)
        {
            currentObj = shopItem.GetCurrentObj();
            
            rot = currentObj.transform.localEulerAngles;
            // A rightward drag (positive delta.x) turns the model by negative degrees, one degree
            // per unit at speed 1.
            rot.y += -delta.x * speed;
            
            currentObj.transform.localEulerAngles = rot;

        }
    }

}
