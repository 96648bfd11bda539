/*
 * Holds the saved state of one staff member, with skills kept as serializable named floats.
 */
using System;

namespace ValdaNo.Data
{
    [Serializable]
    public class Staff
    {
        public string id;
        public string roleId;
        public string seniorityId;
        public string name;
        public string avatarId;
        public FloatRecords skills = new();

        public float baseSalary;
        public long salary;
        public string marketRate;
        public string personality;
        public float happiness;
        public float happinessMod;
        public int crisisDay;
        public float timeout;
        public bool wantsRaise;
        public bool isFavourite;

        /// <summary>
        /// The parameterless constructor is private. The public one sets only the role, seniority,
        /// name and avatar, leaving id, salary and every other field at its default.
        /// </summary>
        Staff() { }

        public Staff(string roleId, string seniorityId, string name, string avatarId)
        {
            this.roleId = roleId;
            this.seniorityId = seniorityId;
            this.name = name;
            this.avatarId = avatarId;
        }
    }
}
