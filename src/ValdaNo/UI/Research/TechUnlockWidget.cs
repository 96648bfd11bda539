/*
 * Shows the cost and the unlock button for a single theme unlock. A null ID shows the no-items
 * frame instead.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using ValdaNo;
using ValdaNo.Data;
using ValdaNo.Research;

namespace ValdaNo.UI {
	public class TechUnlockWidget: MonoBehaviour {
		
		[Header("Unlock Area")] 
		public UnityEngine.UI.Button unlockButton;
		public RectTransform costFrame;
		public NumberWidget cost;
		[Space]

		public RectTransform noItemsFrame;
		public RectTransform noFundFrame;

		
		public void Refresh(string id, ITechScope scope) {
			switch(id) {
				case null:
					cost?.Set(0);
					unlockButton.gameObject.SetActive(false);
					costFrame.gameObject.SetActive(false);
					noFundFrame.gameObject.SetActive(false);
					noItemsFrame.gameObject.SetActive(true);
					return;
				
				default:
					var state = TechSvc.I.GetState(id, scope);
					
					// The price is one item's cost times the "theme-carousel-pick" value. For
					// example, a cost of 50 and a pick of 2 give 100.
					var techCost = TechSvc.I.GetCost(id, scope) * (int) TechSvc.I["theme-carousel-pick"];
					cost?.Set(techCost);

					// Needs both TechSvc's permission and enough research points for the total
					// cost. The no-funds frame is shown whenever either check fails.
					var canUnlock = TechSvc.I.CanUnlock(id, scope) && Game.studio.researchPoints >= techCost;
					unlockButton.gameObject.SetActive(canUnlock);
					costFrame.gameObject.SetActive(true);
					noFundFrame.gameObject.SetActive(!canUnlock);
					noItemsFrame.gameObject.SetActive(false);
					break;
			}
		}

		[System.Serializable]
		public class CallbackEvent: UnityEvent<MonoBehaviour> { }
	}
}
