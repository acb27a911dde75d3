using System;
using System.Linq;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;

// The scene that the host builds, and the few steps the tests share.
public static class TestScene
{
    public static GameManager gm => GameManager.Instance;
    public static ShellManager shell => ShellManager.Instance;
    public static StartMenu start => (StartMenu)shell.menuMap[E_MenuType.StartMenu];
    public static TopMenu top => (TopMenu)shell.menuMap[E_MenuType.TopMenu];
    public static int Money => LocalDataManager.GetLocalData(LocalDataType.Money, 0);

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Frame();
        }
    }

    public static T Find<T>() where T : Component
    {
        return Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public static void Until(Func<bool> done)
    {
        for (int i = 0; i < 2000 && !done(); i++)
        {
            Engine.Frame();
        }
        Assert.True(done());
    }

    // A fresh scene on the start menu. prefs names the PlayerPrefs file; before runs ahead of the
    // first frame (data the start menu reads).
    public static void Open(bool timeMode = false, string prefs = null, Action before = null)
    {
        Engine.Reset();
        BackKeyManager.Instance.PopAllFromStack();
        PlayerPrefs.FilePath = prefs;
        SceneBuilder.Build(timeMode);
        before?.Invoke();
        Frames(5);
    }

    public static void StartGame(bool timeMode, bool tutorDone = true)
    {
        Open(timeMode, null, () =>
        {
            if (tutorDone)
            {
                LocalDataManager.SetLocalData(LocalDataType.Tutor, true);
            }
        });
        ShellManager.Instance.SetActiveMenu(E_MenuType.GameMenu);
        Frames(2);
    }

    // Puts the ball in the hands of actorList[index] just short of its dunk line, and plays the
    // dunk to its end.
    public static void Dunk(int index)
    {
        Actor a = gm.actorList[index];
        a.transform.position = new Vector3(0, 0, index == 0 ? 52 : -52);
        a.transform.rotation = Quaternion.Euler(0, index == 0 ? 0 : 180, 0);
        gm.actorList[1 - index].transform.position = new Vector3(50, 0, 0);
        Ball.Instance.Catcher = a;
        Until(() => gm.State == GameManager.E_State.Half);
    }
}
