/*
 * Base for movie triggers: Evaluate passes only when QuestManager reports a fired MOVIE event with
 * a non-null movie id, then gives that studio movie to the subclass check.
 */
using WelraNix.Quests;
using ValdaNo.Data;
using ValdaNo.Gameplay;
using ValdaNo.Messaging;

namespace ValdaNo.Rules.Quests
{
    public abstract class TriggerMovieStat : IQuestTriggerRule
    {
        protected abstract bool Evaluate(IQuest quest, JsonNode node, PlayerMovie movie);

        public bool Evaluate(IQuest quest, JsonNode node)
        {
            return QuestManager.I.EventFired(CoreLoopEventGroups.MOVIE, out string movieId) && movieId != null && Evaluate(quest, node, Game.studio.Movie(movieId));
        }
    }
}
