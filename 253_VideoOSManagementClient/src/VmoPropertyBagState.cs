using System;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Bag load state. Values are distinct bits, but the code here shows no combined use.
    /// </summary>
    internal enum VmoPropertyBagState
    {
        /// <summary>
        /// No properties were loaded and no attempts were made.
        /// </summary>
        Empty = 1,
        /// <summary>
        /// All properties were loaded so a Property only
        /// triggers loading from the server when it is not found
        /// in the bag.
        /// </summary>
        Lazy = 2,
        /// <summary>
        /// All properties are loaded. CheckPropertyState does not
        /// get called.
        /// </summary>
        Full = 4,
        /// <summary>
        /// The VMO client will call LoadPropertyBag eventually.
        /// </summary>
        Unknown = 0x10,
    }
}
