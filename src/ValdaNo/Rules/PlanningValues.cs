/*
 * Holds one float per planning type in a fixed six-slot array, indexed by the PlanningTypes enum
 * or by its name. The arithmetic operators build a new instance slot by slot and leave both
 * operands unchanged. Serializable lets the array be saved with the object that holds it.
 */
using System;
using ValdaNo.Data;

namespace ValdaNo.Rules
{
    [Serializable]
    public class PlanningValues
    {
        
        public float[] values = new float[6];

        public float this[PlanningTypes type]
        {
            // The slot is the enum's integer value, so it must fall between 0 and 5 to index the
            // array.
            get { return values[(int) type];}
            set { values[(int) type] = value; }
        }
        
        public float this[string type]
        {
            // Names are parsed case-insensitively; a name that is not a PlanningTypes member makes
            // Enum.Parse throw.
            get { return this[Enum.Parse<PlanningTypes>(type, true)];}
            set { this[Enum.Parse<PlanningTypes>(type, true)] = value; }
        }
        
        public static PlanningValues operator +(PlanningValues a, PlanningValues b)
        {
            PlanningValues c = new PlanningValues();
            for (int i = 0; i < 6; i++)
            {
                c.values[i] = a.values[i] + b.values[i];
            }

            return c;
        }

        
        public static PlanningValues operator -(PlanningValues a, PlanningValues b)
        {
            PlanningValues c = new PlanningValues();
            for (int i = 0; i < 6; i++)
            {
                c.values[i] = a.values[i] - b.values[i];
            }

            return c;
        }

        /// <summary>
        /// Scales every slot by the same factor: [1, 2, 0, ...] * 0.5 gives [0.5, 1, 0, ...].
        /// </summary>
        public static PlanningValues operator *(PlanningValues a, float b)
        {
            PlanningValues c = new PlanningValues();
            for (int i = 0; i < 6; i++)
            {
                c.values[i] = a.values[i] * b;
            }

            return c;
        }

        public override string ToString()
        {
            string s = "[";
            string[] strings = Enum.GetNames(typeof(PlanningTypes));
            for (int i = 0; i < strings.Length; i++)
            {
                // Pairs each enum name with the slot at the same position, separated by commas,
                // with none after the last.
                s += strings[i] + "=" + values[i] + (i == strings.Length - 1 ? "" : ", ");
            }

            s += "]";
            return s;
        }
    }
}
