using System;
using System.Collections.Generic;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl
{
    /// <summary>
    /// AccessControlEventDetails
    /// </summary>
    public class AccessControlEventDetails
    {
        /// <summary>
        /// The AccessControlEvent Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// AccessControlEvent rule
        /// </summary>
        public Guid AccessControlRuleId { get; set; }

        /// <summary>
        /// The AccessControlSystem Id
        /// </summary>
        public Guid AccessControlSystemId { get; set; }

        /// <summary>
        /// The AccessControlSystem name
        /// </summary>
        public string AccessControlSystemName { get; set; }

        /// <summary>
        /// The event message received from Access Control System
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// The SourceId of the device that triggered the event in Access Control System
        /// </summary>
        public Guid SourceId { get; set; }

        /// <summary>
        /// The name of the device that triggered the event in Access Control System
        /// </summary>
        public string SourceName { get; set; }

        /// <summary>
        /// The event timestamp
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// The reason related to the event timestamp
        /// </summary>
        public string Reason { get; set; }

        /// <summary>
        /// List of related VideoOS cameras with the event
        /// Item1: Guid of Camera
        /// Item2: Name of camera
        /// </summary>
        public List<Tuple<Guid, string>> RelatedCameras { get; set; }

        /// <summary>
        /// List of credential holders related to the event
        /// </summary>
        public List<AccessControlCredentialHolder> CredentialHolders { get; set; }

        /// <summary>
        /// List of commands that are appliable on this event
        /// </summary>
        public List<AccessControlCommandBase> Commands { get; set; }
    }
}
