using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Items
{
    /// <summary>
    /// Parameters for authorization of an operation on a map item
    /// </summary>
    public class ItemAuthorizationParameters
    {
        /// <summary>
        /// Creates an object with no known items
        /// </summary>
        public ItemAuthorizationParameters()
        {
            // Starts with an empty sequence rather than null, so callers can enumerate KnownItems
            // without a null check.
            KnownItems = _noKnownItems;
        }

        /// <summary>
        /// A set of items already known by the client. (If the client has sent a command to the server containing a list of items,
        /// these can be set here).
        /// </summary>
        public IEnumerable<IItem> KnownItems { get; set; }

        /// <summary>
        /// One shared empty array, reused for every instance that has no known items.
        /// </summary>
        private static readonly IEnumerable<IItem> _noKnownItems = Array.Empty<IItem>();

        /// <summary>
        /// A pre-configured ItemAuthorizationParameters when no items are known.
        /// </summary>
        public static readonly ItemAuthorizationParameters NoKnownItems = new ItemAuthorizationParameters { KnownItems = _noKnownItems };
    }
}
