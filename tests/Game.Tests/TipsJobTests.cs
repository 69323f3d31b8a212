/*
 * Exercises the shared tip windows of the world UI. These cover operator announcements typed into
 * a console on the test server, a side tip carrying a message box entry, and the yes/no and OK
 * tips box. They also cover the couple application box, which receives an application and later
 * sends one.
 */
using System;
using Protocols;
using UnityEngine;
using Xunit;
using static GameHarness;

[Collection("Game")]
public class TipsJobTests
{
    [Fact]
    public void OperatorNoticesReachTheAnnounceBubbleAndSideTips()
    {
        EnterWorld();
        GameServer.OperatorConsole console = new GameServer.OperatorConsole(Server);
        // A command is announce, then a kind word, then the text; the kind word is not part of
        // what is shown.
        console.Run("announce emergency event starts at eight");
        // The emergency line shows for the prefab's time, which a placeholder holds as none.
        Assert.True(RunUntil(() => Field<UnityEngine.UI.Text>(CommonUI.Instance.AnnounceTips, "m_EmergencyText").text == "event starts at eight"));
        console.Run("announce bubble a bubble tip");
        Assert.True(RunUntil(() => Shows("a bubble tip")));
        console.Run("announce tieshi a side tip");
        Assert.True(RunUntil(() => Shows("a side tip")));
    }

    [Fact]
    public void SideTipWithAModelGoesToTheMessageBox()
    {
        EnterWorld();
        bool checkedIt = false;
        MsgBoxItemModel model = new MsgBoxItemModel { IconType = EMsgBoxItemIconType.Default, MsgText = "you got a gift", ReceivedTime = new DateTime(2026, 12, 10, 20, 0, 0), OnCheckAction = () => checkedIt = true };
        // Pushing with a model adds it to the message box at once, before any frame runs.
        CommonUI.Instance.TieshiTips.Push("gift!", model);
        Assert.Contains(model, CommonUI.Instance.MsgBox.GetMsgList());
        Assert.True(RunUntil(() => Field<UnityEngine.UI.Image>(CommonUI.Instance.MsgBoxBtn, "m_Image").gameObject.activeInHierarchy));
        CommonUI.Instance.MsgBoxBtn.OnMsgBoxBtnClick();
        Assert.True(RunUntil(() => Shows("you got a gift")));
        // The received time is shown as year-month-day and 24-hour time. Opening the box does not
        // run the model's check action.
        Assert.True(Shows("2026-12-10 20:00:00"));
        Assert.False(checkedIt);
    }

    [Fact]
    public void TipsBoxYesRunsItsCallbackAndOkCloses()
    {
        EnterWorld();
        bool yes = false;
        CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent("really?"), () => yes = true);
        Assert.True(RunUntil(() => Shows("really?")));
        // The yes callback runs within the click, since its flag is checked without running any
        // frames.
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(yes);
        bool ok = false;
        CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent("done"), () => ok = true);
        Assert.True(RunUntil(() => Shows("done")));
        CommonUI.Instance.TipsBox.OnClickOK();
        Assert.True(ok);
        Assert.False(Shows("done"));
    }

    [Fact]
    public void ExpressLoveIgnoredTellsTheApplicantAndSendingNeedsTheLoveLetter()
    {
        string name = EnterWorld();
        GameServer.RoleData me = Server.Data.FindRoleByName(name);
        // The applicant is of the other sex from the main player. It holds the same item the main
        // player must later be given before sending works.
        using (OtherPlayer lover = new OtherPlayer(me.Sex == ESex.Male ? ESex.Female : ESex.Male))
        {
            ExpressLoveControl box = CommonUI.Instance.ExpressLoveControl;
            lover.Role.Items.Add(new GridItem { ItemId = 5800006, Count = 1 });
            lover.Send(new PlayerApplyForCoupleReq { targetPlayerId = me.RoleId, applyMsg = "be mine" });
            Assert.True(RunUntil(() => box.IsShowing() && Shows("From: " + lover.Role.Name)));
            // Ignoring tells the applicant Couple_TargetIgnoreApply and hides the box.
            box.OnIgnoreBtnClick();
            Assert.NotNull(lover.WaitFor<PlayerApplyForCoupleRsp>(r => r.errorCode == Protocols.Error.ErrorID.Couple_TargetIgnoreApply));
            Assert.False(box.IsShowing());

            // Pushing a model that goes from the main player to the applicant switches the same
            // box to sending.
            box.Push(new ExpressLoveModel { ToId = lover.Role.RoleId, ToName = lover.Role.Name, FromId = me.RoleId, FromName = me.Name });
            Assert.True(Shows("To: " + lover.Role.Name));
            UnityHost.SetInputText(Field<UnityEngine.UI.InputField>(box, "m_ApplyMsgText"), "will you?");
            // Without the item, sending gives a tip to buy it, and Yes on that tip opens the
            // shopping cart. Once GiveMe adds the item, the same click sends the typed message and
            // closes the box.
            box.OnExpressBtnClick();
            Assert.True(RunUntil(() => Shows(Tip("Item_NeedBuyItem", "Love Letter"))));
            CommonUI.Instance.TipsBox.OnClickYes();
            Assert.True(RunUntil(() => Window<ShoppingCartControl>() != null));
            GiveMe(5800006, 1);
            box.OnExpressBtnClick();
            Assert.Equal("will you?", lover.WaitFor<PlayerApplyForCoupleNtf>().applyMsg);
            Assert.False(box.IsShowing());
        }
    }
}
