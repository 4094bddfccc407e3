using System;
using System.Collections.Generic;
using VideoOS.Event.Server.WebService.Status;

namespace VideoOS.Event.Server.Map.Data
{
    /// <summary>
    /// Interface describing a DRARIVEL Status Element.
    /// <remarks>This means For example a camera.</remarks>
    /// <remarks>Only get access to all methods and properties.</remarks>
    /// </summary>
    public interface IStatusElement
    {
        /// <summary>
        /// Get the Id of the Element
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Get the Id of the Element Owner.
        /// <remarks>For example a camera in a SCS</remarks>
        /// </summary>
        string OwnerId { get; }

        /// <summary>
        /// Get the Type of the Element.
        /// </summary>
        Guid Type { get; }

        /// <summary>
        /// Get the ServerId of the Element.
        /// </summary>
        Guid ServerId { get; }

        /// <summary>
        /// Get the children of the Element.
        /// <remarks>Not Supported yet.</remarks>
        /// </summary>
        IStatusElement[] Children { get; }

        /// <summary>
        /// Get the aggregated state of the Element.
        /// </summary>
        Guid State { get; }

        /// <summary>
        /// Get the number of New Alarms associated with this Element.
        /// </summary>
        int NewAlarms { get; }

        /// <summary>
        /// Get the number of In Progress Alarms associated with this Element.
        /// </summary>
        int InProgressAlarms { get; }

        /// <summary>
        /// Update the state of the element.
        /// </summary>
        void UpdateState(HashSet<string> rights);

        /// <summary>
        /// Add an child to the element.
        /// <remarks>Not Implemented yet.</remarks>
        /// </summary>
        void AddChild(String ID, IStatusElement statusElement);

        /// <summary>
        /// Get the StatusDetails in Xml format.
        /// </summary>
        /// <param name="language">The language used by the client.</param>
        /// <returns>StatusDetails in XML format.</returns>
        String GetStatusDetails(string language);
    }
}
