/*
 * Plays whole rounds through the host-built scene: dunks by either side, the AI scoring on its
 * own, the Five mode's series counter, the bump that knocks the ball loose, the AI's steering, the
 * two-dunk tutorial and the Time mode's clock. Each test starts a match with StartGame, where a
 * first argument of true gives Time mode and a second argument of false gives the tutorial. It
 * forces a situation by writing fields such as fiveNum, timeLeft or Ball.Instance.Catcher, then
 * runs frames with Frames or Until and checks scores, states, dialogs and saved data.
 */
using System.Linq;
using _Scripts.CsvDataUtil;
using _Scripts.FSM;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;
using static TestScene;

// Rounds and the three modes, played through the scene that the host builds.
public class GameTests
{
    [Fact]
    public void DunkScoresAndFiveWinMovesOn()
    {
        StartGame(false);
        // Exp and the camera's field of view are read before the dunk. The win must add exactly
        // winExp, and the camera must be back at its starting field of view once the Five dialog
        // shows.
        int exp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
        float fieldOfView = GameCamera.Instance.MainCamera.fieldOfView;
        Dunk(0);
        Assert.Equal(1, gm.modeManager.scorePlayer);
        Assert.Equal(E_TeamType.Player, gm.lastWinTeamType);
        Until(() => Find<DialogFiveGame>() != null);
        Assert.Equal(fieldOfView, GameCamera.Instance.MainCamera.fieldOfView);
        Assert.Equal(1, gm.modeManager.fiveNum);
        Assert.Equal(exp + GlobalCsv.Get().winExp, LocalDataManager.GetLocalData(LocalDataType.Exp, 0));
    }

    [Fact]
    public void AiDunksWhenLeftAlone()
    {
        StartGame(false);
        // The player is given no input, so the only way to reach Half is the AI scoring by itself.
        Until(() => gm.State == GameManager.E_State.Half);
        Assert.Equal(E_TeamType.Enmey, gm.lastWinTeamType);
        Assert.Equal(1, gm.modeManager.scoreEnemy);
    }

    [Fact]
    public void FiveProgressStaysInBounds()
    {
        StartGame(false);
        // The enemy's dunk with fiveNum already at 0 must leave it at 0, not push it negative.
        Dunk(1);
        Until(() => Find<DialogFiveGame>() != null);
        Assert.Equal(0, gm.modeManager.fiveNum);
        // Continue, once the transition that opened the dialog is over: the next match.
        Frames(60);
        Find<DialogFiveGame>().CloseAction();
        Until(() => gm.modeManager.isInit && Find<DialogFiveGame>() == null);
        // GameMenu, entered again, shows its panel.
        Frames(60);
        // A localPosition.y of 0 means the GameMenu panel has slid fully in.
        Assert.Equal(0, shell.menuMap[E_MenuType.GameMenu].mainController.transform.localPosition.y);
        // At the other end, a player win with fiveNum at 4 ends the series with the result dialog
        // and resets the counter to 0.
        gm.modeManager.fiveNum = 4;
        Dunk(0);
        Until(() => Find<DialogResult>() != null);
        Assert.Equal(0, gm.modeManager.fiveNum);
    }

    [Fact]
    public void SprintIntoCarrierDropsTheBall()
    {
        StartGame(false);
        // These tests rely on actorList holding the player at index 0 and the AI at index 1.
        Actor player = gm.actorList[0];
        Actor ai = gm.actorList[1];
        ai.transform.position = Vector3.zero;
        Ball.Instance.Catcher = ai;
        Frames(1);
        // The AI stands at the origin with the ball, and the player is 5 units behind it on z with
        // bump speed 30. One frame is enough for the bump to land, so both actors change move type
        // and the ball is freed with one vibration.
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
        // The striker is up again before the dropped ball lands on it: the strike takes the ball.
        Assert.Equal(player, Ball.Instance.Catcher);
    }

    [Fact]
    public void AiHeadsForTheBallThenItsDunkLine()
    {
        StartGame(false);
        Actor ai = gm.actorList[1];
        // The ball lies 20 units straight ahead of the AI along z, so patrolling toward it gives
        // (0, 1) in the x-z plane.
        ai.transform.position = new Vector3(10, 0, 0);
        Ball.Instance.transform.position = new Vector3(10, 0, 20);
        Assert.Equal(new Vector2(0, 1), new AttackPatrol(ai).GetDirection());
        Ball.Instance.Catcher = ai;
        // Once the AI carries the ball, the shot direction is expected to be a unit vector with
        // negative x and negative z.
        Vector2 dir = new AttackShot(ai).GetDirection();
        Assert.True(dir.x < 0 && dir.y < 0 && Mathf.Abs(dir.magnitude - 1) < 0.001f);
    }

    [Fact]
    public void TutorialEndsWithThePlayersSecondDunk()
    {
        StartGame(false, false);
        Assert.Equal(E_ModeStateType.Tutorial, gm.modeManager.type);
        Dunk(0);
        // The second dunk waits until the tutorial counter has reached 1 and the mode has finished
        // setting up again.
        Until(() => gm.modeManager.tutorNum == 1 && gm.modeManager.isInit);
        Dunk(0);
        Until(() => ShellManager.Instance.activeMenu is StartMenu);
        Assert.True(LocalDataManager.GetLocalData(LocalDataType.Tutor, false));
        Assert.Equal(E_ModeStateType.Five, gm.modeManager.type);
    }

    [Fact]
    public void TutorialFootstepsEndPastTheDunkLine()
    {
        StartGame(false, false);
        Actor player = gm.actorList[0];
        Ball.Instance.Catcher = player;
        Frames(2);
        // Only active footstep markers are taken, found by their clone name and assumed to be in
        // walking order.
        Vector3[] steps = Engine.Objects.Where(o => o.activeInHierarchy && o.name == "TutorStep(Clone)").Select(o => o.transform.position).ToArray();
        // The footsteps' end lies one step past the last.
        player.transform.position = 2 * steps[4] - steps[3];
        Frames(2);
        Assert.Equal(E_MoveType.Dunk, player.MoveType);
    }

    [Fact]
    public void TimeModeEndsAtZero()
    {
        StartGame(true);
        Assert.Equal(E_ModeStateType.Time, gm.modeManager.type);
        Dunk(0);
        // Closing the in-game score dialog after a dunk must hand control straight back to the
        // GAME state.
        Until(() => Find<DialogScoreInGame>() != null);
        Find<DialogScoreInGame>().CloseAction();
        Assert.Equal(GameManager.E_State.GAME, gm.State);
        // With 0.05 s left, three frames end the clock. That shows the final score dialog with
        // whiteObj, moves the state to UI and formats the clock as "00:00".
        gm.modeManager.timeLeft = 0.05f;
        Frames(3);
        DialogScore dialog = Find<DialogScore>();
        Assert.True(dialog.whiteObj.activeSelf);
        Assert.Equal(GameManager.E_State.UI, gm.State);
        Assert.Equal("00:00", gm.modeManager.GetTime());
    }
}
