// Stand-in for the Time of Day asset's TOD_Sky (not Time of Day): the sky's date and hour (TOD_Sky.Cycle), day or
// night from the hour, and TOD_Time, which moves the hour on with game time. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Date and time of day of a sky.</summary>
[Serializable]
public class TOD_CycleParameters
{
    /// <summary>Hour of the day, 0 to 24.</summary>
    public float Hour = 12;
    public int Day = 1;
    public int Month = 3;
    public int Year = 2000;
    public float Longitude;

    public DateTime DateTime
    {
        get
        {
            var h = Mathf.Clamp(Hour, 0, 24);
            var date = new DateTime(Mathf.Clamp(Year, 1, 9999), Mathf.Clamp(Month, 1, 12), 1).AddDays(Math.Max(Day, 1) - 1);
            return date.AddHours(h);
        }
        set
        {
            Year = value.Year; Month = value.Month; Day = value.Day;
            Hour = value.Hour + value.Minute / 60f + value.Second / 3600f + value.Millisecond / 3600000f;
        }
    }

    public long Ticks { get => DateTime.Ticks; set => DateTime = new DateTime(value); }
}

/// <summary>The sky of a scene; its Cycle holds the date and the hour.</summary>
public class TOD_Sky : MonoBehaviour, UnityEngine.Headless.IDescribe
{
    static readonly List<TOD_Sky> s_instances = new List<TOD_Sky>();

    public TOD_CycleParameters Cycle = new TOD_CycleParameters();
    /// <summary>Hours at which the sun rises and sets (the asset works them out from the sun's position).</summary>
    public float SunriseTime = 6;
    public float SunsetTime = 18;

    public static TOD_Sky Instance => s_instances.Count > 0 ? s_instances[s_instances.Count - 1] : null;
    public static List<TOD_Sky> Instances => new List<TOD_Sky>(s_instances);

    public bool IsDay => Cycle.Hour >= SunriseTime && Cycle.Hour < SunsetTime;
    public bool IsNight => !IsDay;
    /// <summary>0 at midnight, 1 at noon.</summary>
    public float LerpValue => 1 - Mathf.Abs(Cycle.Hour - 12) / 12f;
    /// <summary>Angle of the sun from straight up: 0 at noon, 180 at midnight.</summary>
    public float SunZenith => Mathf.Abs(Cycle.Hour - 12) / 12f * 180f;

    void OnEnable() { if (!s_instances.Contains(this)) s_instances.Add(this); }
    /// <summary>The host's `show` prints the hour.</summary>
    public string Describe() => $"hour={Cycle.Hour:0.##}";
    void OnDisable() { s_instances.Remove(this); }
}

/// <summary>Moves the sky's hour on: a whole day lasts DayLengthInMinutes of game time.</summary>
[RequireComponent(typeof(TOD_Sky))]
public class TOD_Time : MonoBehaviour
{
    public float DayLengthInMinutes = 30;
    public bool ProgressTime = true;
    public bool ProgressDate = true;

    public event Action OnHourChanged, OnDayChanged;

    TOD_Sky m_sky;

    void Awake() { m_sky = GetComponent<TOD_Sky>(); }

    void Update()
    {
        if (!ProgressTime || m_sky == null || DayLengthInMinutes <= 0) return;
        AddHours(Time.deltaTime / (DayLengthInMinutes * 60f) * 24f);
    }

    public void AddHours(float hours)
    {
        var c = m_sky.Cycle;
        int hourBefore = (int)c.Hour;
        c.Hour += hours;
        bool dayChanged = false;
        while (c.Hour >= 24)
        {
            c.Hour -= 24;
            if (ProgressDate) c.DateTime = c.DateTime.AddDays(1).Date.AddHours(c.Hour);
            dayChanged = true;
        }
        if ((int)c.Hour != hourBefore) OnHourChanged?.Invoke();
        if (dayChanged) OnDayChanged?.Invoke();
    }
}
