/*
 * Plays the wedding flows end to end. The main client drives the hall and room windows, while
 * scripted other players send raw protocol requests. Each step is checked on the client
 * (WeddingRoomLogic, windows, tips) and in the server's WeddingModule rooms. Tests where the main
 * player is part of the couple get a partner from CoupleJobTests.Couple inside a using block. The
 * other tests enter the world, build a separate couple with OtherCouple, and close every scripted
 * player in finally. OpenHall clears the server's rooms first, so each test starts with none
 * listed. Rooms are entered through EnterMyRoom or Guest and left through QuitToHall or
 * BackInHall.
 */
using System.Linq;
using GameServer;
using Protocols;
using Protocols.Error;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

/// The wedding hall and rooms as players go through them: the list, create, join (with a password, the
/// couple's own room), the room's guests, status, password and kick, proposing, fireworks and the ceremony.
[Collection("Game")]
public class WeddingJobTests
{
    /// <summary>
    /// This is the wedding module of the harness server. Tests read and clear its Rooms list
    /// directly.
    /// </summary>
    private static WeddingModule Weddings
    {
        get { return WeddingModule.Of(GameHarness.Server); }
    }

    /// <summary>
    /// Clears every server wedding room before entering. It then enters the hall by sending
    /// OnEnterWeddingHall to the first active WorldScene object.
    /// </summary>
    private static WeddingHallControl OpenHall()
    {
        Weddings.Rooms.Clear();
        UnityHost.ActiveComponents<WorldScene>()[0].gameObject.SendMessage("OnEnterWeddingHall");
        Assert.True(RunUntil(() => Window<WeddingHallControl>() != null));
        return Window<WeddingHallControl>();
    }

    /// <summary>
    /// Fills the create window's password field and confirms, without waiting. Callers poll
    /// Weddings.Rooms afterwards. A confirmation tip can come first, as in the certificate test.
    /// </summary>
    private static void CreateRoom(WeddingHallControl hall, string password)
    {
        hall.OnCreateWeddingRoom();
        WeddingRoomCreateControl create = Field<WeddingRoomCreateControl>(hall, "m_WeddingRoomCreateControl");
        UnityHost.SetInputText(Field<InputField>(create, "m_RoomPassWord"), password);
        create.OnCreateWeddingRoom();
    }

    /// <summary>
    /// Uses the hall's own-room button. It polls with a limit of 900, above RunUntil's default.
    /// </summary>
    private static WeddingRoomControl EnterMyRoom(WeddingHallControl hall)
    {
        hall.OnEnterMyWeddingRoom();
        Assert.True(RunUntil(() => Window<WeddingRoomControl>() != null, 900));
        return Window<WeddingRoomControl>();
    }

    /// Back to the hall as the room's quit button does (so that no later logout finds the player in a room).
    private static void QuitToHall()
    {
        Window<WeddingRoomControl>().OnQuitToWeddingHall();
        BackInHall();
    }

    /// Waits for the hall and for the way back to the world to finish (the bride's dress is changed back last).
    private static void BackInHall()
    {
        Assert.True(RunUntil(() => Window<WeddingHallControl>() != null, 900));
        // The hall window alone does not mark the end of the return, so 30 more frames are run.
        RunFrames(30);
    }

    [Fact]
    public void CreateAWeddingRoomSeeItListedAndEnterIt()
    {
        using (OtherPlayer partner = CoupleJobTests.Couple())
        {
            WeddingHallControl hall = OpenHall();
            // The password "12" is stored on the server room exactly as typed.
            CreateRoom(hall, "12");
            Assert.True(RunUntil(() => Weddings.Rooms.Count == 1 && Shows("start your ceremony")));
            WeddingRoom room = Weddings.Rooms.Single();
            Assert.Equal("12", room.Password);
            // The single room gives one list item, which shows the partner's name.
            Assert.True(RunUntil(() => UnityHost.ActiveComponents<WeddingRoomItem>().Count == 1));
            Assert.True(Shows(partner.Role.Name));
            EnterMyRoom(hall);
            // The main player's status is Groom or Bride depending on its sex.
            EWeddingScenePlayerStatus mine = CoupleJobTests.s_Me.Sex == ESex.Male ? EWeddingScenePlayerStatus.Groom : EWeddingScenePlayerStatus.Bride;
            Assert.Equal(mine, WeddingRoomLogic.Instance.m_PlayerStatus);
            Assert.Equal(room.Index, WeddingRoomLogic.Instance.m_WeddingRoomID);
            Assert.True(WeddingRoomLogic.Instance.m_HasPassword);
            QuitToHall();
            // The partner never entered the room, so after the main player quits it has no
            // members.
            Assert.Empty(room.Members);
        }
    }

