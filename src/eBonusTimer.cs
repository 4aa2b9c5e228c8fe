/// <summary>
/// Keeps the bonus waits, in minutes, that the game starts it with.
/// </summary>
public static class eBonusTimer
{
    static int[] waits;

    #region PUBLIC

    public static void Initialize(int[] minutes)
    {
        waits = minutes;
    }
    #endregion
}
