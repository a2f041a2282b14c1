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
    public void EveryTableLoadsAndAMissionResolvesItsBattlefieldsAndTheirCharacters()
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
}
