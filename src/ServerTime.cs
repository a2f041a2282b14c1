/*
 * Turns a millisecond Unix timestamp into .NET ticks shifted by a millisecond zone offset, then
 * advances that time by Unity's real elapsed time. InitServerTime must run first, since it sets
 * both the base time and the offset that the other methods use.
 */
using UnityEngine;

public class ServerTime {

    private System.DateTime m_serverTime = System.DateTime.Now;
    private float m_realTimeStamp;
    // 时区偏移量
    private long m_zoneOffset = 0;
   
    public void InitServerTime(long ticks, long zoneOffset)
    {
        m_zoneOffset = zoneOffset;
        // 变回本地的作息时间
        long serverTicks = this.JaveTicksToLocaltime(ticks);
        // 初始化服务器时间对象
        m_serverTime = new System.DateTime(serverTicks);
        // GetServerTicks adds the real seconds elapsed since this moment.
        m_realTimeStamp = Time.realtimeSinceStartup;
    }
    /// <summary>
    /// 得到服务器的作息时间
    /// </summary>
    public long GetServerTicks()
    {
        // For example, 2.5 seconds elapsed adds 25,000,000 ticks.
        return m_serverTime.Ticks + (long)((Time.realtimeSinceStartup - m_realTimeStamp) * System.TimeSpan.TicksPerSecond);
    }
    /// <summary>
    /// java毫秒的时间戳转.net时间戳
    /// </summary>
    public long JaveTicksToLocaltime(long javaTicks)
    {
        System.DateTime start = new System.DateTime(1970, 1, 1);
        // Example: javaTicks 1000 with offset 0 gives the 1970 base plus 10,000,000 ticks.
        return start.Ticks + (javaTicks * System.TimeSpan.TicksPerMillisecond) + (m_zoneOffset * System.TimeSpan.TicksPerMillisecond);
    }
    /// <summary>
    /// 计算出服务器时间与ticks的时间差，必须和服务器时间为同一格式
    /// </summary>
    public long TicksDiffer(long ticks)
    {
        // Both values carry the same offset; a positive result means ticks lies in the past.
        return GetServerTicks() - JaveTicksToLocaltime(ticks);
    }
}
