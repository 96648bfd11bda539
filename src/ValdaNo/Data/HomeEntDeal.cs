using System;
using System.Collections.Generic;

namespace ValdaNo.Data
{
    // A home-entertainment distribution deal: an offer until signed, then the studio's deal until it expires.
    [Serializable]
    public class HomeEntDeal
    {
        /// <summary>
        /// One attribute id with its level. A deal holds a list of these.
        /// </summary>
        [Serializable]
        public class Attribute
        {
            public string id;
            public int level;
        }

        public string id;
        public string nameKey;
        /// <summary>
        /// Deal periods are read from the data as a Duration.
        /// </summary>
        public float timeout;
        public Duration duration;
        public long breakageFee;
        public Date start;
        public Date expiration;
        public List<Attribute> attributes = new();
    }
}
