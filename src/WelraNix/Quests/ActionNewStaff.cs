/*
 * Registers the "new-staff" rule. It adds "value" staff candidates with the given role and
 * seniority, picking either at random from the staff data when the node omits it.
 */
using ValdaNo.Data;
using ValdaNo.Extensions;
using ValdaNo.Rules;
using ValdaNo.Services;
using UnityEngine;

namespace WelraNix.Quests {
	[Rule("new-staff")]
	public class ActionNewStaff : IQuestActionRule {
		public void Execute(IQuest quest, JsonNode node) {
			string role;
			if (!node.TryGetValue("role", out var roleData))
				role = DB.staff["roles"].keys.Random(StaffSvc.ROLE_CEO);
			else role = roleData;

			string seniority;
			if (!node.TryGetValue("seniority", out var seniorityData))
				seniority = DB.staff["seniority"].keys.Random();
			else seniority = seniorityData;

			// Role and seniority are chosen once, so every candidate in one run shares them; a
			// value of 0 or less adds none.
			for (int i = 0; i < (int)node["value"]; i++)
				StaffSvc.I.AddCandidate(role, seniority);
		}

		public string Tooltip(IQuest quest, JsonNode node) {
			// Missing role or seniority becomes an empty string in the tooltip rather than the
			// random pick made at execution.
			string role = node.Contains("role")
				? LocSvc.I.Get(node["role"], "Staffing.Role.")
				: "";
			string seniority = node.Contains("seniority")
				? LocSvc.I.Get(node["seniority"], "Seniority.")
				: "";
			return LocSvc.I.Get("NewStaffCandidates", "TT.Quests.Action.", null, (long)node["value"], seniority, role);
		}
	}
}
