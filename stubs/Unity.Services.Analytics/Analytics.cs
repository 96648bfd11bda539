// Stand-in for Unity Gaming Services Analytics (Unity.Services.Analytics): events and a service that records them in memory.
using System.Collections.Generic;

namespace Unity.Services.Analytics
{
    public abstract class Event
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        protected Event(string name) => Name = name;

        public string Name { get; }

        protected void SetParameter(string name, object value) => parameters[name] = value;
    }

    public class CustomEvent : Event
    {
        public CustomEvent(string name) : base(name)
        {
        }

        public object this[string key]
        {
            set => SetParameter(key, value);
        }
    }

    public class AnalyticsService
    {
        public static AnalyticsService Instance { get; } = new AnalyticsService();

        readonly List<Event> recorded = new List<Event>();
        bool collecting;

        public void StartDataCollection() => collecting = true;

        public void StopDataCollection() => collecting = false;

        /// <summary>
        /// Events stay in memory and go to the console log; the real service uploads them.
        /// </summary>
        public void RecordEvent(Event e)
        {
            if (!collecting)
                return;
            recorded.Add(e);
            UnityEngine.Debug.Log($"[ANALYTICS] {e.Name}");
        }
    }
}
