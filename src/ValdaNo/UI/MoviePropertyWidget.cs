/*
 * Displays one property of a movie, chosen by the serialized descriptor, through whichever display
 * widgets are wired to this component. Set looks up the movie and an optional comparison movie in
 * MoviesSvc, then writes the matching value into each assigned widget; unassigned widgets are
 * skipped by the null-conditional calls. Only PlayerMovie instances carry data such as a custom
 * title, cash balance, modifiers, tags and accounting books, so many descriptors produce null or
 * zero for other movies. Eval compares the movie with the comparison movie to decide how the theme
 * and genre markers are shown.
 */
using System;
using System.Linq;
using ValdaNo.Accounting;
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Research;
using ValdaNo.Rules;
using ValdaNo.Services;
using UnityEngine;

namespace ValdaNo.UI
{
    public class MoviePropertyWidget : MonoBehaviour
    {
        /// <summary>
        /// Selects which field Eval compares between the movie and the comparison movie.
        /// </summary>
        private enum Affinities
        {
            THEME,
            GENRE01,
            GENRE02
        }

        /// <summary>
        /// The numeric values are unique (0 through 44) but not in declaration order, because of
        /// the explicit assignments. Unity serializes the descriptor field by number, so
        /// renumbering or reordering entries changes what already-configured widgets display.
        /// </summary>
        public enum Descriptors
        {
            TITLE,
            DIRECTOR,
            LEAD,
            SUPPORT,
            BUDGET,
            THEME,
            GENRE,
            SUBGENRE,
            RATING,
            SIZE,
            CRITICS,
            AUDIENCE = 35,
            BOXOFFICE = 11,
            BUDGET_ESTIMATE,
            DURATION,
            RELEASE_DATE,
            BALANCE,
            BOXOFFICE_DOM,
            BOXOFFICE_ITL,
            RANKING_DOM,
            RANKING_ITL,
            BOXOFFICE_TOT,
            REPORT_STATE,
            RELEASE_MARKET,
            DIRECTOR_PROFILE,
            LEAD_PROFILE,
            SUPPORT_PROFILE,
            FEATURES_POOL,
            PROD_COST_MOD,
            PROD_TIME_MOD,
            CRITICS_MOD,
            AUDIENCE_MOD = 36,
            BOX_OFFICE_MOD = 30,
            DEAL_COUNT_MOD,
            DEAL_FEE_MOD,
            DEAL_PRESTIGE_MOD,
            DEAL_SHINY_CHANCE,
            TIME_LEFT_IN_HE = 37,
            LAST_MONTH_HE,
            LEGENDARY_TAG,
            SPECIAL_EDITION_TAG,
            SPECIAL_EDITION_SHORT,
            FRANCHISE_TITLE,
            ANCILLARIES_CATALOG,
            TIME_LEFT_IN_CATALOG
        }

        /// <summary>
        /// Picks the single property this component renders; every branch of Set switches on it.
        /// </summary>
        public Descriptors descriptor;

        [Space]
        public IconWidget icon;
        public MarkerWidget marker;
        public RawTextWidget rawText;
        public LocTextWidget locText;
        public CurrencyWidget currency;
        public NumberWidget number;
        public DateWidget date;
        public DurationWidget duration;
        public ProgressBarWidget progressBar;
        public TalentWidget talent;

        /// <summary>
        /// Unity calls this when the component is added or reset in the editor, filling the
        /// references from widgets on the same GameObject. The icon is looked up only when there is
        /// no MarkerWidget, and talent is never filled here, so it must be assigned by hand.
        /// </summary>
        public void Reset()
        {
            marker = GetComponent<MarkerWidget>();
            if (marker == null) icon = GetComponent<IconWidget>();
            rawText = GetComponent<RawTextWidget>();
            locText = GetComponent<LocTextWidget>();
            currency = GetComponent<CurrencyWidget>();
            number = GetComponent<NumberWidget>();
            date = GetComponent<DateWidget>();
            duration = GetComponent<DurationWidget>();
            progressBar = GetComponent<ProgressBarWidget>();
        }

