/*
 * Drives the menu shell through ShellManager and checks what the player would see: the start
 * menu's contents, the shop tabs and back button, the rank dialog, settings that persist across
 * starts, the back key's closing order, the exit and quit queries, the rate prompt, the coin
 * flight and the black transition. Tests open the UI with Open or StartGame from TestScene. They
 * act by calling button handlers or pressing Escape, then advance frames so that tweens and
 * transitions finish before anything is asserted.
 */
using System;
using System.IO;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;
using static TestScene;

// The menus, dialogs, back key and transition, through ShellManager.
public class ShellTests
{
    /// <summary>
    /// audioSources and soundIds are treated as parallel arrays: the UI music is the source at the
    /// index where soundIds holds Bgm_ui.
    /// </summary>
    static AudioSource music => AudioManager.Instance.audioSources[Array.IndexOf(AudioManager.Instance.soundIds, SoundIds.Bgm_ui)];

    static void Escape()
    {
        // One frame after the key press lets the shell handle the key before the caller asserts.
        Input.PressKey(KeyCode.Escape);
        Frames(1);
    }

    [Fact]
    public void StartMenuShowsTheChosenRoleRankCoinsAndArena()
    {
        // The save data is written in the before callback so that the start menu reads it as it
        // opens.
        Open(before: () =>
        {
            LocalDataManager.SetLocalData(LocalDataType.Money, 120);
            LocalDataManager.SetLocalData(LocalDataType.Exp, 130);
            LocalDataManager.SetInventoryId(E_InventoryType.Role, 1);
            LocalDataManager.SetInventoryId(E_InventoryType.Scene, 2);
        });
        Assert.Same(start, shell.activeMenu);
        Assert.True(music.isPlaying);
        // One model on the stage, playing role 1's idle (its standAct is 2).
        Animator model = Assert.Single(gm.shopRoot.GetComponentsInChildren<Animator>());
        Assert.Equal(MyAnimationName.Free + "02", model.currentState);
        // Exp 130 is expected to show as "30/100", the progress within the current rank step.
        Assert.Equal("30/100", start.labelInfo.text);
        Assert.Equal("120", top.label.text);
        // Only the third scene is active, matching the scene id 2 stored above.
        Assert.Equal(new[] { false, false, true }, Array.ConvertAll(BgManager.Instance.scenes, s => s.activeSelf));
        // First login: the unequipped items are new.
        Assert.True(start.redPoint.activeSelf);
    }

    [Fact]
    public void ShopTabsAndBack()
    {
        Open();
        ShopHeader header = (ShopHeader)shell.headerMap[E_HeaderType.ShopHeader];
        start.ShopAction();
        // Fifteen frames let the menu switch and its tweens finish before the panels are checked.
        Frames(15);
        Assert.IsType<ShopRoleMenu>(shell.activeMenu);
        Assert.True(shell.activeMenu.mainController.gameObject.activeSelf);
        Assert.False(start.mainController.gameObject.activeSelf);
        Assert.True(top.back.activeSelf && !top.settting.activeSelf);
        Assert.True(header.mainController.gameObject.activeSelf && header.TabForegrounds[0].activeSelf);
        header.BallAction();
        Frames(15);
        Assert.IsType<ShopBallMenu>(shell.activeMenu);
        Assert.True(header.TabForegrounds[1].activeSelf && !header.TabForegrounds[0].activeSelf);
        Assert.True(shell.ballLight.activeSelf);
        top.BackAction();
        Frames(15);
        Assert.Same(start, shell.activeMenu);
        Assert.True(start.mainController.gameObject.activeSelf && top.settting.activeSelf);
        Assert.False(header.mainController.gameObject.activeSelf || shell.ballLight.activeSelf);
        // Back at once from the shop: the start panel, still sliding out, turns and slides in.
        start.ShopAction();
        Frames(1);
        top.BackAction();
        // The start panel's y must never fall over ten frames and must reach 0, starting no lower
        // than -1280. So the panel reverses mid-slide instead of jumping or sliding out first.
        float y = -1280;
        for (int i = 0; i < 10; i++)
        {
            Frames(1);
            Assert.True(start.mainController.transform.localPosition.y >= y);
            y = start.mainController.transform.localPosition.y;
        }
        Assert.Equal(0, y);
    }

    [Fact]
    public void InfoShowsTheRankStep()
    {
        // Exp 450 is expected to give the "Silver II" label and the "rank1" logo.
        Open(before: () => LocalDataManager.SetLocalData(LocalDataType.Exp, 450));
        start.InfoAction();
        DialogInfo info = Find<DialogInfo>();
        Assert.Equal("450", info.labelNum.text);
        Assert.Equal("Silver II", info.labelLevel.text);
        Assert.Equal("rank1", info.rankLogo.spriteName);
    }

    [Fact]
    public void SettingsAreStoredAndReadAtTheNextStart()
    {
        // A temporary file is used for the prefs so that both Open calls below share one store.
        // The finally block resets the engine before deleting the file.
        string prefs = Path.GetTempFileName();
        try
        {
            Open(prefs: prefs);
            top.SettingAction();
            DialogSetting panel = top.setPanel.GetComponent<DialogSetting>();
            Frames(1);
            // Sound and vibration start on, showing their 0 objects. Muting should stop the UI
            // music at once.
            Assert.True(panel.sound0.activeSelf && panel.vibrate0.activeSelf);
            panel.UnSoundAction();
            panel.UnVibrateAction();
            Assert.False(music.isPlaying);
            panel.CloseAction();
            Assert.False(top.setPanel.activeSelf);
            // It opens again, on the back-key stack.
            top.SettingAction();
            // Escape on a reopened settings panel closes only that panel and must not open the
            // exit query.
            Escape();
            Assert.False(top.setPanel.activeSelf);
            Assert.Null(Find<DialogQuery>());

            // The second start reads the same prefs file, so the music stays off and both toggles
            // show their 1 objects.
            Open(prefs: prefs);
            Assert.False(music.isPlaying);
            top.SettingAction();
            panel = top.setPanel.GetComponent<DialogSetting>();
            Frames(1);
            Assert.True(panel.sound1.activeSelf && !panel.sound0.activeSelf);
            Assert.True(panel.vibrate1.activeSelf && !panel.vibrate0.activeSelf);
        }
        finally
        {
            Engine.Reset();
            File.Delete(prefs);
        }
    }

