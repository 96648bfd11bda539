/*
 * Manages franchises: it lists candidates that can start or continue one, checks entry-type rules,
 * creates or clones franchises, and updates their data, popularity, fatigue, timeout and loss
 * state after movies. A candidate id is resolved by GetCandidate, which tries a player movie, then
 * an IP license, then a franchise. ComputeNames supplies titles and CreateIfNeeded turns the
 * chosen candidate into a franchise id, after which ApplyEntryTypeMods can scale its popularity
 * and fatigue. The post-release updates do nothing unless the movie's franchise field is filled.
 * New franchises are appended to Game.studio.franchises, take ids from the studio counter and are
 * announced on the core-loop bus.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using ValdaNo.Data;
using ValdaNo.Rules;
using ValdaNo.Research;

using ValdaNo.Messaging;

namespace ValdaNo.Services
{
    public class FranchiseSvc : MonoBehaviour
    {
        /// <summary>
        /// Reused buffer: GetCandidates clears and refills it and returns the list itself, so a
        /// later call changes what an earlier caller is holding.
        /// </summary>
        private readonly List<string> ids = new List<string>();

        public static FranchiseSvc I { get; private set; }
        
        void Awake() 
        {
            I = this;
        }

        public Franchise this[string id] => Game.studio.Franchise(id);

        public IEnumerable<string> GetCandidates()
        {
            ids.Clear();
            // Released movies not yet tied to a franchise come first, followed by every existing
            // franchise.
            ids.AddRange(Game.studio.Movies(MovieStates.POST_RELEASE).Where(m => !m.franchise.IsFilled()).Select(m => m.id));
            ids.AddRange(Game.studio.franchises.Select(f => f.id));

            return ids;
        }

        public IEntryCandidate GetCandidate(string id)
        {
            var movie = MoviesSvc.I[id] as PlayerMovie;
            var ipLicense = IpLicenseSvc.I[id];
            var franchise = this[id];

            // The first lookup that yields an IEntryCandidate wins; if none does, the result is
            // null.
            return movie as IEntryCandidate ??
                   ipLicense as IEntryCandidate ??
                   franchise as IEntryCandidate;
        }

        public bool HasReq(PlayerMovie movie, EntryReqs req, out string value)
        {
            return HasReq(movie.franchise, movie.entryType, req, out value);
        }

        /// <summary>
        /// Sets value to the attribute the entry type inherits from the candidate and returns
        /// whether one was found. An empty id or an entry type that does not use the attribute
        /// leaves value null. For genre, theme and rating only the first listed value is taken.
        /// </summary>
        public bool HasReq(string franchiseId, string entryTypeId, EntryReqs req, out string value)
        {
            value = null;

            if(!franchiseId.IsFilled() || !entryTypeId.IsFilled()) return false;

            var entryType = (EntryType)DB.entryTypes[entryTypeId];
            var candidate = I.GetCandidate(franchiseId);

            switch(req)
            {
                case EntryReqs.GENRE:  value = entryType.useIpGenre  ? candidate.genres.FirstOrDefault()  : null; break;
                case EntryReqs.THEME:  value = entryType.useIpTheme  ? candidate.themes.FirstOrDefault()  : null; break;
                case EntryReqs.RATING: value = entryType.useIpRating ? candidate.ratings.FirstOrDefault() : null; break;
                case EntryReqs.SIZE:   value = entryType.useIpSize   ? candidate.size                     : null; break;

                case EntryReqs.LEAD:
                    if(entryType.useFranchiseActor && TalentsSvc.I.IsActorActive(candidate.leadActor)) 
                        value = candidate.leadActor;
                    // Runs after the lead check, so when suppToLead is set and the supporting
                    // actor is active, it replaces a lead chosen just above.
                    if(entryType.suppToLead && TalentsSvc.I.IsActorActive(candidate.suppActor))
                        value = candidate.suppActor;
                    break;
            }

            return value != null;
        }

        public IEnumerable<PlayerMovie> Movies(string franchiseID, Date start, Date end)
        {
            return Game.studio.Movies(start, end).Where(m => m.franchise == franchiseID);
        }

        public IEnumerable<PlayerMovie> AllMovies(string franchiseID, Date start, Date end)
        {
            return Game.studio.AllMovies(start, end).Where(m => m.franchise == franchiseID);
        }

        public IEnumerable<PlayerMovie> Movies(string franchiseID)
        {
            // Covers every movie from Date.MinValue up to the current game date.
            return Movies(franchiseID, Date.MinValue, GameTimeSvc.I.current);
        }

        public int GetMovieCount(string candidateId)
        {
            var candidate = GetCandidate(candidateId);

            // A movie candidate counts as one movie and a license as none. A franchise counts its
            // released movies.
            return candidate is PlayerMovie ? 1 :
                   candidate is IIpLicense  ? 0 :
                   Game.studio.Movies(MovieStates.POST_RELEASE).Count(m => m.franchise == candidateId);
        }

        public int GetEntryCount(string franchiseId, string entryTypeId)
        {
            return Game.studio.Movies(MovieStates.POST_RELEASE).Count(m => m.franchise == franchiseId && m.entryType == entryTypeId);
        }

        /// <summary>
        /// A new franchise starts with the license's fame as popularity and zero fatigue, and
        /// copies the license's size, ratings, themes and genres.
        /// </summary>
        public string Create(string ipLicenseId, string title, string leadActorId = null, string suppActorId = null)
        {
            var ipLicense = IpLicenseSvc.I[ipLicenseId];
            var franchise = new Franchise();

            franchise.id = GetNextId();
            franchise.ipLicense = ipLicenseId;
            franchise.title = title;
            franchise.popularity = ipLicense.fame;
            franchise.fatigue = 0f;
            franchise.size = ipLicense.size;
            franchise.leadActor = leadActorId;
            franchise.suppActor = suppActorId;

            franchise.ratings.AddRange(ipLicense.ratings);
            franchise.themes.AddRange(ipLicense.themes);
            franchise.genres.AddRange(ipLicense.genres);

            Game.studio.franchises.Add(franchise);

            CoreLoopBus.I.Publish(new CoreLoopMsg(CoreLoopEvents.FRANCHISE_CREATED, franchise.id));

            return franchise.id;
        }

        /// <summary>
        /// Copies the source's values under a fresh id, keeping the source title when none is
        /// given. Fields not assigned here keep the defaults of a new Franchise.
        /// </summary>
        public string Clone(string franchiseId, string franchiseTitle = null)
        {
            var franchise = this[franchiseId];
            var clone = new Franchise();

            clone.id = GetNextId();
            clone.ipLicense = franchise.ipLicense;
            clone.title = franchiseTitle ?? franchise.title;
            clone.popularity = franchise.popularity;
            clone.fatigue = franchise.fatigue;
            clone.size = franchise.size;
            clone.leadActor = franchise.leadActor;
            clone.suppActor = franchise.suppActor;

            clone.ratings.AddRange(franchise.ratings);
            clone.themes.AddRange(franchise.themes);
            clone.genres.AddRange(franchise.genres);

            Game.studio.franchises.Add(clone);

            CoreLoopBus.I.Publish(new CoreLoopMsg(CoreLoopEvents.FRANCHISE_CREATED, clone.id));

            return clone.id;
        }

        /// <summary>
        /// Each count bound set to -1 imposes no limit, and the bounds are inclusive. With
        /// maxMovieCount 3, a count of 3 passes and 4 fails. An entry type that needs a supporting
        /// actor requires the candidate to have one filled, but a null candidate passes that check.
        /// </summary>
        public bool CheckEntryReqs(string entryTypeId, string candidateId)
        {
            var entryType = (EntryType)DB.entryTypes[entryTypeId];
            var candidate = I.GetCandidate(candidateId);

            var movieCount = I.GetMovieCount(candidateId);
            var typeCount = I.GetEntryCount(candidateId, entryTypeId);

            // The tech requirements are checked with the entry-type data cast to ITechScope as the
            // scope.
            var valid = TechSvc.I.CheckReqs(DB.entryTypes[entryTypeId]["tech-reqs"], (ITechScope)DB.entryTypes);
            valid &= ((entryType.maxMovieCount == -1) || (movieCount <= entryType.maxMovieCount));
            valid &= ((entryType.minMovieCount == -1) || (movieCount >= entryType.minMovieCount));
            valid &= ((entryType.maxTypeCount == -1) || (typeCount <= entryType.maxTypeCount));
            valid &= ((entryType.minTypeCount == -1) || (typeCount >= entryType.minTypeCount));
            valid &= !entryType.hasSuppActor || (candidate?.suppActor.IsFilled() ?? true);

            return valid;
        }

        public (string ipTitle, bool useIpTitle, string franchiseTitle, bool useFranchiseTitle) ComputeNames(string candidateId, string entryId)
        {
            // Empty ids yield empty titles with both flags true.
            if(!candidateId.IsFilled() || !entryId.IsFilled()) return ("", true, "", true);

            var candidate = GetCandidate(candidateId);
            var entryType = (EntryType)DB.entryTypes[entryId];

            // A movie gives its own titles with both flags false. A license gives its localized
            // title in both places with flags true and false. A franchise gives its titles with
            // the first flag true and the second true only when the entry type does not create a
            // new franchise.
            return candidate is PlayerMovie ? 
                (candidate.ipTitle, false, candidate.franchiseTitle, false) : 
                candidate is IIpLicense ? 
                    (IpLicenseSvc.I.GetLocTitle(candidateId), true, IpLicenseSvc.I.GetLocTitle(candidateId), false)  :
                    (candidate.ipTitle, true, candidate.franchiseTitle, !entryType.createFranchise);
        }

        public string CreateIfNeeded(string candidateId, string entryId, string ipTitle, string franchiseTitle)
        {
            if (!candidateId.IsFilled() || !entryId.IsFilled()) return null;

            var candidate = GetCandidate(candidateId);
            var entryType = (EntryType)DB.entryTypes[entryId];

            string franchiseId;
            if(candidate is PlayerMovie)
            {
                var movie = candidate as PlayerMovie;
                // A movie first becomes an IP license under the given title, and a franchise is
                // built on that license with the movie's lead and supporting actors.
                var ipLicenseId = IpLicenseSvc.I.Create(movie, ipTitle);
                franchiseId = I.Create(ipLicenseId, franchiseTitle, movie.actorLeadId, movie.actorSuppId);
                movie.franchise = franchiseId;
            }
            else if(candidate is IIpLicense)
            {
                franchiseId = I.Create(candidateId, franchiseTitle, null, null);
            }
            else
            {
                // A candidate that is already a franchise is used as it stands.
                franchiseId = candidateId;
            }

            // When the entry type creates a franchise, the returned id is the clone's, while a
            // movie's franchise field set above keeps the first franchise's id.
            if(entryType.createFranchise) franchiseId = Clone(franchiseId, franchiseTitle);

            return franchiseId;
        }

        public void ApplyEntryTypeMods(string franchiseId, string entryId)
        {
            if(!franchiseId.IsFilled() || !entryId.IsFilled()) return;

            var franchise = this[franchiseId];
            var entryType = (EntryType)DB.entryTypes[entryId];

            // Both values are scaled by the entry type's mods and clamped to 0–1; popularity 0.8
            // with a mod of 1.5 gives 1.2, clamped to 1.
            franchise.popularity = Mathf.Clamp01(franchise.popularity * entryType.popularityMod);
            franchise.fatigue = Mathf.Clamp01(franchise.fatigue * entryType.fatigueMod);
        }

        public void UpdateFranchiseData(string movieId)
        {
            var movie = MoviesSvc.I[movieId] as PlayerMovie;
            if(!movie.franchise.IsFilled()) return;

            var franchise = this[movie.franchise];

            // The franchise's theme, genre and rating lists are replaced by this movie's single
            // values, so later entries inherit from the latest movie.
            franchise.themes.Clear();
            franchise.themes.Add(movie.theme);
            franchise.genres.Clear();
            franchise.genres.Add(movie.genre01);
            franchise.ratings.Clear();
            franchise.ratings.Add(movie.rating);
            franchise.size = movie.size;
            franchise.leadActor = movie.actorLeadId;
            franchise.suppActor = movie.actorSuppId;
            franchise.leadPremium = franchise.leadPremium + 0f;
        }

        public void UpdateFranchiseTimeout(string movieId)
        {
            var movie = MoviesSvc.I[movieId] as PlayerMovie;
            if(!movie.franchise.IsFilled()) return;

            var franchise = this[movie.franchise];
            var ipLicense = IpLicenseSvc.I[franchise.ipLicense];

            //Only resets if license is time-limited
            if(ipLicense.reqPeriod != Duration.MinValue)
            {
                // The deadline restarts from the current date plus the license's required period.
                franchise.timeout = GameTimeSvc.I.current + ipLicense.reqPeriod;
            }
        }

        public void CheckScoreReqs(string movieId)
        {
            var movie = MoviesSvc.I[movieId] as PlayerMovie;
            if(!movie.franchise.IsFilled()) return;

            var franchise = this[movie.franchise];
            var ipLicense = IpLicenseSvc.I[franchise.ipLicense];

            // Both checks run, so if both scores fall short the loss cause ends as CRITICS.
            if(movie.audienceScore < ipLicense.reqAudience)
            {
                franchise.state = FranchiseStates.LOST;
                franchise.lossCause = LossCauses.AUDIENCE;
            }

            if(movie.criticsScore < ipLicense.reqCritics)
            {
                franchise.state = FranchiseStates.LOST;
                franchise.lossCause = LossCauses.CRITICS;
            }
        }

        public void CheckTimeoutReqs(string franchiseId)
        {
            if(!franchiseId.IsFilled()) return;

            var franchise = this[franchiseId];

            // Date.MinValue marks a franchise with no deadline.
            if(franchise.timeout == Date.MinValue) return;

            if(GameTimeSvc.I.current >= franchise.timeout)
            {
                franchise.state = FranchiseStates.LOST;
                franchise.lossCause = LossCauses.PERIOD;
            }
        }

        public float ComputeStartFame(PlayerMovie movie)
        {
            // The starting fame is half the movie's popularity factor, clamped to 0–1.
            return Mathf.Clamp01(I.ComputeMoviePopularity(movie.id) * 0.5f);
        }

        private float ComputeMoviePopularity(string movieId)
        {
            var movie = MoviesSvc.I[movieId] as PlayerMovie;

            // The square root of box office summed over the movie's markets, times a multiplier
            // interpolated by release year. Box office totalling 400 gives 20 times that
            // multiplier, and this value is not clamped.
            return Mathf.Sqrt(movie.markets.Sum(m => movie.boxOffice[m])) *
                   DB.ipLicenses["popularity-box-office-mult"].BracketLerp(movie.releaseDate.Year, "year", "mult");
        }

        public void UpdateFranchiseFatigue(PlayerMovie movie)
        {
            if(!movie.franchise.IsFilled()) return;

            RulesUtils.OpenLog("franchise-fatigue", movie.franchise);

            var franchise = this[movie.franchise];

            // The baseline is the franchise's released movies plus reboot entries times the data's
            // discount. With 4 movies, 1 reboot and a discount of -2, the baseline is 2.
            int baseline = GetMovieCount(movie.franchise) +
                           (GetEntryCount(movie.franchise, "reboot") * (int)DB.ipLicenses["fatigue-release-reboot-discount"]);

            RulesUtils.LogStep("baseline: " + baseline);

            // Max(0, …) keeps a negative baseline out of Pow. With a power of 2, a coeff of 0.01
            // and an offset of 0, a baseline of 2 adds 0.04 fatigue.
            var fatigueDelta = Mathf.Pow(Mathf.Max(0, baseline), (float)DB.ipLicenses["fatigue-release-power"]) *
                               (float)DB.ipLicenses["fatigue-release-coeff"];
            fatigueDelta += (float)DB.ipLicenses["fatigue-release-offset"];

            RulesUtils.LogStep("change: " + fatigueDelta);

            franchise.fatigue = Mathf.Clamp01(franchise.fatigue + fatigueDelta);

            RulesUtils.CloseLog(franchise.fatigue);
        }

        public void UpdateFranchisePopularity(PlayerMovie movie)
        {
            if(!movie.franchise.IsFilled()) return;

            RulesUtils.OpenLog("franchise-popularity", movie.franchise);

            var franchise = this[movie.franchise];
            var newPopularity = ComputeMoviePopularity(movie.id);

            RulesUtils.LogStep("current: " + franchise.popularity);
            RulesUtils.LogStep("movie-factor: " + newPopularity);

            // Averages the current popularity with the movie factor; 0.4 and 1.0 give 0.7, clamped
            // to 0–1.
            franchise.popularity = Mathf.Clamp01((franchise.popularity + newPopularity) * 0.5f);

            RulesUtils.CloseLog(franchise.popularity);
        }

        public void DecayFranchiseFatigue(string franchiseId)
        {
            var franchise = this[franchiseId];
            // Each call removes a per-day share of the monthly decay, and fatigue never drops
            // below 0.
            var delta = (float)DB.ipLicenses["fatigue-monthly-decay"] / Date.DaysPerMonth;

            franchise.fatigue = Mathf.Clamp01(franchise.fatigue - delta);
        }
        /// <summary>
        /// The studio counter is read and then incremented, padded to five digits; a counter of 7
        /// gives "franchise-00007" and leaves 8.
        /// </summary>
        private string GetNextId() => $"franchise-{Game.studio.nextFranchiseId++:00000}";
    }
}
