using WelraNix.Quests;
using ValdaNo.Data;
using ValdaNo.Gameplay;

namespace ValdaNo.Rules.Quests
{
    // Met once the share "#delay" (0...1) of the node's "duration" has passed since the quest's start.
    [Rule("delay")]
    public class TriggerDelay : IQuestTriggerRule
    {
        public bool Evaluate(IQuest quest, JsonNode node)
        {
            // Worked example: a duration of 240 hours with a delay share of 0.25 gives 60 hours. A
            // quest without the variable uses 0, so it is met at start.
            var delay = ((Duration)node[LK.duration]).TotalHours * quest.Get(QuestConstants.DELAY, 0f);

            return GameTimeSvc.I.current >= Date.ParseIso(quest.Get(QuestSvc.VAR_START)).AddHours(delay);
        }
    }
}
