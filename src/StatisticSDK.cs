using System;

/// <summary>
/// Every reporting call returns void, so a caller cannot learn whether an event was recorded.
/// </summary>
interface StatisticSDK
{
    /// <summary>
    /// 游戏启动
    /// </summary>
    void StartGameStatistic();
    /// <summary>
    /// 账号登录
    /// </summary>
    void LoginGameStatistic();
    /// <summary>
    /// 账号登出
    /// </summary>
    void LogoutGameStatistic();
    /// <summary>
    /// 游戏退出
    /// </summary>
    void ExitGameStatistic();
    /// <summary>
    /// 等级提升
    /// </summary>
    /// <param name="level">角色等级</param>
    void LevelUpStatistic(int level);
    /// <summary>
    /// vip等级提升
    /// </summary>
    void VIPLevelUpStatistic();

    /// <summary>
    /// 新手教程引导步骤
    /// </summary>
    void GuideStepStatistic(int groupid,int guideid);
    /// <summary>
    /// 用户消费
    /// </summary>
    /// <param name="consumeId">消费编号</param>
    /// <param name="ignotAmount">消费金额</param>
    /// <param name="category">消费类型</param>
    void UserConsumeStatistic(String consumeId, String ignotAmount, String category);

    /// <summary>
    /// 自定义数据统计字段
    /// </summary>
    /// <param name="message">自定义统计参数</param>
    void CustomMessageStatistic(String message);

    /// <summary>
    /// This takes a single free-form string, the same way CustomMessageStatistic does.
    /// </summary>
    void CustomMessageAdditionStatistic(String message);

    /// <summary>
    /// This is the only member that returns a value, and it returns the identifier as a String.
    /// </summary>
    String GetDevicesIMEI();

};
