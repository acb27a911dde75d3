using UnityEngine;

namespace _Scripts.UI
{
    /// <summary>
    /// One leaderboard row: place, name and score, or the gap row between the top hundred and the
    /// rows around the player.
    /// </summary>
    public class RankItem : MonoBehaviour
    {
        public UILabel labelRank;
        public UILabel labelName;
        public UILabel labelScore;
        public GameObject gapObj;

        public void Set(int index, RankNode node, bool isShow)
        {
            gapObj.SetActive(!isShow);
            if (isShow)
            {
                labelRank.text = (index + 1).ToString();
                labelName.text = node.id == -1 ? "PLAYER" : FakeRankManager.GetName(node.id);
                labelScore.text = node.score.ToString();
            }
            else
            {
                labelRank.text = labelName.text = labelScore.text = "";
            }
        }
    }
}
