using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using ValdaNo.Extensions;
using ValdaNo.Data;
using ValdaNo.Rules;
using ValdaNo.Messaging;
using ValdaNo.Tasks;
using ValdaNo.Accounting;
using ValdaNo.Localization;
using ValdaNo.Offices;

namespace ValdaNo.Services
{

    /// <summary>
    /// The ancillaries stream is responsible for managing ancillary markets.
    /// Specifically the home entertainment market.
    /// 
    /// In game, home entertainment (aka home video) produces one big financial bolus when a movie first leaves theatres,
    /// then enters the live catalog for a determined period before rotating to the mostly-depreciated back-catalog.
    /// 
    /// Generally, home entertainment is tightly coupled to the theatrical market & thus decisions made in
    /// Revenues & Exhbiition can have meaningful effects on home ent revenues.
    /// </summary>
	public class AncillariesSvc : MonoBehaviour, ILocalizationScope, IIconsScope
    {
        #region SERVICES
        /// <summary>
        /// Set in Awake. The last instance to wake wins.
        /// </summary>
        public static AncillariesSvc I { get; private set; }
        #endregion

        #region TAGS
        public const string TAG_LIVE_CATALOG = "live-catalog";
        public const string TAG_BACK_CATALOG = "back-catalog";
        public const string TAG_DEAD_CATALOG = "dead-catalog";

        public const string TAG_LEGENDARY_CULT = "cult";
        public const string TAG_LEGENDARY_CLASSIC = "classic";
        public const string TAG_SPECIAL_EDITION = "special-edition";
        #endregion

        #region NODES
        public const string NAME_KEY = "name-key";
        public const string ICON_KEY = "icon-key";
        public const string TAG_TARGET = "tag-target"; // the tag that a special edition is targeting.
        public const string BASE_REVENUE_MOD = "base-revenue-mod";
        public const string TAG_CHANCE_MOD = "tag-chance-mod"; // the per-fiscal modifier to chance that a movie will gain this tag.
        public const string PRICE = "price"; // special edition pricing model per movie-size.
        public const string TECH_REQS = "tech-reqs"; // special editions can have some tech reqs, e.g. adding DVD special features might require some small research.
        public const string ATTRIBUTES = "attributes";
        public const string HE_DEALS = "home-ent-deals";
        public const string TT_HEADER_KEY = "tooltip-header-key";
        public const string TT_CONTENT_KEY = "tooltip-content-key";
        public const string DESCRIPTORS = "descriptors";
        #endregion

        #region INTERFACE
        static JsonNode root => DB.ancillaries;
        string ILocalizationScope.prefix => (string)root["loc-prefix"];
        string IIconsScope.prefix => (string)root["icon-prefix"];
        #endregion

        /// <summary>
        /// Scratch space for sorting & filtering before reordering the DB.
        /// </summary>
        private readonly List<PlayerMovie> movieBuffer = new();
        private readonly List<PlayerMovie> byTagBuffer = new();
        /// <summary>
        /// Refilled for every generated offer, so no levels carry over between offers.
        /// </summary>
        private readonly List<float> spreadBuffer = new();

        void Awake()
        {
            I = this;
        }

        /// <summary>
        /// Gets the id for the currently active home entertainment deal.
        /// </summary>
        /// <returns>An ID to a HomeEntDeal.</returns>
        public string GetCurrentHomeEntDealId()
        {
            return Game.studio.homeEntDealId;
        }

        /// <summary>
        /// Gets the reference to the currently active HomeEntDeal.
        /// </summary>
        /// <returns>A reference to a home entertainment agreement.</returns>
        public HomeEntDeal GetCurrentHomeEntDeal()
        {
            return GetHomeEntDeal(Game.studio.homeEntDealId);
        }

        /// <summary>
        /// Gets the reference to the HomeEntDeal object corresponding with the given ID.
        /// </summary>
        /// <param name="id">An string identifier.</param>
        /// <returns>A reference to a home entertainment agreement.</returns>
        public HomeEntDeal GetHomeEntDeal(string id)
        {
            // Returns null when no world deal has this id, which includes a null id.
            return Game.world.homeEntDeals.FirstOrDefault(d => d.id == id);
        }

