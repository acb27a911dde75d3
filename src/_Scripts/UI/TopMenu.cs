/*
 * Keeps the top bar's money label in step with the stored Money value by polling it every half
 * second, unless ShellManager.stopUpdateMoney is set. On entry it shows either a back button or a
 * settings button, depending on which menu is active. Its buttons forward to ShellManager or open
 * the settings panel.
 */
using _Scripts.UI._UIBase;
using UnityEngine;

namespace _Scripts.UI
{
    public class TopMenu : ShellMenu
    {
        public UILabel label;
        public GameObject back;
        public GameObject settting;
        public Transform money;
        public GameObject setPanel;


        private float time;

        /// <summary>
        /// Adds the parent's local offset to money's, giving its position in the grandparent's
        /// space; any rotation or scale on the parent is not applied.
        /// </summary>
        public Vector3 GetMoneyLocalPosition()
        {
            return money.localPosition + money.transform.parent.localPosition;
        }

        private void Start()
        {
            label.text = LocalDataManager.GetLocalData(LocalDataType.Money, 0).ToString();
        }

        // ReSharper disable once InconsistentNaming
        public void BackAction()
        {
            ShellManager.Instance.BackPressed();
        }

        // ReSharper disable once InconsistentNaming
        public void PurchaseAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_open);
            ShellManager.Instance.ShowDialogPurchase();
        }
        
        // ReSharper disable once InconsistentNaming
        public void SettingAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_open);
            setPanel.SetActive(true);
        }

        void Update()
        {
            if (!ShellManager.Instance.stopUpdateMoney)
            {
                // The timer advances only while polling is allowed, so after stopUpdateMoney is
                // cleared the next refresh comes within half a second.
                time += Time.deltaTime;
                if (time > 0.5f)
                {
                    time = 0;
                    label.text = LocalDataManager.GetLocalData(LocalDataType.Money, 0).ToString();
                }
            }
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // Reads activeMenu at the moment this bar is entered: on the start menu the settings
            // button replaces the back button.
            if (ShellManager.Instance.activeMenu is StartMenu)
            {
                back.SetActive(false);
                settting.SetActive(true);
            }
            else
            {
                back.SetActive(true);
                settting.SetActive(false);
            }
        }
    }
}
