/*
 * Shows one quest objective's localized description in a running, success or failure variant. Set
 * reads the description key from a JSON node and applies the state; SetProgress stores a count
 * that switches the text to a counted wrapper. Registration with GameStateBus, from Awake until
 * OnDestroy, lets a language change rebuild the text.
 */
using WelraNix.Quests;
using DG.Tweening;
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Messaging;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    public class QuestObjectiveWidget : MonoBehaviour, IMessageSubscriber<Messages>
    {
        public LocTextWidget runningDescription,
            successDescription,
            failureDescription;
        
        public RawIconWidgetOLD successIcon;
        public RawIconWidgetOLD failureIcon;

        private string                  descKey;
        private string                  desc;
        /// <summary>
        /// Zero means the objective has no count; Set does not reset these values.
        /// </summary>
        private int                     countMax;
        private int                     countCurrent;

        private void Awake()
        {
            GameStateBus.I.Register(this);
        }

        private void OnDestroy()
        {
            GameStateBus.I.Unregister(this);
        }

        public void Set(JsonNode node, QuestStates state)
        {
            descKey = node["desc-key"];
            UpdateDescription();
            SetState(state);
        }

        private void UpdateDescription()
        {
            desc = LocSvc.I.Get(descKey);
            // With no maximum the no-count wrapper is used; otherwise current and max are passed
            // too, for example 2 and 5.
            if (countMax == 0)
            {
                runningDescription?.Set("Quests.Objective.Wrapper.NoCount", null, null, desc);
                successDescription?.Set("Quests.Objective.Wrapper.NoCount", null, null, desc);
                failureDescription?.Set("Quests.Objective.Wrapper.NoCount", null, null, desc);
            }
            else
            {
                runningDescription?.Set("Quests.Objective.Wrapper.Count", null, null, desc, countCurrent, countMax);
                successDescription?.Set("Quests.Objective.Wrapper.Count", null, null, desc, countCurrent, countMax);
                failureDescription?.Set("Quests.Objective.Wrapper.Count", null, null, desc, countCurrent, countMax);
            }
        }

        public void SetProgress(int current, int max)
        {
            countCurrent = current;
            countMax = max;
            UpdateDescription();
        }
        
        /// <summary>
        /// Exactly one description is visible, matching the state; running shows neither icon.
        /// </summary>
        public void SetState(QuestStates state)
        {
            runningDescription?.gameObject.SetActive(state == QuestStates.RUNNING);
            successDescription?.gameObject.SetActive(state == QuestStates.SUCCESS);
            failureDescription?.gameObject.SetActive(state == QuestStates.FAILURE);
            
            successIcon?.gameObject.SetActive(state == QuestStates.SUCCESS);
            failureIcon?.gameObject.SetActive(state == QuestStates.FAILURE);
        }

        public void Process(Messages message)
        {
            switch (message)
            {
                // Re-reads the localized description so it follows the new language.
                case Messages.LANGUAGE_CHANGE : UpdateDescription();  break;
            }
        }
    }
}
