using System.Collections.Generic;

/// <summary>
/// Level and exp of the team's characters, taken just before a fight is requested, so that the
/// result screen can count the exp gain up from the old values. Entry i belongs to entry i of the
/// main character's formationCharList.
/// </summary>
class CharLevInfo
{
    public class LevInfo
    {
        public int level;
        public int exp;
    }

    private static CharLevInfo _this = new CharLevInfo();

    public static CharLevInfo GetInstance()
    {
        return _this;
    }

    public List<CharLevInfo.LevInfo> levInfoList = new List<CharLevInfo.LevInfo>();

    public void buildSnapshot()
    {
        levInfoList.Clear();
        foreach (FormationChar fc in Game.GetInstance().home.logicMainChar.formationCharList)
        {
            LevInfo info = new LevInfo();
            info.level = fc.character.level;
            info.exp = fc.character.exp;
            levInfoList.Add(info);
        }
    }
}
