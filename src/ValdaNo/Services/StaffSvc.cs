/*
 * Manages studio staff: generating candidates with random skills, hiring and firing, leveling
 * skills from experience, and deriving seniority, salary, happiness, quit chance and raises from
 * tables in DB.staff. Staff objects live in Game.world and are reached by id through the indexer,
 * while Game.studio holds candidate ids, staff ids and running tasks. Generation registers a staff
 * with the world before filling its skills, because the skill and salary methods look the staff up
 * by id. Integer-truncated skill totals drive seniority and salary, and hiring and firing update
 * the office and publish core loop messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Data;
using ValdaNo.Extensions;
using ValdaNo.Localization;
using ValdaNo.Messaging;
using ValdaNo.Tasks;
using UnityEngine;

namespace ValdaNo.Services
{
    public class StaffSvc : MonoBehaviour, ILocalizationScope, IIconsScope
    {
        public const string ROLE_CEO = "ceo";

        public static StaffSvc I { get; private set; }
        /// <summary>
        /// Data node holding the roles, seniority buckets, market rates, personality types and
        /// happiness tables read throughout this class.
        /// </summary>
        static JsonNode root => DB.staff;

        public Staff this[string id] => Game.world.GetStaff(id);
        public IReadOnlyList<string> roles => root["roles"].keys;

        string ILocalizationScope.prefix => (string)root["loc-prefix"];
        string IIconsScope.prefix => (string)root["icon-prefix"];

        /// <summary>
        /// Working list for ComputeStartSkills, refilled from the role's skills on each call and
        /// shrunk as skills reach their maximum.
        /// </summary>
        private readonly List<string> skillsBuffer = new List<string>();

        void Awake() => I = this;

        public void AddCandidate(string roleId, string seniorityId, int flatBonus = 0)
        {
            // The generated staff is already registered in the world; only its id joins the
            // candidate list.
            Game.studio.candidateIds.Add(I.Generate(roleId, seniorityId, flatBonus: flatBonus).id);
        }

        public void DiscardCandidate(string staffId) => Game.studio.candidateIds.Remove(staffId);

        public void AddStaff(string roleId, string seniorityId, string name = null, string avatarId = null, int flatBonus = 0)
        {
            // Skips the candidate list: the new staff is hired directly, so its id was never a
            // candidate.
            I.HireCandidate(I.Generate(roleId, seniorityId, name, avatarId, flatBonus).id);
        }

        public void HireCandidate(string staffId)
        {
            Game.studio.candidateIds.Remove(staffId);
            Game.studio.staffIds.Add(staffId);
            OfficeSvc.I.SpawnStaff(staffId);
            CoreLoopBus.I.Publish(new CoreLoopMsg(CoreLoopEvents.STAFF_HIRE, staffId));
        }

        public void FireStaff(string staffId)
        {
            // Unassigns the staff from its first passive and first non-passive task before
            // removing it from the studio list and the office.
            GetTask(staffId, true)?.staffIds.Remove(staffId);
            GetTask(staffId, false)?.staffIds.Remove(staffId);
            Game.studio.staffIds.Remove(staffId);
            OfficeSvc.I.RemoveStaff(staffId);
            CoreLoopBus.I.Publish(new CoreLoopMsg(CoreLoopEvents.STAFF_FIRE, staffId));
        }

        public void AddXp(string staffId, string targetSkill, float xp)
        {
            var staff = I[staffId];
            if (staff == null)
                return;

            // An unknown target name adds no xp but still runs the seniority check below. For
            // "all", xp is split evenly, so 30 xp over 3 skills gives 10 to each.
            switch (targetSkill)
            {
                case "strongest" : AddXpNonLinear(staffId, GetStrongest(staff), xp);      break;
                case "weakest"   : AddXpNonLinear(staffId, GetWeakest(staff), xp);      break;
                case "any"       : var skillRand = staff.skills.Keys[UnityEngine.Random.Range(0, staff.skills.Count)]; AddXpNonLinear(staffId, skillRand, xp); break;
                case "all"       : xp /= staff.skills.Count; foreach (var skill in staff.skills.Keys) AddXpNonLinear(staffId, skill, xp); break;
            }

            // Only a seniority change recomputes the salary at the current market rate and rolls a
            // possible raise request.
            var newSeniority = ComputeSeniority(staff.id);
            if (staff.seniorityId != newSeniority)
            {
                staff.seniorityId = newSeniority;
                staff.salary = ComputeSalary(staff.id, staff.marketRate);
                if (UnityEngine.Random.Range(0.0f, 1.0f) < ComputeRaiseChance(staffId))
                    staff.wantsRaise = true;
            }
        }

        /// <summary>
        /// Spends xp one integer level at a time, scaled by that level's mod from the skill-levelup
        /// buckets, so each level can cost a different amount of xp.
        /// </summary>
        void AddXpNonLinear(string staffId, string skillId, float xp)
        {
            var staff = I[staffId];
            var i = 1000;
            var remainingXp = xp;
            // The counter caps the loop at 1000 steps whatever xp remains.
            while (remainingXp > 0 && i-- > 0)
            {
                var current = staff.skills[skillId];
                var mod = root["skill-levelup"].BucketStep(current, "header", "mod");
                // Example: at 10.5 with mod 0.5 and 4 xp, the step is min(2, 0.5) = 0.5, the skill
                // reaches 11 and 1 xp is spent, leaving 3 for the next level.
                var xpStep = Mathf.Min(remainingXp * mod, (int)current + 1 - current);
                staff.skills[skillId] += xpStep;
                // Skills are capped at 99; the step is still deducted from the xp at the cap, so
                // the loop ends.
                staff.skills[skillId] = Mathf.Min(staff.skills[skillId], 99);
                remainingXp -= xpStep / mod;
            }
        }

        string GetStrongest(Staff staff)
        {
            float score = 0;
            var skill = "";
            foreach(var k  in staff.skills.Keys)
            {
                // The comparison uses the real value but the stored score is truncated, and >=
                // lets a later key win, so with a = 40.7 and b = 40.2, b is returned. An empty
                // skill set yields an empty string.
                if(staff.skills[k] >= score)
                {
                    score = (int)staff.skills[k];
                    skill = k;
                }
            }
            return skill;
        }

        string GetWeakest(Staff staff)
        {
            float score = 1000;
            var skill = "";
            foreach(var k  in staff.skills.Keys)
            {
                // Mirrors GetStrongest from a start of 1000, with <= letting later keys win among
                // skills in the same integer level.
                if(staff.skills[k] <= score)
                {
                    score = (int)staff.skills[k];
                    skill = k;
                }
            }
            return skill;
        }

        Staff Generate(string roleId, string seniorityId, string name = null, string avatarId = null, int flatBonus = 0)
        {
            avatarId ??= DB.avatars.keys.Random();
            var avatar = (Avatar)DB.avatars[avatarId];

            name ??= NpcGeneratorSvc.I.GetName(avatar.sex);

            var staff = new Staff(roleId, seniorityId, name, avatarId);
            // Registration must come before ComputeStartSkills and ComputeSeniority, which fetch
            // the staff by id from the world.
            Game.world.RegisterStaff(staff);

            ComputeStartSkills(staff.id, seniorityId, flatBonus: flatBonus);
            // Seniority is re-derived from the rolled skills, flat bonus included, so it can
            // differ from the requested one; base salary and market-rate range still use the
            // requested seniorityId.
            staff.seniorityId = ComputeSeniority(staff.id);

            staff.baseSalary = (float)DB.staff["seniority-buckets"].TableLookup(seniorityId, "start-salary-mod");
            var minMarketRate = DB.staff["seniority-buckets"].TableLookup(seniorityId, "start-min-market-rate");
            var maxMarketRate = DB.staff["seniority-buckets"].TableLookup(seniorityId, "start-max-market-rate");
            // The index comes from the inclusive start range, for example min 1 and max 3 picks
            // key 1, 2 or 3 of the market rates.
            staff.marketRate = DB.staff["market-rates"].keys[UnityEngine.Random.Range((int)minMarketRate, (int)maxMarketRate + 1)];

            staff.personality = DB.staff["personality-types"].keys.Random();
            staff.happiness = (float)DB.staff["happiness-start"];
            // The integer Range excludes its upper bound, so the day is 2 to 25.
            staff.crisisDay = UnityEngine.Random.Range(2, 26);
            staff.salary = ComputeSalary(staff.id, staff.marketRate);
            staff.timeout = 1;

            return staff;
        }

        /// <summary>
        /// Every role skill starts at the range minimum; the remaining points, the rolled total
        /// minus that base, are spread at random until spent or every skill reaches the range
        /// maximum.
        /// </summary>
        void ComputeStartSkills(string staffId, string seniorityId, int flatBonus = 0)
        {
            var staff = this[staffId];
            var roleId = staff.roleId;
            var seniorityBucket = DB.staff["seniority-buckets"];
            var pointsInterval = seniorityBucket.TableLookup(seniorityId, "start-skill-total");
            var valueInterval = seniorityBucket.TableLookup(seniorityId, "start-skill-range");

            var skills = DB.staff["roles"][roleId]["skills"];
            skillsBuffer.ForceFill(skills);

            foreach (var k in skills)
                staff.skills.Add((string)k, (float)valueInterval[0]);

            // Example: total range 100 to 120, value range 20 to 60 and three skills give a base
            // of 60, so a roll of 110 leaves 50 points to spread; the result is never below 0.
            var pointsTotalIntended = Mathf.Max(0, UnityEngine.Random.Range((int)pointsInterval[0], (int)pointsInterval[1] + 1) - skillsBuffer.Count * (int)valueInterval[0]);
            var multMax = 0.4f;
            var i = 1000;

            while(pointsTotalIntended > 0 && skillsBuffer.Count > 0 && i-- > 0)
            {
                var index = UnityEngine.Random.Range(0, skillsBuffer.Count);
                var skillId = skillsBuffer[index];

                var skillCurrentValue = staff.skills[skillId];
                var skillTargetValue = (float)valueInterval[1];
                var skillRange = skillTargetValue - skillCurrentValue;
                // Each step adds under 40 percent of the gap to the maximum, the integer upper
                // bound being exclusive, so a skill at 20 with target 60 gains 1 to 15 points.
                var points = UnityEngine.Random.Range(1, (int)(skillRange * multMax));
                staff.skills[skillId] += points;
                pointsTotalIntended -= points;

                // A skill leaves the buffer once it reaches the maximum; the last step may
                // overshoot the intended total, which only ends the loop.
                if (staff.skills[skillId] >= skillTargetValue)
                    skillsBuffer.RemoveAt(index);
            }

            // The flat bonus is added after distribution and is not limited by the range maximum.
            foreach (var k in staff.skills.Keys)
                staff.skills[k] += flatBonus;
        }

        public string ComputeSeniority(string staffId)
        {
            // Sums the integer parts of all skills, so 40.9 counts as 40.
            var score = this[staffId].skills.Values.Sum(x => (int)x);
            return (string)DB.staff["seniority-buckets"].BucketPick(score, "skill-points", "header");
        }

        public long ComputeSalary(string staffId, string marketRateId)
        {
            var score = this[staffId].skills.Values.Sum(x => (int)x);
            var staff = I[staffId];
            var salaryMult = DB.staff["market-rates"][marketRateId]["salary-mult"];
            var spspBase = DB.staff["roles"][staff.roleId]["spsp-base"];
            // Example: base 1000, multiplier 1.2, spsp base 10 and score 150 give 1000 + 1800 =
            // 2800, truncated to long.
            return (long)( this[staffId].baseSalary + (float)salaryMult * (float)spspBase * score );
        }

        public float ComputeHappiness(string staffId)
        {
            var happiness = (float)DB.staff["happiness-baseline"];
            var staff = I[staffId];
            var personalityType = DB.staff["personality-types"][staff.personality];
            // Each colleague can add the same, like and dislike modifiers together; the staff
            // itself is skipped.
            foreach(var otherId in Game.studio.staffIds)
            {
                if (staffId == otherId)
                    continue;

                var other = I[otherId];
                happiness += staff.personality == other.personality ? (float)DB.staff["happiness-same-mod"] : 0;
                happiness += personalityType["likes"].Contains(other.personality) ? (float)DB.staff["happiness-like-mod"] : 0;
                happiness += personalityType["dislikes"].Contains(other.personality) ? (float)DB.staff["happiness-dislike-mod"] : 0;
            }
            happiness += staff.happinessMod;
            // Clamping to the happiness table size keeps the value, once truncated, usable as an
            // index in GetHappinessKey.
            return Mathf.Clamp(happiness, 0, DB.staff["happiness"].Count - 1);
        }

        public float ComputeQuitChance(string staffId)
        {
            var staff = I[staffId];
            if (staff.roleId == ROLE_CEO)
            return 0f;

            var quitChanceBase = (float)DB.staff["quit-chance-base"];
            var happinessQuitChanceMult = (float)DB.staff["happiness"][GetHappinessKey(staffId)]["quit-chance-mult"];
            var marketRateQuitChanceMult = (float)DB.staff["market-rates"][staff.marketRate]["quit-chance-mult"];
            // The base chance is scaled by the multipliers of the current happiness level and
            // market rate.
            return quitChanceBase * happinessQuitChanceMult * marketRateQuitChanceMult;
        }

        public float ComputeRaiseChance(string staffId)
        {
            if (!CanGetRaise(staffId))
                return 0f;

            return (float)DB.staff["raise-chance-base"];
        }

        /// <summary>
        /// The CEO and anyone at the last market rate cannot get a raise, which also makes
        /// ComputeRaiseChance return 0.
        /// </summary>
        public bool CanGetRaise(string staffId) => I[staffId].roleId != ROLE_CEO && I[staffId].marketRate != DB.staff["market-rates"].keys[DB.staff["market-rates"].keys.Count -1];

        public void GrantRaise(string staffId)
        {
            if(!CanGetRaise(staffId))
                return;

            var staff = I[staffId];
            staff.marketRate = GetNextMarketRate(staff.marketRate);
            staff.salary = ComputeSalary(staffId, staff.marketRate);
        }

        public string GetNextMarketRate(string currentRateId)
        {
            var i = DB.staff["market-rates"].keys.IndexOf(currentRateId) + 1;
            // The index is capped at the last rate, so the top rate maps to itself.
            return DB.staff["market-rates"].keys[Mathf.Min(i, DB.staff["market-rates"].Count - 1)];
        }

        public string GetHappinessKey(string staffId)
        {
            var staff = I[staffId];
            return staff != null ? DB.staff["happiness"].keys[(int)staff.happiness] : null;
        }

        public int GetAvailableCount(string role)
        {
            // Counts staff of the role who are idle or only on passive tasks.
            return Game.studio.staffIds
                .Select(id => this[id])
                .Count(s => s.roleId == role && GetStatus(s.id) != StaffStatus.ACTIVE);
        }

        public IEnumerable<string> GetByRole(string role)
        {
            return Game.studio.staffIds
                .Select(id => this[id])
                .Where(s => s.roleId == role)
                .Select(s => s.id);
        }

        public bool CanBeFired(string staffId) => staffId.IsFilled() && this[staffId].roleId != ROLE_CEO;

        public StaffStatus GetStatus(string staffId)
        {
            // Active work takes precedence, so a staff on both kinds of task is ACTIVE; passive
            // tasks count even when done.
            foreach (var task in Game.studio.tasks.Where(t => !t.template.passive && !t.done))
            {
                if (task.IsAssigned(staffId))
                    return StaffStatus.ACTIVE;
            }

            foreach (var task in Game.studio.tasks.Where(t => t.template.passive))
            {
                if (task.IsAssigned(staffId))
                    return StaffStatus.PASSIVE;
            }

            return StaffStatus.IDLE;
        }

        public bool IsInTraining(string staffId)
        {
            foreach (var task in Game.studio.tasks)
            {
                if(task.IsAssigned(staffId))
                {
                    if(task.template.type == "training")
                        return true;
                }
            }
            return false;
        }

        public bool IsSkillFulfilled(string skillId, IEnumerable<string> staffIds)
        {
            // Only the presence of the skill key matters, not its value.
            return staffIds.Any(staffId => I[staffId] != null && I[staffId].skills.ContainsKey(skillId));
        }

        public float GetSkillTotal(string skillId, IEnumerable<string> staffIds)
        {
            // Missing staff or skills contribute 0 to the total.
            return staffIds.Sum(staffId => I[staffId] != null && I[staffId].skills.TryGetValue(skillId, out var skill) ? skill : 0f);
        }

        public RunningTask GetTask(string staffId, bool passive)
        {
            if (!staffId.IsFilled())
                return null;

            // Returns only the first matching task; a blank id yields null.
            return Game.studio.tasks.FirstOrDefault(t => t.staffIds.Contains(staffId) && t.template.passive == passive);
        }

        public RunningTask GetTask(string staffId)
        {
            if (!staffId.IsFilled())
                return null;

            return Game.studio.tasks.FirstOrDefault(t => t.staffIds.Contains(staffId));
        }
    }
}
