/*
 * A toggleable card for a special-edition add-on, showing its name, icons, revenue modifier and
 * tag-chance modifier. Toggle changes are forwarded to whatever callback the owner assigns through
 * `IToggleBacked`. Tooltip text is looked up again from the add-on service on each request.
 */
using DG.Tweening;
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Services;
using ValdaNo.UI.Tooltips;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ValdaNo.UI
{
	public class SpecialEditionWidget : MonoBehaviour, IToggleBacked, IInteractable, ITooltipSource
	{
		[Header( "Components" )]
		public Toggle toggle;
		public NullableWidget nullable;

		[Header( "Fields" )]
		public LocTextWidget addonName;
		public IconWidget addonIcon;
		public IconWidget tagIcon;
		public RangeFillerWidget baseRevenueMod;
		public LocTextWidget tagChanceLabel;
		public RangeFillerWidget tagChanceMod;

		private string addOnId;
		UnityAction<bool> callback;

		void Awake()
		{
			// NOTE: We're not using ToggleCallback because it's handled higher up in the chain.
			toggle?.onValueChanged.AddListener( v =>
				{
					// The callback field is read when the event fires, not captured here, so an
					// owner may assign `onToggleChange` after Awake.
					callback?.Invoke( v );
				} );
		}

		private void Reset()
		{
			// Unity calls Reset when the component is added or reset in the editor, which fills in
			// the sibling Toggle.
			toggle = GetComponent<Toggle>();
		}

		public void Set( string id )
		{
			// The id is stored before the null check so that `isActive` matches the id given, even
			// when the card is shown as empty.
			this.addOnId = id;
			if( nullable && nullable.CheckForNull( id ) ) return;

			var specialEdition = AncillariesSvc.I.GetSpecialEdition( id );

			addonName?.Set( specialEdition.nameKey, DB.ancillaries );

			addonIcon?.Set( specialEdition.iconKey, DB.ancillaries, DB.ancillaries );
			tagIcon?.Set( specialEdition.tagTarget, DB.ancillaries, DB.ancillaries );
			baseRevenueMod?.Set( specialEdition.baseRevenueMod );

			// The label key comes from the ancillaries table, with the edition's tag target passed
			// as an argument.
			tagChanceLabel?.Set( (string)DB.ancillaries["special-editions-tag-chance-key"], DB.ancillaries, specialEdition.tagTarget );

			tagChanceMod?.Set( specialEdition.tagChanceMod );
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

		#region ITooltipSource

		public bool isActive => addOnId.IsFilled();

		public string GetHeader()
		{
			var addon = AncillariesSvc.I.GetSpecialEdition( addOnId );
			return LocSvc.I.Get( addon.tooltipHeader );
		}

		public string GetContent()
		{
			var addon = AncillariesSvc.I.GetSpecialEdition( addOnId );
			return LocSvc.I.Get( addon.tooltipContent );
		}

		#endregion
	}
}
