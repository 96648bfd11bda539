using System;
using ValdaNo.Data;

namespace ValdaNo.Accounting
{
    // A movie's books by scope: "production" and its market ids.
    [Serializable]
    public class Books : PDictionary<string, Book>
    {
        /// <summary>
        /// Hides the base indexer, so an unknown scope adds an empty book instead of throwing; a
        /// caller holding the base type gets the base behaviour.
        /// </summary>
        public new Book this[string scope] => this.ForceGet(scope, () => new Book());
    }
}
