/*
 * Event data that carries a read-only collection of retrieval task aggregations. The constructor
 * stores the collection as given, and the setter is private, so the property cannot be replaced
 * afterwards.
 */
using System;
using System.Collections.ObjectModel;

namespace VideoOS.RemoteClient.Application.Data.Retrievals
{
    internal class AllTasksEventArgs : EventArgs
    {
        /// <summary>
        /// AllTasks
        /// </summary>
        public ReadOnlyCollection<RetrievalTaskAggregation> AllTasks { get; private set; }

        /// <summary>
        /// .ctor
        /// </summary>
        public AllTasksEventArgs(ReadOnlyCollection<RetrievalTaskAggregation> allTasks)
        {
            AllTasks = allTasks;
        }
    }
}
