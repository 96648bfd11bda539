/*
 * Fills the details pane for the tech ID in selected. Refresh has two paths. A null ID clears the
 * texts and hides every frame. Any other ID is read from TechSvc: its localisation key, its state
 * and its list of locks. These drive the name, the background colour, the cost, the unlock button
 * and the requirement frames. The shared locks list is cleared and filled again on each call, and
 * a time lock that is not open replaces the name and description with the "Hidden" key.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;
using ValdaNo;
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Research;
using ValdaNo.UI.UStyles;
using Notification = ValdaNo.Research.Notification;

namespace ValdaNo.UI
{
	public class TechDetailsWidget : MonoBehaviour
	{
		[Header("Tech Name")]
		public LocTextWidget techName;
		[Space]
		public RawIconWidgetOLD techBkg;
		
		public ColorSwatch unlockedColor;
		public ColorSwatch unlockableColor;
		public ColorSwatch lockedColor;

		[Header("Tech Description")]
		public LocTextWidget techDesc;

		[Header("Unlock Area")] 
		public UnityEngine.UI.Button unlockButton;
		public RectTransform costFrame;
		public NumberWidget cost;
		[Space]
		public RectTransform unlockedFrame;
		public ResearchReqWidget techLockFrame;
		public ResearchReqWidget timeLockFrame;
		public ResearchReqWidget prestigeLockFrame;
		public ResearchReqWidget officeLockFrame;
		public ResearchReqWidget staffLockFrame;
		public RectTransform noFundFrame;
		
		/// <summary>
		/// Set from outside before Refresh is called; null means nothing is selected.
		/// </summary>
		public string selected = null;

		public void Refresh() {
			switch(selected) {
				case null:
					techName?.Set();
					techBkg?.gameObject.SetActive(false);
					
					techDesc?.Set();
					
					cost?.Set(0);
					unlockButton.gameObject.SetActive(false);
					costFrame.gameObject.SetActive(false);
					
					unlockedFrame.gameObject.SetActive(false);
					techLockFrame.gameObject.SetActive(false);
					timeLockFrame.gameObject.SetActive(false);
					prestigeLockFrame.gameObject.SetActive(false);
					officeLockFrame.gameObject.SetActive(false);
					staffLockFrame.gameObject.SetActive(false);
					noFundFrame.gameObject.SetActive(false);
					return;
				default:
					var locKey = TechSvc.I[selected]["loc-key"];
					var state = TechSvc.I.GetState(selected);
			
					locks.Clear();
					TechSvc.I.GetLocks(selected, locks);

					// True only when the locks include a TimeResearchReq whose open flag is false.
					// Locks of any other type do not hide the tech.
					var isHidden = locks.FirstOrDefault(l => l is TimeResearchReq) is TimeResearchReq t &&
					               !t.open;
					techName?.Set(isHidden ? "Hidden" : (string) locKey, TechSvc.I);
					techBkg?.gameObject.SetActive(true);
					switch (state) {
						case TechStates.LOCKED:
							techBkg?.SetColor(lockedColor);
							break;
						case TechStates.UNLOCKED:
							techBkg?.SetColor(unlockedColor);
							break;
						case TechStates.UNLOCKABLE:
							techBkg?.SetColor(unlockableColor);
							break;
					}

					techDesc?.Set(isHidden ? "Hidden" : (string) locKey, TechSvc.I, TechSvc.I["tech-postfix-desc"]);

					cost?.Set(TechSvc.I.GetCost(selected));
					// The unlock button appears only when TechSvc reports that the tech can be
					// unlocked, whatever its state.
					unlockButton.gameObject.SetActive(TechSvc.I.CanUnlock(selected));
					costFrame.gameObject.SetActive(state != TechStates.UNLOCKED);
					unlockedFrame.gameObject.SetActive(state == TechStates.UNLOCKED);
					// Passing null when the tech is unlocked lets each requirement frame show no
					// locks; otherwise each frame gets the full lock list.
					techLockFrame.Set(state == TechStates.UNLOCKED ? null : locks);
					timeLockFrame.Set(state == TechStates.UNLOCKED ? null : locks);
					prestigeLockFrame.Set(state == TechStates.UNLOCKED ? null : locks);
					officeLockFrame.Set(state == TechStates.UNLOCKED ? null : locks);
					staffLockFrame.gameObject.SetActive(false);
					// Shows the no-funds frame only for a tech whose state is unlockable but which
					// still fails CanUnlock.
					noFundFrame.gameObject.SetActive(state == TechStates.UNLOCKABLE && !TechSvc.I.CanUnlock(selected));
					break;
			}
		}

		/// <summary>
		/// Reused for every Refresh call, which clears it before TechSvc fills it.
		/// </summary>
		private readonly List<IResearchReq> locks = new List<IResearchReq>();
		
		[System.Serializable]
		public class CallbackEvent: UnityEvent<MonoBehaviour> { }
	}
}