        /// <summary>
        /// When the movie id does not resolve, the text, icon, currency and date widgets are
        /// cleared; marker, number, duration, progress bar and talent keep their previous content.
        /// contextId may be null, in which case context is null and Eval returns false for every
        /// affinity.
        /// </summary>
        public void Set(string movieId, string contextId = null)
        {
            var movie = MoviesSvc.I[movieId];
            var context = MoviesSvc.I[contextId];
            if (movie == null)
            {
                icon?.Set(null);
                rawText?.Set(null);
                // The duration branch feeds locText through SetArgs, so it is cleared the same way
                // rather than with Set(null).
                if (descriptor == Descriptors.DURATION)
                    locText?.SetArgs();
                else
                    locText?.Set(null);
                currency?.Set(null);
                date?.Set(null);
            }
            else
            {
                // Null for any movie that is not a PlayerMovie; the p?. accesses below then yield
                // null instead of throwing.
                var p = movie as PlayerMovie;
                switch (descriptor)
                {
                    case Descriptors.TITLE:
                        // PlayerMovie shows its own raw title; other movies get localized text
                        // keyed by their id.
                        if (p != null)
                            rawText?.Set(p.title);
                        else
                            locText?.Set(movieId, MoviesSvc.I);

                        // Exactly one of the two text objects stays active, matching the branch
                        // taken above.
                        rawText?.gameObject.SetActive(p != null);
                        locText?.gameObject.SetActive(p == null);
                        break;
                    case Descriptors.DIRECTOR:
                        // A null director name clears the text instead of asking TalentsSvc for an
                        // empty slot.
                        rawText?.Set(movie.director.isNull ? null : TalentsSvc.I.DirectorName(movie.directorId));
                        break;
                    case Descriptors.LEAD:
                        rawText?.Set(movie.actorLead.isNull ? null : TalentsSvc.I.ActorName(movie.actorLeadId));
                        break;
                    case Descriptors.SUPPORT:
                        rawText?.Set(movie.actorSupp.isNull ? null : TalentsSvc.I.ActorName(movie.actorSuppId));
                        break;
                    case Descriptors.BUDGET:
                        currency?.Set(movie.fullProductionBudget);
                        break;
                    case Descriptors.THEME:
                        icon?.Set(movie.theme, null, DB.themes);
                        locText?.Set(movie.theme, DB.themes);
                        // The marker receives true from Eval when this theme matches the
                        // comparison movie's theme.
                        marker?.Set(movie.theme, Eval(movie, context, Affinities.THEME), DB.themes, DB.themes);
                        break;
                    case Descriptors.GENRE:
                        icon?.Set(movie.genre01, null, DB.genres);
                        locText?.Set(movie.genre01, DB.genres);
                        // Eval treats the main genre as matching when it equals either genre of
                        // the comparison movie.
                        marker?.Set(movie.genre01, Eval(movie, context, Affinities.GENRE01), DB.genres, DB.genres);
                        break;
                    case Descriptors.SUBGENRE:
                        icon?.Set(movie.genre02, null, DB.genres);
                        locText?.Set(movie.genre02, DB.genres);
                        marker?.Set(movie.genre02, Eval(movie, context, Affinities.GENRE02), DB.genres, DB.genres);
                        break;
                    case Descriptors.RATING:
                        icon?.Set(movie.rating, null, DB.ratings);
                        // Ratings use a ".Short" variant of their localization key.
                        locText?.Set(movie.rating, DB.ratings.prefix, ".Short");
                        break;
                    case Descriptors.SIZE:
                        icon?.Set(movie.size, null, DB.sizes);
                        locText?.Set(movie.size, DB.sizes);
                        break;
                    case Descriptors.CRITICS:
                        // One decimal place, for example 7.46 shows as "7.5".
                        rawText?.Set($"{movie.criticsScore:0.0}");
                        number?.Set(movie.criticsScore);
                        break;
                    case Descriptors.AUDIENCE:
                        rawText?.Set($"{movie.audienceScore:0.0}");
                        number?.Set(movie.audienceScore);
                        break;
                    case Descriptors.BOXOFFICE:
                        currency?.Set(movie.totalBoxOffice);
                        break;
                    case Descriptors.BUDGET_ESTIMATE:
                        // Only PlayerMovie has this value; other movies show an empty currency.
                        currency?.Set(p?.fullProductionBudget);
                        break;
                    case Descriptors.DURATION:
                        // Months are rounded up, so a computed 4.2 months displays as 5.
                        locText?.SetArgs(Mathf.CeilToInt(ProductionRules.ComputeDuration(p).TotalMonths));
                        break;
                    case Descriptors.RELEASE_DATE:
                        // Date.MinValue stands for no release date and clears the widget.
                        date?.Set(movie.releaseDate == Date.MinValue ? null : movie.releaseDate);
                        break;
                    case Descriptors.BALANCE:
                        currency?.Set(p?.cashBalance);
                        break;
                    case Descriptors.BOXOFFICE_DOM:
                        currency?.Set(movie.boxOffice["domestic"]);
                        break;
                    case Descriptors.BOXOFFICE_ITL:
                        currency?.Set(movie.boxOffice["international"]);
                        break;
                    case Descriptors.RANKING_DOM:
                        rawText?.Set("0");
                        break;
                    case Descriptors.RANKING_ITL:
                        rawText?.Set("0");
                        break;
                    case Descriptors.BOXOFFICE_TOT:
                        currency?.Set(movie.totalBoxOffice);
                        break;
                    case Descriptors.REPORT_STATE:
                        // The property pattern is true only when p is non-null and its report is
                        // unlocked.
                        icon?.Set(p is {reportUnlocked: true}
                            ? "markers.generic.lightbulbon"
                            : "markers.generic.lightbulboff");
                        break;
                    case Descriptors.RELEASE_MARKET:
                        icon?.Set(movie.isWorldwide ? "markers.market.all" : "markers.market.domestic");
                        break;
                    case Descriptors.DIRECTOR_PROFILE:
                        // The talent widget receives the role and this movie's genres and theme
                        // alongside the director id.
                        talent?.Setup(movie.directorId, TalentRoles.DIRECTOR, movie.genre01, movie.genre02,
                            movie.theme);
                        break;
                    case Descriptors.LEAD_PROFILE:
                        talent?.Setup(movie.actorLeadId, TalentRoles.LEAD, movie.genre01, movie.genre02,
                            movie.theme);
                        break;
                    case Descriptors.SUPPORT_PROFILE:
                        talent?.Setup(movie.actorSuppId, TalentRoles.SUPPORT, movie.genre01, movie.genre02,
                            movie.theme);
                        break;
                    case Descriptors.FEATURES_POOL:
                        // Each modifier branch reads one named entry of the PlayerMovie's mods,
                        // giving null for other movies.
                        number?.Set(p?.mods["features-pool-size"]);
                        break;
                    case Descriptors.PROD_COST_MOD:
                        number?.Set(p?.mods["prod-cost"]);
                        break;
                    case Descriptors.PROD_TIME_MOD:
                        number?.Set(p?.mods["task-duration-by-type-production"]);
                        break;
                    case Descriptors.CRITICS_MOD:
                        number?.Set(p?.mods["critics"]);
                        break;
                    case Descriptors.AUDIENCE_MOD:
                        number?.Set(p?.mods["audience"]);
                        break;
                    case Descriptors.BOX_OFFICE_MOD:
                        number?.Set(p?.mods["box-office"]);
                        break;
                    case Descriptors.DEAL_COUNT_MOD:
                        number?.Set(p?.mods["distrib-deals-pool-size"]);
                        break;
                    case Descriptors.DEAL_FEE_MOD:
                        number?.Set(p?.mods["distrib-deals-fee"]);
                        break;
                    case Descriptors.DEAL_PRESTIGE_MOD:
                        number?.Set(p?.mods["distrib-deals-prestige"]);
                        break;
                    case Descriptors.DEAL_SHINY_CHANCE:
                        number?.Set(p?.mods["distrib-deals-shiny-chance"]);
                        break;
                    case Descriptors.TIME_LEFT_IN_HE:
                        var sunsetDate = AncillariesSvc.I.GetHomeEntSunset(movieId);
                        // Time remaining until the home entertainment sunset, measured from the
                        // current game date.
                        duration?.Set(sunsetDate - GameTimeSvc.I.current);
                        break;
                    case Descriptors.LAST_MONTH_HE:
                        var now = GameTimeSvc.I.current;
                        // d0 is the first day of the current game month and d1 one month earlier,
                        // so the sum covers the previous calendar month; in mid-March it totals
                        // February.
                        var d0 = new Date(now.Year, now.Month, 1, 1);
                        var d1 = d0 - new Duration(months: 1);
                        var val = 0f;
                        // Physical and digital home video revenue is summed over every market of
                        // the movie; non-player movies show 0.
                        if (p != null)
                            foreach (var market in p.markets)
                            {
                                val += p.books[market][RegionAccounts.HomeVideoPhysical].Total(d1, d0);
                                val += p.books[market][RegionAccounts.HomeVideoDigital].Total(d1, d0);
                            }

                        currency?.Set(val);
                        break;
                    case Descriptors.LEGENDARY_TAG:
                        // Shows the first tag of the movie that appears among the "legendary-tags"
                        // keys, or nothing when no tag matches.
                        icon?.Set(p?.tags.FirstOrDefault(t => DB.ancillaries["legendary-tags"].keys.Contains(t)),
                            DB.ancillaries, DB.ancillaries);
                        break;
                    case Descriptors.SPECIAL_EDITION_TAG:
                        icon?.Set(p == null ? null : p.tags.Contains("special-edition") ? "special-edition" : null,
                            DB.ancillaries, DB.ancillaries);
                        break;
                    case Descriptors.SPECIAL_EDITION_SHORT:
                        locText?.Set(p == null ? null : p.specialEdition == null ? null : p.specialEdition, DB.ancillaries, ".Short");
                        break;
                    case Descriptors.FRANCHISE_TITLE:
                        // The franchise lookup may return null, which leaves the text empty
                        // instead of throwing.
                        rawText?.Set(p == null ? null : FranchiseSvc.I[p.franchise]?.title);
                        break;
                    case Descriptors.ANCILLARIES_CATALOG:
                        icon?.Set(p == null ? null : AncillariesSvc.I.GetCatalogTag(p.id), DB.ancillaries,
                            DB.ancillaries);
                        break;
                    case Descriptors.TIME_LEFT_IN_CATALOG:
                        var sunset = AncillariesSvc.I.GetCurrentCatalogSunset(movieId);
                        // A sunset in year 2500 or later shows no remaining time at all.
                        duration?.Set(sunset.Year < 2500 ? sunset - GameTimeSvc.I.current : null);
                        break;
                    default:
                        // Every declared descriptor has a case, so only an integer cast to an
                        // undeclared value reaches here.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Example: movie genre01 "horror" with a comparison movie whose genre02 is "horror" gives
        /// true for GENRE01. A null field on the movie or a null context always gives false.
        /// </summary>
        private static bool Eval(IMovie movie, IMovie context, Affinities affinity)
        {
            return affinity switch
            {
                Affinities.THEME   => movie.theme != null && movie.theme == context?.theme,
                Affinities.GENRE01 => movie.genre01 != null && (movie.genre01 == context?.genre01 || movie.genre01 == context?.genre02),
                Affinities.GENRE02 => movie.genre02 != null && (movie.genre02 == context?.genre01 || movie.genre02 == context?.genre02),
                _                  => false,
            };
        }
    }
}
