// Stand-in for Unity Gaming Services Analytics (Unity.Services.Analytics): events and a service that records them in memory.
using System.Collections.Generic;

namespace Unity.Services.Analytics
{
    public abstract class Event
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        protected Event(string name) => Name = name;

        public string Name { get; }

        public IReadOnlyDictionary<string, object> Parameters => parameters;

        protected void SetParameter(string name, object value) => parameters[name] = value;
    }

    public class CustomEvent : Event
    {
        public CustomEvent(string name) : base(name)
        {
        }

        public object this[string key]
        {
            get => Parameters[key];
            set => SetParameter(key, value);
        }
    }

    public class AnalyticsService
    {
        public static AnalyticsService Instance { get; } = new AnalyticsService();

        readonly List<Event> recorded = new List<Event>();

        public bool IsCollecting { get; private set; }

        public IReadOnlyList<Event> RecordedEvents => recorded;

        public int FlushedCount { get; private set; }

        public void StartDataCollection() => IsCollecting = true;

        public void StopDataCollection() => IsCollecting = false;

        public void RecordEvent(Event e)
        {
            if (IsCollecting)
                recorded.Add(e);
        }

        public void RecordEvent(string eventName) => RecordEvent(new CustomEvent(eventName));

        public void Flush() => FlushedCount = recorded.Count;
    }
}
