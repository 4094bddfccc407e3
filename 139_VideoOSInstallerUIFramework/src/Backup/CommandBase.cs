/*
 * Gives every command a token that is generated per instance and serialized, plus an untyped
 * invocation information slot that is not a data member and so stays out of the data contract.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace VideoOS.Installer.UI.Framework.Backup
{
    /// <summary>
    /// Base class for command sent from a client to the VideoOS Server.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Common.Integration.Command")]
    public abstract class CommandBase
    {
        /// <summary>
        /// Not marked as a data member, so it is not carried with the serialized command and must
        /// be set where it is used.
        /// </summary>
        private object invocationInfo;
        /// <summary>
        /// Each command gets a fresh Guid at construction unless the Token setter replaces it.
        /// </summary>
        private Guid token = Guid.NewGuid();

        /// <summary>
        /// Gets or sets the token that is returned on all responses to this command.
        /// </summary>
        [DataMember]
        public Guid Token
        {
            [DebuggerStepThrough] get { return token; }
            [DebuggerStepThrough] set { token = value; }
        }

        /// <summary>
        /// Gets or sets the invocation information.
        /// Used by VideoOSServer to determine where the command was sent from and on which Server Id (Identity).
        /// </summary>
        public object InvocationInfo
        {
            [DebuggerStepThrough] get { return invocationInfo; }
            [DebuggerStepThrough] set { invocationInfo = value; }
        }
    }
}
