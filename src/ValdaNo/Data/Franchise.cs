/*
 * Keeps a studio franchise's saved state and exposes it as an IEntryCandidate. Its own fields are
 * plain serializable values. The IP title, source and requirements are not stored; they are read
 * from IpLicenseSvc through the ipLicense id on every access, so that service must know the
 * license whenever they are read.
 */
using System;
using System.Collections.Generic;
using ValdaNo.Services;

namespace ValdaNo.Data
{
    // A franchise of the studio, started from an IP license (bought, or one of its own movies).
    [Serializable]
    public class Franchise : IEntryCandidate
    {
        public string id;
        public string ipLicense;
        public string title;
        public float popularity;
        public float fatigue;
        public string size;
        public string leadActor;
        public string suppActor;
        public float leadPremium;
        public Date timeout;
        public FranchiseStates state;
        public LossCauses lossCause;
        public List<string> ratings = new();
        public List<string> themes = new();
        public List<string> genres = new();

        /// <summary>
        /// Looked up again on every read of ipSource or of the req properties.
        /// </summary>
        IIpLicense license => IpLicenseSvc.I[ipLicense];

        public string ipTitle => IpLicenseSvc.I.GetLocTitle(ipLicense);
        public string franchiseTitle => title;
        public string ipSource => license.ipSource;
        public Duration reqPeriod => license.reqPeriod;
        public float reqCritics => license.reqCritics;
        public float reqAudience => license.reqAudience;

        /// <summary>
        /// The explicit interface members return the fields directly. The lists are read-only
        /// through the interface but can still be changed through the public fields.
        /// </summary>
        float IEntryCandidate.popularity => popularity;
        float IEntryCandidate.fatigue => fatigue;
        Date IEntryCandidate.timeout => timeout;
        string IEntryCandidate.size => size;
        string IEntryCandidate.leadActor => leadActor;
        string IEntryCandidate.suppActor => suppActor;
        IReadOnlyList<string> IEntryCandidate.ratings => ratings;
        IReadOnlyList<string> IEntryCandidate.themes => themes;
        IReadOnlyList<string> IEntryCandidate.genres => genres;
    }
}
