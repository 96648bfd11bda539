using System;
using ValdaNo.Data;

namespace ValdaNo.Accounting
{
    // The accounts of one scope (the studio, a movie's production or one of its markets), opened on first use.
    [Serializable]
    public class Book : PDictionary<string, Account>
    {
        /// <summary>
        /// Keyed by the enum member's name, so renaming a member leaves entries saved under the old
        /// name unreachable.
        /// </summary>
        public Account this[Enum account] => this.ForceGet(account.ToString(), () => new Account());
    }
}
