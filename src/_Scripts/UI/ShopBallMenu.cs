/*
 * Shop page for balls. Init builds its contents once: for each ball inventory key it instantiates
 * the model under the shop root with a kinematic rigidbody and a BallRot. It moves the model and
 * its children to the ball layer, adds a ShadowFollow shadow and, when quality allows, the ball's
 * effect, and leaves each ball inactive. It then creates a ShopItem under the main controller and
 * hands it the keys and balls. OnEnter switches the camera, lets ShopItem take over and turns on
 * the ball light, and OnExit hides the balls and the light. Dragging the box spins ShopItem's
 * current object about y.
 */
using System.Collections.Generic;
using UnityEngine;
using _Scripts.UI._UIBase;
using _Scripts.CsvDataUtil;
using _Scripts.CsvData;

namespace _Scripts.UI
{
    public class ShopBallMenu : ShellMenu
    {
        public GameObject box;
        private ShopItem shopItem;
        private bool IsInit;

        private List<int> indexList;
        private List<GameObject> ballList;
        Vector3 rot = Vector3.zero;

        float speedX = 1;
        float speedY = 0.5f;

        GameObject currentObj;

        public override void Init()
        {
            base.Init();

            // base.Init runs on every call, but models and listeners are built only once, so
            // repeated OnEnter calls neither duplicate balls nor stack handlers.
            if (IsInit) { return; }

            IsInit = true;

            indexList = CsvUtils.GetInventoryKey(E_InventoryType.Ball);

            ballList = new List<GameObject>();

            for (int i = 0; i < indexList.Count; i++)
            {
                GameObject ballAsset = Resources.Load("Ball/" + CsvUtils.GetBall(indexList[i]).resource) as GameObject;
                GameObject ball = GameObject.Instantiate(ballAsset);
                ball.transform.parent = GameManager.Instance.shopRoot;
                ball.transform.localPosition = HelpUtil.defBallPos;
                // Kinematic, so gravity and collisions leave the display ball where it is placed.
                ball.GetComponent<Rigidbody>().isKinematic = true;
                BallRot ballRot = ball.AddComponent<BallRot>();

                ball.SetActive(false);

                ball.layer = HelpUtil.ballLayer;
                NGUITools.SetChildLayer(ball.transform, HelpUtil.ballLayer);

                GameObject shadowAsset = Resources.Load("Misc/BallShadow") as GameObject;
                GameObject shadow = GameObject.Instantiate(shadowAsset);
                // The shadow is a sibling under the same parent, not a child of the ball.
                // ShadowFollow is given the ball's transform as its target.
                shadow.transform.parent = ball.transform.parent;
                ShadowFollow follow = shadow.AddComponent<ShadowFollow>();
                follow.target = ball.transform;
                ballRot.shadow = shadow;

                //Fx
                if (QualityManager.isShowFx())
                {
                    GameObject bollFxAsset = Resources.Load(CsvUtils.GetBallFxName(indexList[i])) as GameObject;
                    GameObject bollFx = GameObject.Instantiate(bollFxAsset);
                    bollFx.transform.parent = ball.transform;
                    bollFx.transform.localPosition = Vector3.zero;
                    bollFx.transform.localScale = Vector3.one;
                }

                ballList.Add(ball);
            }

            GameObject shopItemAsset = Resources.Load("UI/Item/ShopItem") as GameObject;
            GameObject shopItemObj = GameObject.Instantiate(shopItemAsset);
            shopItemObj.transform.parent = mainController.transform;
            shopItemObj.transform.localPosition = Vector3.zero;
            shopItemObj.transform.localScale = Vector3.one;
            shopItem = shopItemObj.GetComponent<ShopItem>();
            shopItem.Init(indexList, ballList);

            UIEventListener.Get(box).onDrag += onDrag;

            UIEventListener.Get(box).onPress += onPress;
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

            ShellManager.Instance.ballLight.SetActive(true);

        }

        public override void OnExit()
        {
            base.OnExit();

            for (int i = 0; i < indexList.Count; i++)
            {
                ballList[i].SetActive(false);
            }
            
            ShellManager.Instance.ballLight.SetActive(false);
            shopItem.onExit();
        }

        public void onDrag(GameObject go, Vector2 delta)
        {
            currentObj = shopItem.GetCurrentObj();

            rot = currentObj.transform.localEulerAngles;
            // A leftward drag with delta.x = -10 adds 10 degrees to y at speedX 1.
            rot.y += -delta.x * speedX;

            currentObj.transform.localEulerAngles = rot;


        }

        public void onPress(GameObject go, bool isPress)
        {
            // The press state is published on ShellManager so other code can read it.
            ShellManager.Instance.isBallPress = isPress;
        }
    }

}
