/*
 * Event arguments carrying the array of lines from a fetch update; the array is stored as given.
 */
using System;

namespace VideoOS.EventServer.Common.Domain.FetchSession
{
    public class LineFetchUpdateEventArgs<T> : EventArgs
    {
        public LineFetchUpdateEventArgs(T[] lines)
        {
            Lines = lines;
        }

        public T[] Lines { get; }
    }
}
