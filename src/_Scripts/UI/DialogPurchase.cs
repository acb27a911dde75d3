/*
 * Fills the purchase dialog with six PurchaseItem rows from one prefab, stacked downward under
 * root and each given its index 0–5. Closing plays the close sound first.
 */
using UnityEngine;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogPurchase : UIDialog
    {
        int h=140;
        public Transform root;

        // Use this for initialization
        public void Set()
        {
            GameObject purchaseItem = Resources.Load("UI/Item/PurchaseItem") as GameObject;
            for (int i=0; i<6; i++)
            {
                GameObject go = GameObject.Instantiate(purchaseItem);

                go.transform.parent = this.root;
                // Row i sits at y = -i*h, so row 3 is at -420.
                go.transform.localPosition = new Vector3(0, -i*h, 0);
                go.transform.localScale = Vector3.one;
                go.GetComponent<PurchaseItem>().Set(i);
            }

        }

        public override void CloseAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_close);
            Close();
        }
    }
}
