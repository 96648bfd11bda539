// Stand-in for UnityEngine.Serialization.FormerlySerializedAsAttribute (an older name a field's data may be stored under).
using System;

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        /// <summary>
        /// oldName is dropped; Unity keeps it in the attribute's oldName property.
        /// </summary>
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
