// Stand-in for the game-analytics SDK: keeps every design event it receives, in order, and logs it.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Services
{
    public static class AnalyticsService
    {
        private static readonly List<string> events = new List<string>();
        private static readonly ReadOnlyCollection<string> readOnlyEvents = events.AsReadOnly();

        /// <summary>
        /// Every design event received so far.
        /// </summary>
        public static ReadOnlyCollection<string> Events
        {
            get { return readOnlyEvents; }
        }

        public static void LogDesignEvent(string eventName)
        {
            events.Add(eventName);
            Debug.Log("Analytics design event: " + eventName);
        }

        /// <summary>
        /// Forgets the events received so far (for a fresh run of the host).
        /// </summary>
        public static void Clear()
        {
            events.Clear();
        }
    }
}
