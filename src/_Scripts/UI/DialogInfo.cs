/*
 * Shows the player's stored experience, the rank it maps to, that rank's step within its tier and
 * the tier's logo, then moves an effect object onto the tier's slot. Set must run to fill the
 * dialog, and closing just closes it.
 */
using UnityEngine;
using _Scripts.UI._UIBase;
using _Scripts.CsvDataUtil;
using _Scripts.CsvData;

namespace _Scripts.UI
{
    public class DialogInfo : UIDialog
    {
        public UILabel labelNum;
        public UILabel labelLevel;
        public UISprite rankLogo;
        public Transform[] texArry;
        public GameObject fxObj;

        // Use this for initialization
        public void Set()
        {
            int exp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
            Rank rank = CsvUtils.GetRankByScore(exp);
            // Rank ids are grouped three to a tier: step is the place within the tier and rankNum
            // is the tier index. For rank.id 5, step is 1 (shown as II) and rankNum is 1.
            int step = (rank.id - 1) %3;
            int rankNum = (rank.id - 1) / 3;

            labelNum.text = exp.ToString();
            switch(step){
                case 0:
                    labelLevel.text = rank.stepName + " I";
                    break;
                case 1:
                    labelLevel.text = rank.stepName + " II";
                    break;
                default:
                    labelLevel.text = rank.stepName + " III";
                    break;
            }

            rankLogo.spriteName = HelpUtil.GetRankLogoName(rankNum);
            rankLogo.MakePixelPerfect();
            // The effect is moved onto the tier's slot, so texArry needs an entry for every tier
            // index that rankNum can reach.
            fxObj.transform.position = texArry[rankNum].transform.position;
        }



        public override void CloseAction()
        {
            this.Close();

        }
    }

}
