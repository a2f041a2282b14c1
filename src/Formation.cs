/// <summary>
/// Pairs a level number with a template row taken from FormationTable.
/// </summary>
class Formation
{
    public int level;
    public FormationTable.Template formation { get; set; }

    public Formation()
    {
    }
}
