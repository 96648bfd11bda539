using UnityEngine;
using ValdaNo.Data;
using ValdaNo.Extensions;

namespace ValdaNo.Services
{
    // Names for the generated characters, drawn from the staff data's name lists by sex.
    public class NpcGeneratorSvc : MonoBehaviour
    {
        public static NpcGeneratorSvc I { get; private set; }

        void Awake()
        {
            I = this;
        }

        /// <summary>
        /// The sex picks the list of first names. Last names come from the shared "last" list.
        /// </summary>
        public string GetName(string sex)
        {
            var names = DB.staff["npc-names"];
            return $"{(string)names[sex].Random()} {(string)names["last"].Random()}";
        }
    }
}
