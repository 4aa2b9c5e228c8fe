using System.Collections.Generic;

/// <summary>
/// Lists of random numbers, seeded from the clock or with a fixed seed so that a sequence repeats.
/// </summary>
public static class eRandom
{
    static System.Random random = new System.Random();

    #region PUBLIC

    public static void MakeRandom(bool fromClock)
    {
        random = fromClock ? new System.Random(System.Environment.TickCount) : new System.Random(1);
    }

    /// <summary>
    /// count numbers from min up to max.
    /// </summary>
    public static List<float> MakeList(float min, float max, int count)
    {
        List<float> list = new List<float>(count);

        for (int i = 0; i < count; i++)
            list.Add(min + (float)random.NextDouble() * (max - min));

        return list;
    }
    #endregion
}
