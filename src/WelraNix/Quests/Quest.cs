using System;
using System.Collections.Generic;
using ValdaNo.Data;

namespace WelraNix.Quests
{
    [Serializable]
    public class Quest : IQuest
    {
        public string id;
        public string templateId;
        /// <summary>
        /// Stages never reached read as WAITING through IQuest.
        /// </summary>
        public Records<QuestStates> states = new Records<QuestStates> { fallback = QuestStates.WAITING };
        public PDictionary<string, string> context = new PDictionary<string, string>();
        /// <summary>
        /// Progress never recorded reads as the default 0 through IQuest.
        /// </summary>
        public Records<int> progress = new Records<int>();

        public Quest()
        {
        }

        public Quest(string id, string templateId)
        {
            this.id = id;
            this.templateId = templateId;
        }

        // Quest and incident templates are both quest-engine templates kept in the incidents data.
        public JsonNode template => DB.incidents[templateId];

        string IQuest.id => id;
        IDictionary<string, QuestStates> IQuest.states => states;
        IDictionary<string, string> IQuest.context => context;
        IDictionary<string, int> IQuest.progress => progress;

        // Stages never reached read as the fallback (WAITING, no progress), as the engine expects.
        [Serializable]
        public class Records<V> : PDictionary<string, V>, IDictionary<string, V>
        {
            public V fallback;

            /// <summary>
            /// Only reads through IDictionary fall back; the class's own indexer does not.
            /// </summary>
            V IDictionary<string, V>.this[string key]
            {
                get => TryGetValue(key, out V value) ? value : fallback;
                // Writes go to the dictionary's own indexer.
                set => this[key] = value;
            }
        }
    }
}
