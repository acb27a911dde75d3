/*
 * Init must run before onEnter. It stores the ids and their matching models, which must be in the
 * same order and of the same count, and reads the item type from the parent menu. Every move and
 * every use ends in Show, which stores the choice and clears the new flag through
 * LocalDataManager, then asks the shop header to refresh its red point.
 */
using System.Collections.Generic;
using UnityEngine;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    /// <summary>
    /// Browses one shop list (its type from the menu that owns it): only the current model shows,
    /// the equipped one first; seeing an item clears its new flag.
    /// </summary>
    public class ShopItem : MonoBehaviour
    {
        public GameObject useObj;
        public GameObject usedObj;

        private List<int> ids;
        private List<GameObject> models;
        private E_InventoryType type;
        private int index;

        public void Init(List<int> ids, List<GameObject> models)
        {
            this.ids = ids;
            this.models = models;
            ShellMenu menu = GetComponentInParent<ShellMenu>();
            // A parent menu that is neither ShopRoleMenu nor ShopBallMenu, or no parent menu at
            // all, makes this the scene shop.
            type = menu is ShopRoleMenu ? E_InventoryType.Role : menu is ShopBallMenu ? E_InventoryType.Ball : E_InventoryType.Scene;
        }

        public void onEnter()
        {
            // The equipped id must be in ids; otherwise IndexOf gives -1 and later index lookups
            // fail.
            index = ids.IndexOf(LocalDataManager.GetInventoryId(type));
            Show();
        }

        public void onExit()
        {
        }

        public GameObject GetCurrentObj()
        {
            return models[index];
        }

        public void LeftAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            // Adding Count before subtracting keeps the result non-negative: with 4 items, index 0
            // becomes (0 + 4 - 1) % 4 = 3.
            index = (index + ids.Count - 1) % ids.Count;
            Show();
        }

        public void RightAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            index = (index + 1) % ids.Count;
            Show();
        }

        public void UseAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            LocalDataManager.SetInventoryId(type, ids[index]);
            Show();
        }

        private void Show()
        {
            for (int i = 0; i < models.Count; i++)
            {
                models[i].SetActive(i == index);
            }

            if (type == E_InventoryType.Scene)
            {
                BgManager.Instance.Show(ids[index]);
            }

            // This runs after SetInventoryId in UseAction, so the item just used shows as equipped
            // at once.
            bool used = ids[index] == LocalDataManager.GetInventoryId(type);
            useObj.SetActive(!used);
            usedObj.SetActive(used);

            LocalDataManager.RemoveNewInventory(type, ids[index]);
            ShellManager.Instance.headerMap[E_HeaderType.ShopHeader].RefreshRedPoint();
        }
    }
}