    [Fact]
    public void BackKeyClosesTheTopDialogFirst()
    {
        Open();
        start.InfoAction();
        top.SettingAction();
        // Each Escape closes only the topmost open dialog, settings first and then info. The keys
        // are used up there, so no exit query appears and the start menu stays active.
        Escape();
        Assert.False(top.setPanel.activeSelf);
        Assert.NotNull(Find<DialogInfo>());
        Escape();
        Assert.Null(Find<DialogInfo>());
        Assert.Null(Find<DialogQuery>());
        Assert.Same(start, shell.activeMenu);
    }

    [Fact]
    public void ExitQueryQuitsOnlyOnYes()
    {
        Open();
        // Escape on the bare start menu opens the exit query; No must close it without asking the
        // application to quit.
        Escape();
        Find<DialogQuery>().NoAction();
        Frames(1);
        Assert.Null(Find<DialogQuery>());
        Assert.False(Application.quitRequested);
        Escape();
        Find<DialogQuery>().YesAction();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void QuitGameQueryGoesBackToTheStartMenu()
    {
        StartGame(false);
        Escape();
        Find<DialogQuery>().YesAction();
        // Yes hides the player's actor at once, but the menu stays GameMenu until the transition
        // switches to StartMenu.
        Assert.False(gm.actorList[0].gameObject.activeSelf);
        Assert.IsType<GameMenu>(shell.activeMenu);
        Until(() => shell.activeMenu is StartMenu);
        Until(() => !shell.changeUI.gameObject.activeSelf);
        Assert.Equal(GameManager.E_State.UI, gm.State);
        Assert.Null(Find<DialogQuery>());
    }

    [Fact]
    public void RateQueryFollowsTheFirstWonMatchUntilRated()
    {
        StartGame(false);
        // Closing a lost result must not bring up the rate query.
        shell.ShowDialogResult(false).CloseAction();
        Until(() => shell.activeMenu is StartMenu && !shell.changeUI.gameObject.activeSelf);
        Assert.Null(Find<DialogQuery>());

        shell.SetActiveMenu(E_MenuType.GameMenu);
        Frames(2);
        // With fiveNum at 4, one player dunk wins the series, giving the first won result in this
        // test.
        gm.modeManager.fiveNum = 4;
        Dunk(0);
        Until(() => Find<DialogResult>() != null);
        Find<DialogResult>().CloseAction();
        // The rate query is expected on the start menu once the transition after the won result
        // has finished.
        Until(() => Find<DialogQuery>() != null && !shell.changeUI.gameObject.activeSelf);
        Assert.Same(start, shell.activeMenu);
        Find<DialogQuery>().YesAction();
        Assert.True(LocalDataManager.IsHaveRate());

        // After rating, even a won result no longer brings the query back.
        shell.ShowDialogResult(true).CloseAction();
        Until(() => !shell.changeUI.gameObject.activeSelf);
        Assert.Null(Find<DialogQuery>());
    }

    [Fact]
    public void GetMoneyFliesToTheCoinsThenCloses()
    {
        Open(before: () => LocalDataManager.SetLocalData(LocalDataType.Money, 100));
        Frames(10);
        start.ShowAd();
        DialogGetMoney dialog = Find<DialogGetMoney>();
        Transform fly = dialog.labelInfo.transform.parent;
        // The flying label heads for the coin label's local position in the top bar.
        Assert.Equal(top.GetMoneyLocalPosition(), fly.GetComponent<TweenPosition>().to);
        // The coins label waits for the flight.
        Frames(48);
        Assert.True(Vector3.Distance(top.GetMoneyLocalPosition(), fly.localPosition) < 0.01f);
        Assert.Equal("100", top.label.text);
        Frames(5);
        Assert.Null(Find<DialogGetMoney>());
        Assert.False(shell.stopUpdateMoney);
        Frames(16);
        Assert.Equal(Money.ToString(), top.label.text);
    }

    [Fact]
    public void TransitionRunsTheActionWhileCoveredThenRestoresTime()
    {
        Open();
        Transform panel = shell.changeUI.transform.Find("bg01Tween");
        bool ran = false, covered = false;
        // A time scale of 0.2 slows the transition, so the action can be caught before it runs and
        // must find the panel fully covering the screen.
        Time.timeScale = 0.2f;
        shell.PlayBlackDelay(() =>
        {
            ran = true;
            covered = shell.changeUI.gameObject.activeSelf && panel.localPosition == Vector3.zero;
        });
        Assert.False(ran);
        Until(() => ran);
        Assert.True(covered);
        // A transition started while this one slides out keeps its action, and runs it even
        // when the first action stopped time (as the Five dialog's Continue does).
        Time.timeScale = 0;
        bool again = false;
        shell.PlayBlackDelay(() => again = true);
        Until(() => again);
        Until(() => !shell.changeUI.gameObject.activeSelf);
        // Whatever time scale was set during the transitions, 1 must be restored once the last
        // transition has finished.
        Assert.Equal(1, Time.timeScale);
    }
}
