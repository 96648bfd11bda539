/*
 * Maps string ids to timeline assets and plays them either on this object's PlayableDirector or on
 * the office director, depending on each record's flag. Prepare loads a timeline and evaluates it
 * at time zero without playing; Play does the same, starts playback and calls the completion
 * action once the director stops. When the id or the director is missing, Play calls onComplete
 * immediately and Prepare does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;

namespace ValdaNo.Services
{
    [RequireComponent(typeof(PlayableDirector))]
    public class CutsceneSvc : MonoBehaviour
    {
        [Serializable]
        public class Record
        {
            public string id;
            public PlayableAsset timeline;
            public bool officeDirector;
        }

        public PlayableDirector director;
        [Space] public List<Record> cutscenes;

        public static CutsceneSvc I { get; private set; }
        
        void Awake()
        {
            I = this;
        }

        /// <summary>
        /// Reset runs in the editor and fills the director field from the required component.
        /// </summary>
        void Reset()
        {
            director = GetComponent<PlayableDirector>();
        }

        public void Prepare(string id)
        {
            var cutscene = cutscenes.FirstOrDefault(c => c.id == id);

            if (cutscene == null) return;
            
            var activeDirector = cutscene.officeDirector ? OfficeSvc.I.director : director;

            if (activeDirector == null) return;
            
            activeDirector.playableAsset = cutscene.timeline;
            activeDirector.time         = 0;
            activeDirector.Evaluate();
        }
        
        public void Play(string id, Action onComplete)
        {
            var cutscene = cutscenes.FirstOrDefault(c => c.id == id);

            if (cutscene == null)
            {
                onComplete?.Invoke();
                return;
            }
            
            var activeDirector = cutscene.officeDirector ? OfficeSvc.I.director : director;

            if (activeDirector == null)
            {
                onComplete?.Invoke();
                return;
            }

            // Removing the handler before adding it keeps repeated Play calls on the same director
            // from stacking subscriptions.
            activeDirector.stopped -= SignalEnd;
            activeDirector.stopped += SignalEnd;

            // Only one callback is held, so a second Play before the first one ends replaces the
            // earlier completion action.
            callback = onComplete;
            
            activeDirector.playableAsset = cutscene.timeline;
            activeDirector.time         = 0;
            activeDirector.Evaluate();
            activeDirector.Play();
        }

        Action callback;
        void SignalEnd(PlayableDirector director)
        {
            // The handler unsubscribes itself, so it fires once per Play.
            director.stopped -= SignalEnd;
            callback?.Invoke();
        }
    }
}
