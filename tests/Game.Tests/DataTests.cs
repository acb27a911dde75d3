using System;
using System.Linq;
using _Scripts.CsvDataUtil;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;
using static TestScene;

// The tables as the start menu and the dunk camera read them.
public class DataTests
{
    [Fact]
    public void StartMenuShowsTheRankReachedAndItsProgress()
    {
        Open();
        StartMenu menu = (StartMenu)ShellManager.Instance.activeMenu;
        // Inside a rank; exactly on a rank's threshold; the last rank (no next one: the raw exp).
        foreach (var (exp, info, name, step, tier) in new[] { (130, "30/100", "Bronze", 1, 0), (300, "0/100", "Silver", 0, 1), (950, "950", "Gold", 2, 2) })
        {
            LocalDataManager.SetLocalData(LocalDataType.Exp, exp);
            ShellManager.Instance.SetActiveMenu(E_MenuType.StartMenu);
            Frames(1);
            Assert.Equal(info, menu.labelInfo.text);
            Assert.Equal(name, menu.labelName.text);
            Assert.Equal(step, Array.FindIndex(menu.levelObj, o => o.activeSelf));
            Assert.Single(menu.levelObj, o => o.activeSelf);
            Assert.Equal(HelpUtil.GetRankLogoName(tier), menu.rankLogo.spriteName);
        }
    }

    [Fact]
    public void DunkCameraRowIsTheZoneThatHoldsTheBall()
    {
        Assert.Equal(2, CsvUtils.GetDunkCamera(new Vector3(-30, 0, 40)).id);
        Assert.Equal(3, CsvUtils.GetDunkCamera(new Vector3(30, 0, 40)).id);
        // Outside every zone: the first row.
        Assert.Equal(1, CsvUtils.GetDunkCamera(new Vector3(0, 0, 105)).id);
    }
}
