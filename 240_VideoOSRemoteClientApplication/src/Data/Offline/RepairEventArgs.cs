/*
 * Carries the ID of an offline source to the handlers of a repair event and lets them answer
 * whether the repair may go ahead.
 */
using System;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    internal class RepairEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the offline source ID.
        /// </summary>
        /// <value>
        /// The source id.
        /// </value>
        public Guid SourceId { get; private set; }

        /// <summary>
        /// Gets or sets whether repairing is allowed. Set by the UI thread.
        /// </summary>
        /// <value>
        /// <c>true</c> if [allow repair]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowRepair { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RepairEventArgs" /> class.
        /// </summary>
        /// <param name="sourceId">The source id.</param>
        public RepairEventArgs(Guid sourceId)
        {
            // SourceId is fixed here; only AllowRepair can change afterwards, and it stays false
            // until a handler sets it.
            SourceId = sourceId;
        }
    }
}
