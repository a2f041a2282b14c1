/*
 * Places one character in a formation cell with a leader flag, and orders such entries by
 * character level.
 */
using System;

internal class FormationChar : System.IComparable
{
    public int cell;
    public bool isLeader;
    public LogicChar character { get; set; }
    
    public FormationChar()
    {
    }
    
    public override string ToString()
    {
        return string.Format("[Char: character={0}], [Cell: cell={1}], [IsLeader: isLeader={2}]", character, cell, isLeader);
    }

    /// <summary>
    /// The result is the level difference, so an ascending sort puts lower levels first; a null or
    /// non-FormationChar argument always makes this entry rank after it.
    /// </summary>
    public int CompareTo(object obj)
    {
        FormationChar formationChar = obj as FormationChar;
        if (formationChar != null)
            return character.level - formationChar.character.level;
        return 1;
    }
}
