/*
 * Loads every data table and checks that lookups across tables return the same shared objects: a
 * mission's difficulty is its map's object, and a battlefield's character slots point to the
 * character table's templates. A second test repeats the load under a culture that uses comma
 * decimals.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

// The data tables in Resources/Data, loaded through DataMngr on the packed route as Game.Load does.
[Collection("Engine")]
public class DataTableTests
{
    public DataTableTests()
    {
        // xUnit builds a new instance for each test, so every test starts from the repository's
        // content.
        TestGame.UseRepoContent();
    }

    [Fact]
    public void EveryTableLoadsAndAMissionResolvesItsBattlefieldsAndTheirCharacters()
    {
        Assert.True(DataMngr.InitMngr(true, "Data"));

        MissionTable.Template mission = DataMngr.GetMissionTemplate("mission_1_3");
        Assert.Equal("Bandit Chief", mission.missionName);
        // Assert.Same checks object identity, so the mission must hold the map's own difficulty
        // object, not an equal copy.
        Assert.Same(DataMngr.GetMissionMapTemplate("map_2").diffNormal, mission.difficulty);
        Assert.Equal(2, mission.bfList.Count);

        BattleFieldTable.Template stage = mission.bfList[1];
        Assert.Same(DataMngr.GetBattleFieldTemplate("bf_1_3b"), stage);
        Assert.Equal(3, stage.charList.Count);
        BattleFieldTable.CharInfo boss = stage.charList[0];
        // The slot's index field is 4, although the slot is first in the list.
        Assert.Equal(4, boss.index);
        Assert.Same(DataMngr.GetCharTemplate("npc_boss"), boss.template);
        Assert.Equal("Bandit Chief", boss.template.name);
        Assert.Equal("skill_atk_blade", boss.template.defaultSkill.prototypeStr);
    }

    // A device whose culture writes decimals with a comma still reads the tables' "1.1" as 1.1.
    [Fact]
    public void TablesLoadOnADeviceWithCommaDecimals()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.True(DataMngr.InitMngr(true, "Data"));
            Assert.Equal(1.1f, DataMngr.GetVipTemplate(1).missionRewardMod);
        }
        finally
        {
            // Restoring the culture in finally keeps a failed assert from leaving de-DE in place
            // for later tests in the "Engine" collection.
            CultureInfo.CurrentCulture = culture;
        }
    }
}
