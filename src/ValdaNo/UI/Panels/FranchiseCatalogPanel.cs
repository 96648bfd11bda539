/*
 * Lists the bound company's franchises in a selector sorted by title in descending order. Picking
 * one opens its franchise file, and the selection is then cleared so the same franchise can be
 * picked again.
 */
using ValdaNo.Rules;
using ValdaNo.Services;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace ValdaNo.UI
{
	[RequireComponent(typeof(CompanyBinding))]
	public class FranchiseCatalogPanel : MonoBehaviour
	{
		public CompanyBinding binding;

		[Space] public FranchiseSelector selector;

		private void Reset()
		{
			// Runs in the editor to fill the binding from the required component.
			binding = GetComponent<CompanyBinding>();
		}

		private void OnEnable()
		{
			selector.SetSource(binding.company.Franchises());

			selector.SetSorter(id => FranchiseSvc.I[id].title, SortingOrder.DESCENDING);

			Refresh();
		}

		private void Refresh()
		{
			selector.Refresh(true);
		}

		public void SignalChange()
		{
			if (selector.single != null)
			{
				InGameUiManager.I.OpenFranchiseFile(selector.single);
				selector.Select(null);
			}
		}
	}
}
