/*
 * A selector that lists talent IDs for one role, using the movie on the shared binding. Each sort
 * method sets a key on the base selector, and each key looks up talent data through GetTalent.
 * FilterByName stores a search string and sets Filter, which keeps only the names that contain
 * that string.
 */
using System;
using System.Linq;
using ValdaNo.Services;
using TMPro;
using UnityEngine;

namespace ValdaNo.UI {
	[RequireComponent(typeof(MovieBinding))]
    public class TalentSelector : RichSelector<string, TalentWidget> {
    	public MovieBinding binding;
    
    	[Space]
    	public TalentRoles role = TalentRoles.DIRECTOR;
    	
    	private string nameFilter;
    
    	private PlayerMovie movie => binding.movie;

		private void Reset() => binding = GetComponent<MovieBinding>();
		
		/// <summary>
		/// Only DIRECTOR uses the director table; every other role, including SUPPORT, is looked up
		/// as an actor.
		/// </summary>
		private Data.Talent GetTalent(string id) {
			return role != TalentRoles.DIRECTOR ? 
				Research.TalentsSvc.I.Actor(id) :
				Research.TalentsSvc.I.Director(id);
		}
		
		public void SortByName(SortingOrder order) => SetSorter(x => Research.TalentsSvc.I.Name(x, role), order);
		/// <summary>
		/// The SUPPORT role sorts by support cost and any other role sorts by lead cost.
		/// SortByParticipation follows the same rule.
		/// </summary>
		public void SortByCost(SortingOrder order) => SetSorter(x => role == TalentRoles.SUPPORT ? GetTalent(x).suppCost : GetTalent(x).leadCost, order);
		public void SortByDomPopularity(SortingOrder order) => SetSorter(x => GetTalent(x).domPopularity, order);
		public void SortByItlPopularity(SortingOrder order) => SetSorter(x => GetTalent(x).itlPopularity, order);
		public void SortByCriticScore(SortingOrder order) => SetSorter(x => GetTalent(x).criticsScore, order);
		/// <summary>
		/// Affinity depends on the bound movie's two genres and its theme, so the movie must be set
		/// before this sorter runs.
		/// </summary>
		public void SortByScriptAffinity(SortingOrder order) => 
			SetSorter(x => AffinitySvc.I.GetScriptAffinity(GetTalent(x), movie.genre01, movie.genre02, movie.theme), order);
		public void SortByParticipation(SortingOrder order) =>
			SetSorter(x => role == TalentRoles.SUPPORT ? GetTalent(x).suppParticipation : GetTalent(x).leadParticipation, order);
		public void SortByGender(SortingOrder order) => SetSorter(x => GetTalent(x).gender, order);
		public void SortByAge(SortingOrder order) => SetSorter(x => GetTalent(x).birthDate, order);
		public void FilterByName(string nameFilter) {
			this.nameFilter = nameFilter;
			SetFilter(Filter);
		}
		
		public override bool hasSelection => single != null;

		protected override void SetupElement(string key, TalentWidget widget) 
			=> widget.Setup(key, role, movie.genre01, movie.genre02, movie.theme);
		
		/// <summary>
		/// Matches case-insensitively on a substring of the talent's name for the current role. For
		/// example, the filter "ann" keeps "Joanna". When nameFilter is not filled, every ID
		/// passes.
		/// </summary>
		private bool Filter(string id) {
			var talent = GetTalent(id);
			return true &&
			       (!nameFilter.IsFilled() || Research.TalentsSvc.I.Name(id, role).ToLowerInvariant().Contains(nameFilter.ToLowerInvariant()))
			       ;
		}
    }
}