        /// <summary>
        /// Gets the references to the SpecialEdition object corresponding with the given id.
        /// </summary>
        /// <param name="id">The id of a SpecialEdition.</param>
        /// <returns>A reference to a SpecialEdition.</returns>
        public SpecialEdition GetSpecialEdition(string id)
        {
            return (SpecialEdition)DB.ancillaries["special-editions"][id];
        }

        /// <summary>
        /// Does this movie carry any of the legendary tags?
        /// </summary>
        /// <param name="movieId">The movie to check.</param>
        /// <returns>True iff the movie holds a legendary tag.</returns>
        public bool IsLegendary(string movieId)
        {
            // Movies that are not player movies are never legendary. The legendary tags are the
            // keys of the legendary-tags table.
            if (!(MoviesSvc.I[movieId] is PlayerMovie m)) return false;

            return m.tags.Any(t => DB.ancillaries["legendary-tags"].keys.Contains(t));
        }

        /// <summary>
        /// Gets the movies that are part of the home ent catalog.
        /// Includes live or back or (optionally) dead.
        /// </summary>
        /// <param name="includeDead">Whether movies in the dead catalog count too.</param>
        /// <returns>The movies that are part of either live or back catalogs or (optionally) dead.</returns>
        public IEnumerable<PlayerMovie> GetHomeEntCatalog(bool includeDead=false)
        {
            // Only movies in the ANCILLARY state are considered.
            return Game.studio.Movies(MovieStates.ANCILLARY).Where(m => IsInHomeEntCatalog(m.id, includeDead));
        }

        /// <summary>
        /// Returns a collection of movies in back catalog w/ optionally required tags.
        /// </summary>
        /// <param name="tags">Extra required tags.</param>
        /// <returns>An IEnumerable collection of movies.</returns>
        public IEnumerable<PlayerMovie> GetBackCatalog(params string[] tags)
        {
            // With no tags given, every back catalog movie is returned.
            return Game.studio.Movies(MovieStates.ANCILLARY).Where(m => m.tags.Contains(TAG_BACK_CATALOG))
                .Where(m => tags.Length == 0 || tags.All(t => m.tags.Contains(t)));
        }

