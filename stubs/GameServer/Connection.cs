// Stand-in for the game server: one client connection. The framing of src/NetClient.cs:
// int16 size (4-byte header included), int16 message id, little-endian, then the protobuf-net body.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Net.Sockets;
using Elvaro.Proto;
using ProtoBuf;

namespace GameServer
{
    public class Connection
    {
        readonly Socket socket;
        public Session session;

        public Connection(Socket socket)
        {
            this.socket = socket;
        }

        /// <summary>Reads one packet; false when the peer has closed the connection.</summary>
        public bool Receive(out CmdType cmd, out MemoryStream body)
        {
            byte[] header = new byte[4];
            cmd = 0;
            body = null;
            if (!ReadFully(header))
            {
                return false;
            }
            short size = BinaryPrimitives.ReadInt16LittleEndian(header);
            cmd = (CmdType)BinaryPrimitives.ReadInt16LittleEndian(header.AsSpan(2));
            byte[] data = new byte[size - 4];
            if (!ReadFully(data))
            {
                return false;
            }
            body = new MemoryStream(data);
            return true;
        }

        bool ReadFully(byte[] buf)
        {
            int got = 0;
            while (got < buf.Length)
            {
                int n;
                try { n = socket.Receive(buf, got, buf.Length - got, SocketFlags.None); }
                catch (Exception) { return false; }
                if (n <= 0)
                {
                    return false;
                }
                got += n;
            }
            return true;
        }

        /// <summary>Sends one message; the session keeps every message the client counts, for a resume.</summary>
        public void Send<T>(MsgType type, T msg)
        {
            MemoryStream body = new MemoryStream();
            Serializer.Serialize(body, msg);
            byte[] packet = new byte[4 + body.Length];
            BinaryPrimitives.WriteInt16LittleEndian(packet, (short)packet.Length);
            BinaryPrimitives.WriteInt16LittleEndian(packet.AsSpan(2), (short)type);
            body.ToArray().CopyTo(packet, 4);
            if (session != null && type != MsgType.LOGIN_REPLY && type != MsgType.KICK_OUT && type != MsgType.SCROLL_MSG)
            {
                session.sent.Add(packet);
            }
            SendRaw(packet);
        }

        public void SendRaw(byte[] packet)
        {
            try { socket.Send(packet); }
            catch (Exception) { }
        }

        public void Close()
        {
            try { socket.Shutdown(SocketShutdown.Both); } catch (Exception) { }
            socket.Close();
        }
    }
}
