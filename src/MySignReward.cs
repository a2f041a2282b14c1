using System;
using Elvaro.Proto;


//按月签到表
class MySignReward
{
    private int mMonth;    //签到是按月算的，每月1号清零（通过服务器时间判断之）
    private int mTimes; //本月已签到天数
    private long lastSignTime; //上次签到时间（记录具体时间而不是当前月份直接与服务器时间比较，用以判断是否当天已经签到）

    public MySignReward()
    {

    }

    public void OnSyncSignReward(int month,int times,long lastTime)
    {
        mMonth = month;
        mTimes = times;
        lastSignTime = lastTime;
    }
    public void OnReplySignReward(int times,long lastTime)
    {
        //mMonth月份由相应的OnSyncSignReward设置，保证是当前月份
        mTimes = times;
        lastSignTime = lastTime;
    }

    public int getMonth()
    {
        return mMonth;
    }
    public int getTimes()
    {
        return mTimes;
    }

    public bool checkTodayGet()
    {
        // Both times are converted to local-calendar ticks so the day comparison below uses the
        // same calendar for each.
        DateTime lastTime = new DateTime(Game.GetInstance().serverTime.JaveTicksToLocaltime(lastSignTime));
        DateTime serverTime = new DateTime(Game.GetInstance().serverTime.GetServerTicks());

        // Signed today only when year, month and day all match; a sign-in at 23:59 followed by a
        // check at 00:01 counts as not signed.
        if (serverTime.Year != lastTime.Year || serverTime.Month != lastTime.Month || serverTime.Day != lastTime.Day)
            return false;

        return true;
    }
}
