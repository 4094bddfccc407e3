using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// Generic event arguments for progress
    /// </summary>
    public class RestoreActionProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Current status of the Restore procedure when event is raised
        /// </summary>
        public RestoreConfigActionStatus ActionStatus { get; private set; }

        /// <summary>
        /// If the application ("ComponentName" is not done), this is the component currently performing the restore procedure
        /// </summary>
        public string ComponentName { get; private set; }

        /// <summary>
        /// Relevant if the ActionStatus is RestoreConfigActionStatus.ApplicationsAboutToRestore. This is the percentage out of total applications that have updated title etc. Range from 0 to 100.
        /// </summary>
        public int ActionProgress { get; private set; }

        /// <summary>
        /// Create new progress event argument
        /// </summary>
        /// <param name="status">Status of the restore procedure</param>
        /// <param name="componentName">Currently executing component</param>
        /// <param name="currentActionProgress">Progress in the restore. Range from 0 to 100.</param>
        public RestoreActionProgressEventArgs(RestoreConfigActionStatus status, string componentName, int currentActionProgress)
        {
            ActionStatus = status;
            // May be null or empty when no single component is running; listeners showing it
            // should allow for that.
            ComponentName = componentName;
            // The value is not clamped or validated, so anything outside 0 to 100 reaches
            // listeners unchanged; a progress bar fed with it directly would throw on out-of-range
            // input.
            ActionProgress = currentActionProgress;
        }
    }

    /// <summary>
    /// Generic event arguments for succeeded actions
    /// </summary>
    public class RestoreActionSucceededEventArgs : EventArgs
    {
        /// <summary>
        /// The action that succeeded when this event is sent
        /// </summary>
        public RestoreConfigActionStatus ActionStatus { get; private set; }

        /// <summary>
        /// Create a new succeeded event argument
        /// </summary>
        /// <param name="status">The restore action that succeeded</param>
        public RestoreActionSucceededEventArgs(RestoreConfigActionStatus status)
        {
            // Subclasses pass a fixed status through their base call, so a
            // ValidateSucceededEventArgs always reports Validating and a
            // WaitForZeroActiveActionsSucceededEventArgs always reports
            // WaitingForZeroActiveActions.
            ActionStatus = status;
        }
    }

    /// <summary>
    /// Event arguments when Validate has succeeded
    /// </summary>
    public class ValidateSucceededEventArgs : RestoreActionSucceededEventArgs
    {
        /// <summary>
        /// List of users running VideoOS Server services. The restore procedure should be terminated if not all users listed are running the Server Configurator. In this situation logout all users in the list - before the restore procedure is restarted. The user running the VideoOS Mobile Server service (if any) will be listed first in the list.
        /// </summary>
        public IList<string> ServiceUsers { get; private set; }

        /// <summary>
        /// Create a new validate event
        /// </summary>
        /// <param name="serviceUsers">List of users running VideoOS Server services</param>
        public ValidateSucceededEventArgs(IList<string> serviceUsers) : base(RestoreConfigActionStatus.Validating)
        {
            // The list reference is stored as given, so later changes by the caller show through
            // ServiceUsers, and null is kept as null.
            ServiceUsers = serviceUsers;
        }
    }

    /// <summary>
    /// Event arguments when WaitForZeroActiveActions has succeeded
    /// </summary>
    public class WaitForZeroActiveActionsSucceededEventArgs : RestoreActionSucceededEventArgs
    {
        /// <summary>
        /// Returns the number of active actions this test have succeeded for. When the timeout has elapsed this can still be above zero.
        /// </summary>
        public int NumberOfActiveActions { get; private set; }

        /// <summary>
        /// If this is true, the event was triggered because the timeout has elapsed - and NumberOfActiveActions may be above zero.
        /// </summary>
        public bool TimeoutElapsed { get; private set; }

        /// <summary>
        /// Create a new event
        /// </summary>
        /// <param name="numberOfActiveActions">Number of actions - if zero it is because no active actions have been detected, or the timeout has elapsed</param>
        /// <param name="timeoutElapsed">Indication that the timeout has elapsed</param>
        public WaitForZeroActiveActionsSucceededEventArgs(int numberOfActiveActions, bool timeoutElapsed) : base(RestoreConfigActionStatus.WaitingForZeroActiveActions)
        {
            // Stored without range checks; a value above zero is only expected together with
            // TimeoutElapsed being true, but nothing here enforces that pairing.
            NumberOfActiveActions = numberOfActiveActions;
            // Listeners should check this flag before trusting NumberOfActiveActions, since both a
            // clean finish and a timeout raise the same succeeded event.
            TimeoutElapsed = timeoutElapsed;
        }
    }
}
