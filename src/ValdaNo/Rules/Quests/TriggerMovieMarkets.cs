/*
 * Movie trigger that matches the node's "scope" markets against the movie's markets; "method" (any
 * by default) picks the lists: third needs no self markets, self needs some, any checks both,
 * others pass.
 */
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Data;

namespace ValdaNo.Rules.Quests
{
    [Rule("movie-markets")]
    public class TriggerMovieMarkets : TriggerMovieStat
    {
        protected override bool Evaluate(WelraNix.Quests.IQuest quest, JsonNode node, PlayerMovie movie)
        {
            var method = node.Get("method", "any");
            // ReSharper disable once PossibleNullReferenceException
            List<string> req = node.TryAsList<string>("scope");

            return method switch
            {
                "third" => movie.marketsSelf.Count == 0 && Intersects(req, movie.markets),
                "self" => movie.marketsSelf.Count != 0 && Intersects(req, movie.marketsSelf),
                "any" => Intersects(req, movie.markets) || Intersects(req, movie.marketsSelf),
                _ => true
            };
        }

        /// <summary>
        /// True when req is empty or any entry is in set; req [a, b] with set [b] gives true, with
        /// set [c] false.
        /// </summary>
        private bool Intersects(List<string> req, List<string> set)
        {
            return req.Count == 0 || req.Aggregate(false, (v, s) => v || set.Contains(s));
        }
    }
}
