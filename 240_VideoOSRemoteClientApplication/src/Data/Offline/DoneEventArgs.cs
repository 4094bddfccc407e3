/*
 * Completion arguments for a decrypt-and-repair run; Success is true exactly when the error list
 * is empty, and the list is the one passed in.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    internal class DoneEventArgs : EventArgs
    {
        public List<DatabaseError> Errors { get; private set; }
        public bool Success { get { return Errors.Count == 0; }}

        public DoneEventArgs(List<DatabaseError> errors)
        {
            Errors = errors;
        }
    }
}
