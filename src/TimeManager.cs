/*
 * Wraps the local clock: current time as HH:mm, weekday name in the current culture, and real
 * seconds since startup.
 */
using System;
using UnityEngine;

public static class TimeManager {

    public static DateTime GetCurrentTime()
    {
        return DateTime.Now;
    }

    public static string GetCurrentHoursFormats()
    {
        // Hour and Minute are padded by ToString("00"), so 9:05 gives 09:05.
        return string.Format("{0:D2}:{1:D2}", GetCurrentTime().Hour.ToString("00"), GetCurrentTime().Minute.ToString("00"));
    }

    public static string GetCurrentDaysFormats()
    {
        return GetCurrentTime().ToString("dddd");
    }

    public static float GetTimeSinceGameStart()
    {
        return Time.realtimeSinceStartup;
    }
}
