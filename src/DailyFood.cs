/// <summary>
/// Holds a bit mask replaced whole by UpdateAteFlag; HasAte(n) tests bit n, so mask 5 answers true
/// for 0 and 2.
/// </summary>
public class DailyFood
{
    public int ateFlag { get; private set; }

    public DailyFood()
    {
    }

    public bool HasAte(int times)
    {
        int bit = 1 << times;
        int flag = (ateFlag & bit) >> times;
        return flag == 1;
    }

    public void UpdateAteFlag(int flag)
    {
        ateFlag = flag;
    }
}
