/*
 * TCP client that frames messages and runs them through asynchronous Socket callbacks. Connect,
 * receive and send complete on callback threads. Those threads turn results into NetEvents in a
 * locked queue, which the owner drains with PollEvent. Initialize must run first, because the
 * receive buffer and queue are created there. Update must be called periodically for heartbeats
 * and timeouts. Each packet is a 2-byte total size, then a 2-byte message type, then a protobuf
 * body, in BitConverter byte order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Net.Sockets;
using UnityEngine;
using Elvaro.Proto;
using ProtoBuf;

/// <summary>
/// 仅支持实现异步事件方式读取数据
/// </summary>
public class NetClient {
  // 网络事件类型
  public enum NetEventType {
    CONNECT,     // 连接
    DISCONNECT,  // 断开连接
    RECV,        // 接收数据
  }

  // 网络数据包
  public class NetPacket {
    /// <summary>
    /// Counts the 4 header bytes as well, so the body length is packSize - 4.
    /// </summary>
    public short packSize;           // 包内数据的长度
    public short msgType;            // 消息类型(如send的第一个参数: CmdType)
    public MemoryStream dataStream;  // 接收的数据(已解决分包问题)
  };

  // 网络事件
  public class NetEvent {
    public NetEventType type;  // 事件类型
    /// <summary>
    /// For CONNECT, true means the attempt failed. DISCONNECT events are always pushed with true.
    /// </summary>
    public bool error;         // 是否发生错误
    public NetPacket packet;
      
    public NetEvent(NetEventType type_, bool error_, NetPacket packet_)
    {
        type = type_;
        error = error_;
        packet = packet_;
    }

  };

  private Socket net;             // 套接字
  /// <summary>
  /// Set by Disconnect to stop further sends. net stays alive until the receive callback notices
  /// the close and OnDisconnect clears it.
  /// </summary>
  private bool isShutdown;        // 是否断开了连接

  private byte[] recvBuffer;      // 接收缓冲
  private int recvBufferCapacity; // 缓冲区容量(字节)
  /// <summary>
  /// Number of bytes at the front of recvBuffer that have arrived but are not yet consumed as
  /// complete packets.
  /// </summary>
  private int recvOffset;         // 已接收多少

  private Queue eventQueue;            // Socket事件队列

  private bool enableHeartbeat = false; // 启用协议心跳
  private DateTime lastRecvTime = DateTime.Now; // 最近一次收到数据的时间
  private DateTime lastSendTime = DateTime.Now; // 最近一次发送数据的时间

  //
  // 初始化
  //
  public void Initialize() {
    // 10240 bytes. RecvCallBack rejects any packet whose declared size exceeds this, since it
    // could never fit.
    recvBufferCapacity = 1024 * 10;
    recvBuffer = new byte[recvBufferCapacity];
    recvOffset = 0;
    eventQueue = new Queue(1024);
  }

  //
  // 结束
  //
  public void Finish() {
    // After this eventQueue is null, so PollEvent must not be called again. lock on a null
    // reference throws.
    recvBufferCapacity = 0;
    recvBuffer = null;
    recvOffset = 0;
    eventQueue.Clear();
    eventQueue = null;
  }

  //
  // 设置是否启动协议心跳
  //
  public void SetEnableHeartbeat( bool b ) {
    enableHeartbeat = b;
  }

  //
  // 连接
  //
  public bool Connect(string ip, int port) {
    // Only one socket at a time. net is cleared again only by OnDisconnect or by a failed connect.
    if (net != null) {
      return false;
    }
    Debug.Log("SEND CONNECT");

    isShutdown = false;
    lastRecvTime = DateTime.Now;
    lastSendTime = DateTime.Now;

    net = new Socket( AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp );
    // The ip must be a literal IPv4 address, since the socket is InterNetwork and Parse does no
    // name lookup.
    System.Net.IPEndPoint host = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ip), port);
    // Returning true only means the attempt started. The outcome arrives later as a CONNECT event.
    net.BeginConnect(host, new AsyncCallback(ConnectCallback), this);
    return true;
  }

  //
  // 刷新，每隔一段时间调用此函数
  //
  public void Update() {
    if (enableHeartbeat) {
      Heartbeat();
      CheckTimeout();
    }
  }

  //
  // 断开连接
  //
  public void Disconnect() {
    if (isShutdown || net == null) {
      return;
    }
    try {
      // Shutting down makes the pending receive end with 0 bytes or an exception. That path is
      // what closes the socket and queues DISCONNECT.
      net.Shutdown( SocketShutdown.Both );
    }
    catch (Exception) {
      // Ignore
    }

    // 等待Socket事件通知连接断开
    isShutdown = true;
  }

  // 发送数据
  public void SendData< T >( CmdType cmdType, T protoObj ) {
    if (isShutdown || net == null) {
      return;
    }
    try {
      _SendData( cmdType, protoObj );
    }
    catch (Exception) {
      // Ignore
    }

    // Updated even when the send threw. Any outgoing message, not just a heartbeat, resets the 5 s
    // heartbeat timer.
    lastSendTime = DateTime.Now;
  }

  // 处理socket事件
  public NetEvent PollEvent() {
    NetEvent ev = null;
    lock (eventQueue) {
      if (eventQueue.Count > 0) {
        ev = (NetEvent)eventQueue.Dequeue();
      }
    }
    return ev;
  }

  //
  // 心跳
  //
  private void Heartbeat() {
    if (isShutdown || net == null) {
      return;
    }
    TimeSpan ts = DateTime.Now - lastSendTime;
    // Example: last send at 10.0 s and now 15.2 s gives 5200 ms, so a heartbeat goes out. The
    // negative check covers a clock that moved backwards.
    if (ts.TotalMilliseconds >= 5000 /* 5秒 */ || ts.Milliseconds < 0) {
      // 发送心跳包
      HeartbeatReq heartbeatReq = new HeartbeatReq();
      SendData( CmdType.HEARTBEAT_REQ, heartbeatReq );
    }
  }

  //
  // 检测超时
  //
  private void CheckTimeout() {
    if (!PlatformMngr.GetInstance().IsOpenPlatform()) {
      return;
    }
    if (isShutdown || net == null) {
      return;
    }
    // Heartbeats go out every 5 s, so 15 s with no incoming bytes at all is treated as a dead
    // link.
    if ((DateTime.Now - lastRecvTime).TotalMilliseconds >= 15000 /* 15秒 */) {
      Disconnect();
    }
  }

  // 发送数据
  private void _SendData< T >( CmdType cmdType, T protoObj ) {
    if (cmdType != CmdType.HEARTBEAT_REQ) {
      Debug.Log( string.Format("SEND_MSG: {0}", cmdType) );
    }

    // 包含4字节协议头: 2字节包大小+2字节协议号
    short msgType = (short)cmdType;
    MemoryStream bodyStream = new MemoryStream(1024);
    Serializer.Serialize(bodyStream, protoObj);
    byte[] bodyArr = bodyStream.ToArray();
    // Example: a 20-byte body gives packSize 24. The cast to short wraps for bodies longer than
    // 32763 bytes.
    short packSize = (short)(4 + bodyArr.Length);
    MemoryStream packetStream = new MemoryStream(packSize);
    // GetBytes uses the machine's byte order, and RecvCallBack decodes with the same BitConverter.
    byte[] packSizeArr = BitConverter.GetBytes( packSize );
    byte[] msgTypeArr = BitConverter.GetBytes( msgType );
    packetStream.Write( packSizeArr, 0, packSizeArr.Length );
    packetStream.Write( msgTypeArr, 0, msgTypeArr.Length );
    packetStream.Write(bodyArr, 0, bodyArr.Length);
    byte[] packetArr = packetStream.ToArray();

    // Send errors raised later are swallowed in SendCallBack, so a failed send produces no event.
    net.BeginSend(packetArr, 0, packetArr.Length, SocketFlags.None, 
                  new AsyncCallback(SendCallBack), this);
  }

  private void PushEvent( NetEvent ev ) {
    // Finish() drops the queue while a socket callback may still report the disconnect; that
    // late event has no one to go to.
    Queue queue = eventQueue;
    if (queue == null) {
      return;
    }
    lock (queue) {
      queue.Enqueue(ev);
    }
  }
  
  private void AsyncRecv() {
  // Receives only into the free tail after recvOffset, so a partly received packet builds up
  // across calls.
  net.BeginReceive(recvBuffer, recvOffset, recvBufferCapacity-recvOffset, 
                   SocketFlags.None, new AsyncCallback(RecvCallBack), this);
  }
  
  /// <summary>
  /// Clearing net lets Connect be called again. The event carries error true whatever caused the
  /// close.
  /// </summary>
  private void OnDisconnect() {
    if ( net != null ) {
      net.Close();
      net = null;
    }

    PushEvent( new NetEvent( NetEventType.DISCONNECT, true, null ) );
  }

  //
  // 连接后回调
  //
  private static void ConnectCallback(IAsyncResult ar) {
    NetClient self = (NetClient)ar.AsyncState;
    Debug.Log("CONNECT CALLBACK");

    try {
      self.net.EndConnect(ar);
      self.PushEvent( new NetEvent( NetEventType.CONNECT, false, null ) );

      self.AsyncRecv();
    }
    catch (Exception) {
      // Ignore

      if ( self.net != null ) {
        self.net.Close();
        self.net = null;
      }
      self.PushEvent( new NetEvent( NetEventType.CONNECT, true, null ) );

    }

  }

  //
  // 发送回调
  //
  private static void SendCallBack(IAsyncResult ar) {
    NetClient self = (NetClient)ar.AsyncState;
    try {
      self.net.EndSend(ar);
    }
    catch (Exception) {
      // Ignore
    }
  }

  private static void RecvCallBack(IAsyncResult ar) {
    NetClient self = (NetClient)ar.AsyncState;

    try {
      // EndReceive returns 0 when the peer closes the connection gracefully.
      int recvLen = self.net.EndReceive(ar);

      if (recvLen <= 0) {
        self.OnDisconnect();
        return;
      }
      self.lastRecvTime = DateTime.Now;
      self.recvOffset += recvLen;
      // Example: recvOffset 30 and a first packet of 24 means that packet is dispatched and 6
      // bytes move to the front. If the next size read is 12, then 6 < 12, so the loop breaks and
      // waits for more data.
      while (self.recvOffset >= 4) { //至少接收完成包大小和包类型
        // 包含包大小+包类型+包体
        short packSize = BitConverter.ToInt16(self.recvBuffer, 0);
        // A bad size means the stream framing can no longer be trusted, so the connection is
        // dropped instead of resynchronized.
        if (packSize < 4 || packSize > self.recvBufferCapacity) { //包大小无效
          self.OnDisconnect();
          return;
        }
        if (self.recvOffset < packSize) { //此包中未接收完整
          break;
        }

        // 新建数据包+分发
        short msgType = BitConverter.ToInt16(self.recvBuffer, 2);
        short bodyLen = (short)(packSize-4);
        // The body is copied out so recvBuffer can be reused. The stream is rewound so readers
        // start at the body's first byte.
        MemoryStream bodyStream = new MemoryStream(bodyLen);
        bodyStream.Write(self.recvBuffer, 4, bodyLen);
        bodyStream.Seek(0, SeekOrigin.Begin);

        NetPacket packet = new NetPacket();
        packet.packSize = packSize;
        packet.msgType = msgType;
        packet.dataStream = bodyStream;
        
        self.PushEvent( new NetEvent( NetEventType.RECV, false, packet ) );

        // 移除已处理完成的数据包
        int pos = 0;
        // Moves the leftover bytes of the next packet to offset 0, since the header is always read
        // from the start.
        for (int i=packSize; i<self.recvOffset; i++) {
          self.recvBuffer[pos++] = self.recvBuffer[i];
        }
        self.recvOffset -= packSize;
      }

      // 继续接收数据
      self.AsyncRecv();
    } catch (Exception) {
      // Ignore

      self.OnDisconnect();
    }
  }

}
