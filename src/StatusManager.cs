using UnityEngine;
using _Scripts.CsvDataUtil;

public class StatusManager : MonoBehaviour
{
    // Settles a match: the global table's exp and money for a win or a loss.
    public void ResultGame(bool isWin)
    {
        GlobalCsv g = GlobalCsv.Get();
        LocalDataManager.SetLocalData(LocalDataType.Exp, LocalDataManager.GetLocalData(LocalDataType.Exp, 0) + (isWin ? g.winExp : g.loseExp));
        LocalDataManager.SetLocalData(LocalDataType.Money, LocalDataManager.GetLocalData(LocalDataType.Money, 0) + (isWin ? g.winMoney : g.loseMoney));
    }
}
