/*
 * Captures the outcome of a finished task together with a site id. A faulted task gives a null
 * Result and sets IsFaulted.
 */
using System;
using System.Threading.Tasks;

namespace VideoOS.LPR.Plugin.Client.Communication
{
    internal class SearchListsResultEventArgs<T> : EventArgs where T : class
    {
        public T Result { get; }
        public bool IsFaulted { get; }
        public Guid SiteId { get; }

        public SearchListsResultEventArgs(Task<T> resultTask, Guid siteId)
        {
            IsFaulted = resultTask.IsFaulted;
            Result = resultTask.IsFaulted ? null : resultTask.Result;
            SiteId = siteId;
        }
    }
}
