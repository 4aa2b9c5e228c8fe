using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named counters (games_started, dots_joined, stars_collected, death_miss, death_line,
/// death_touch). Counts are kept in memory and written to PlayerPrefs when an increment asks to save.
/// </summary>
public static class eTracker
{
    static Dictionary<string, int> counters = new Dictionary<string, int>();

    #region PUBLIC

    public static void Initialize()
    {
        counters = new Dictionary<string, int>();
    }

    public static void IncrInt(string key, int amount, bool save)
    {
        counters[key] = GetInt(key, 0) + amount;

        // Saving writes every counter, so the unsaved counts of a round are kept with it.
        if (save)
            foreach (KeyValuePair<string, int> counter in counters)
                PlayerPrefs.SetInt("tracker_" + counter.Key, counter.Value);
    }

    public static int GetInt(string key, int defaultValue)
    {
        int value;

        if (!counters.TryGetValue(key, out value))
        {
            value = PlayerPrefs.GetInt("tracker_" + key, defaultValue);
            counters[key] = value;
        }

        return value;
    }
    #endregion
}