    [Fact]
    public void LoggingOutInMyWeddingRoomGoesBackToTheStart()
    {
        using (OtherPlayer partner = CoupleJobTests.Couple())
        {
            WeddingHallControl hall = OpenHall();
            CreateRoom(hall, "");
            Assert.True(RunUntil(() => Weddings.Rooms.Count == 1));
            EnterMyRoom(hall);
            // Logging out from inside the room goes back to server select and resets the client's
            // room id to 0.
            GameMain.maingame.LogoutGame();
            Assert.True(RunUntil(() => Window<SelectServerControl>() != null));
            Assert.Equal(0, WeddingRoomLogic.Instance.m_WeddingRoomID);
        }
    }

    /// Two other players become a couple; the groom creates a wedding room and goes in.
    private static OtherPlayer[] OtherCouple(string password)
    {
        OtherPlayer groom = new OtherPlayer(ESex.Male), bride = new OtherPlayer(ESex.Female);
        // One item 5800006 is put straight into the groom's items before the apply. The apply is
        // then expected to succeed.
        groom.Role.Items.Add(new GridItem { ItemId = 5800006, Count = 1 });
        groom.Send(new PlayerApplyForCoupleReq { targetPlayerId = bride.Role.RoleId });
        bride.WaitFor<PlayerApplyForCoupleNtf>();
        bride.Send(new PlayerAnswerApplyForCoupleReq { applyPlayerId = groom.Role.RoleId, answerType = EAnswerType.Agree });
        Assert.Equal(ErrorID.Success, bride.WaitFor<PlayerAnswerApplyForCoupleRsp>().errorCode);
        // The groom creates the room and joins it with the join-my-wedding request, getting Groom
        // status. The bride stays outside it.
        groom.Send(new PlayerCreateSceneReq { sceneType = (int)ESceneTypeDef.WeddingScene, sceneName = "Church", password = password });
        Assert.Equal(ErrorID.Success, groom.WaitFor<PlayerCreateSceneRsp>().errorCode);
        groom.Send(new PlayerJoinMyWeddingSceneReq());
        Assert.Equal((int)EWeddingScenePlayerStatus.Groom, groom.WaitFor<PlayerJoinSceneRsp>().status);
        // Index 0 is the groom and index 1 the bride. Tests rely on this order.
        return new[] { groom, bride };
    }

    /// Another player goes into the hall and then into the room by its number.
    private static OtherPlayer Guest(WeddingRoom room, ESex sex)
    {
        OtherPlayer guest = new OtherPlayer(sex);
        // The guest joins the wedding lobby first and then the room by index. The second wait is
        // filtered to the WeddingScene response, so it skips the lobby one.
        guest.Send(new PlayerJoinSceneReq { sceneType = (int)ESceneTypeDef.WeddingLobby });
        guest.WaitFor<PlayerJoinSceneRsp>();
        guest.Send(new PlayerTryJoinSceneReq { sceneIndex = room.Index });
        guest.WaitFor<PlayerJoinSceneRsp>(r => r.sceneType == (int)ESceneTypeDef.WeddingScene);
        return guest;
    }

