// detachCamera camera:string
internal class BattleCmdDetachCamera : BattleCmd
{
    // parse
    public string part = "Camera001";

    /// <summary>
    /// Any single string replaces the "Camera001" default, including an empty one. Only a count
    /// other than one fails.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 1)
            return false;

        this.part = paramList[0];
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + part;
    }
}
