using UnityEngine;
using Services;

/// <summary>
/// Hands the game's design events to the analytics service.
/// </summary>
public class GAManager : SingeltonBase<GAManager>
{
    public void LogDesignEvent(string eventName)
    {
        AnalyticsService.LogDesignEvent(eventName);
    }
}
