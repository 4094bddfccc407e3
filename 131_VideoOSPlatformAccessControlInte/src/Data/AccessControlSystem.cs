using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Defines an access control system including basic support functions
    /// </summary>
    [DataContract(Name = "AccessControlSystem", Namespace = "urn:example-vendor")]
    public class AccessControlSystem : IExtensibleDataObject
    {
        /// <summary>
        /// Id of access control system.
        /// </summary>
        [DataMember(Order = 1)]
        public Guid Id { get; set; }

        /// <summary>
        /// Name displayed in client.
        /// </summary>
        [DataMember(Order = 2)]
        public string Name { get; set; }
        
        /// <summary>
        /// Are credentialholder searches supported for this system
        /// </summary>
        [DataMember(Order = 3)]
        public bool CredentialHolderSearchSupported { get; set; }

        /// <summary>
        /// Is the image of credentialholders which can be set by user override enabled for this system
        /// </summary>
        [DataMember(Order = 4)]
        public bool CredentialHolderImageOverrideEnabled { get; set; }

        /// <summary>
        /// External commands for this system
        /// </summary>
        [DataMember(Order = 5)]
        public AccessControlExternalCommand[] AccessControlExternalCommands { get; set; }

        /// <summary>
        /// Does the system support a custom message from VMS to Access control system when a user has logged in
        /// This message could be used to e.g. define an operators clearance for a specific event/incident in the access control system.
        /// </summary>
        [DataMember(Order = 6)]
        public bool PersonalizedLoginSupported { get; set; }

        /// <summary>
        /// Is the custom personzlied login function enabled
        /// </summary>
        [DataMember(Order = 7)]
        public bool PersonalizedLoginEnabled { get; set; }

         /// <summary>
        /// Needed for serialization
        /// </summary>
        public AccessControlSystem() { }

         /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">Unique id of system/family</param>
        /// <param name="name">System name</param>
        public AccessControlSystem(Guid id, string name)
        {
            // Only Id and Name are set here; the support flags and commands stay false or null
            // until assigned.
            Id = id;
            Name = name;
        }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps unknown members from newer senders so they round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
