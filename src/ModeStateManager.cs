using _Scripts.CsvDataUtil;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;

/// <summary>
/// The match flow of the three modes: the tutorial's two steps, Five (one dunk a match, five wins
/// to finish) and Time (dunk as often as the clock allows).
/// </summary>
public class ModeStateManager : MonoBehaviour
{
    public E_ModeStateType type;
    public E_ModeStateType defaultType = E_ModeStateType.Five;
    public int tutorNum;
    public bool isInit;
    public int fiveNum;
    public int maxWinNum;
    public int scorePlayer;
    public int scoreEnemy;
    public float timeLeft;
    private float pauseEnd;

    void Start()
    {
        type = LocalDataManager.GetLocalData(LocalDataType.Tutor, false) ? defaultType : E_ModeStateType.Tutorial;
    }

    void Update()
    {
        GameManager gm = GameManager.Instance;
        if (gm.State == GameManager.E_State.GAME && !isInit)
        {
            StartMatch();
        }
        // The clock stops while a dunk plays, so the match never ends in slow motion.
        if (type == E_ModeStateType.Time && gm.State == GameManager.E_State.GAME && !Ball.Instance.isDunk)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0)
            {
                timeLeft = 0;
                TimeUp();
            }
        }
        // Real time, because the dunk leaves the game in slow motion until the transition.
        if (pauseEnd > 0 && pauseEnd < Time.realtimeSinceStartup)
        {
            pauseEnd = 0;
            // Unless the player has left the game meanwhile.
            if (gm.State == GameManager.E_State.Half)
            {
                ShellManager.Instance.PlayBlackDelay(AfterDunk);
            }
        }
    }

    public string GetTime()
    {
        int s = (int)System.Math.Ceiling(timeLeft);
        return (s / 60).ToString("00") + ":" + (s % 60).ToString("00");
    }

    void StartMatch()
    {
        isInit = true;
        scorePlayer = 0;
        scoreEnemy = 0;
        if (type == E_ModeStateType.Time)
        {
            timeLeft = GlobalCsv.Get().timeModeTime;
            GameManager.Instance.watchAdInTimeMode = false;
        }
        NewRound();
    }

    void NewRound()
    {
        Ball.Instance.Reset();
        GameManager.Instance.ResetActors();
        GameManager.Instance.State = GameManager.E_State.GAME;
        GameCamera.Instance.CameraBehaviour.Switch3RD();
    }

    public void AddScore(E_TeamType teamType)
    {
        if (teamType == E_TeamType.Player)
        {
            scorePlayer++;
        }
        else
        {
            scoreEnemy++;
        }
        if (type == E_ModeStateType.Time)
        {
            (ShellManager.Instance.menuMap[E_MenuType.GameMenu] as GameMenu).SetTimeScore(scorePlayer, scoreEnemy);
        }
    }

    public void OnDunkEnd()
    {
        pauseEnd = Time.realtimeSinceStartup + 1.5f;
    }

    /// <summary>
    /// Runs while the transition covers the screen, after a dunk's pause.
    /// </summary>
    void AfterDunk()
    {
        bool isWin = GameManager.Instance.lastWinTeamType == E_TeamType.Player;
        if (type == E_ModeStateType.Tutorial)
        {
            if (!isWin)
            {
                NewRound();
            }
            else if (tutorNum == 0)
            {
                tutorNum = 1;
                ShellManager.Instance.SetActiveMenu(E_MenuType.GameMenu);
            }
            else
            {
                LocalDataManager.SetLocalData(LocalDataType.Tutor, true);
                type = defaultType;
                Ball.Instance.ResetResult();
                ShellManager.Instance.BackToStartMenu();
            }
        }
        else if (type == E_ModeStateType.Time)
        {
            ShellManager.Instance.ShowDialogScoreInGame(NextRound, scorePlayer, scoreEnemy);
        }
        else
        {
            FiveEnd(isWin);
        }
    }

    void NextRound()
    {
        ShellManager.Instance.UpdateGameMenu();
        NewRound();
    }

    void FiveEnd(bool isWin)
    {
        GameManager.Instance.statusManager.ResultGame(isWin);
        AudioManager.Instance.PlaySound(isWin ? SoundIds.Game_win : SoundIds.Game_lose);
        GameCamera.Instance.CameraBehaviour.SwitchEnd();
        int before = fiveNum;
        fiveNum = isWin ? fiveNum + 1 : Mathf.Max(fiveNum - 1, 0);
        maxWinNum = Mathf.Max(maxWinNum, fiveNum);
        int num = fiveNum;
        int max = maxWinNum;
        // After the fifth win the dialog opens the result and the progress starts again.
        if (fiveNum == 5)
        {
            fiveNum = 0;
            maxWinNum = 0;
        }
        ShellManager.Instance.ShowDialogFiveGame(num, () => fiveNum = before, () => ShellManager.Instance.SetActiveMenu(E_MenuType.GameMenu), max);
    }

    void TimeUp()
    {
        bool isWin = scorePlayer > scoreEnemy;
        GameManager.Instance.State = GameManager.E_State.UI;
        AudioManager.Instance.PlaySound(isWin ? SoundIds.Game_win : SoundIds.Game_lose);
        GameCamera.Instance.CameraBehaviour.SwitchEnd();
        DialogScore dialog = ShellManager.Instance.ShowDialogScore(isWin, TimeRetry, scorePlayer, scoreEnemy);
        // The rematch gives more time once a match.
        if (GameManager.Instance.watchAdInTimeMode)
        {
            dialog.retryObj.SetActive(false);
        }
    }

    void TimeRetry()
    {
        timeLeft += GlobalCsv.Get().timeAddTime;
        NewRound();
    }
}
