/*
 * Keeps game time as a DateTime counted from DateTime.MinValue, so the clock starts at startHour
 * on day 0 and GetDays is the number of elapsed days. Update advances the time by frame time
 * multiplied by timeSpeed, so at 60 one real second is one game minute. Each setter rebuilds one
 * field and keeps the others.
 */
using System;
using UnityEngine;

// Game time. It runs timeSpeed game seconds per real second unless GameManager pauses it, raises
// the stat update every frame and the minute tick when the minute changes.
public class Clock : MonoBehaviour
{
    public static Clock instance;

    public float timeSpeed = 60f;
    public int startHour = 7;
    public int nightStartHour = 18;
    public int nightEndHour = 5;

    public DateTime dateTime;

    private bool paused;

    public bool IsNight
    {
        // Night wraps past midnight: with 18 and 5, hours 18 to 23 and 0 to 4 are night.
        get { return dateTime.Hour >= nightStartHour || dateTime.Hour < nightEndHour; }
    }

    void Awake()
    {
        instance = this;
        dateTime = DateTime.MinValue.AddHours(startHour);
    }

    void Update()
    {
        if (paused)
        {
            return;
        }

        int minute = dateTime.Minute;
        // Only the minute field is compared, so PassMinute is raised at most once per frame.
        dateTime = dateTime.AddSeconds(Time.deltaTime * timeSpeed);

        if (dateTime.Minute != minute)
        {
            GameEvents.PassMinute();
        }

        // Raised on every unpaused frame, even when the minute did not change.
        GameEvents.UpdateStat();
    }

    public void Pause()
    {
        paused = true;
    }

    public void UnPause()
    {
        paused = false;
    }

    public int GetDays()
    {
        return (dateTime - DateTime.MinValue).Days;
    }

    public int GetHour()
    {
        return dateTime.Hour;
    }

    public int GetMinutes()
    {
        return dateTime.Minute;
    }

    public int GetSeconds()
    {
        return dateTime.Second;
    }

    public void SetDays(int days)
    {
        // Days count from DateTime.MinValue, matching GetDays, and the time of day is kept.
        dateTime = DateTime.MinValue.AddDays(days) + dateTime.TimeOfDay;
    }

    public void SetHours(int hours)
    {
        // TimeSpan accepts hours past 23 and carries them into the next day: SetHours(25) on day 0
        // gives day 1 at 01:mm.
        dateTime = dateTime.Date + new TimeSpan(hours, dateTime.Minute, dateTime.Second);
    }

    public void SetMinutes(int minutes)
    {
        dateTime = dateTime.Date + new TimeSpan(dateTime.Hour, minutes, dateTime.Second);
    }

    public void SetSeconds(int seconds)
    {
        dateTime = dateTime.Date + new TimeSpan(dateTime.Hour, dateTime.Minute, seconds);
    }
}
