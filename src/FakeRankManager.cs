using System.Collections.Generic;
using UnityEngine;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;

/// <summary>
/// Made-up opponents and leaderboard. The player climbs 10 places for each exp point from the
/// RankFirst drawn at the first login; the others' scores rise 2 points each refresh period.
/// </summary>
public class FakeRankManager : MonoBehaviour
{
    public bool isInitName;

    static List<NameCsv> names;
    string randomName;

    static List<NameCsv> Names => names ??= CsvUtils.Load<NameCsv>("name");

    public static string GetName(int id)
    {
        return Names[id % Names.Count].name;
    }

    public string GetRandomName()
    {
        if (!isInitName)
        {
            isInitName = true;
            randomName = GetName(Random.Range(0, Names.Count));
        }
        return randomName;
    }

    public string GetRoleIcon(int skinId)
    {
        return CsvUtils.GetRoleIcon(skinId);
    }

    public int GetPlayerRank()
    {
        int exp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
        return Mathf.Max(1, LocalDataManager.GetLocalData(LocalDataType.RankFirst, 9999) - exp * 10);
    }

    public List<RankNode> GetRankList(int periods)
    {
        int exp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
        int place = GetPlayerRank();
        int rankFirst = LocalDataManager.GetLocalData(LocalDataType.RankFirst, 9999);
        System.Random rd = new System.Random(LocalDataManager.GetLocalData(LocalDataType.RankNameIndex, 0));
        List<RankNode> list = new List<RankNode>();
        for (int i = 0; i < Mathf.Max(150, place + 25); i++)
        {
            RankNode node;
            node.id = rd.Next(Names.Count);
            // The score a player at this place would have (10 places an exp point, as the
            // player's own), kept above the player's score before the player's place and below it
            // after, so the list stays best first.
            node.score = Mathf.Max(0, (rankFirst - 1 - i) / 10) + periods * 2;
            if (i < place - 1)
            {
                node.score = Mathf.Max(node.score, exp);
            }
            else if (i == place - 1)
            {
                node.id = -1;
                node.score = exp;
            }
            else
            {
                node.score = Mathf.Min(node.score, exp);
            }
            list.Add(node);
        }
        return list;
    }
}