    [Fact]
    public void JoinARoomWithItsPasswordAsAGuest()
    {
        EnterWorld();
        WeddingHallControl hall = OpenHall();
        // The room belongs to another couple, so the main player comes in as a guest.
        OtherPlayer[] couple = OtherCouple("12");
        try
        {
            Assert.True(RunUntil(() => UnityHost.ActiveComponents<WeddingRoomItem>().Count == 1));
            Assert.True(Shows(couple[1].Role.Name));
            PasswordUIControl password = Field<PasswordUIControl>(hall, "m_PasswordUIControl");
            // Clicking the listed room opens the password box. A wrong password, "99", gives the
            // PasswordIsNotRight tip.
            UnityHost.ActiveComponents<WeddingRoomItem>()[0].OnClickEnterRoom();
            Assert.True(RunUntil(() => password.gameObject.activeSelf));
            UnityHost.SetInputText(Field<InputField>(password, "m_InputPassword"), "99");
            password.OnJoinWeddingRoomWithPW();
            Assert.True(RunUntil(() => Shows(Tip("PasswordIsNotRight"))));
            CommonUI.Instance.TipsBox.OnClickOK();
            // The second route types the room number in the hall. It opens the same password box,
            // and the right password gets in.
            UnityHost.SetInputText(Field<InputField>(hall, "m_InputRoomNum"), Weddings.Rooms.Single().Index.ToString());
            hall.OnEnterSelectedWeddingRoom();
            Assert.True(RunUntil(() => password.gameObject.activeSelf));
            UnityHost.SetInputText(Field<InputField>(password, "m_InputPassword"), "12");
            password.OnJoinWeddingRoomWithPW();
            Assert.True(RunUntil(() => Window<WeddingRoomControl>() != null, 900));
            Assert.Equal(EWeddingScenePlayerStatus.Guest, WeddingRoomLogic.Instance.m_PlayerStatus);
            Assert.Equal(couple[0].Role.RoleId, WeddingRoomLogic.Instance.m_GroomId);
            Assert.NotNull(WeddingRoomLogic.Instance.GetPlayerById(couple[0].Role.RoleId));
            // The groom receives the join notice naming the main player.
            Assert.Equal(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, couple[0].WaitFor<PlayerJoinSceneNtf>().playerInfo.playerId);
            // When the groom kicks the main player, the client goes back to the hall and the
            // server has no room for its session.
            couple[0].Send(new PlayerKickPlayerInSceneReq { kickedPlayerId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId });
            BackInHall();
            Assert.Null(Weddings.RoomOf(GameHarness.Server.SessionOf(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)));
        }
        finally
        {
            OtherPlayer.CloseAll();
        }
    }

    [Fact]
    public void TheCoupleSetAGuestsStatusThePasswordAndKickAGuest()
    {
        using (OtherPlayer partner = CoupleJobTests.Couple())
        {
            WeddingHallControl hall = OpenHall();
            CreateRoom(hall, string.Empty);
            Assert.True(RunUntil(() => Weddings.Rooms.Count == 1));
            WeddingRoomControl roomView = EnterMyRoom(hall);
            WeddingRoom room = Weddings.Rooms.Single();
            using (OtherPlayer guest = Guest(room, ESex.Female))
            {
                Assert.True(RunUntil(() => WeddingRoomLogic.Instance.GetPlayerById(guest.Role.RoleId) != null));
                roomView.OnShowGuestList();
                // Single expects exactly one guest item for this guest.
                WeddingGuestItem item = UnityHost.ActiveComponents<WeddingGuestItem>().Single(i => i.PlayerInfo.m_RoleId == guest.Role.RoleId);
                Assert.True(Shows(Tip("Wedding_Guest")));
                item.OnShowStustsList();
                // The status menu for this female guest lists three statuses. The Bridesmaid entry
                // is found by its private m_GuestStatus field.
                Assert.True(RunUntil(() => UnityHost.ActiveComponents<GuestStatusItem>().Count == 3));
                UnityHost.ActiveComponents<GuestStatusItem>().Single(i => Field<EWeddingScenePlayerStatus>(i, "m_GuestStatus") == EWeddingScenePlayerStatus.Bridesmaid).OnClickChangeStatus();
                Assert.Equal((int)EWeddingScenePlayerStatus.Bridesmaid, guest.WaitFor<PlayerChangeStatusNtf>().status);
                Assert.True(RunUntil(() => WeddingRoomLogic.Instance.GetPlayerById(guest.Role.RoleId).m_PlayerStatus == EWeddingScenePlayerStatus.Bridesmaid));

                // Setting the password to "34" updates the client's password and has-password flag
                // and the server room's Password.
                roomView.OnShowPasswordControl();
                UnityHost.SetInputText(Field<InputField>(roomView, "m_InputPassword"), "34");
                roomView.OnReqModeifyPassword();
                Assert.True(RunUntil(() => WeddingRoomLogic.Instance.m_WeddingRoomPassword == "34" && WeddingRoomLogic.Instance.m_HasPassword));
                Assert.Equal("34", room.Password);

                // KickWaitRoom on the guest's item kicks it from the wedding room. The guest is
                // notified and is gone on both sides.
                item.KickWaitRoom();
                Assert.NotNull(guest.WaitFor<PlayerIsKickedInSceneNtf>());
                Assert.True(RunUntil(() => WeddingRoomLogic.Instance.GetPlayerById(guest.Role.RoleId) == null));
                Assert.Null(room.Find(guest.Role.RoleId));
                QuitToHall();
            }
        }
    }

