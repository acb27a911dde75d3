using UnityEngine;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;

namespace _Scripts.UI
{
    /// <summary>
    /// One coin pack of DialogPurchase; the coins are added only when the store reports it paid.
    /// </summary>
    public class PurchaseItem : MonoBehaviour
    {
        public UILabel labelMoney;
        public UILabel labelPrice;

        private PurchaseCsv pack;

        public void Set(int i)
        {
            pack = CsvUtils.GetPurchase(i);
            labelMoney.text = pack.money.ToString();
            labelPrice.text = pack.price;
        }

        public void BuyAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            AndroidManager.Purchase(pack.sku, OnPurchaseSuccess);
        }

        private void OnPurchaseSuccess(string skuId)
        {
            LocalDataManager.SetLocalData(LocalDataType.Money, LocalDataManager.GetLocalData(LocalDataType.Money, 0) + pack.money);
        }
    }
}
