using System;
using System.Collections.Generic;

namespace ValdaNo.Data
{
    // One running edition of an award: its nominees until the ceremony, then its winner.
    [Serializable]
    public class AwardTrack
    {
        public string awardId;
        public Date ceremony;
        public List<string> nominees = new();
        public string winnerId;
    }
}
