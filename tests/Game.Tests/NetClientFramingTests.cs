/*
 * Checks that NetClient's reader rebuilds whole packets from a byte stream whose reads do not line
 * up with packet borders, using a loopback TcpListener as the far end. Packet builds each frame as
 * a two-byte total size (header included), a two-byte id and the body, in BitConverter's byte
 * order.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

public class NetClientFramingTests
{
    // A packet that arrives in two reads waits until it is whole; two packets in one read are both
    // taken out, each with its own size and id.
    [Fact]
    public void SplitPacketIsJoinedAndJoinedPacketsAreSplit()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        NetClient client = new NetClient();
        client.Initialize();
        try
        {
            client.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            using (TcpClient server = listener.AcceptTcpClient())
            {
                Assert.Equal(NetClient.NetEventType.CONNECT, ProtocolTests.WaitEvent(client).type);
                NetworkStream stream = server.GetStream();
                byte[] first = Packet(1001, 1, 2, 3, 4, 5);
                // Only 6 of the first packet's 9 bytes go out: the 4-byte header and one body
                // byte, so the size field promises more than has arrived.
                stream.Write(first, 0, 6);
                stream.Flush();
                // The pause gives the reader time to take in the partial bytes; no event may come
                // out until the rest arrives.
                Thread.Sleep(200);
                Assert.Null(client.PollEvent());
                byte[] second = Packet(1002, 9);
                // The first packet's last 3 bytes and all 5 of the second share one write, so one
                // read can hold the end of one packet and a whole next one.
                byte[] rest = new byte[first.Length - 6 + second.Length];
                Array.Copy(first, 6, rest, 0, first.Length - 6);
                Array.Copy(second, 0, rest, first.Length - 6, second.Length);
                stream.Write(rest, 0, rest.Length);

                NetClient.NetPacket a = ProtocolTests.WaitEvent(client).packet;
                // 9 is the header's 4 bytes plus the 5 body bytes, while dataStream holds only the
                // body.
                Assert.Equal(9, a.packSize);
                Assert.Equal(1001, a.msgType);
                Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, a.dataStream.ToArray());
                NetClient.NetPacket b = ProtocolTests.WaitEvent(client).packet;
                Assert.Equal(5, b.packSize);
                Assert.Equal(1002, b.msgType);
                Assert.Equal(new byte[] { 9 }, b.dataStream.ToArray());
            }
        }
        finally
        {
            client.Disconnect();
            listener.Stop();
        }
    }

    /// <summary>
    /// For example, Packet(1002, 9) gives 5 bytes: size 5, id 1002, then the single body byte 9.
    /// </summary>
    static byte[] Packet(short id, params byte[] body)
    {
        byte[] p = new byte[4 + body.Length];
        BitConverter.GetBytes((short)p.Length).CopyTo(p, 0);
        BitConverter.GetBytes(id).CopyTo(p, 2);
        body.CopyTo(p, 4);
        return p;
    }
}
