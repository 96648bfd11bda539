/*
 * Looks an id up in the IP license data first and falls back to the studio's movie with that id;
 * both are returned as IIpLicense. Data licenses are wrapped in a new License on every lookup.
 * Create turns a movie into an IP by giving it a title, and the movie's own id then serves as the
 * license id.
 */
using System.Collections.Generic;
using UnityEngine;

using ValdaNo.Data;
using ValdaNo.Localization;

namespace ValdaNo.Services
{
    // IP licenses by id: those of the data, and the studio's own movies as the IP of the franchises they start.
    public class IpLicenseSvc : MonoBehaviour, ILocalizationScope
    {
        /// <summary>
        /// Reads every field from its JSON node on access; its timeout is always MinValue, and its
        /// franchise title is the same as its IP title.
        /// </summary>
        public class License : IIpLicense
        {
            readonly string id;
            readonly JsonNode root;

            public License(string id, JsonNode root)
            {
                this.id = id;
                this.root = root;
            }

            /// <summary>
            /// Goes back through the service singleton, so IpLicenseSvc.I must be set before this
            /// is read.
            /// </summary>
            public string ipTitle => I.GetLocTitle(id);
            public string franchiseTitle => ipTitle;
            public string ipSource => root["source"];
            /// <summary>
            /// Fame scaled down by fatigue: fame 80 with fatigue 0.25 gives 60.
            /// </summary>
            public float popularity => fame * (1f - fatigue);
            public float fatigue => root["fatigue"];
            public Date timeout => Date.MinValue;
            public string size => root["size"];
            public IReadOnlyList<string> ratings => root.TryAsList<string>("ratings");
            public IReadOnlyList<string> themes => root.TryAsList<string>("themes");
            public IReadOnlyList<string> genres => root.TryAsList<string>("genres");
            public string leadActor => root["lead-actor"];
            public string suppActor => root["supp-actor"];
            public Duration reqPeriod => root["req-period"];
            public float reqCritics => root["req-critics"];
            public float reqAudience => root["req-audience"];
            public float price => root["price"];
            public float fame => root["fame"];
        }

        public static IpLicenseSvc I { get; private set; }

        static JsonNode root => DB.ipLicenses;
        string ILocalizationScope.prefix => root["loc-prefix"];

        void Awake()
        {
            I = this;
        }

        /// <summary>
        /// An id present in the license data takes precedence over a studio movie with the same id.
        /// </summary>
        public IIpLicense this[string id] =>
            root.Contains(id) ? new License(id, root[id]) : Game.studio.Movie(id);

        /// <summary>
        /// Goes through the indexer, so a data license is built only to test its type; movies give
        /// their stored title, and data licenses give a localized one.
        /// </summary>
        public string GetLocTitle(string id) => this[id] is PlayerMovie movie ? movie.ipTitle : LocSvc.I.Get(id, this);

        public string Create(PlayerMovie movie, string ipTitle)
        {
            movie.ipTitle = ipTitle;
            return movie.id;
        }
    }
}
