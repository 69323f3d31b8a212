/*
 * Wraps one chat line into a single read-only shape, built from a player notification, a system
 * notification or a red envelope. Only the player form keeps the request, so IsVoice is false for
 * the others. PlayerId is 0 whenever no player info was set, as in every system line.
 */
using Protocols;

public class ChatInfo
{
    public EChatChannel Channel { get; private set; }
    public bool IsSystem { get; private set; }
    public string Message { get; private set; }
    public PlayerBaseInfo PlayerInfo { get; private set; }
    public PlayerChatReq PlayerChatReq { get; private set; }

    public ulong PlayerId
    {
        get { return PlayerInfo != null ? PlayerInfo.id : 0; }
    }

    public bool IsVoice
    {
        get { return PlayerChatReq != null && PlayerChatReq.isVoice; }
    }

    public ChatInfo(PlayerChatNtf ntf) : this(ntf, true)
    {
    }

    public ChatInfo(PlayerChatNtf ntf, bool isLogicData)
    {
        Channel = ntf.req.channel;
        IsSystem = false;
        Message = ntf.req.message;
        PlayerInfo = ntf.info;
        PlayerChatReq = ntf.req;
    }

    public ChatInfo(SystemChatNtf ntf)
    {
        Channel = (EChatChannel)ntf.channel;
        IsSystem = true;
        Message = ntf.message;
    }

    public ChatInfo(RedEnvelopeInfo info)
    {
        // Red envelope lines always go to the DanceGroup channel.
        Channel = EChatChannel.DanceGroup;
        IsSystem = false;
        Message = info.message;
        PlayerInfo = info.baseInfo;
    }
}
