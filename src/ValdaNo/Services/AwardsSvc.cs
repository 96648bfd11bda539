/*
 * Runs the award cycle for every award defined in DB.awards. CheckForNominations tests whether the
 * current game day is an award's nomination day and, if so, CreateTrack scores movies released in
 * the preceding window, picks nominees, registers a track in World and rewards any player
 * nominees. CheckForCeremonies later resolves each registered track whose ceremony time has
 * passed, scoring the nominees again to choose a winner, and then removes the track. Both scoring
 * passes reuse the single candidates list, which each one clears first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Messaging;
using ValdaNo.Rules;
using ValdaNo.UI;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ValdaNo.Services
{
    public class AwardsSvc : MonoBehaviour, ILocalizationScope, IIconsScope
    {
        public static AwardsSvc I { get; private set; }

        static JsonNode root => DB.awards;

        /// <summary>
        /// Localisation and icon keys for awards are resolved through the prefixes stored in the
        /// awards config section.
        /// </summary>
        string ILocalizationScope.prefix => root["loc-prefix"];
        string IIconsScope.prefix        => root["icon-prefix"];

        void Awake()
        {
            I = this;
        }

        public Award this[string id] => DB.awards[id];

        public void CheckForNominations()
        {
            foreach (var id in DB.awards.keys)
            {
                var award = this[id];
                var date  = GameTimeSvc.I.current.StripHours();

                // Awards whose start date is still in the future are skipped.
                if (date < award.startDate) continue;

                // Nominations happen only in years whose distance from the start year is a
                // multiple of the period, e.g. start 1980 with period 4 qualifies in 1988 (8 % 4
                // == 0) but not in 1986; the period must be non-zero or the modulo throws.
                var elapsed       = date.Year - award.startDate.Year;
                var isMultipleOf  = elapsed % award.nominationPeriodYears == 0;
                if (!isMultipleOf) continue;

                var offset = award.nominationOffset;

                // The nomination day is the start of the current year plus the award's offset,
                // with hours stripped, so a track is created only by a call made on exactly that
                // day.
                if ((new Date(date.Year, 1, 1, 1, 0) + offset).StripHours() != date) continue;

                CreateTrack(id);
            }
        }

        public void CheckForCeremonies()
        {
            // The loop runs backwards so that RemoveAt does not shift tracks that have not been
            // visited yet.
            for (var i = World.I.awards.Count - 1; i >= 0; i--)
            {
                var track = World.I.awards[i];

                // Tracks whose ceremony time has not been reached stay registered for a later
                // call.
                if (GameTimeSvc.I.current < track.ceremony) continue;

                ResolveTrack(track);

                World.I.awards.RemoveAt(i);
            }
        }

        /// <summary>
        /// Scratch list shared by CreateTrack and ResolveTrack, holding (movie id, score) pairs.
        /// </summary>
        readonly List<(string id, float score)> candidates = new();

        void CreateTrack(string awardId)
        {
            var award = this[awardId];

            // The window ends one small Duration step before now and reaches back a further
            // nominationPeriodYears, so its length equals the nomination period.
            var start = GameTimeSvc.I.current - new Duration(award.nominationPeriodYears, 0, 0, 0, 0) - new Duration(0, 1, 0, 0, 0);
            var end   = GameTimeSvc.I.current - new Duration(0, 1, 0, 0, 0);

            var releases = CalendarSvc.I.Get(start, end);

            candidates.Clear();

            foreach(var release in releases)
            foreach(var id in release.movieIds)
                candidates.Add((id, 0));

            // The studio's own released movies are filtered by size and minimum critics score,
            // using a half-open [start, end) date range.
            var studioMovieIds = Game.studio
                .Movies(MovieStates.POST_RELEASE)
                .Where(m => m.releaseDate >= start && m.releaseDate < end)
                .Where(m => award.eligibleSizes.Contains(m.size))
                .Where(m => award.eligibleCriticsScore <= m.criticsScore)
                .Select(m => m.id);

            foreach (var id in studioMovieIds) candidates.Add((id, 0));

            // Each candidate is scored by the award's "nomination-score" rule, and the computation
            // is wrapped in an open/close log.
            for (var i = 0; i < candidates.Count; i++)
            {
                var id = candidates[i].id;
                RulesUtils.OpenLog("nomination-score", id);
                var score = RulesUtils.Compute(DB.awards[awardId], "nomination-score", id);
                RulesUtils.CloseLog(score);
                candidates[i] = (id, score);
            }

            // With no candidates, no track is registered and nothing is shown.
            if (candidates.Count == 0)
            {
                return;
            }

            candidates.Sort((a, b) => b.score.CompareTo(a.score));

            // After sorting by descending score, only the best nominationPool entries are kept.
            if (candidates.Count > award.nominationPool)
                candidates.RemoveRange(award.nominationPool, candidates.Count - award.nominationPool);

            // Shuffling makes the nominees a random subset of the pool, e.g. with a pool of 10 and
            // a count of 5, any five of the top ten.
            candidates.Shuffle();

            // add one player movie if possible
            var index         = Random.Range(0, Mathf.Min(award.nominationCount, candidates.Count));
            // The first player movie in the shuffled pool is swapped into a random slot among the
            // first nominationCount positions, which guarantees it a nomination; with no player
            // movie, the order is unchanged.
            for (var i = 0; i < candidates.Count; i++)
            {
                if (MoviesSvc.I[candidates[i].id] is not PlayerMovie) continue;

                (candidates[index], candidates[i]) = (candidates[i], candidates[index]);
                break;
            }

            var nominees  = candidates.Take(award.nominationCount).Select(r => r.id);
            var ceremony  = GameTimeSvc.I.current + award.ceremonyDelay;

            var track = World.I.RegisterAward(awardId, ceremony, nominees);

            // Each player nominee receives the nomination rewards and a nomination event on the
            // core loop bus.
            foreach (var id in nominees.Where(id => MoviesSvc.I[id] is PlayerMovie))
            {
                GrantNominationReward(awardId, id);

                CoreLoopBus.I.Publish(new CoreLoopMsg(CoreLoopEvents.MOVIE_AWARD_NOMINATION, id));
            }

            // A player movie in the pool has been swapped into the nominees, so the nominees
            // screen opens at once; otherwise a notification opens it when clicked.
            if (candidates.Any(r => MoviesSvc.I[r.id] is PlayerMovie))
            {
                InGameUiManager.I.OpenAwardNominees(track);
            }
            else
            {
                NotificationSvc.I.Show(
                    award.nominationNotifDescKey, DB.awards, award.nominationNotifIconKey, DB.awards, ()=>
                    {
                        InGameUiManager.I.OpenAwardNominees(track);
                    });
            }
        }

        void ResolveTrack(AwardTrack track)
        {
            candidates.Clear();

            foreach (var id in track.nominees)
                candidates.Add((id, 0));

            for (var i = 0; i < candidates.Count; i++)
            {
                var id = candidates[i].id;
                RulesUtils.OpenLog("ceremony-score", id);
                var score = RulesUtils.Compute(DB.awards[track.awardId], "ceremony-score", id);
                RulesUtils.CloseLog(score);
                candidates[i] = (id, score);
            }

            candidates.Sort((a, b) => b.score.CompareTo(a.score));

            // The highest "ceremony-score" wins, so the track must hold at least one nominee.
            track.winnerId = candidates[0].id;

            var award = I[track.awardId];

            if (MoviesSvc.I[track.winnerId] is PlayerMovie pm)
            {
                // A player movie that wins is tagged with the award id before its rewards are
                // granted.
                pm.tags.Add(track.awardId);
                CoreLoopBus.I.Publish(new CoreLoopMsg(CoreLoopEvents.MOVIE_AWARD_CEREMONY, pm.id));

                GrantAwardRewards(track.awardId, track.winnerId);
            }

            if (candidates.Any(r => MoviesSvc.I[r.id] is PlayerMovie))
            {
                if(MoviesSvc.I[track.winnerId] is PlayerMovie)
                    InGameUiManager.I.OpenAwardCeremonyWin(track);
                else
                    InGameUiManager.I.OpenAwardCeremonyLoss(track);
            }
            else
            {
                NotificationSvc.I.Show(
                    award.ceremonyNotifDescKey, DB.awards, award.ceremonyNotifIconKey, DB.awards, () =>
                    {
                        InGameUiManager.I.OpenAwardCeremonyLoss(track);
                    });
            }
        }

        /// <summary>
        /// Adds the award's ceremony prestige to the studio and adds each configured mod value to
        /// the winning movie's mods.
        /// </summary>
        void GrantAwardRewards(string awardId, string movieId)
        {
            var award  = this[awardId];
            var movie  = Game.studio.Movie(movieId);

            Game.studio.prestige += award.ceremonyPrestigeReward;

            var mods = award.ceremonyModsRewards;

            foreach (var k in mods.keys)
                movie.mods[k] += (float)award.ceremonyModsRewards[k];
        }

        /// <summary>
        /// Does the same as GrantAwardRewards, using the nomination prestige and mod rewards.
        /// </summary>
        public void GrantNominationReward(string awardId, string movieId)
        {
            var award  = this[awardId];
            var movie  = Game.studio.Movie(movieId);

            Game.studio.prestige += award.nominationPrestigeReward;

            var mods = award.nominationModsRewards;

            foreach (var k in mods.keys)
                movie.mods[k] += (float)award.nominationModsRewards[k];

        }
    }
}
