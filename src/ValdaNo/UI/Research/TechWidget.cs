/*
 * A single node in the tech tree. Its colour, bars, availability marker, description and icon come
 * from TechSvc for the ID it holds. Set or OnEnable calls Refresh, which returns early while the
 * game is loading or before an ID is set. Changes to the toggle fill or clear the selection bar,
 * then go to the callback that the selector installed. forceUnlock passes through to the optional
 * lock overlay and redraws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using ValdaNo;
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Research;
using ValdaNo.UI.Tooltips;

namespace ValdaNo.UI {
	public class TechWidget : MonoBehaviour, ITechBacked, ITooltipSource {
		private const string TIMELOCK_DESC = "Hidden";
		
		public string id;
		
		[FormerlySerializedAs("lockable")] 
		public TechLockableWidget techLockable;
		
		[Space]
		public Toggle toggle;
		public MarkerImage availability;
		
		[Space]
		[FormerlySerializedAs("background")]
		public Image status;
		
		public UStyles.ColorSwatch colorUnlocked;
		public UStyles.ColorSwatch colorUnlockable;
		public UStyles.ColorSwatch colorLocked;
		
		[Space]
		public LocTextWidget desc;
		public IconWidget icon;
		
		[Header("Progress Bars")] 
		public int barLevel = 1;
		public ProgressBarWidget selectionBar;
		public ProgressBarWidget unlockBar;
		
		private Action<MonoBehaviour> callback;

		private ITechScope techScope;
		private ILocalizationScope locScope;
		private IIconsScope iconScope;

		[SerializeField] 
		private bool _forceUnlock = false;
		
		private void Awake() {
			toggle?.onValueChanged.AddListener(Callback);
		}

		/// <summary>
		/// The bar fills only when the tech can be unlocked; an unlocked or blocked tech leaves the
		/// bar as it was when selected. The callback is then called for both states.
		/// </summary>
		private void Callback(bool state) {
			if (!toggle.isOn) selectionBar?.Set(0);
			if (toggle.isOn && TechSvc.I.CanUnlock(id)) selectionBar?.Set(barLevel);
			callback?.Invoke(this);
		}

		public void SetupCallback(Action<MonoBehaviour> callback) {
			this.callback = callback;
		}
		
		public void Set(string id, ILocalizationScope locScope, IIconsScope iconsScope, ITechScope techScope = null) {
			this.id = id;
			this.locScope = locScope;
			this.iconScope = iconsScope;
			this.techScope = techScope;
			Refresh();
		}

		private void OnEnable() {
			Refresh();
		}

		/// <summary>
		/// Empties both bars. Refresh only ever fills them, so this is the one place they are
		/// reset.
		/// </summary>
		public void Init() {
			selectionBar?.Set(0);
			unlockBar?.Set(0);
		}

		private readonly List<IResearchReq> locks = new List<IResearchReq>();
		
		
		/// <summary>
		/// The time-lock check matches the one in TechDetailsWidget, so a hidden tech reads
		/// "Hidden" in both places.
		/// </summary>
		public void Refresh() {
			if (Game.isLoading || !id.IsFilled()) return;
			
			var state = TechSvc.I.GetState(id, techScope);
			switch (state) {
				case TechStates.UNLOCKED:
					status.color = colorUnlocked.color;
					break;
				case TechStates.UNLOCKABLE:
					status.color = colorUnlockable.color;
					break;
				case TechStates.LOCKED:
					status.color = colorLocked.color;
					break;
			}

			locks.Clear();
			// The locks and the description key are read without techScope, while the state and
			// CanUnlock use it.
			TechSvc.I.GetLocks(id, locks);
			var unlockable = TechSvc.I.CanUnlock(id, techScope); 
			
			if (state == TechStates.UNLOCKED) unlockBar?.Set(barLevel);
			if (selectionBar != null && toggle.isOn && unlockable) selectionBar.Set(barLevel);
			availability?.Toggle(unlockable);

			if (locks.FirstOrDefault(l => l is TimeResearchReq) is TimeResearchReq t && !t.open) {
				desc?.Set(TIMELOCK_DESC, TechSvc.I);	
			}
			else {
				desc?.Set(TechSvc.I[id]["loc-key"], TechSvc.I, TechSvc.I["tech-postfix-short"]);
			}

			icon?.Set(id, iconScope);
			
			if (techLockable != null) techLockable.CheckForLock(id, forceUnlock, techScope);
		}

		public bool forceUnlock {
			get => _forceUnlock;
			// Changing the value redraws at once, so the lock overlay is checked again with the
			// new flag.
			set {
				_forceUnlock = value;
				Refresh();
			}
		}

		/// <summary>
		/// The tooltip appears only when an ID is set and the lock overlay is absent or not locked.
		/// </summary>
		bool ITooltipSource.isActive => id.IsFilled() && (techLockable == null || !techLockable.isLocked);

		string ITooltipSource.GetHeader() => LocSvc.I.Get(id, locScope);
		/// <summary>
		/// Returning null gives the tooltip a header and no body.
		/// </summary>
		string ITooltipSource.GetContent() => null;
	}
}
