/*
 * A Unity asset, created from the editor menu, that pairs string keys with sprites in a serialized
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ValdaNo.Services
{
    [CreateAssetMenu(menuName = "ValdaNo/Icons Register")]
    public class IconsRegister : ScriptableObject
    {
        [Serializable]
        public class Record
        {
            public string key;
            public Sprite icon;
        }

        public List<Record> records = new();
    }
}
