/*
 * Quest trigger that, for a "type" of home-ent or tv, passes only when the studio's matching deal
 * id is filled; every other type passes unconditionally.
 */
using WelraNix;
using WelraNix.Quests;
using ValdaNo.Data;

namespace ValdaNo.Rules.Quests
{
    [Rule("has-ancillary-deal")]
    public class TriggerHasAncillaryDeal : IQuestTriggerRule
    {
        public bool Evaluate(IQuest quest, JsonNode node)
        {
            return (string)node["type"] switch
            {
                "home-ent" => Game.studio.homeEntDealId.IsFilled(),
                "tv" => Game.studio.tvDealId.IsFilled(),
                _ => true
            };
        }
    }
}
