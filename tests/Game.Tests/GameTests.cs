using System;
using System.Linq;
using _Scripts.CsvDataUtil;
using _Scripts.FSM;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;

// Rounds and the three modes, played through the scene that the host builds.
public class GameTests
{
    static GameManager gm => GameManager.Instance;

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Frame();
        }
    }

    static T Find<T>() where T : Component
    {
        return Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 2000 && !done(); i++)
        {
            Engine.Frame();
        }
        Assert.True(done());
    }

    static void StartGame(bool timeMode, bool tutorDone = true)
    {
        Engine.Reset();
        SceneBuilder.Build(timeMode);
        if (tutorDone)
        {
            LocalDataManager.SetLocalData(LocalDataType.Tutor, true);
        }
        Frames(5);
        ShellManager.Instance.SetActiveMenu(E_MenuType.GameMenu);
        Frames(2);
    }

    // Puts the ball in the hands of actorList[index] just short of its dunk line, and plays the
    // dunk to its end.
    static void Dunk(int index)
    {
        Actor a = gm.actorList[index];
        a.transform.position = new Vector3(0, 0, index == 0 ? 52 : -52);
        a.transform.rotation = Quaternion.Euler(0, index == 0 ? 0 : 180, 0);
        gm.actorList[1 - index].transform.position = new Vector3(50, 0, 0);
        Ball.Instance.Catcher = a;
        Until(() => gm.State == GameManager.E_State.Half);
    }

    [Fact]
    public void DunkScoresAndFiveWinMovesOn()
    {
        StartGame(false);
        int exp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
        Dunk(0);
        Assert.Equal(1, gm.modeManager.scorePlayer);
        Assert.Equal(E_TeamType.Player, gm.lastWinTeamType);
        Until(() => Find<DialogFiveGame>() != null);
        Assert.Equal(1, gm.modeManager.fiveNum);
        Assert.Equal(exp + GlobalCsv.Get().winExp, LocalDataManager.GetLocalData(LocalDataType.Exp, 0));
    }

    [Fact]
    public void AiDunksWhenLeftAlone()
    {
        StartGame(false);
        Until(() => gm.State == GameManager.E_State.Half);
        Assert.Equal(E_TeamType.Enmey, gm.lastWinTeamType);
        Assert.Equal(1, gm.modeManager.scoreEnemy);
    }

    [Fact]
    public void FiveProgressStaysInBounds()
    {
        StartGame(false);
        Dunk(1);
        Until(() => Find<DialogFiveGame>() != null);
        Assert.Equal(0, gm.modeManager.fiveNum);
        // Continue, once the transition that opened the dialog is over: the next match.
        Frames(60);
        Find<DialogFiveGame>().CloseAction();
        Until(() => gm.modeManager.isInit && Find<DialogFiveGame>() == null);
        gm.modeManager.fiveNum = 4;
        Dunk(0);
        Until(() => Find<DialogResult>() != null);
        Assert.Equal(0, gm.modeManager.fiveNum);
    }

    [Fact]
    public void SprintIntoCarrierDropsTheBall()
    {
        StartGame(false);
        Actor player = gm.actorList[0];
        Actor ai = gm.actorList[1];
        ai.transform.position = Vector3.zero;
        Ball.Instance.Catcher = ai;
        Frames(1);
        player.transform.position = new Vector3(0, 0, -5);
        player.bumpController.speed = 30;
        Frames(1);
        Assert.Equal(E_MoveType.Fly, ai.MoveType);
        Assert.Equal(E_MoveType.Bump, player.MoveType);
        Assert.Null(Ball.Instance.Catcher);
        Assert.Equal(1, Handheld.vibrateCount);
        Frames(20);
        Assert.NotEqual(E_MoveType.Fly, ai.MoveType);
        Assert.NotEqual(E_MoveType.Bump, player.MoveType);
    }

    [Fact]
    public void AiHeadsForTheBallThenItsDunkLine()
    {
        StartGame(false);
        Actor ai = gm.actorList[1];
        ai.transform.position = new Vector3(10, 0, 0);
        Ball.Instance.transform.position = new Vector3(10, 0, 20);
        Assert.Equal(new Vector2(0, 1), new AttackPatrol(ai).GetDirection());
        Ball.Instance.Catcher = ai;
        Vector2 dir = new AttackShot(ai).GetDirection();
        Assert.True(dir.x < 0 && dir.y < 0 && Mathf.Abs(dir.magnitude - 1) < 0.001f);
    }

    [Fact]
    public void TutorialEndsWithThePlayersSecondDunk()
    {
        StartGame(false, false);
        Assert.Equal(E_ModeStateType.Tutorial, gm.modeManager.type);
        Dunk(0);
        Until(() => gm.modeManager.tutorNum == 1 && gm.modeManager.isInit);
        Dunk(0);
        Until(() => ShellManager.Instance.activeMenu is StartMenu);
        Assert.True(LocalDataManager.GetLocalData(LocalDataType.Tutor, false));
        Assert.Equal(E_ModeStateType.Five, gm.modeManager.type);
    }

    [Fact]
    public void TimeModeEndsAtZero()
    {
        StartGame(true);
        Assert.Equal(E_ModeStateType.Time, gm.modeManager.type);
        Dunk(0);
        Until(() => Find<DialogScoreInGame>() != null);
        Find<DialogScoreInGame>().CloseAction();
        Assert.Equal(GameManager.E_State.GAME, gm.State);
        gm.modeManager.timeLeft = 0.05f;
        Frames(3);
        DialogScore dialog = Find<DialogScore>();
        Assert.True(dialog.whiteObj.activeSelf);
        Assert.Equal(GameManager.E_State.UI, gm.State);
        Assert.Equal("00:00", gm.modeManager.GetTime());
    }
}
