/*
 * Maps each serialized toggle to an id and listens to every toggle from Awake on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    // Keeps the id of the last of its toggles that was switched on.
    public class IdWidget : MonoBehaviour
    {
        [Serializable]
        public class Entry
        {
            public string id;
            public Toggle toggle;
        }

        public List<Entry> entries = new();

        public string last { get; private set; }

        private void Awake()
        {
            foreach (var e in entries)
            {
                // Toggles already on at Awake set the starting value; if several are on, the last
                // in the list wins.
                if (e.toggle.isOn) last = e.id;
                e.toggle.onValueChanged.AddListener(on =>
                {
                    // Switching a toggle off never clears last.
                    if (on) last = e.id;
                });
            }
        }
    }
}
