/*
 * Tests that a message sent from the server harness reaches a logic module's store and raises the
 * L2U event that the module's screen listens for. Each test first enters the server, or the world
 * for the couple test. It then pushes one message through Heard or Receive. Last, it checks what
 * the module kept.
 */
using System;
using System.Linq;
using Protocols;
using Xunit;
using static GameHarness;

/// Each missing logic module: one message from the server reaches its store and the event its screen listens for.
[Collection("Game")]
public class LogicModuleTests
{
    /// <summary>
    /// Returns whether the listener fired before RunUntil stopped waiting. The listener is removed
    /// either way, so it doesn't outlive this call.
    /// </summary>
    private static bool Heard(string eventName, ProtoBody body)
    {
        bool heard = false;
        Callback listener = () => heard = true;
        EventManager.AddL2UEventListener(eventName, listener);
        Receive(body);
        bool done = RunUntil(() => heard);
        EventManager.RemoveL2UEventListener(eventName, listener);
        return done;
    }

    /// The server stand-in sends the body to this client, which hands it on as any received message.
    private static void Receive(ProtoBody body)
    {
        // The message is sent on the last listed session, so the client must already have entered
        // before this is called.
        Server.Sessions().Last().Send(body);
    }

    [Fact]
    public void BuffLogicKeepsAnAddedBuff()
    {
        EnterServer();
        BuffData buff = new BuffData { Id = 7001, Timeout = DateTime.Now.AddHours(1) };
        Assert.True(Heard(Constants.L2U_EVENT_PlayerBuffNtf, new PlayerAddBuffNtf { buff = buff }));
        Assert.Contains(BuffLogic.Instance.GetSortedBuffs(), b => b.Id == 7001);
    }

    [Fact]
    public void FriendLogicKeepsANewFriend()
    {
        EnterServer();
        FriendInfo info = new FriendInfo { id = 90001, name = "Friendly" };
        Assert.True(Heard("L2U_Friend_FriendListChangeNtf", new AddFriendNtf { info = info }));
        Assert.Equal(ERelationType.Friend, FriendLogic.Instance.GetRelationById(90001));
    }

    [Fact]
    public void GuildBattleLogicKeepsThePhase()
    {
        EnterServer();
        DanceGroupWarPhaseNtf ntf = new DanceGroupWarPhaseNtf { phase = DanceGroupWarPhase.Enroll, leftChallengeTimes = 2 };
        Assert.True(Heard("L2U_GuildBattle_WarPhaseNtf", ntf));
        Assert.Equal(DanceGroupWarPhase.Enroll, GuildBattleLogic.Instance.State);
        Assert.Equal(2, GuildBattleLogic.Instance.LeftChallengeTimes);
    }

    [Fact]
    public void CoupleLogicKeepsMyCouple()
    {
        EnterWorld();
        // maleId is the main player's own role id, so the response describes this player's couple.
        // That is why MyCoupleData is where the store check reads it.
        ulong me = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        PlayerGetCoupleInfoRsp rsp = new PlayerGetCoupleInfoRsp { coupleId = 55, maleId = me, femaleId = 90002, targetPlayerID = 90002 };
        CoupleData heard = null;
        // This typed listener captures the CoupleData payload, so the test can check the event's
        // data as well as the store.
        Callback<CoupleData> listener = data => heard = data;
        EventManager.AddL2UEventListener(Constants.L2U_EVENT_Couple_PlayerGetCoupleInfoRsp, listener);
        Receive(rsp);
        RunUntil(() => heard != null);
        EventManager.RemoveL2UEventListener(Constants.L2U_EVENT_Couple_PlayerGetCoupleInfoRsp, listener);
        Assert.Equal(55UL, heard.CoupleId);
        Assert.Equal(55UL, CoupleLogic.Instance.MyCoupleData.GetCoupleData().CoupleId);
    }
}
