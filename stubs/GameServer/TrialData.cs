// Stand-in for the game server: the server-wide part of the trial hall in account.json: the tower's
// score for a won floor (times the floor) and the spirit a fragment fight takes.
namespace GameServer
{
    public class TrialData
    {
        public int floorScore, pieceSprite;
    }
}
