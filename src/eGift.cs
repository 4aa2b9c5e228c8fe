using UnityEngine;
using System;

/// <summary>
/// The hourly gift and the daily gifts. Both are ready on a first start; the hourly one comes back
/// an hour after it is redeemed, and the daily one on the next calendar day.
/// </summary>
public static class eGift
{
    /// <summary>
    /// The daily slot to collect next, from 1.
    /// </summary>
    public static int day = 1;

    static DateTime hourReady;
    static DateTime lastDay;

    #region PUBLIC

    public static void Initialize()
    {
        day = PlayerPrefs.GetInt("gift_day", 1);
        hourReady = Load("gift_hour");
        lastDay = Load("gift_last_day");
    }

    /// <summary>
    /// True while today's daily gift is still to collect.
    /// </summary>
    public static bool dayReady
    {
        get { return lastDay != DateTime.Now.Date; }
    }

    /// <summary>
    /// Time left as "mm:ss", or "00:00" when the hourly gift is ready.
    /// </summary>
    public static string SecondsUntilHourBonusReady()
    {
        int seconds = (int)Math.Ceiling((hourReady - DateTime.Now).TotalSeconds);

        if (seconds <= 0)
            return "00:00";

        return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }

    public static void RedeemBonus(string which)
    {
        if (which == "hour")
        {
            hourReady = DateTime.Now.AddHours(1);
            Save("gift_hour", hourReady);
        }
        else if (which == "day")
        {
            day++;
            lastDay = DateTime.Now.Date;
            PlayerPrefs.SetInt("gift_day", day);
            Save("gift_last_day", lastDay);
        }
    }

    public static int BonusesReady()
    {
        int ready = dayReady ? 1 : 0;

        if (SecondsUntilHourBonusReady() == "00:00")
            ready++;

        return ready;
    }
    #endregion

    #region PRIVATE

    static DateTime Load(string key)
    {
        return new DateTime(long.Parse(PlayerPrefs.GetString(key, "0")));
    }

    static void Save(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.Ticks.ToString());
    }
    #endregion
}
