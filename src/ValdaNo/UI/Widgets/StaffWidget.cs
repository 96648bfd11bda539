/*
 * Fills a staff card from the staff service's record. Name, portrait, role, seniority,
 * personality, market rate, happiness, salary, timeout, status, skills and current task are each
 * resolved through the staff, avatar and task tables. A passive task gets its own marker and
 * tooltip. The selection toggle forwards changes to a callback set through `IToggleBacked`, while
 * the favourite toggle writes straight back to the staff record.
 */
using System.Collections.Generic;
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Services;
using ValdaNo.Tasks;
using ValdaNo.UI.Tooltips;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ValdaNo.UI
{
	public class StaffWidget : MonoBehaviour, IToggleBacked, IInteractable
	{
		[Header( "Components" )]
		public Toggle toggle;
		public NullableWidget nullable;

		[Header( "Fields" )]
		public RawIconWidgetOLD passiveMarker;
		public TooltipTrigger passiveMarkerTooltip;
		public Toggle favourite;
		public RawTextWidget staffName;
		public ImageWidget portrait;
		public LocTextWidget role;
		public IconWidget roleIcon;
		public LocTextWidget seniority;
		public IconWidget seniorityIcon;
		public IconWidget marketRate;
		public IconWidget personality;
		public IconWidget happiness;
		public CurrencyWidget salary;
		public List<SkillWidget> skills;
		public ProgressBarWidget timeout;
		public LocTextWidget status;

		[Space]
		public LocTextWidget currentTaskDesc;
		public IconWidget currentTaskIcon;

		UnityAction<bool> callback;
		string id;

		void Awake()
		{
			favourite?.Callback().AddListener( FavouriteToggle );

			// NOTE: We're not using ToggleCallback because it's handled higher up in the chain.
			toggle?.onValueChanged.AddListener( v =>
				{
					callback?.Invoke( v );
				} );
		}

		void FavouriteToggle(bool state)
		{
			// Before `Set` has assigned an id, favourite changes are ignored.
			if( id != null ) StaffSvc.I[id].isFavourite = state;
		}

		void Reset()
		{
			toggle = GetComponent<Toggle>();
		}

		public void Set( string id )
		{
			this.id = id;
			if( nullable && nullable.CheckForNull( id ) ) return;
			var staff = StaffSvc.I[id];

			staffName?.Set( staff?.name );
			portrait?.Set( AvatarSvc.I[staff?.avatarId]?.portrait, ImgDB.portraits );
			favourite?.Set( staff?.isFavourite );
			role?.Set( staff?.roleId, DB.staff );
			roleIcon?.Set( staff?.roleId, DB.staff, DB.staff );
			seniority?.Set( staff?.seniorityId, DB.staff );
			seniorityIcon?.Set( staff?.seniorityId, DB.staff, DB.staff );
			personality?.Set( DB.staff[LK.personalityTypes][staff?.personality][LK.iconKey], DB.staff, DB.staff );
			var isCeo = staff?.roleId == RoleDefs.ceo;
			// A CEO has no market-rate or happiness icon, so null is passed to those widgets.
			marketRate?.Set( isCeo ? null : DB.staff[LK.marketRates][staff?.marketRate][LK.iconKey], DB.staff, DB.staff );

			happiness?.Set( isCeo ? null : DB.staff[LK.happiness][StaffSvc.I.GetHappinessKey( staff?.id )][LK.iconKey], DB.staff, DB.staff );
			salary?.Set( staff?.salary );
			timeout?.Set( staff?.timeout );
			// A missing staff record gives an empty key. IDLE status maps to idle, ACTIVE status
			// or not being in training maps to working, and anything else maps to training.
			var statusKey = staff == null ? "" :
				StaffSvc.I.GetStatus( id ) == StaffStatus.IDLE ? LK.idle :
				StaffSvc.I.GetStatus( id ) == StaffStatus.ACTIVE || !StaffSvc.I.IsInTraining( id ) ? LK.working : LK.training;
			status?.Set( statusKey, DB.staff, null, null, null, null, null, null, null, true );

			var passive = StaffSvc.I.GetTask( id, true );
			passiveMarker?.gameObject.SetActive( passive != null );
			var passiveTxt = LocSvc.I.Get( passive?.template.taskListKey, DB.tasks );
			passiveMarkerTooltip?.SetData( passiveTxt );

			// The loop counts down from the smaller of the widget count and the skill count. With
			// no staff, 100 stands in as the skill count, so every widget receives a null key and
			// 0, and `SkillWidget` then blanks its score.
			for( var i = Mathf.Min( skills.Count, staff?.skills.Count ?? 100 ); i-- > 0; )
			{
				SkillWidget bar = skills[i];
				string key = staff?.skills.Keys[i];
				float value = staff?.skills.Values[i] ?? 0;
				bar.Set( key, value );
			}

			// Like the bubble widget, this prefers the active task and falls back to the passive
			// one. With neither, "Idle" serves as both the text key and the icon key.
			var task = StaffSvc.I.GetTask( id ) ?? StaffSvc.I.GetTask( id, true );
			var template = TaskSvc.I.Template( task?.templateId );
			var taskKey = task == null ? "Idle" : template.taskListKey;
			var iconKey = task == null ? "Idle" : template.iconKey;
			currentTaskDesc?.Set( taskKey, TaskSvc.I );
			currentTaskIcon?.Set( iconKey, TaskSvc.I, TaskSvc.I );
		}

		#region IToggleBacked
		public bool interactable
		{
			get => toggle.interactable;
			set => toggle.interactable = value;
		}

		public ToggleGroup group
		{
			set => toggle.group = value;
		}

		UnityAction<bool> IToggleBacked.onToggleChange
		{
			set => callback = value;
		}

		bool IToggleBacked.isOn => toggle.isOn;

		public void ForceToggled( bool state )
		{
			//Disable callbacks, and just change raw state.
			toggle.SetIsOnWithoutNotify( state );
		}
		#endregion
	}
}
