// attachCamera camera:string, char:tag, node:string
internal class BattleCmdAttachCamera : BattleCmd
{
    // parse
    public string part = "Camera001";
    public BattleCmdChar targetChar = BattleCmdChar.nullValue;
    /// <summary>
    /// Starts equal to part. Both keep "Camera001" only while Parse has not yet succeeded.
    /// </summary>
    public string targetNode = "Camera001";

    /// <summary>
    /// A count other than three returns false before any field changes. Otherwise every entry is
    /// stored without checking its content.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 3)
            return false;

        this.part = paramList[0];
        this.targetChar.tag = paramList[1];
        this.targetNode = paramList[2];
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + part + "," + this.targetChar + "," + this.targetNode;
    }
}
