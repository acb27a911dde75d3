/*
 * Checks each rewarded-video path against the saved coin balance and the game flow it rejoins: the
 * start menu's ad and its cooldown, the Five-mode rematch, the Time-mode extra time and the timed
 * coin button. Each test builds the scene through TestScene's Open or StartGame and then calls the
 * dialog or button action directly. It then advances frames and asserts on Money, the mode
 * counters and which dialogs are open. The reward is always read from GlobalCsv, so the expected
 * sums follow the data table rather than a fixed number.
 */
using _Scripts.CsvDataUtil;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using Xunit;
using static TestScene;

// The rewarded videos, each joined to its flow.
public class AdTests
{
    /// <summary>
    /// Every paid ad in these tests adds exactly this amount to Money, so a start of 100 becomes
    /// 100 + reward after one payout and 100 + 2 * reward after two.
    /// </summary>
    static int reward => GlobalCsv.Get().diaCountAD;

    [Fact]
    public void StartMenuAdPaysOnceThenWaitsForTheCooldown()
    {
        Open(before: () => LocalDataManager.SetLocalData(LocalDataType.Money, 100));
        StartMenu start = (StartMenu)ShellManager.Instance.activeMenu;
        start.ShowAd();
        Assert.Equal(100 + reward, Money);
        Assert.Equal("+" + reward, Find<DialogGetMoney>().labelInfo.text);
        // A second ad shown at once must leave Money unchanged, because the cooldown is still
        // running.
        start.ShowAd();
        Assert.Equal(100 + reward, Money);
        // Once the cooldown has run out it pays again.
        LocalDataManager.SetLocalData(LocalDataType.VideoTime, "1");
        start.ShowAd();
        Assert.Equal(100 + 2 * reward, Money);
    }

    [Fact]
    public void FiveRematchUndoesTheLossAndPlaysOn()
    {
        StartGame(false);
        // With fiveNum at 2, the enemy's dunk (actor 1) should drop it to 1. The rematch must then
        // put it back to 2, reset the enemy's score to 0 and resume the GAME state.
        gm.modeManager.fiveNum = 2;
        Dunk(1);
        Until(() => Find<DialogFiveGame>() != null);
        Assert.Equal(1, gm.modeManager.fiveNum);
        // Once the transition that opened the dialog is over.
        Until(() => !ShellManager.Instance.changeUI.gameObject.activeSelf);
        Find<DialogFiveGame>().RetryAction();
        Until(() => Find<DialogFiveGame>() == null && gm.modeManager.isInit && !ShellManager.Instance.changeUI.gameObject.activeSelf);
        Assert.Equal(2, gm.modeManager.fiveNum);
        Assert.Equal(GameManager.E_State.GAME, gm.State);
        Assert.Equal(0, gm.modeManager.scoreEnemy);
    }

    [Fact]
    public void TimeRematchAddsTimeOnce()
    {
        StartGame(true);
        // With 0.05 s left, two frames run the clock out, and the first expiry offers the retry
        // button.
        gm.modeManager.timeLeft = 0.05f;
        Frames(2);
        DialogScore dialog = Find<DialogScore>();
        Assert.True(dialog.retryObj.activeSelf);
        dialog.RetryAction();
        Frames(1);
        Assert.Null(Find<DialogScore>());
        Assert.Equal(GameManager.E_State.GAME, gm.State);
        // The extra time may already have lost up to one second to the frame that ran, so a range
        // is accepted.
        Assert.InRange(gm.modeManager.timeLeft, GlobalCsv.Get().timeAddTime - 1, GlobalCsv.Get().timeAddTime);
        // A second expiry must hide the retry button, since the bonus time is granted only once
        // per match.
        gm.modeManager.timeLeft = 0.05f;
        Frames(2);
        Assert.False(Find<DialogScore>().retryObj.activeSelf);
    }

    [Fact]
    public void TimerAdsPaysOnceItsTimerRunsOut()
    {
        try
        {
            // starttimer is static, so it is shortened for this test and put back to 120 in
            // finally to keep other tests from seeing the short timer.
            TimerAds.starttimer = 1;
            Open(before: () => LocalDataManager.SetLocalData(LocalDataType.Money, 100));
            TimerAds timer = Find<TimerAds>();
            Assert.False(timer.GetCoins.interactable);
            Frames(30);
            Assert.True(timer.GetCoins.interactable);
            timer.GetCoins.onClick.Invoke();
            Assert.Equal(100 + reward, Money);
            Assert.NotNull(Find<DialogGetMoney>());
            Frames(1);
            // One frame after the payout the button is disabled again.
            Assert.False(timer.GetCoins.interactable);
        }
        finally
        {
            TimerAds.starttimer = 120;
        }
    }
}
