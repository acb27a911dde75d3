/*
 * Tests that drive the shop, new-item flags, rank list and purchase dialog through the same action
 * methods the UI buttons call, using the shared scene, helpers and fields from TestScene. Each
 * test begins with Open(), then checks saved data in LocalDataManager or the active state of scene
 * objects. Frames advances the scene so that deferred work has run before the asserts.
 */
using System;
using System.Linq;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;
using static TestScene;

// The shop items, the new flags, the leaderboard rows and the purchase packs.
public class ShopTests
{
    /// <summary>
    /// Looked up on every use from the shell's header map and cast to ShopHeader.
    /// </summary>
    static ShopHeader header => (ShopHeader)shell.headerMap[E_HeaderType.ShopHeader];
    /// <summary>
    /// Read afresh on every use, so after a tab switch it is the ShopItem under whatever menu is
    /// active then.
    /// </summary>
    static ShopItem item => shell.activeMenu.GetComponentInChildren<ShopItem>();

    [Fact]
    public void EquippedRoleAndBallGoToTheNextGame()
    {
        Open();
        start.ShopAction();
        item.RightAction();
        item.UseAction();
        Frames(1);
        // After one frame, exactly one Animator is expected under shopRoot.
        Assert.Single(gm.shopRoot.GetComponentsInChildren<Animator>());
        Assert.True(item.usedObj.activeSelf);
        header.BallAction();
        // Two steps right in the ball tab, then use, selects the ball whose effect appears as
        // BallFx2 below.
        item.RightAction();
        item.RightAction();
        item.UseAction();
        // An arena only looked at is put back on leaving.
        header.SceneAction();
        item.RightAction();
        Assert.True(BgManager.Instance.scenes[1].activeSelf);
        top.BackAction();
        Assert.True(BgManager.Instance.scenes[0].activeSelf && !BgManager.Instance.scenes[1].activeSelf);
        start.StartAction();
        Frames(2);
        // One step right from the first role in the shop gives skin id 1 in the started game.
        Assert.Equal(1, gm.skinIdPlayer);
        Assert.NotNull(Ball.Instance.transform.Find("BallFx2(Clone)"));
    }

    [Fact]
    public void NewFlagsClearWhenSeenAndRedPointsFollow()
    {
        Open();
        // Open leaves ids 1 and 2 flagged as new in each of the three categories.
        Assert.Equal(new[] { 1, 2 }, LocalDataManager.GetIntArray(LocalDataType.NewRole));
        Assert.Equal(new[] { 1, 2 }, LocalDataManager.GetIntArray(LocalDataType.NewBall));
        Assert.Equal(new[] { 1, 2 }, LocalDataManager.GetIntArray(LocalDataType.NewScene));
        start.ShopAction();
        item.RightAction();
        // Viewing item 1 removes only its flag, so the role tab's red point stays on while id 2 is
        // unseen.
        Assert.Equal(new[] { 2 }, LocalDataManager.GetIntArray(LocalDataType.NewRole));
        Assert.True(header.redPoint[0].activeSelf);
        item.RightAction();
        Assert.False(header.redPoint[0].activeSelf);
        Assert.True(header.redPoint[1].activeSelf);
        top.BackAction();
        // The ball and scene flags are still set, so the start screen's red point stays on.
        Assert.True(start.redPoint.activeSelf);
        start.ShopAction();
        // Two steps right in each remaining tab view ids 1 and 2, clearing every flag.
        foreach (Action tab in new Action[] { header.BallAction, header.SceneAction })
        {
            tab();
            item.RightAction();
            item.RightAction();
        }
        Assert.DoesNotContain(header.redPoint, p => p.activeSelf);
        top.BackAction();
        Assert.False(start.redPoint.activeSelf);
    }

    /// <summary>
    /// Saves RankFirst and Exp before the dialog opens and returns the row items under its wrap
    /// content.
    /// </summary>
    static RankItem[] OpenRank(int rankFirst, int exp)
    {
        LocalDataManager.SetLocalData(LocalDataType.RankFirst, rankFirst);
        LocalDataManager.SetLocalData(LocalDataType.Exp, exp);
        start.RankAction();
        return Find<DialogRank>().wrapContent.GetComponentsInChildren<RankItem>();
    }

    [Fact]
    public void RankListShowsThePlayerInOrPastTheTop()
    {
        Open();
        // Place 125, the last shown in the plain list.
        RankItem[] rows = OpenRank(1005, 88);
        // The player must appear exactly once, with Exp shown as the score.
        RankItem me = Assert.Single(rows, r => r.labelName.text == "PLAYER");
        Assert.Equal("125", me.labelRank.text);
        Assert.Equal("88", me.labelScore.text);
        Assert.DoesNotContain(rows, r => r.gapObj.activeSelf);
        Find<DialogRank>().CloseAction();
        Frames(1);

        // Place 126: the top hundred, the gap row, then the rows around the player.
        rows = OpenRank(1006, 88);
        Assert.Equal("126", Assert.Single(rows, r => r.labelName.text == "PLAYER").labelRank.text);
        UIWrapContent wrap = Find<DialogRank>().wrapContent;
        UIScrollView scroll = wrap.GetComponentInParent<UIScrollView>();
        // Drags by 100 rows' height less the view's current offset, which brings the rows past the
        // top hundred into view.
        scroll.Drag(new Vector2(0, 100 * wrap.itemSize - scroll.transform.localPosition.y));
        Assert.True(rows[0].gapObj.activeSelf);
        Assert.Equal("102", rows[1].labelRank.text);
        scroll.Drag(new Vector2(0, -100 * wrap.itemSize));
        // The wrap content reuses ten rows, which show ranks 1 to 10 once the view is back at the
        // top.
        Assert.Equal(Enumerable.Range(1, 10).Select(i => i.ToString()), rows.Select(r => r.labelRank.text));
        Assert.DoesNotContain(rows, r => r.gapObj.activeSelf || r.labelName.text == "PLAYER");
    }

    [Fact]
    public void RankNamesAreEachPlayersOwn()
    {
        Open();
        // Sets the name index and returns the ids of rank list 0, so the same index must give the
        // same ids.
        int[] Names(int index)
        {
            LocalDataManager.SetLocalData(LocalDataType.RankNameIndex, index);
            return gm.fakeRankManager.GetRankList(0).Select(n => n.id).ToArray();
        }
        Assert.Equal(Names(1), Names(1));
        Assert.NotEqual(Names(1), Names(2));
    }

    [Fact]
    public void PurchaseAddsThePackOnlyWhenPaid()
    {
        // Money is seeded before the scene opens.
        Open(before: () => LocalDataManager.SetLocalData(LocalDataType.Money, 100));
        top.PurchaseAction();
        PurchaseItem[] packs = Find<DialogPurchase>().root.GetComponentsInChildren<PurchaseItem>();
        Assert.Equal(6, packs.Length);
        Assert.Equal("550", packs[1].labelMoney.text);
        packs[1].BuyAction();
        // While unpaid, buying leaves the money at 100.
        Assert.Equal(100, LocalDataManager.GetLocalData(LocalDataType.Money, 0));
        try
        {
            AndroidManager.paid = true;
            packs[1].BuyAction();
        }
        finally
        {
            // The paid flag is static, so the finally block resets it even if BuyAction throws.
            AndroidManager.paid = false;
        }
        // 100 plus the 550 pack gives 650.
        Assert.Equal(650, LocalDataManager.GetLocalData(LocalDataType.Money, 0));
    }
}
