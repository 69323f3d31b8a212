/*
 * Turns a response body into bytes and back through the id it carries, and checks that its fields
 * survive. A second case shows that an id with no registered protocol resolves to the static null
 * id and decodes to no body.
 */
using Protocols;
using Xunit;

public class ProtocolTests
{
    [Fact]
    public void ABodyGoesToBytesAndBackByItsId()
    {
        PlayerGetLineListRsp rsp = new PlayerGetLineListRsp();
        rsp.listLine.Add(new GameLineInfo { Id = 1, Name = "Line 1", State = EGameLineState.Idle });
        rsp.listLine.Add(new GameLineInfo { Id = 2, Name = "Line 2", State = EGameLineState.Full });
        Protocol sent = new Protocol(rsp);
        byte[] bytes = sent.ToBytes();

        // The receiver gets only the numeric id and the byte range. The body type has to come from
        // the id.
        Protocol received = Protocol.FromBytes(sent.GetID().ToUInt16(), bytes, 0, bytes.Length);

        // Assert.Same holds because ids resolve to shared ProtoID instances.
        Assert.Same(ProtoID.CMD_SCENE_PLAYER_GET_LINE_LIST_RSP, received.GetID());
        PlayerGetLineListRsp body = Assert.IsType<PlayerGetLineListRsp>(received.GetBody());
        Assert.Equal(2, body.listLine.Count);
        Assert.Equal("Line 2", body.listLine[1].Name);
        Assert.Equal(EGameLineState.Full, body.listLine[1].State);
    }

    [Fact]
    public void AnUnknownIdGivesTheStaticNull()
    {
        // The ushort converts implicitly to a ProtoID. An unregistered value is expected to give
        // the very same CMD_STATIC_NULL instance.
        ProtoID id = (ushort)0xFFFE;
        Assert.Same(ProtoID.CMD_STATIC_NULL, id);
        Assert.Null(Protocol.FromBytes(0xFFFE, new byte[0], 0, 0).GetBody());
    }
}
