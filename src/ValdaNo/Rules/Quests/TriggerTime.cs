using WelraNix.Quests;
using ValdaNo.Data;
using ValdaNo.Gameplay;

namespace ValdaNo.Rules.Quests
{
    // Met once the quest's time is up: its "duration" from its start, or the date "before".
    [Rule("time")]
    public class TriggerTime : IQuestTriggerRule
    {
        public bool Evaluate(IQuest quest, JsonNode node)
        {
            // When both keys are present, "duration" takes precedence. "before" is read only when
            // "duration" is missing.
            var limit = node.Contains(LK.duration) ? Date.ParseIso(quest.Get(QuestSvc.VAR_START)) + (Duration)node[LK.duration] : (Date)node[LK.before];

            return GameTimeSvc.I.current >= limit;
        }
    }
}