    [Fact]
    public void TheGroomProposesTheBrideAgreesAndTheCeremonyIsHeld()
    {
        using (OtherPlayer partner = CoupleJobTests.Couple())
        {
            WeddingHallControl hall = OpenHall();
            CreateRoom(hall, string.Empty);
            Assert.True(RunUntil(() => Weddings.Rooms.Count == 1));
            WeddingRoomControl roomView = EnterMyRoom(hall);
            // The partner joins its own room as well. The proposal needs both partners in the
            // scene, as the Couple_TargetNotInWeddingScene case shows.
            partner.Send(new PlayerJoinMyWeddingSceneReq());
            partner.WaitFor<PlayerJoinSceneRsp>();
            // Only the groom may propose, so this branch follows the main player's sex. As groom
            // it sends the oath and the partner agrees. As bride it receives the oath in its
            // window and agrees there.
            if (CoupleJobTests.s_Me.Sex == ESex.Male)
            {
                roomView.OnShowOathUI();
                UnityHost.SetInputText(Field<InputField>(roomView, "m_InputOath"), "all my days");
                roomView.OnSendOath();
                Assert.Equal("all my days", partner.WaitFor<PlayerApplyForMarryNtf>().ntf.oath);
                partner.Send(new PlayerAnswerApplyForMarryReq { req = new PlayerAnswerApplyForCoupleReq { applyPlayerId = CoupleJobTests.s_Me.RoleId, answerType = EAnswerType.Agree } });
            }
            else
            {
                partner.Send(new PlayerApplyForMarryReq { oath = "all my days" });
                Assert.True(RunUntil(() => Field<InputField>(roomView, "m_InputOath").text == "all my days"));
                Assert.True(Field<GameObject>(roomView, "m_AnswerOath").activeSelf);
                roomView.OnAgreeMarry();
            }
            // Agreeing starts the ceremony. The partner is told, the client goes to InCeremony in
            // the wedding scene, and the couple state becomes Married.
            Assert.NotNull(partner.WaitFor<WeddingSceneStartCeremonyNtf>());
            Assert.True(RunUntil(() => WeddingRoomLogic.Instance.m_WeddingSceneState == EWeddingSceneState.InCeremony));
            Assert.Equal(EPlayerLocation.WEDDINGSCENE, GlobalDefine.s_CurPlayerLocation);
            Assert.True(RunUntil(() => CoupleLogic.Instance.MyCoupleData.GetCoupleData().CoupleState == CoupleState.Married));
            // The start window and the wedding music come later, hence the limit of 1200.
            Assert.True(RunUntil(() => Window<WeddingStartControl>() != null && BgMusic() == "wedding", 1200));
            WeddingStartControl start = Window<WeddingStartControl>();
            // OnEndWedding is sent to the scene's WeddingInScene object to end the ceremony at
            // once. The quit button then shows.
            UnityHost.ActiveComponents<WeddingInScene>()[0].gameObject.SendMessage("OnEndWedding");
            Assert.True(Field<GameObject>(start, "m_BtnQuit").activeSelf);
            start.OnQuitWeddingRoom();
            BackInHall();
            // With the main player back in the hall and the partner sent to the lobby, the
            // server's room list empties.
            partner.Send(new PlayerJoinSceneReq { sceneType = (int)ESceneTypeDef.WeddingLobby });
            Assert.True(RunUntil(() => Weddings.Rooms.Count == 0));
        }
    }