        /// <summary>
        /// Is this movie in the live or back catalog or (optionally) dead catalog.
        /// </summary>
        /// <param name="movieId">The movie to check.</param>
        /// <returns>True iff the movie is in the live or back catalog or (optionally) dead catalog.</returns>
        public bool IsInHomeEntCatalog(string movieId, bool includeDead=false)
        {
            // A dead catalog movie counts only when includeDead is set. An unknown id gives false.
            if (
                (Game.studio.Movie(movieId)?.tags.Contains(AncillariesSvc.TAG_LIVE_CATALOG) ?? false)
                || (Game.studio.Movie(movieId)?.tags.Contains(AncillariesSvc.TAG_BACK_CATALOG) ?? false)
                || ((Game.studio.Movie(movieId)?.tags.Contains(AncillariesSvc.TAG_DEAD_CATALOG) ?? false) && includeDead)
                )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the date when the movie will stop being relevant in home ent.
        /// </summary>
        /// <param name="movieId">The movie we're checking.</param>
        /// <returns>The date when the movie is removed from catalogs.</returns>
        public Date GetHomeEntSunset(string movieId)
        {
            // Unknown or non-player movies never reach a sunset.
            if (!(MoviesSvc.I[movieId] is PlayerMovie m)) return Date.MaxValue;

            // Legendary movies use legendary-cutoff in place of dead-catalog-cutoff. Both are
            // measured from the release date.
            Duration deadCatalogCutoff = GetDeadCatalogCutoff(movieId);
            return m.releaseDate + deadCatalogCutoff;
        }

        /// <summary>
        /// Date that a movie will next move through the catalogs.
        /// </summary>
        /// <param name="movieId">The movie to check.</param>
        /// <returns>The date of the next transition through the home ent catalogs.</returns>
        public Date GetCurrentCatalogSunset(string movieId)
        {
            if (!(MoviesSvc.I[movieId] is PlayerMovie m)) return Date.MaxValue;

            // Live movies move at back-catalog-cutoff and back movies at their dead cutoff. Dead
            // or untagged movies have no next move.
            Duration cutoff = IsLive(movieId) ? (Duration)root["back-catalog-cutoff"]
                : IsBack(movieId) ? GetDeadCatalogCutoff(movieId)
                : Duration.MaxValue;

            return m.releaseDate + cutoff;
        }

        private Duration GetDeadCatalogCutoff(string movieId)
        {
            return (Duration)(IsLegendary(movieId) ? DB.ancillaries["legendary-cutoff"] : DB.ancillaries["dead-catalog-cutoff"]);
        }

        /// <summary>
        /// Sorts all player movies into live vs back vs dead catalogs.
        /// This is usually done monthly, but sometimes when signing a new FSA it is useful to call this directly
        /// to give immediate effect to the new deal.
        /// </summary>
        public void SortMoviesIntoCatalogs()
        {
            // Read once per pass. Back-catalog notifications appear only while the home-ent task
            // runs.
            bool taskRunning = TaskSvc.I.IsRunning((string)DB.ancillaries["home-ent-task"]);
            foreach(var movie in Game.studio.Movies(MovieStates.ANCILLARY))
            {
                // The age windows are (live-cutoff, back-cutoff] for live, (back-cutoff,
                // dead-cutoff] for back, and beyond dead-cutoff for dead. A movie younger than
                // live-cutoff matches none and keeps its current tags.
                Duration age = GameTimeSvc.I.current - movie.releaseDate;
                bool toLive = age > (Duration)root["live-catalog-cutoff"] && age <= (Duration)root["back-catalog-cutoff"];
                bool toBack = age > (Duration)root["back-catalog-cutoff"] && age <= GetDeadCatalogCutoff(movie.id);
                bool toDead = age > GetDeadCatalogCutoff(movie.id);
                // Each move happens only when the tag is missing, so each notification shows once
                // per transition.
                if (toLive && !movie.tags.Contains(TAG_LIVE_CATALOG))
                {
                    ChangeCatalogs(TAG_LIVE_CATALOG, notifKey: null, movie);
                }

                if (toBack && !movie.tags.Contains(TAG_BACK_CATALOG))
                {
                    ChangeCatalogs(TAG_BACK_CATALOG, taskRunning ? "notif-back-catalog-enter-msg-key" : null, movie);
                }

                if (toDead && !movie.tags.Contains(TAG_DEAD_CATALOG))
                {
                    ChangeCatalogs(TAG_DEAD_CATALOG, notifKey: null, movie);
                }
            }

            // Strips all three catalog tags before adding the new one, so a movie holds at most
            // one catalog tag.
            static void ChangeCatalogs(string newTag, string notifKey = null, PlayerMovie movie = null)
            {
                movie.tags.Remove(TAG_LIVE_CATALOG);
                movie.tags.Remove(TAG_BACK_CATALOG);
                movie.tags.Remove(TAG_DEAD_CATALOG);
                movie.tags.AddUnique(newTag);
                if(notifKey != null)
                {
                    // notifKey names a DB entry whose value is the localization key.
                    NotificationSvc.I.Show(LocSvc.I.Get((string)DB.ancillaries[notifKey], (ILocalizationScope)DB.ancillaries, null, movie.title));
                }
            }
        }

        /// <summary>
        /// Evaluates the rules and returns attributes of the HomeEntDeal as a collection of floats.
        /// </summary>
        /// <param name="effect">The effect category of the attributes to gather.</param>
        /// <param name="movieId">The movie the attributes must apply to.</param>
        /// <param name="filter">An optional target the attributes must match.</param>
        /// <returns>Globals for the calculation.</returns>
        private IEnumerable<float> GetHomeEntDealMods(string effect, string movieId, string filter=null)
        {
            // No active deal yields an empty sequence. A null filter accepts attributes with any
            // filter.
            return GetCurrentHomeEntDeal()?.attributes
                .Where(a => (string)GetHEAttribute(a.id)["effect"] == effect) // first filter all attrs for the matching mod category
                .Where(a => (string)GetHEAttribute(a.id)["filter"] == filter || filter == null) // then filter again for the matching target 
                .Where(a => CheckHEAttribute(a.id, movieId))
                .Select(a => (float)MapHEAttribute(a.id, a.level))
                ?? System.Array.Empty<float>();
        }

        public string GetHomeEntDealAttributeName(string id)
        {
            return (string)DB.ancillaries[HE_DEALS][ATTRIBUTES][id][NAME_KEY];
        }

        private JsonNode GetHEAttribute(string id)
        {
            return DB.ancillaries[HE_DEALS][ATTRIBUTES][id];
        }

        /// <summary>
        /// Every constraint present on the attribute must pass, and an absent key does not
        /// restrict. The min and max bounds are inclusive. The movie id must resolve to a studio
        /// movie whenever a score or size constraint is present.
        /// </summary>
        public bool CheckHEAttribute(string id, string movieId)
        {
            JsonNode attrib = GetHEAttribute(id);
            PlayerMovie movie = Game.studio.Movie(movieId);
            if(attrib.TryGetValue("tag-reqs", out JsonNode tagReqs)
                && !Game.studio.HasTag(movieId, tagReqs))
            {
                return false;
            }

            if(attrib.TryGetValue("audience-min", out JsonNode audMin)
                && movie.audienceScore < (float)audMin)
            {
                return false;
            }

            if (attrib.TryGetValue("audience-max", out JsonNode audMax)
                && movie.audienceScore > (float)audMax)
            {
                return false;
            }

            if (attrib.TryGetValue("critics-min", out JsonNode critMin)
                && movie.criticsScore < (float)critMin)
            {
                return false;
            }

            if (attrib.TryGetValue("critics-max", out JsonNode critMax)
                && movie.criticsScore > (float)critMax)
            {
                return false;
            }

            if (attrib.TryGetValue("movie-size", out JsonNode allowedSizes)
                && !allowedSizes.Contains(movie.size))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The value comes from the attribute-values list for the attribute's effect, indexed by
        /// level. The level must fall within that list.
        /// </summary>
        public JsonNode MapHEAttribute(string id, int idx)
        {
            JsonNode values = DB.ancillaries[HE_DEALS]["attribute-values"];
            JsonNode attrib = GetHEAttribute(id);
            string effect = (string)attrib["effect"];
            JsonNode effectValues = values[effect];
            return effectValues[idx];
        }

        /// <summary>
        /// Tests the back catalog movies that are not yet legendary to see if they qualify as legendary.
        /// </summary>
        public void AssignLegendaryStatus()
        {
            JsonNode tags;
            var nonLegends = GetBackCatalog().Where(m => !IsLegendary(m.id));
            tags = root["legendary-tags"];
            // One movie can gain several legendary tags in a single pass. Each tag adds the
            // revenue mod and publishes its own message.
            foreach (PlayerMovie m in nonLegends)
            {
                foreach (string tag in tags.keys)
                {
                    // A chance of 1 or more always passes. A chance of 0 can pass only if
                    // Random.value returns exactly 0.
                    if (ComputeTagChance(tag, tags, m.id) >= UnityEngine.Random.value)
                    {
                        m.tags.Add(tag);
                        m.mods["he-base-revenue"] += (float)DB.ancillaries["legendary-revenue-mod"];
                        CoreLoopBus.I.Publish(new CoreLoopMsg(CoreLoopEvents.MOVIE_LEGENDARY, m.id));
                        if (TaskSvc.I.IsRunning((string)DB.ancillaries["home-ent-task"]))
                        {
                            string msg = LocSvc.I.Get((string)DB.ancillaries["notif-legendary-msg-key"], (ILocalizationScope)DB.ancillaries, null, m.title, LocSvc.I.Get((string)tags[tag]["desc-key"], (ILocalizationScope)DB.ancillaries));
                            NotificationSvc.I.Show(msg);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Evaluates the rules and returns the chance that a movie gains a given legendary tag.
        /// </summary>
        /// <param name="tagId">The legendary tag.</param>
        /// <param name="cfg">The legendary tags table.</param>
        /// <param name="movieId">The movie to test.</param>
        /// <returns>The chance of gaining the tag.</returns>
        private float ComputeTagChance(string tagId, JsonNode cfg, string movieId)
        {
            // Each OpenLog must be closed by CloseLog before returning.
            RulesUtils.OpenLog("chance-" + tagId, movieId);

            // initial value from the rules table.
            float baseChance = RulesUtils.Compute(cfg[tagId], "baseline", movieId);

            // all matching modifiers: home deal + specific mods.
            float localMods = 0f;
            foreach (float m in GetHomeEntDealMods("legendary-chance", movieId, tagId)) { localMods += m; }
            PlayerMovie movie = Game.studio.Movie(movieId);
            localMods += movie.mods["tag-chance-" + tagId];
            // Mods scale the base chance multiplicatively. For example, base 0.02 with mods 0.5
            // gives 0.03, and mods of -1 give 0.
            float result = baseChance * (1f + localMods);

            RulesUtils.CloseLog(result);
            return result;
        }

        /// <summary>
        /// Create a special edition for a movie given an addon id.
        /// </summary>
        /// <param name="movieId">The movie for which to create an addon.</param>
        /// <param name="addonId">The id of the addon to create.</param>
        public void CreateSpecialEdition(string movieId, string addonId)
        {
            PlayerMovie movie = Game.studio.Movie(movieId);
            var addon = GetSpecialEdition(addonId);
            // Only one special edition per movie. A second call returns before any mod or cost is
            // applied.
            if (movie.specialEdition.IsFilled()) return;
            movie.specialEdition = addonId;

            // ComputeTagChance reads the tag-chance mod and ComputeHomeEntRevenue reads
            // he-base-revenue. The price is looked up by movie size.
            movie.mods["tag-chance-" + addon.tagTarget] += addon.tagChanceMod;
            movie.mods["he-base-revenue"] += addon.baseRevenueMod;
            movie.books["domestic"][RegionAccounts.HomeVideoMarketing].Debit((long)addon.price[movie.size], null);
            movie.tags.Add(TAG_SPECIAL_EDITION);
        }

        /// <summary>
        /// Starts a search for a new FSA deal, given a set staff on the task.
        /// </summary>
        /// <param name="staff">The staff that the player has put into the deal sourcing task.</param>
        public void StartDealSourcing(string templateId, IEnumerable<string> staff)
        {
            Debug.Log("Starting ancillaries deal search");
            TaskSvc.I.Create(templateId, staff);
        }

        public void GenerateOffers(string type, FloatRecords mods)
        {
            // The pool size is truncated to int. Each slot generates one offer of the given type,
            // and an unrecognized type generates nothing.
            int poolSize = (int)mods["offers-pool-size"];
            for (int i = 0; i < poolSize; i++)
            {
                switch(type)
                {
                    case "home-ent":
                        GenerateHomeEntDeal(mods);
                        break;
                    case "tv":
                        GenerateTvDeal(mods);
                        break;
                }
            }
        }

        public void SignHomeEntDeal(string id)
        {
            var activeDeal = GetCurrentHomeEntDeal();
            if(activeDeal != null)
            {
                // The breakage fee is charged only when the old deal still has more than the
                // tolerance left to run.
                if (activeDeal.expiration > GameTimeSvc.I.current + (Duration)DB.ancillaries["breakage-fee-tolerance"])
                {
                    Game.studio.ledger[CompanyAccounts.Misc].Debit(activeDeal.breakageFee);
                }
            }

            Game.studio.homeEntDealId = id;
            
            // The replaced deal leaves the world list. With no active deal, null is passed here.
            Game.world.homeEntDeals.Remove(activeDeal);

            // The id must exist in the world deals. Start and expiration are set at signing, not
            // when the offer is made.
            var newDeal = GetHomeEntDeal(id);
            newDeal.start = GameTimeSvc.I.current;
            newDeal.expiration = GameTimeSvc.I.current + newDeal.duration;
        }

        private void GenerateHomeEntDeal(FloatRecords mods)
        {
            JsonNode deals = DB.ancillaries[HE_DEALS];
            int y = GameTimeSvc.I.current.Year;

            HomeEntDeal offer = new HomeEntDeal();
            offer.id = GetNextId();
            offer.nameKey = (string)deals["name-keys"].Random();
            offer.timeout = 1f;
            offer.duration = Duration.Random((Duration)deals["min-duration"], (Duration)deals["max-duration"]);
            // The fee range is picked per year from the buckets, then the mod is added and the
            // result floored at 0. For example, a range of 1000..2000 that rolls 1500, with mod
            // -2500, gives 0.
            offer.breakageFee = (long)UnityEngine.Random.Range(deals["min-breakage"].BucketStep(y), deals["max-breakage"].BucketStep(y));
            offer.breakageFee += (long)mods["offers-deal-breakage-fee"];
            offer.breakageFee = (long)Mathf.Max(0, offer.breakageFee);

            // Picks two distinct attributes, so the table needs at least two entries.
            var id1 = deals[ATTRIBUTES].keys.Random();
            var id2 = deals[ATTRIBUTES].keys.Where(id => id != id1).Random();
            offer.attributes.Add(new HomeEntDeal.Attribute() { id=id1});
            offer.attributes.Add(new HomeEntDeal.Attribute() { id = id2 });

            // A random spread of levels is shuffled and assigned in order. Extra levels are
            // ignored, and attributes beyond the spread keep their default level.
            var spreads = deals["attribute-spreads"].Random();
            spreadBuffer.ForceFill(spreads);
            spreadBuffer.Shuffle();
            for(int i = 0; i < Mathf.Min(spreadBuffer.Count, offer.attributes.Count); i++)
            {
                offer.attributes[i].level = (int)spreadBuffer[i];
            }

            Game.world.homeEntDeals.Add(offer);
        }

        private void GenerateTvDeal(FloatRecords mods)
        {
        }

        private string GetNextId()
        {
            // Post-increment leaves the stored counter on the next unused number. For example, a
            // counter of 7 gives "catalog-deal-00007" and leaves 8.
            return "catalog-deal-"+(Game.studio.nextCatalogDealId++.ToString("00000"));
        }

        /// <summary>
        /// Computes revenues from home entertainment market for one movie if applicable.
        /// Sets movie accounts to the corresponding value.
        /// </summary>
        /// <param name="movie">The movie.</param>
        public void ComputeHomeEntRevenue(PlayerMovie movie)
        {
            ComputeHomeEntRevenue(movie.id);
        }

        /// <summary>
        /// Computes revenues from home entertainment market for one movie if applicable.
        /// Sets movie accounts to the corresponding value.
        /// </summary>
        /// <param name="movieId">The movie ID.</param>
        public void ComputeHomeEntRevenue(string movieId)
        {
            HomeEntDeal deal = GetCurrentHomeEntDeal();
            PlayerMovie movie = Game.studio.Movie(movieId);
            // No revenue without an active deal, or for movies outside the live and back catalogs.
            // The movie must exist.
            if (deal == null) return;
            if (!IsInHomeEntCatalog(movie.id)) return;
            JsonNode cfg = DB.ancillaries["home-ent-revenue"];

            // period = years since the start of 1970, used to compute the year variables.
            Date now = GameTimeSvc.I.current;
            // For example, Year 1995 with Month 6 gives 25 + 6/12 = 25.5.
            float period = now.Year - 1970 + now.Month/12f;

            /// revenues from phsyical are computed from the domestic/international theater total
            float physicalDom = RulesUtils.GetMetric(movie, "domestic.total");
            float physicalItl = RulesUtils.GetMetric(movie, "international.total");
            physicalDom = cfg["physical-base-dom"].As<PmoBlock>().Transform(physicalDom);
            physicalItl = cfg["physical-base-itl"].As<PmoBlock>().Transform(physicalItl);
            physicalDom *= cfg["physical-year-dom"].As<PolynomialBlock>().Transform(period);
            physicalItl *= cfg["physical-year-itl"].As<PolynomialBlock>().Transform(period);

            /// computed digital as we do physical above, from the same theater totals.
            float digitalDom = RulesUtils.GetMetric(movie, "domestic.total");
            float digitalItl = RulesUtils.GetMetric(movie, "international.total");
            digitalDom = cfg["digital-base-dom"].As<PmoBlock>().Transform(digitalDom);
            digitalItl = cfg["digital-base-itl"].As<PmoBlock>().Transform(digitalItl);
            digitalDom *= cfg["digital-year-dom"].As<PolynomialBlock>().Transform(period);
            digitalItl *= cfg["digital-year-itl"].As<PolynomialBlock>().Transform(period);

            // computed a slope from days in theaters.
            float x = 1f-((now - movie.releaseDate).TotalHours / new Duration(0, (int)cfg["spread-slope-end"] - (int)cfg["spread-slope-start"], 0, 0, 0f).TotalHours);
            // For example, x 0.5 with start value 3 and floor 0.2 gives max(0.2, 0.5 * 2.8) = 1.4.
            float spread = Mathf.Max((float)cfg["spread-floor"], x * ((int)cfg["spread-slope-start-val"] - (float)cfg["spread-floor"]));
            physicalDom *= spread;
            physicalItl *= spread;
            digitalDom *= spread;
            digitalItl *= spread;
            
            // modifiers to apply.
            float revenueMods = 0f;
            // Base, deal and per-tag mods add up, and the sum scales revenue by (1 + sum). For
            // example, 0.25 gives ×1.25, and -1 gives zero revenue.
            revenueMods += movie.mods["he-base-revenue"];
            revenueMods += GetHomeEntDealMods("revenue-mod", movieId).Sum();
            revenueMods += movie.tags.Sum(movieTag => movie.mods["tag-revenue-" + movieTag]);

            physicalDom *= (1f + revenueMods);
            physicalItl *= (1f + revenueMods);
            digitalDom  *= (1f + revenueMods);
            digitalItl  *= (1f + revenueMods);

            // book all the revenue.
            movie.books["domestic"][RegionAccounts.HomeVideoPhysical].Credit(physicalDom);
            movie.books["international"][RegionAccounts.HomeVideoPhysical].Credit(physicalItl);
            movie.books["domestic"][RegionAccounts.HomeVideoDigital].Credit(digitalDom);
            movie.books["international"][RegionAccounts.HomeVideoDigital].Credit(digitalItl);

            // Residuals derive from each region's combined physical and digital revenue after all
            // mods.
            float domResiduals = RuleOps.Pmo(cfg, (physicalDom + digitalDom), "residuals-pmo");
            float itlResiduals = RuleOps.Pmo(cfg, (physicalItl + digitalItl), "residuals-pmo");
            
            movie.books["domestic"][RegionAccounts.HomeVideoResiduals].Credit(domResiduals);
            movie.books["international"][RegionAccounts.HomeVideoResiduals].Credit(itlResiduals);
        }

        public bool IsSpecialEdition(string movieId)
        {
            PlayerMovie movie = Game.studio.Movie(movieId);
            if (movie == null) return false;
            return movie.specialEdition.IsFilled();
        }

        public bool IsLive(string movieId)
        {
            return Game.studio.Movie(movieId)?.tags.Contains(AncillariesSvc.TAG_LIVE_CATALOG) ?? false;
        }

        public bool IsBack(string movieId)
        {
            return Game.studio.Movie(movieId)?.tags.Contains(AncillariesSvc.TAG_BACK_CATALOG) ?? false;
        }

        public bool IsDead(string movieId)
        {
            return Game.studio.Movie(movieId)?.tags.Contains(AncillariesSvc.TAG_DEAD_CATALOG) ?? false;
        }

        public string GetCatalogTag(string movieId)
        {
            // The id must belong to a player movie. Tags are checked in the order live, back,
            // dead, and null means the movie is in no catalog.
            PlayerMovie movie = (PlayerMovie)MoviesSvc.I[movieId];
            if (movie.tags.Contains(TAG_LIVE_CATALOG)) return TAG_LIVE_CATALOG;
            if (movie.tags.Contains(TAG_BACK_CATALOG)) return TAG_BACK_CATALOG;
            if (movie.tags.Contains(TAG_DEAD_CATALOG)) return TAG_DEAD_CATALOG;
            return null;
        }
    }

    /// <summary>
    /// The avatar service deals with creating avatars out of assets/db/avatar data.
    /// </summary>
    public class AvatarSvc : MonoBehaviour
    {
        #region MODELS
        public List<HumanModel> modelsFemale;
        public List<HumanModel> modelsMale;
        #endregion

        #region SERVICES
        public static AvatarSvc I { get; private set; }

        private static JsonNode root => DB.avatars;
        #endregion

        void Awake()
        {
            I = this;
        }

        #region API
        public Avatar this[string id] => (Avatar)DB.avatars[id];
        #endregion

        public HumanModel GetModelPrefab(string avatarId)
        {
            Avatar avatar = this[avatarId];
            // Any value other than "female" uses the male list. modelId must be a valid index in
            // the chosen list.
            if (avatar.sex != "female")
            {
                return modelsMale[avatar.modelId];
            } else
            {
                return modelsFemale[avatar.modelId];
            }
        }
    }
}
