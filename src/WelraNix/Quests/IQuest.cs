using System.Collections.Generic;
using ValdaNo.Data;

namespace WelraNix.Quests
{
/// <summary>
/// Read-only view of a quest: its id, JSON template, and per-key states, context strings and
/// integer progress.
/// </summary>
public interface IQuest
{
    string id { get; }
    JsonNode template { get; }
    IDictionary<string, QuestStates>    states   { get; }
    IDictionary<string, string> context  { get; }
    IDictionary<string, int>    progress { get; }
}
}