    [Fact]
    public void AFireworkWithoutItsItemOffersTheCartAndWithItIsShownToTheRoom()
    {
        using (OtherPlayer partner = CoupleJobTests.Couple())
        {
            WeddingHallControl hall = OpenHall();
            CreateRoom(hall, string.Empty);
            Assert.True(RunUntil(() => Weddings.Rooms.Count == 1));
            EnterMyRoom(hall);
            partner.Send(new PlayerJoinMyWeddingSceneReq());
            partner.WaitFor<PlayerJoinSceneRsp>();
            // The fireworks window is polled for after the partner has joined.
            Assert.True(RunUntil(() => Window<FireWorksControl>() != null));
            FireWorksControl fireworks = Window<FireWorksControl>();
            FireWorkItem firework = Field<FireWorkItem[]>(fireworks, "m_FireWorks").Single(f => f.m_FireWorkLevel == EFireWorkLevel.Normal);
            // Without the item, emitting offers to buy it. Yes opens the shopping cart, which is
            // then hidden again.
            firework.OnClickEmission();
            Assert.True(RunUntil(() => Shows(Tip("Item_NeedBuyItem", "Firework"))));
            CommonUI.Instance.TipsBox.OnClickYes();
            Assert.True(RunUntil(() => Window<ShoppingCartControl>() != null));
            UIManager.HideUI(EWndID.UI_ShoppingCart);

            // Two of item 5011 make the Normal firework's count read X2. One emission leaves X1,
            // and the partner gets a notice with the sender and the level.
            GiveMe(5011, 2);
            Assert.True(RunUntil(() => Field<Text>(firework, "m_TxtCount").text == "X2"));
            firework.OnClickEmission();
            FireworksNtf ntf = partner.WaitFor<FireworksNtf>();
            Assert.Equal(CoupleJobTests.s_Me.RoleId, ntf.playerId);
            Assert.Equal(EFireWorkLevel.Normal, ntf.req.level);
            Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItemCount(5011) == 1 && Field<Text>(firework, "m_TxtCount").text == "X1"));
            QuitToHall();
        }
    }

    [Fact]
    public void OnlyACoupleCreatesOneRoomAndAFullRoomTakesAudience()
    {
        EnterWorld();
        WeddingHallControl hall = OpenHall();
        // With no partner yet, entering one's own room gives the Couple_NotExistsWeddingRoom tip.
        hall.OnEnterMyWeddingRoom();
        Assert.True(RunUntil(() => Shows(Tip("Couple_NotExistsWeddingRoom"))));
        CommonUI.Instance.TipsBox.OnClickOK();
        try
        {
            OtherPlayer single = new OtherPlayer(ESex.Male);
            single.Send(new PlayerCreateSceneReq { sceneType = (int)ESceneTypeDef.WeddingScene, sceneName = "Church" });
            // A player without a couple can't create a wedding room, and a couple that already has
            // one can't create a second.
            Assert.Equal(ErrorID.Couple_NoCoupleInfo, single.WaitFor<PlayerCreateSceneRsp>().errorCode);
            OtherPlayer[] couple = OtherCouple(string.Empty);
            couple[0].Send(new PlayerCreateSceneReq { sceneType = (int)ESceneTypeDef.WeddingScene, sceneName = "Church" });
            Assert.Equal(ErrorID.Couple_HasWeddingRoom, couple[0].WaitFor<PlayerCreateSceneRsp>().errorCode);
            WeddingRoom room = Weddings.Rooms.Single();
            // MaxGuests guests fill the room, so the hall item shows MaxGuests/MaxGuests.
            for (int i = 0; i < WeddingRoom.MaxGuests; i++)
            {
                Guest(room, ESex.Male);
            }
            Assert.True(RunUntil(() => UnityHost.ActiveComponents<WeddingRoomItem>().Count == 1 && Shows(WeddingRoom.MaxGuests + "/" + WeddingRoom.MaxGuests)));
            // Entering a full room offers to join as audience. Yes gives Audiance status, and the
            // server counts exactly one audience member.
            UnityHost.ActiveComponents<WeddingRoomItem>()[0].OnClickEnterRoom();
            Assert.True(RunUntil(() => Shows(Tip("Wedding_AudianceJoinRoom"))));
            CommonUI.Instance.TipsBox.OnClickYes();
            Assert.True(RunUntil(() => Window<WeddingRoomControl>() != null, 900));
            Assert.Equal(EWeddingScenePlayerStatus.Audiance, WeddingRoomLogic.Instance.m_PlayerStatus);
            Assert.Equal(1, room.Count(st => st == EWeddingScenePlayerStatus.Audiance));

            // The bride is not in the room yet, so the proposal fails. After she joins with Bride
            // status, it is sent again and she agrees.
            couple[0].Send(new PlayerApplyForMarryReq { oath = "yes" });
            Assert.Equal(ErrorID.Couple_TargetNotInWeddingScene, couple[0].WaitFor<PlayerApplyForMarryRsp>().rsp.errorCode);
            couple[1].Send(new PlayerJoinMyWeddingSceneReq());
            Assert.Equal((int)EWeddingScenePlayerStatus.Bride, couple[1].WaitFor<PlayerJoinSceneRsp>().status);
            couple[0].Send(new PlayerApplyForMarryReq { oath = "yes" });
            couple[1].WaitFor<PlayerApplyForMarryNtf>();
            couple[1].Send(new PlayerAnswerApplyForMarryReq { req = new PlayerAnswerApplyForCoupleReq { applyPlayerId = couple[0].Role.RoleId, answerType = EAnswerType.Agree } });
            Assert.True(RunUntil(() => WeddingRoomLogic.Instance.m_WeddingSceneState == EWeddingSceneState.InCeremony));
            // Once the ceremony runs, a late player is refused with Couple_CeremonyStarted.
            OtherPlayer late = new OtherPlayer(ESex.Female);
            late.Send(new PlayerJoinSceneReq { sceneType = (int)ESceneTypeDef.WeddingLobby });
            late.WaitFor<PlayerJoinSceneRsp>();
            late.Send(new PlayerTryJoinSceneReq { sceneIndex = room.Index });
            Assert.Equal(ErrorID.Couple_CeremonyStarted, late.WaitFor<PlayerJoinSceneReqFailRsp>().errorCode);
            // With the rooms cleared, the create is refused with Couple_AlreadyMarried instead of
            // Couple_HasWeddingRoom.
            Weddings.Rooms.Clear();
            couple[0].Send(new PlayerCreateSceneReq { sceneType = (int)ESceneTypeDef.WeddingScene, sceneName = "Church" });
            Assert.Equal(ErrorID.Couple_AlreadyMarried, couple[0].WaitFor<PlayerCreateSceneRsp>().errorCode);
            // The main player, still watching as audience, gets the start window and quits it.
            Assert.True(RunUntil(() => Window<WeddingStartControl>() != null, 1200));
            Window<WeddingStartControl>().OnQuitWeddingRoom();
            BackInHall();
        }
        finally
        {
            OtherPlayer.CloseAll();
        }
    }

    [Fact]
    public void OnlyTheCoupleSetStatusesAndKickOnlyTheGroomProposes()
    {
        EnterWorld();
        OpenHall();
        try
        {
            OtherPlayer[] couple = OtherCouple(string.Empty);
            OtherPlayer groom = couple[0], bride = couple[1];
            WeddingRoom room = Weddings.Rooms.Single();
            bride.Send(new PlayerJoinMyWeddingSceneReq());
            bride.WaitFor<PlayerJoinSceneRsp>();
            // The bride can't propose and gets Couple_OnlyGroom.
            bride.Send(new PlayerApplyForMarryReq { oath = "yes" });
            Assert.Equal(ErrorID.Couple_OnlyGroom, bride.WaitFor<PlayerApplyForMarryRsp>().rsp.errorCode);
            OtherPlayer man = Guest(room, ESex.Male), woman = Guest(room, ESex.Female), other = Guest(room, ESex.Female);
            // A guest can't set statuses and gets TransStatusFail.
            man.Send(new PlayerChangeStatusReq { targetPlayerId = woman.Role.RoleId, status = (int)EWeddingScenePlayerStatus.Bridesmaid });
            Assert.Equal(ErrorID.TransStatusFail, man.WaitFor<PlayerChangeStatusFailRsp>().error);
            // The groom can't make this female guest a Groomsman, nor the bride a Guest. Both
            // requests get StatusIsNotValid.
            groom.Send(new PlayerChangeStatusReq { targetPlayerId = woman.Role.RoleId, status = (int)EWeddingScenePlayerStatus.Groomsman });
            Assert.Equal(ErrorID.StatusIsNotValid, groom.WaitFor<PlayerChangeStatusFailRsp>().error);
            groom.Send(new PlayerChangeStatusReq { targetPlayerId = bride.Role.RoleId, status = (int)EWeddingScenePlayerStatus.Guest });
            Assert.Equal(ErrorID.StatusIsNotValid, groom.WaitFor<PlayerChangeStatusFailRsp>().error);
            // The bride makes the woman a Bridesmaid, and the third guest sees the notice. A
            // second Bridesmaid then fails with OverMaxStatusCount.
            bride.Send(new PlayerChangeStatusReq { targetPlayerId = woman.Role.RoleId, status = (int)EWeddingScenePlayerStatus.Bridesmaid });
            Assert.Equal(woman.Role.RoleId, other.WaitFor<PlayerChangeStatusNtf>().playerId);
            groom.Send(new PlayerChangeStatusReq { targetPlayerId = other.Role.RoleId, status = (int)EWeddingScenePlayerStatus.Bridesmaid });
            Assert.Equal(ErrorID.OverMaxStatusCount, groom.WaitFor<PlayerChangeStatusFailRsp>().error);
            // A guest can't kick anyone, and the groom can't kick the bride. Both requests get
            // CantKickInCurState.
            man.Send(new PlayerKickPlayerInSceneReq { kickedPlayerId = other.Role.RoleId });
            Assert.Equal(ErrorID.CantKickInCurState, man.WaitFor<PlayerKickPlayerInSceneFailRsp>().errorCode);
            groom.Send(new PlayerKickPlayerInSceneReq { kickedPlayerId = bride.Role.RoleId });
            Assert.Equal(ErrorID.CantKickInCurState, groom.WaitFor<PlayerKickPlayerInSceneFailRsp>().errorCode);
            // A guest can't change the room's name or password and gets SceneIsNotValid.
            man.Send(new PlayerChangeSceneBriefInfoReq { sceneName = "Church", newPwd = "1" });
            Assert.Equal(ErrorID.SceneIsNotValid, man.WaitFor<PlayerChangeSceneBriefInfoFailRsp>().error);
            // The Advance level without its item gets ItemNotEnough. The Free level goes through
            // and reaches the other guests.
            man.Send(new FireworksReq { level = EFireWorkLevel.Advance });
            Assert.Equal(ErrorID.ItemNotEnough, man.WaitFor<FireworksFailRsp>().error);
            man.Send(new FireworksReq { level = EFireWorkLevel.Free });
            Assert.Equal(man.Role.RoleId, other.WaitFor<FireworksNtf>().playerId);
        }
        finally
        {
            OtherPlayer.CloseAll();
        }
    }

    [Fact]
    public void HoldingTheCertificateTheCoupleConfirmBeforeCreatingARoom()
    {
        using (OtherPlayer partner = CoupleJobTests.Couple())
        {
            WeddingHallControl hall = OpenHall();
            // The server gives the main player one of the setting's create item. The client must
            // see it in its bag under id 5013.
            ItemModule.Give(GameHarness.Server.SessionOf(CoupleJobTests.s_Me.RoleId), ServerSetting.CoupleSetting.createWeddingSceneItemId, 1);
            Assert.True(RunUntil(() => ServerSetting.CoupleSetting.createWeddingSceneItemId == 5013 && ItemBagLogic.Instance.GetItemCount(5013) == 1));
            // While the player holds that item, create first asks for confirmation. No room exists
            // until Yes is clicked.
            CreateRoom(hall, string.Empty);
            Assert.True(Shows(Tip("Wedding_CreateExistItem")));
            Assert.Empty(Weddings.Rooms);
            CommonUI.Instance.TipsBox.OnClickYes();
            Assert.True(RunUntil(() => Weddings.Rooms.Count == 1));
        }
    }

    [Fact]
    public void TheCoupleInviteAFriendIntoTheirRoom()
    {
        using (OtherPlayer partner = CoupleJobTests.Couple())
        using (OtherPlayer friend = new OtherPlayer())
        {
            // The friend is added to the main player's friends on the server, so the invite list
            // shows it.
            CoupleJobTests.s_Me.Friends.Add(friend.Role.RoleId);
            WeddingHallControl hall = OpenHall();
            CreateRoom(hall, string.Empty);
            Assert.True(RunUntil(() => Weddings.Rooms.Count == 1));
            WeddingRoomControl roomView = EnterMyRoom(hall);
            roomView.OnInvitePlayer();
            // Rows are matched through InvitationItem's private m_PlayerInfo.
            Assert.True(RunUntil(() => UnityHost.ActiveComponents<InvitationItem>().Exists(i => Field<PlayerBaseInfo>(i, "m_PlayerInfo").id == friend.Role.RoleId)));
            UnityHost.ActiveComponents<InvitationItem>().Find(i => Field<PlayerBaseInfo>(i, "m_PlayerInfo").id == friend.Role.RoleId).OnInviteBtnClick();
            PlayerInvitePlayerJoinSceneReqNtf invitation = friend.WaitFor<PlayerInvitePlayerJoinSceneReqNtf>();
            Assert.Equal((int)ESceneTypeDef.WeddingScene, invitation.targetSceneType);
            // Accepting with the invitation's scene id puts the friend in the room with Guest
            // status.
            friend.Send(new PlayerIsInvitedJoinSceneReqNtfRsp { agreed = true, inviterPlayerId = CoupleJobTests.s_Me.RoleId, sceneId = invitation.targetSceneId });
            Assert.Equal((int)EWeddingScenePlayerStatus.Guest, friend.WaitFor<PlayerJoinSceneRsp>(r => r.sceneType == (int)ESceneTypeDef.WeddingScene).status);
            Assert.True(RunUntil(() => WeddingRoomLogic.Instance.GetPlayerById(friend.Role.RoleId) != null));
            QuitToHall();
        }
    }

    [Fact]
    public void TheLoversInvitationIntoTheRoomIsTakenAtOnce()
    {
        using (OtherPlayer partner = CoupleJobTests.Couple())
        {
            EnterServer();
            // The main player logs in again and waits until the client knows the partner as its
            // lover.
            Login(CoupleJobTests.s_Me.Account, "pw");
            Assert.True(RunUntil(() => Window<WorldUIControl>() != null && CoupleLogic.Instance.IsMyLover(partner.Role.RoleId), 900));
            OpenHall();
            // The partner creates and enters its room, then invites the main player. The client
            // goes straight into the room with Groom or Bride status, depending on its sex.
            partner.Send(new PlayerCreateSceneReq { sceneType = (int)ESceneTypeDef.WeddingScene, sceneName = "Church" });
            Assert.Equal(ErrorID.Success, partner.WaitFor<PlayerCreateSceneRsp>().errorCode);
            partner.Send(new PlayerJoinMyWeddingSceneReq());
            partner.WaitFor<PlayerJoinSceneRsp>();
            partner.Send(new PlayerInvitePlayerJoinSceneReq { inviteePlayerId = CoupleJobTests.s_Me.RoleId });
            Assert.True(RunUntil(() => Window<WeddingRoomControl>() != null, 900));
            Assert.Equal(CoupleJobTests.s_Me.Sex == ESex.Male ? EWeddingScenePlayerStatus.Groom : EWeddingScenePlayerStatus.Bride, WeddingRoomLogic.Instance.m_PlayerStatus);
            Assert.Equal(CoupleJobTests.s_Me.RoleId, partner.WaitFor<PlayerJoinSceneNtf>().playerInfo.playerId);
            QuitToHall();
        }
    }

    [Fact]
    public void ARoomGoesFromTheHallWhenItsCoupleBreakUp()
    {
        EnterWorld();
        OpenHall();
        try
        {
            OtherPlayer[] couple = OtherCouple(string.Empty);
            OtherPlayer guest = Guest(Weddings.Rooms.Single(), ESex.Female);
            Assert.True(RunUntil(() => UnityHost.ActiveComponents<WeddingRoomItem>().Count == 1, 900));
            // When the bride breaks up, the guest gets the destroy notice, the server drops the
            // room, and the hall's list empties.
            couple[1].Send(new PlayerBreakUpCoupleReq());
            Assert.NotNull(guest.WaitFor<WeddingSceneBreakUpCoupleDestoryNtf>());
            Assert.Empty(Weddings.Rooms);
            Assert.True(RunUntil(() => UnityHost.ActiveComponents<WeddingRoomItem>().Count == 0, 900));
        }
        finally
        {
            OtherPlayer.CloseAll();
        }
    }

    [Fact]
    public void TheLevelUpAwardsIntimacyStepGoesIntoTheHall()
    {
        EnterWorld();
        Weddings.Rooms.Clear();
        try
        {
            OtherCouple(string.Empty);
            // Calls UpgradeAwardBox's private HandleOpenUI with the Intimacy step by reflection.
            // The wedding hall must then open, list the other couple's room, and set the location
            // to WEDDINGHALL.
            typeof(UpgradeAwardBox).GetMethod("HandleOpenUI", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(CommonUI.Instance.UpgradeAwardBox, new object[] { EUpgradeDescType.Intimacy });
            Assert.True(RunUntil(() => Window<WeddingHallControl>() != null && UnityHost.ActiveComponents<WeddingRoomItem>().Count == 1));
            Assert.Equal(EPlayerLocation.WEDDINGHALL, GlobalDefine.s_CurPlayerLocation);
        }
        finally
        {
            OtherPlayer.CloseAll();
        }
    }
}
