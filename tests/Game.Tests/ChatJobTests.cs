using Protocols;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

[Collection("Game")]
public class ChatJobTests
{
    private static HalfChatControl OpenHalfChat()
    {
        CommonUI.Instance.MiniChatControl.OnShowHalfChat(null);
        HalfChatControl half = CommonUI.Instance.HalfChatControl;
        Assert.True(RunUntil(() => half.gameObject.activeInHierarchy));
        return half;
    }

    private static void Say(HalfChatControl half, string text)
    {
        UnityHost.SetInputText(Field<InputField>(half, "m_SendText"), text);
        half.OnSend();
    }

    [Fact]
    public void CityChatGoesBothWays()
    {
        EnterWorld();
        using (OtherPlayer other = new OtherPlayer())
        {
            HalfChatControl half = OpenHalfChat();
            Say(half, "hello all");
            PlayerChatNtf ntf = other.WaitFor<PlayerChatNtf>();
            Assert.Equal("hello all", ntf.req.message);
            Assert.Equal(EChatChannel.City, ntf.req.channel);
            other.Send(new PlayerChatReq { channel = EChatChannel.City, message = "hi back" });
            Assert.True(RunUntil(() => Shows("hi back")));
        }
    }
}
