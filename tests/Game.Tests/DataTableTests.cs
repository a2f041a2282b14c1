using UnityEngine;
using Xunit;

// The data tables in Resources/Data, loaded through DataMngr on the packed route as Game.Load does.
[Collection("Engine")]
public class DataTableTests
{
    public DataTableTests()
    {
        TestGame.UseRepoContent();
    }

    [Fact]
    public void EveryTableLoadsAndBuilds()
    {
        Assert.True(DataMngr.InitMngr(true, "Data"));
    }

    [Fact]
    public void MissionResolvesItsBattlefieldsAndTheirCharacters()
    {
        Assert.True(DataMngr.InitMngr(true, "Data"));

        MissionTable.Template mission = DataMngr.GetMissionTemplate("mission_1_3");
        Assert.Equal("Bandit Chief", mission.missionName);
        Assert.Same(DataMngr.GetMissionMapTemplate("map_1").diffNormal, mission.difficulty);
        Assert.Equal(2, mission.bfList.Count);

        BattleFieldTable.Template stage = mission.bfList[1];
        Assert.Same(DataMngr.GetBattleFieldTemplate("bf_1_3b"), stage);
        Assert.Equal(3, stage.charList.Count);
        BattleFieldTable.CharInfo boss = stage.charList[0];
        Assert.Equal(4, boss.index);
        Assert.Same(DataMngr.GetCharTemplate("npc_boss"), boss.template);
        Assert.Equal("Bandit Chief", boss.template.name);
        Assert.Equal("skill_atk_blade", boss.template.defaultSkill.prototypeStr);
    }

    [Fact]
    public void HardCodedIdsExist()
    {
        Assert.True(DataMngr.InitMngr(true, "Data"));

        foreach (int id in new int[] { 100000, 200000, 300000, 400000, 600000 })
        {
            Assert.NotEmpty(DataMngr.GetMissionTemplate(id).bfList);
        }
        Assert.Equal(2, DataMngr.GetMissionTemplate(300000).bfList.Count);
        foreach (int id in new int[] { 1, 2, 3, 4, 20000 })
        {
            Assert.NotNull(DataMngr.GetActivityTemplate(id));
        }
        Assert.NotNull(DataMngr.GetDailyQuestTemplate(1));
        Assert.NotNull(DataMngr.GetVipTemplate(0));
        Assert.Equal("Cannot connect to the server.", DataMngr.GetText("UITXT_LOGIN_SERVER_UNCONNECTED"));
    }
}
