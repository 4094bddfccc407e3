/*
 * Carries the outcome of one per-site background load of result type T to ServerCommunication's
 * result handler, which chooses its branch by T.
 */
using System;
using System.Threading.Tasks;
using VideoOS.LPR.Common.Communication.VideoSources;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Common.Communication
{
    class SearchListsResultEventArgs<T> : EventArgs where T : class
    {
        public T Result { get; }
        public bool IsFaulted { get; }
        public Guid SiteId { get; }
        /// <summary>
        /// Reading Result on an unfinished task blocks until it completes; a faulted task gives a
        /// null Result, so consumers check IsFaulted first.
        /// </summary>
        public SearchListsResultEventArgs(Task<T> resultTask, Guid siteId)
        {
            IsFaulted = resultTask.IsFaulted;
            Result = resultTask.IsFaulted ? null : resultTask.Result;
            SiteId = siteId;
        }
    }
}
