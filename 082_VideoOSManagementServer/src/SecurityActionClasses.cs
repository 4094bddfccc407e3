using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{   
    /// <summary>
    /// Security actions. Encapsulates SecurityAction meta-data.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects", Name = "SecurityAction")]
    [System.Diagnostics.DebuggerDisplay("{DisplayName}")]
    internal class SecurityAction
    {
        /// <summary>
        /// Action ID
        /// </summary>
        [DataMember]
        public string ActionId { get; set; }

        /// <summary>
        /// Display name.
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// This parameterless constructor lets instances be created without arguments; DataContract
        /// deserialization itself does not run constructors.
        /// </summary>
        internal SecurityAction() { }

        internal SecurityAction(string actionId, string displayName)
        {
            ActionId = actionId;
            DisplayName = displayName;
        }
    }

    /// <summary>
    /// User defined action definition object that includes action and namespace information.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects", Name = "ActionDefinition")]
    [System.Diagnostics.DebuggerDisplay("{DisplayName}")]
    public class ActionDefinition
    {

        /// <summary>
        /// Id of the namespace where this Action resides in.
        /// </summary>
        [DataMember]
        public string NamespaceId { get; set; }

        /// <summary>
        /// Gets the namespaceId as a Guid
        /// </summary>
        public Guid NamespaceGuid
        {
            // NamespaceId is free text from the contract, so parsing is non-throwing. A missing or
            // malformed id gives Guid.Empty, which matches no known namespace identifier.
            get
            {
                Guid guid;
                if (Guid.TryParse(NamespaceId, out guid))
                {
                    return guid;
                }

                return Guid.Empty;
            }
        }
        
        

        /// <summary>
        /// This is a name of the action that has meaning for grouping and interpreting the action.
        /// For instance PlaybackRecorded indicates Recorded playback, while PlaybackEvidenceLock indicates 
        /// playback of evidence locked material.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Description of the action.
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// Determine if the action is manageable. The invisible actions are something the system internally enforces and requires to function correctly.
        /// Hence those actions are to be hidden from the administrator for manual/accidental changes
        /// </summary>
        [DataMember]
        public bool Visible { get; set; }

        /// <summary>
        /// Permission wise, this is the action
        /// </summary>
        public ulong PermissionBit { get; set; }
    }
}
