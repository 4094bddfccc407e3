using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Messaging.Internal;

namespace VideoOS.Event.Server.DRARIVEL.CommunicationService.Index
{
    /// <summary>
    /// Identifies wheter or not a message should be indexed and creates the nessecary datastructure.
    /// </summary>
    internal interface IIndexGenerator
    {
        /// <summary>
        /// Identifies wheter or nor a filter of this type should be incorporated in the index.
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        bool IsAppropriate(CommunicationFilter filter);

        /// <summary>
        /// Uppdates the index with the new filter.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="messageIdIndex"></param>
        void AddToIndex(CommunicationFilter filter, IDictionary<string, Int32> messageIdIndex);

        /// <summary>
        /// Removes the filter from the index.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="messageIdIndex"></param>
        void RemoveFromIndex(CommunicationFilter filter, IDictionary<string, Int32> messageIdIndex);
    }
}
