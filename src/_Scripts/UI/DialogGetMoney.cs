/*
 * Shows a "+amount" label that tweens toward the top menu's money display, then closes after 1.7
 * seconds and resumes money updates.
 */
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using UnityEngine;

namespace _Scripts.UI
{
	public class DialogGetMoney : UIDialog
	{
		public void Set(int num = 0)
		{
			// A num of 0 falls back to the ad reward amount from GlobalCsv.
			this.labelInfo.text = "+" + ((num == 0) ? GlobalCsv.Get().diaCountAD : num);
			this.labelInfo.transform.parent.GetComponent<TweenPosition>().to = (ShellManager.Instance.menuMap[E_MenuType.TopMenu] as TopMenu).GetMoneyLocalPosition();
			base.Invoke("CloseAction", 1.7f);
		}

		public override void CloseAction()
		{
			ShellManager.Instance.stopUpdateMoney = false;
			base.Close();
		}

		public UILabel labelInfo;
	}
}
