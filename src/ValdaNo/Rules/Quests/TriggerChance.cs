/*
 * Quest trigger that passes when Random.value, in [0, 1], is at most "threshold", so 0.25 passes
 * about a quarter of the time.
 */
using WelraNix.Quests;
using ValdaNo.Data;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ValdaNo.Rules.Quests
{
    [Rule("chance")]
    public class TriggerChance : IQuestTriggerRule
    {
        public bool Evaluate(IQuest quest, JsonNode node)
        {
            return Random.value <= (float)node["threshold"];
        }
    }
}
