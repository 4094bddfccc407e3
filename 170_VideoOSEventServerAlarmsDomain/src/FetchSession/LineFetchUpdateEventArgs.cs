using System;

namespace VideoOS.EventServer.Alarms.Domain.FetchSession
{
    /// <summary>
    /// Fetch line updated event args
    /// </summary>
    /// <typeparam name="T">Line type</typeparam>
    public class LineFetchUpdateEventArgs<T> : EventArgs
    {
        /// <summary>
        /// The array is stored as passed, not copied, so later changes by the raiser or a handler
        /// show through Lines; null is accepted and returned unchanged.
        /// </summary>
        private readonly T[] _lines;

        /// <summary>
        /// Initializes a new instance of the LineFetchUpdateEventArgs class.
        /// </summary>
        /// <param name="lines">Array of fetched lines</param>
        public LineFetchUpdateEventArgs(T[] lines)
        {
            _lines = lines;
        }

        /// <summary>
        /// Array of fetched lines
        /// </summary>
        public T[] Lines => _lines;
    }
}
