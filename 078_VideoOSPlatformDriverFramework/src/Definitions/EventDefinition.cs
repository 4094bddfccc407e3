using System;

namespace VideoOS.Platform.DriverFramework.Definitions
{
    /// <summary>
    /// Defines a certain event
    /// </summary>
    public class EventDefinition
    {
        /// <summary>
        /// Display name of the event
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Identifier of a RESX localized string embedded in the .resx files distributed
        /// with the driver. Allows MeltaLio to display translated strings in the correct language.
        /// </summary>
        public Guid NameReferenceId { get; set; }

        /// <summary>
        /// Id of the event
        /// </summary>
        public Guid ReferenceId { get; set; }

        /// <summary>
        /// CounterReferenceId Id of the event. By default left empty.
        /// </summary>
        public Guid CounterReferenceId { get; set; }
    }
}
