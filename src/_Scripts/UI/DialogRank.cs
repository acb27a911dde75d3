/*
 * Shows a recycled scrolling leaderboard built from the list fakeRankManager returns for the
 * refresh periods elapsed since the stored rank time. Set finds the player's rank, springs the
 * view toward it, and SetItem creates ten rows that UIWrapContent fills through OnUpdateItem. At
 * rank 125 or better, rows map straight to list entries. Otherwise rows 0–99 show the top of the
 * list, row 100 holds a separator node and later rows show entries around the player's rank.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using _Scripts.UI._UIBase;
using _Scripts.CsvDataUtil;
using _Scripts.CsvData;

namespace _Scripts.UI
{
    public class DialogRank : UIDialog
    {
        public UIWrapContent wrapContent;
        private UIScrollView scroll;
        private List<RankNode> nowList;

        GameObject _prefab;
        GameObject[] loopItemArry;

        int firstRank;
        int currentRank;
        bool isTop100;
        RankNode outNode;

        public void Set()
        {
            firstRank = LocalDataManager.GetLocalData(LocalDataType.RankFirst, 0);

            // Ticks divided by rankRefreshTime gives a count of refresh periods. Subtracting the
            // stored count gives how many periods have passed, and that count selects the list
            // returned.
            int nowTime = (int)(System.DateTime.Now.Ticks / HelpUtil.rankRefreshTime);
            int rankTime = LocalDataManager.GetLocalData(LocalDataType.RankTime, 0);
            int deltaTime = nowTime - rankTime;

            nowList = GameManager.Instance.fakeRankManager.GetRankList(deltaTime);

            currentRank = GameManager.Instance.fakeRankManager.GetPlayerRank();
            scroll = wrapContent.transform.parent.GetComponent<UIScrollView>();

            if (currentRank <= 125)
            {
                isTop100 = true;

                if (currentRank > 5)
                {
                    // Rows are 110 units tall. For rank 10 the panel springs to y =
                    // (10+1-2)*110+55 = 1045, which brings the player's row near the top.
                    SpringPanel.Begin(scroll.gameObject, new Vector3(0, (currentRank+1-2)*110+55, 0), 5);
                }
            }
            else
            {
                isTop100 = false;
                // Below the cutoff, the panel springs to a fixed offset.
                SpringPanel.Begin(scroll.gameObject, new Vector3(0, 13695, 0), 5);
            }
                
            SetItem();
        }

        private void SetItem()
        {
            wrapContent.onInitializeItem = OnUpdateItem;

            loopItemArry = new GameObject[10];
            _prefab = Resources.Load("UI/Item/RankItem") as GameObject;

            for (int i = 0; i < 10; i++)
            {
                loopItemArry[i] = GameObject.Instantiate(_prefab);
                loopItemArry[i].transform.parent = wrapContent.transform;
                loopItemArry[i].transform.localScale = Vector3.one;
                loopItemArry[i].transform.localPosition = Vector3.zero;
                loopItemArry[i].name = "Item_" + i;
            }


            if (isTop100)
            {
                // Wrap indices run from 0 down to minIndex. That gives 150 rows (0–149) in the top
                // case and 151 rows (0–150) otherwise, and the extra row is the separator at 100.
                wrapContent.minIndex = -149;
            }
            else
            {
                wrapContent.minIndex = -150;
            }

            wrapContent.maxIndex = 0;
            wrapContent.SortBasedOnScrollMovement();
        }
        
        public override void CloseAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_close);

            this.Close();
        }

        private void OnUpdateItem(GameObject go, int index, int realIndex)
        {
            // UIWrapContent hands out indices counting downward from 0, so negating them gives row
            // numbers 0, 1, 2 and so on.
            realIndex = -realIndex;

            if (isTop100)
            {
                go.GetComponent<RankItem>().Set(realIndex, nowList[realIndex], true);
            }
            else 
            {
                if (realIndex < 100)
                {
                    go.GetComponent<RankItem>().Set(realIndex, nowList[realIndex], true);
                }
                else if (realIndex == 100)
                {
                    outNode.id = currentRank - 100 - 25;
                    go.GetComponent<RankItem>().Set(realIndex, outNode, false);
                }
                else
                {
                    // Rows after the separator start 25 places before the player's rank. With
                    // currentRank 300, row 101 reads nowList[275].
                    int dataIndex = realIndex - 101 + currentRank - 25;
                    if (dataIndex >= nowList.Count)
                    {
                        // Past the end of nowList, the row reuses outNode with score 0 and an id
                        // that continues the sequence.
                        outNode.id = realIndex + currentRank - 25;
                        outNode.score = 0;
                        go.GetComponent<RankItem>().Set(dataIndex, outNode, true);
                    }
                    else
                    {
                        go.GetComponent<RankItem>().Set(dataIndex, nowList[dataIndex], true);
                    }
                }
            }
        }

    }

}
