/*
 * Checks two ways outside data reaches the game: a protobuf request and reply carried through
 * NetClient's framing over a loopback socket, and a platform login message delivered by
 * SendMessage to the dispatcher's object. The socket test plays the server by hand, reading the
 * header and body with ReadExactly and writing the reply frame part by part. WaitEvent polls a
 * NetClient for up to five seconds and is also used by NetClientFramingTests.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Elvaro.Proto;
using ProtoBuf;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ProtocolTests
{
    // A request goes out through NetClient's framing, the server side answers with the reply class,
    // and the client reads it with the same Serializer call NetMsg.Deserialize makes.
    [Fact]
    public void ChargeOrderPrepareAndReplyRoundTripThroughNetClient()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // Port 0 lets the system pick a free port, which is read back after Start.
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        NetClient client = new NetClient();
        client.Initialize();
        try
        {
            Assert.True(client.Connect("127.0.0.1", port));
            using (TcpClient server = listener.AcceptTcpClient())
            {
                // The connect is the first event polled; taking it here means the later WaitEvent
                // returns the reply and not this event.
                NetClient.NetEvent connected = WaitEvent(client);
                Assert.Equal(NetClient.NetEventType.CONNECT, connected.type);
                Assert.False(connected.error);

                client.SendData(CmdType.CHARGE_ORDER_PREPARE, new ChargeOrderPrepare { ceID = 7 });
                NetworkStream stream = server.GetStream();
                // The header is the size and then the command id, two bytes each; the size counts
                // these four bytes too, so the body is the size minus 4.
                byte[] header = ReadExactly(stream, 4);
                Assert.Equal((short)CmdType.CHARGE_ORDER_PREPARE, BitConverter.ToInt16(header, 2));
                byte[] requestBody = ReadExactly(stream, BitConverter.ToInt16(header, 0) - 4);
                ChargeOrderPrepare request = Serializer.Deserialize<ChargeOrderPrepare>(new MemoryStream(requestBody));
                Assert.Equal(7, request.ceID);

                MemoryStream replyBody = new MemoryStream();
                Serializer.Serialize(replyBody, new ChargeOrderPrepareReply { ceID = request.ceID, cpOrderID = "order-1", cpUserInfo = "user-1" });
                byte[] body = replyBody.ToArray();
                // The reply is framed the same way: total size including the 4 header bytes, then
                // the reply id, then the body.
                stream.Write(BitConverter.GetBytes((short)(4 + body.Length)), 0, 2);
                stream.Write(BitConverter.GetBytes((short)MsgType.CHARGE_ORDER_PREPARE_REPLY), 0, 2);
                stream.Write(body, 0, body.Length);

                NetClient.NetEvent received = WaitEvent(client);
                Assert.Equal(NetClient.NetEventType.RECV, received.type);
                Assert.Equal((short)MsgType.CHARGE_ORDER_PREPARE_REPLY, received.packet.msgType);
                // dataStream holds only the body after the header, so it can go straight to the
                // Serializer.
                ChargeOrderPrepareReply reply = Serializer.Deserialize<ChargeOrderPrepareReply>(received.packet.dataStream);
                Assert.Equal(7, reply.ceID);
                Assert.Equal("order-1", reply.cpOrderID);
                Assert.Equal("user-1", reply.cpUserInfo);
            }
        }
        finally
        {
            client.Disconnect();
            listener.Stop();
        }
    }

    // The device side's login message, sent by object name as UnitySendMessage does, becomes
    // PlatformMngr's user id (in the LOGIN state, where the platform login result is kept).
    [Fact]
    public void DispatcherTurnsLoginMessageIntoPlatformUser()
    {
        // The game is put in the LOGIN state through reflection before the message is sent.
        typeof(Game).GetProperty("curStateType").SetValue(Game.GetInstance(), GameStateEnum.LOGIN);
        PlatformMngr.GetInstance();
        PlatformMsgDispatcher.Create();

        GameObject.Find(PlatformMsgDispatcher.OBJECT_NAME).SendMessage("OnPMsgLogin",
            "{\"uid\":\"u-1001\",\"sessionid\":\"s-1\",\"username\":\"player\",\"channel\":\"4\",\"DeviceIdentify\":\"\"}");

        Assert.Equal("u-1001", PlatformMngr.GetInstance().mUserID);
        Assert.Equal("s-1", PlatformMngr.GetInstance().mSessionID);
        // The channel string "4" in the message is expected to come out as Platform.UC_ANDROID.
        Assert.Equal(Platform.UC_ANDROID, PlatformMngr.GetInstance().mChannel);

        // A device-identified login is kept as this device, on the development channel.
        GameObject.Find(PlatformMsgDispatcher.OBJECT_NAME).SendMessage("OnPMsgLogin",
            "{\"uid\":\"u-1001\",\"sessionid\":\"s-1\",\"username\":\"player\",\"channel\":\"4\",\"DeviceIdentify\":\"1\"}");
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, PlatformMngr.GetInstance().mUserID);
        Assert.Equal(Platform.DEVELOPMENT, PlatformMngr.GetInstance().mChannel);
    }

    /// <summary>
    /// Polls every 10 ms until an event comes or five seconds pass; on timeout ev is still null and
    /// Assert.NotNull fails the test instead of returning null.
    /// </summary>
    internal static NetClient.NetEvent WaitEvent(NetClient client)
    {
        DateTime end = DateTime.Now.AddSeconds(5);
        NetClient.NetEvent ev;
        while ((ev = client.PollEvent()) == null && DateTime.Now < end)
        {
            Thread.Sleep(10);
        }
        Assert.NotNull(ev);
        return ev;
    }

    /// <summary>
    /// Stream.ReadExactly blocks until count bytes are read and throws EndOfStreamException if the
    /// stream ends first, so a short frame fails the test.
    /// </summary>
    static byte[] ReadExactly(Stream stream, int count)
    {
        byte[] buffer = new byte[count];
        stream.ReadExactly(buffer, 0, count);
        return buffer;
    }
}
