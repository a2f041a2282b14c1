// playSceneAnim anim:string
internal class BattleCmdPlaySceneAnim : BattleCmd
{
    // parse
    public string anim = string.Empty;

    /// <summary>
    /// Stores one animation name as given, and empty text is accepted. The empty default remains
    /// only if Parse never succeeds.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 1)
            return false;

        this.anim = paramList[0];
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this.anim;
    }
}
