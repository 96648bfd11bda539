/*
 * Drives the pre-production form for the movie held by the attached MovieBinding. Each Signal
 * handler is wired to a control: it first copies every selector into the movie through
 * UpdateMovieData, then recomputes whatever depends on that choice, such as franchise locks,
 * talent pools, genre affinities or the budget. It then gates the next button through ValidateForm
 * and raises onChange. OnEnable fills selector sources before reading the movie, and StartPreProd
 * commits the finished form through the franchise service and ProductionRules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Accounting;
using ValdaNo.Data;
using ValdaNo.Research;
using ValdaNo.Rules;
using ValdaNo.Services;
using Unity.Profiling;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ValdaNo.UI
{
    [RequireComponent(typeof(MovieBinding))]
    public class PreProdMainPanel : MonoBehaviour
    {
        public MovieBinding binding;
        
        public GuiPanel guiPanel;
        
        [Header("Panels")]
        public TaskConfigPanel taskConfig;
        public FranchiseSelectionPanel franchise;

        [Header("Controls")]
        public Button nextButton;
        
        [Header("Fields")]
        public TMPro.TMP_InputField title;

        public EntryTypeWidget entry;

        [Header("Selectors")]
        public MovieSizeSelector movieSizes;
        public MovieRatingSelector movieRating;

        [Space]
        public EntryCandidatesSelector candidatesSelector;
        public EntryTypeSelector entryTypesSelector;

        [Space]
        public ThemeSelector themeSelector;
        public GenreSelector genre01Selector;
        public GenreSelector genre02Selector;

        [Space]
        public TalentSelector directorSelector;
        public TalentSelector leadActorSelector;
        public TalentSelector suppActorSelector;

        [Header("Events")]
        public UnityEvent onChange;

        private string _baseThemeText;
        private string _baseGenreText;
        private string _baseSubGenreText;

        #region Get / Set
        
        private PlayerMovie movie => binding.movie;

        #endregion

        /// <summary>
        /// Editor Reset hook: points binding at the MovieBinding that RequireComponent guarantees
        /// on this object.
        /// </summary>
        private void Reset()
        {
            binding = GetComponent<MovieBinding>();
        }

        /// <summary>
        /// Returns every control to an empty state and unlocks whatever franchise requirements had
        /// locked. Selections are dropped without writing them to the movie; only ClearEntry pushes
        /// the empty state back into it.
        /// </summary>
        public void Clear()
        {
            taskConfig.Clear();
            title.SetTextWithoutNotify(null);

            candidatesSelector.Clear(false);
            entryTypesSelector.Clear(true);

            themeSelector.Clear(false);
            genre01Selector.Clear(false);
            genre02Selector.Clear(false);
            
            // Calling SetAffinities with no genres or theme clears the affinity hints that
            // RefreshThemeGenres left behind.
            themeSelector.SetAffinities();
            genre01Selector.SetAffinities();
            genre02Selector.SetAffinities();
            
            genre01Selector.SetDisabled();
            genre02Selector.SetDisabled();

            movieSizes.Clear(false);
            movieRating.Clear(false);
            
            leadActorSelector.Clear(false);
            suppActorSelector.Clear(false);
            directorSelector.Clear(false);
            
            entry.Set(null);

            themeSelector.display.locked = false;
            genre01Selector.display.locked = false;
            movieRating.locked = false;
            directorSelector.display.locked = false;
            leadActorSelector.display.locked = false;
            suppActorSelector.display.locked = false;
        }

        /// <summary>
        /// Selector sources come straight from the DB key lists, so the option order follows the DB
        /// order. GetInvalidSizes relies on that order for sizes.
        /// </summary>
        public void Init()
        {
            entryTypesSelector.SetSource(DB.entryTypes.keys);
            themeSelector.SetSource(DB.themes.keys);
            genre01Selector.SetSource(DB.genres.keys);
            genre02Selector.SetSource(DB.genres.keys);

            movieSizes.SetSource(DB.sizes.keys);
            movieRating.SetSource(DB.ratings.keys);
        }
        
        #region View Events

        /// <summary>
        /// Candidates and talent depend on the current game and company state, so they are rebuilt
        /// each time the panel opens.
        /// </summary>
        public void OnOpen()
        {
            candidatesSelector.SetSource(FranchiseSvc.I.GetCandidates());
            RefreshTalent();
            ValidateForm();
        }

        public void OnEnable()
        {
            Init();
            OnOpen();

            // Runs after Init and OnOpen, so the sources already exist when the movie's stored
            // entry type and the disabled sizes are applied.
            entry.Set(movie.entryType);

            movieSizes.SetDisabled(GetInvalidSizes(), false);
            
            onChange?.Invoke();
        }

        private readonly ProfilerMarker markerInit = new("PreProdMainPanel.Init");

        private readonly ProfilerMarker markerOnOpen = new("PreProdMainPanel.OnOpen");

        private readonly ProfilerMarker markerRefreshTalent = new("PreProdMainPanel.RefreshTalent");

        /// <summary>
        /// Pool caps and pool size are derived from the movie through CompanyRules, so a change of
        /// team or structure can change which talent is offered. The lead list is skipped while it
        /// is locked, because a franchise lead requirement gave it a different pool in
        /// SignalFranchiseChange and replacing it would drop the locked actor.
        /// </summary>
        private void RefreshTalent()
        {
            var actorCap = CompanyRules.GetActorPopCap(movie);
            var directorCap = CompanyRules.GetDirectorPopCap(movie);
            var talentsCount = CompanyRules.GetTalentPoolSize(movie);

            directorSelector.SetSource(TalentsSvc.I.DirectorIds(directorCap, talentsCount));

            if (!leadActorSelector.display.locked)
                leadActorSelector.SetSource(TalentsSvc.I.ActorIds(actorCap, talentsCount));

            suppActorSelector.SetSource(TalentsSvc.I.ActorIds(actorCap, talentsCount));
        }

        /// <summary>
        /// Each genre selector disables the genre picked in the other one, so one genre cannot fill
        /// both slots. Each also shows affinities against the theme and the other genre.
        /// </summary>
        private void RefreshThemeGenres()
        {
            themeSelector.SetAffinities(movie.genre01, movie.genre02);
            
            genre01Selector.SetDisabled(movie.genre02);
            genre01Selector.SetAffinities(movie.theme, movie.genre02);
            
            genre02Selector.SetDisabled(movie.genre01);
            genre02Selector.SetAffinities(movie.theme, movie.genre01);
        }

        public void SignalChangeTitle()
        {
            movie.title = title.text;
            onChange?.Invoke();
            ValidateForm();
        }

        /// <summary>
        /// Sub-genre and supporting actor are not checked here, so they stay optional. The task
        /// configuration must also report itself valid.
        /// </summary>
        public void ValidateForm()
        {
            nextButton.interactable =
                !string.IsNullOrEmpty(movie.title) &&
                !string.IsNullOrEmpty(movie.genre01) &&
                !string.IsNullOrEmpty(movie.theme) &&
                !string.IsNullOrEmpty(movie.rating) &&
                movie.size != null &&
                movie.directorId.IsFilled() &&
                movie.actorLeadId.IsFilled() &&
                taskConfig.isValid;
        }

        /// <summary>
        /// minIdx is the DB position of the size a franchise requires, or -1 when none is required.
        /// For example, with keys [s, m, l] and a required "m", minIdx is 1 and "s" is disabled.
        /// Every size whose tech-reqs entry fails TechSvc is disabled as well. With -1 no index is
        /// lower, so only the tech check applies.
        /// </summary>
        private IEnumerable<string> GetInvalidSizes()
        {
            var minIdx = FranchiseSvc.I.HasReq(movie, EntryReqs.SIZE, out var szId)
                ? DB.sizes.keys.IndexOf(szId)
                : -1;

            return DB.sizes.keys.Where(s => DB.sizes.keys.IndexOf(s) < minIdx || !TechSvc.I.CheckReqs(DB.sizes["tech-reqs"][s]));
        }

        #endregion

        #region Controls Events

        /// <summary>
        /// UpdateMovieData runs before the franchise lookups so HasReq sees the current choices. It
        /// runs again at the end to capture values that LockTo has changed.
        /// </summary>
        public void SignalFranchiseChange()
        {
            UpdateMovieData();
            
            movie.franchise = candidatesSelector.single;
            // Entry types are disabled only when a franchise is set and that entry fails its
            // requirements. The entry type is read after the disabling, so it reflects the
            // selector's resulting choice.
            entryTypesSelector.SetDisabled(DB.entryTypes.keys.Where(e => movie.franchise.IsFilled() && !FranchiseSvc.I.CheckEntryReqs(e, movie.franchise)));
            movie.entryType = entryTypesSelector.single;

            entry.Set(movie.entryType);

            if (FranchiseSvc.I.HasReq(movie, EntryReqs.GENRE, out var genreId))
                genre01Selector.LockTo(genreId);
            else
                genre01Selector.display.locked = false;

            if (FranchiseSvc.I.HasReq(movie, EntryReqs.THEME, out var themeId))
                themeSelector.LockTo(themeId);
            else
                themeSelector.display.locked = false;

            if (FranchiseSvc.I.HasReq(movie, EntryReqs.RATING, out var ratingId))
                movieRating.LockTo(ratingId);
            else
                movieRating.locked = false;

            // A required lead gets a pool built from the fixed arguments 100 and -1 instead of the
            // company caps before it is locked. Without a requirement, the lead falls back to the
            // capped pool and is unlocked.
            if (FranchiseSvc.I.HasReq(movie, EntryReqs.LEAD, out var leadId))
            {
                leadActorSelector.SetSource(TalentsSvc.I.ActorIds(100, -1));
                leadActorSelector.LockTo(leadId);
            }
            else
            {
                var cap = CompanyRules.GetActorPopCap(movie);
                var amt = CompanyRules.GetTalentPoolSize(movie);

                leadActorSelector.SetSource(TalentsSvc.I.ActorIds(cap, amt));
                leadActorSelector.display.locked = false;
            }
            
            movieSizes.SetDisabled(GetInvalidSizes(), true);
            UpdateMovieData();
            ValidateForm();
            
            onChange.Invoke();
        }

        /// <summary>
        /// Structure changes can move costs and caps, so the task preview, the talent pools, the
        /// genre hints and the production budget are all recomputed.
        /// </summary>
        public void SignalStructureChange()
        {
            UpdateMovieData();
            
            taskConfig.ApplyTaskPreview();

            RefreshTalent();
            RefreshThemeGenres();
            ProductionRules.ComputeProdBudget(binding.movie);

            ValidateForm();
            
            onChange.Invoke();
        }

        /// <summary>
        /// Each actor selector disables the other's pick, so one person cannot be both lead and
        /// supporting actor.
        /// </summary>
        public void SignalTalentChange()
        {
            UpdateMovieData();

            leadActorSelector.SetDisabled(movie.actorSuppId);
            suppActorSelector.SetDisabled(movie.actorLeadId);

            ValidateForm();
            
            onChange.Invoke();
        }

        public void SignalTeamChange()
        {
            UpdateMovieData();
            
            taskConfig.ApplyTaskPreview();

            RefreshTalent();
            
            ProductionRules.ComputeProdBudget(binding.movie);

            ValidateForm();
            
            onChange.Invoke();
        }

        /// <summary>
        /// Full refresh that chains the franchise and talent handlers and then redoes the genre
        /// hints and the budget. Because the chained handlers also raise onChange, one call can
        /// fire it several times.
        /// </summary>
        public void SignalChange()
        {
            movie.producerIds.ForceFill<string>(taskConfig.slots.selected);
            
            SignalFranchiseChange();
            SignalTalentChange();
            
            UpdateMovieData();
            RefreshThemeGenres();
            
            ProductionRules.ComputeProdBudget(binding.movie);

            ValidateForm();

            onChange.Invoke();
        }

        /// <summary>
        /// Single place where control state is written into the movie. Producer ids are replaced by
        /// the task config's selected slots, and every other field is overwritten from its
        /// selector's single choice, including null.
        /// </summary>
        private void UpdateMovieData()
        {
            movie.producerIds.ForceFill<string>(taskConfig.slots.selected);

            movie.title = title.text;
            movie.theme = themeSelector.single;

            movie.directorId = directorSelector.single;
            movie.actorLeadId = leadActorSelector.single;
            movie.actorSuppId = suppActorSelector.single;
            
            movie.genre01 = genre01Selector.single;
            movie.genre02 = genre02Selector.single;
            
            movie.rating = movieRating.single;
            movie.size = movieSizes.single;
        }

        /// <summary>
        /// Clear alone leaves the movie untouched, so SignalFranchiseChange then writes the emptied
        /// controls back and recomputes the locks.
        /// </summary>
        public void ClearEntry()
        {
            Clear();
            SignalFranchiseChange();
        }

        public void ClearSubgenre()
        {
            genre02Selector.Select(null);
            SignalStructureChange();
        }

        public void ClearSuppActor()
        {
            suppActorSelector.Select(null);
            SignalTalentChange();
        }

        #endregion

        public void StartPreProd()
        {
            // Order matters: the franchise must exist, created if needed from the names typed in
            // the franchise panel, before entry-type modifiers and franchise data are applied.
            // Only after that is the movie initialised at the current game time and moved into
            // pre-production.
            movie.franchise = FranchiseSvc.I.CreateIfNeeded(movie.franchise, movie.entryType, franchise.ipLicenseName, franchise.franchiseName);
            FranchiseSvc.I.ApplyEntryTypeMods(movie.franchise, movie.entryType);
            FranchiseSvc.I.UpdateFranchiseData(movie.id);

            ProductionRules.InitializeNewMovie(movie, GameTimeSvc.I.current);
            ProductionRules.StartPreProd(movie);
        }
    }
}
