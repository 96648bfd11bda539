/*
 * Owns the quest engine and connects it to the studio: the engine's builder creates each quest and
 * stores it in the studio's quest dictionary. Starting a quest copies the caller's context, stamps
 * the current date under VAR_START and gives the quest a sequential id from the studio's counter.
 * The active and inactive lists come from the engine's state for each stored quest.
 */
using System.Collections.Generic;
using System.Linq;
using WelraNix.Quests;
using UnityEngine;
using ValdaNo.Data;

namespace ValdaNo.Gameplay
{
    public class QuestSvc : MonoBehaviour
    {
        public const string VAR_START = "#start";

        public static QuestSvc I { get; private set; }
        public QuestEngine engine { get; private set; }

        private readonly Dictionary<string, string> contextBuffer = new();

        private void Awake()
        {
            I = this;
            engine = new QuestEngine { builder = QuestBuilder };
        }

        private IQuest QuestBuilder(string id, string templateId)
        {
            var quest = new Quest(id, templateId);
            Game.studio.quests.Add(quest.id, quest);
            return quest;
        }

        public void NewGameSetup()
        {
            foreach (string templateId in DB.incidents["start-quests"])
                StartQuest(templateId, null);
        }

        public IQuest StartQuest(string templateId, IDictionary<string, string> context)
        {
            contextBuffer.Clear();
            context?.ForEach(t => contextBuffer.Add(t.Key, t.Value));
            contextBuffer.ForceAdd(VAR_START, GameTimeSvc.I.current.ToString(DateFormat.Iso));
            // The counter lives on the studio and pads to eight digits, so 42 gives "Q00000042"
            // and leaves 43.
            return engine.Create("Q" + Game.studio.questIdCounter++.ToString("00000000"), templateId, true, contextBuffer);
        }

        public void ProcessActiveQuests()
        {
            // ToList takes a snapshot first, because processing can start new quests, and the
            // builder adds them to the studio's dictionary while it would otherwise still be
            // enumerated.
            foreach (var quest in GetActiveQuests().ToList())
                engine.Process(quest);
        }

        public IEnumerable<IQuest> GetActiveQuests() => Game.studio.quests.Values.Where(q => engine.GetState(q) == QuestStates.RUNNING);

        public IEnumerable<IQuest> GetInactiveQuests() => Game.studio.quests.Values.Where(q => engine.GetState(q) != QuestStates.RUNNING);

        /// <summary>
        /// Skips the root path, so only stage paths are listed.
        /// </summary>
        public IEnumerable<string> GetActiveStages(IQuest quest) => quest.states.Where(s => s.Key != QuestEngine.PATH_ROOT && s.Value == QuestStates.RUNNING).Select(s => s.Key);

        public IEnumerable<string> GetAllStages(IQuest quest) => quest.states.Keys.Where(path => path != QuestEngine.PATH_ROOT);
    }
}
