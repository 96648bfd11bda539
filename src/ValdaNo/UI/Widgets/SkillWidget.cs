/*
 * Shows a skill's icon, name and score, and serves a tooltip whose localisation keys are built
 * from the skills table's tooltip scope prefix and the skill id.
 */
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.UI.Tooltips;
using UnityEngine;

namespace ValdaNo.UI
{
	public class SkillWidget : MonoBehaviour, ITooltipSource
	{
		public IconWidget icon;
		public LocTextWidget desc;
		public NumberWidget score;

		string skillId;

		public void Set( string skillId, float? score )
		{
			this.skillId = skillId;

			icon?.Set( skillId, DB.skills, DB.skills );
			desc?.Set( skillId, DB.skills );
			// An empty skill id also clears the score, so a blank slot shows no number.
			this.score?.Set( skillId.IsFilled() ? score : null );
		}

		#region ITooltipSource

		public bool isActive => skillId.IsFilled();

		public string GetHeader()
		{
			// The key is the scope prefix, then the skill id, then ".Header". `GetContent` uses
			// the same key with ".Content".
			return LocSvc.I.Get( (string)DB.skills[LK.tooltipScope] + skillId + ".Header", null, null, null, null, null, null, null, null, true );
		}

		public string GetContent()
		{
			return LocSvc.I.Get( (string)DB.skills[LK.tooltipScope] + skillId + ".Content", null, null, null, null, null, null, null, null, true );
		}

		#endregion
	}
}
